/*
 * Decides whether one data-security issue applies to an assessment and, if it does, fills the
 * caller's issue detail with its title, text, scores and a sorted list of affected items. HasIssue
 * finds survey worksheets by title and switches on issueDetail.IssueType to run one check. A check
 * may read scan data from AssessmentData, audit policy from SecurityAssessment or, optionally,
 * cloud user data. Private helpers read fixed table columns and produce line items, and one of
 * three Calculate methods copies an IssueInfoHolder's text and numbers into the detail. Notes from
 * an earlier detail are re-added when the new items do not cover them, and scoring overrides from
 * the report parameters are applied last.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static global::NetworkAssessment.Issue;

namespace NetworkAssessment.IssueLogic
{
    /// <summary>
    /// Every member is static, so all state lives in the arguments and in the issueDetail passed by
    /// reference; calls for different issue types do not share anything between them.
    /// </summary>
    public class DataSecurityIssue
    {
        /// <summary>
        /// Forwards to the full overload with cloudData set to null. The former user and former
        /// third party checks then consult only on-premises data and never add cloud accounts;
        /// every other check behaves exactly as in the full overload.
        /// </summary>
        [Obsolete("Use HasIssue with cloud data to have complete issueDetails")]
        public static bool HasIssue(
            ref DataSecurityIssueDetail issueDetail,
            AssessmentData data,
            SecurityAssessment sa,
            List<Survey.Model.Survey> surveys,
            Util.IssueDetail oldIssueDetail,
            string[] savedServices,
            ReportParameterCollection reportParameterCollection)
        {
            return HasIssue(
                ref issueDetail,
                data,
                sa,
                null,
                surveys,
                oldIssueDetail,
                savedServices,
                reportParameterCollection);
        }

        /// <summary>
        /// Returns true when the selected check leaves issueDetail.Score above zero. The caller
        /// sets issueDetail.IssueType beforehand, and the detail is changed only when the check
        /// finds items or DEBUG is set. oldIssueDetail may be null. surveys is searched by exact
        /// worksheet title. sa is read only by the audit login check and cloudData only by the two
        /// former-account checks.
        /// </summary>
        public static bool HasIssue(
            ref DataSecurityIssueDetail issueDetail,
            AssessmentData data,
            SecurityAssessment sa,
            CloudData cloudData,
            List<Survey.Model.Survey> surveys,
            Util.IssueDetail oldIssueDetail,
            string[] savedServices,
            ReportParameterCollection reportParameterCollection)
        {
            // Stays false unless the score test after the switch passes; when an exception is
            // caught it is returned as last set.
            bool rValue = false;
            List<string> ignoredIssueCodeIds = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);
            List<string> oldAdditionalInformation = new List<string>();
            // Text from the earlier detail's extra-information runs is flattened into plain
            // strings so it can be compared with the freshly computed line items; with no earlier
            // detail the list stays empty and nothing is carried over.
            if (oldIssueDetail != null)
            {
                foreach (Run run in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection runContents = run.Content;
                    // A run can hold several content pieces; only Text pieces are kept, one list
                    // entry per piece, so a run holding two Text pieces yields two entries.
                    foreach (IRunContent runContent in runContents)
                    {
                        if (runContent is Text)
                        {
                            Text text = (Text)runContent;
                            oldAdditionalInformation.Add(text.Value);
                        }
                    }
                }
            }

            // The parent directory of OUTPUT_LOG_DIRECTORY is created only when OUTPUT_LOG is set,
            // ahead of the LogIssueOutput calls that bracket each check below;
            // Directory.CreateDirectory does nothing when the directory already exists.
            if (Issue.OUTPUT_LOG)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(OUTPUT_LOG_DIRECTORY));
            }

            // Each worksheet is looked up by its exact title. Most helpers below check the
            // worksheet for null and return no items when it is absent, so a missing worksheet
            // normally means no findings for the checks that read it.
            Survey.Model.Survey sensitiveDataAssessmentWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "Sensitive Data Assessment Worksheet");
            Survey.Model.Survey assetInventoryWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "Asset Inventory Worksheet");
            Survey.Model.Survey userAccessReviewWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "User Access Review Worksheet");
            Survey.Model.Survey localUserAccessReviewWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "Local Computer User Access Review Worksheet");
            Survey.Model.Survey fileShareIdentificationWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "File Share Identification Worksheet");
            Survey.Model.Survey applicationInventoryWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "Application Inventory Worksheet");
            Survey.Model.Survey externalInformationSystemWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "External Information System Worksheet");
            Survey.Model.Survey systemInformationWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "System Information Worksheet");
            // This worksheet is found under its own title and is read only by the
            // PiiOnNotAuthorizedDwpFolder case.
            Survey.Model.Survey dwpSensitiveDataAssessmentWorksheet = Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, "Obvenia Workplace Sensitive Data Assessment Worksheet");

            //Each one of these would be a disclosure of CHD/Payment Card Information - Immediate rick of Financial Loss (possible reputational damage)
            IssueInfoHolder pciChdFoundHolder = new IssueInfoHolder("PciChdFound", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S1", "PCI DSS Cardholder Data found"),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S2", "Although the environment is believed to not store Cardholder Data (CHD) on the file system, Cardholder Data (CHD) was found during a file system scan."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S3", "Identify and remove the source resulting in storage of Cardholder Data in the computer file system. Review the Risk Treatment Plan and the Sensitive Data File Scan report for details of files and their locations."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 80, 100, 80);

            // Constructor order is suffix, title, issue text, recommendation and Cfr category,
            // then probability, score and severity; here that gives Probability 99, Score 78 and
            // Severity 75. Every holder is rebuilt on each call even though the switch uses one,
            // so a new issue type needs a holder here and a matching case below.
            IssueInfoHolder ephiNotBackedUpHolder = new IssueInfoHolder("EphiNotBackedUp", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S5", "Computer with ePHI not backed up"),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S6", "Computers identified as having ePHI are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S7", "Ensure that data is properly backed up on computers with ePHI. See the Asset Inventory Worksheet for a list of computers that are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 78, 75);

            // The four not-backed-up holders share the numbers 99, 78 and 75 and the S4 text as
            // their Cfr value; only the suffix and wording differ by data type.
            IssueInfoHolder piiNotBackedUpHolder = new IssueInfoHolder("PiiNotBackedUp", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S9", "Computer with PII not backed up"),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S10", "Computers identified as having PII are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S11", "Ensure that data is properly backed up on computers with PII. See the Asset Inventory Worksheet for a list of computers that are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 78, 75);

            // The suffix is appended to "DataSecurityIssueType." to form issueDetail.IssueCodeId,
            // giving "DataSecurityIssueType.PciChdNotBackedUp" for this holder.
            IssueInfoHolder pciChdNotBackedUpHolder = new IssueInfoHolder("PciChdNotBackedUp", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S13", "Computer with PCI Cardholder Data not backed up"),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S14", "Computers identified as having PCI Cardholder Data are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S15", "Ensure that data is properly backed up on computers with PCI Cardholder Data. See the Asset Inventory Worksheet for a list of computers that are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 78, 75);

            // Same numbers as the other backup holders; the GDPR check that uses it reads column 6
            // of the sensitive data worksheet, as its case below shows.
            IssueInfoHolder gdprPdNotBackedUpHolder = new IssueInfoHolder("GdprPdNotBackedUp", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S17", "Computer with GDPR Personal Data not backed up"),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S18", "Computers identified as having GDPR Personal Data are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S19", "Ensure that data is properly backed up on computers with GDPR Personal Data. See the Asset Inventory Worksheet for a list of computers that are documented as not having a backup agent installed."),
                                 IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 78, 75);

            // The four not-authorized-computer holders use Probability 95, Score 80 and Severity
            // 89, and their titles, texts and recommendations each come from IL8NHelper._getstring
            // with a section, a key and English text.
            IssueInfoHolder ephiOnNotAuthorizedComputerHolder = new IssueInfoHolder("ePHIOnNotAuthorizedComputer", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S21", "ePHI on computer not authorized to store data"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S22", "ePHI data has been detected as stored on a computer not authorized to store ePHI."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S23", "Investigate the unauthorized computers storing ePHI. ePHI should be stored on computers in accordance with organization policy."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 95, 80, 89);

            // Same numbers as the ePHI holder above; its case reads column 6 of the sensitive data
            // worksheet.
            IssueInfoHolder gdprPdOnNotAuthorizedComputerHolder = new IssueInfoHolder("GdprPdOnNotAuthorizedComputer", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S25", "GDPR Personal Data on computer not authorized to store data"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S26", "GDPR Personal Data has been detected as stored on a computer not authorized to store Personal Data."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S27", "Investigate the unauthorized computers storing GDPR Personal Data. Personal Data should be stored on computers in accordance with organization policy."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 95, 80, 89);

            // Same numbers again; its case reads column 7, the column the PciChdFound case also
            // reads.
            IssueInfoHolder pciChdOnNotAuthorizedComputerHolder = new IssueInfoHolder("PciChdOnNotAuthorizedComputer", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S29", "PCI CHD on computer not authorized to store data"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S30", "PCI Cardholder Data has been detected as stored on a computer not authorized to store Cardholder Data."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S31", "Investigate the unauthorized computers storing PCI Cardholder Data. Cardholder Data should be stored on computers in accordance with organization policy."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 95, 80, 89);

            // Same numbers again; its case reads column 8 of the sensitive data worksheet.
            IssueInfoHolder piiOnNotAuthorizedComputerHolder = new IssueInfoHolder("PiiOnNotAuthorizedComputer", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S33", "PII on computer not authorized to store data"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S34", "PII data has been detected as stored on a computer not authorized to store PII."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S35", "Investigate the unauthorized computers storing PII. PII should be stored on computers in accordance with organization policy."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 95, 80, 89);

            // The login holders use Probability 90, Score 87 and Severity 85 and share the S40
            // text as their Cfr value; the title is passed as written, escaped quotes included.
            IssueInfoHolder potentialEphiLoginHolder = new IssueInfoHolder("PotentialEphiLogin", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S37", "User marked as not \"Not Authorized\" detected on computer containing ePHI"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S38", "One or more users who are marked as \"Not Authorized\" have been detected as attempting to or logging into a system that contains ePHI."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S39", "Access by users marked as \"Not Authorized\" who have attempted to or successfully logged into a computer with ePHI should be investigated to see if a breach has occurred."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S40", "Access Control, Least Privilege, Data Protection"), 90, 87, 85);

            // Same numbers and Cfr text as the ePHI login holder; its case passes column 6 to the
            // login helper.
            IssueInfoHolder potentialGdprPdLoginHolder = new IssueInfoHolder("PotentialGdprPdLogin", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S41", "User marked as not \"Not Authorized\" detected on computer containing GDPR Personal Data"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S42", "One or more users who are marked as \"Not Authorized\" have been detected as attempting to or logging into a system that contains GDPR Personal Data."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S43", "Access by users marked as \"Not Authorized\" who have attempted to or successfully logged into a computer with GDPR Personal Data should be investigated to see if a breach has occurred."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S40", "Access Control, Least Privilege, Data Protection"), 90, 87, 85);

            // Same numbers and Cfr text; its case passes column 7.
            IssueInfoHolder potentialPciChdLoginHolder = new IssueInfoHolder("PotentialPciChdLogin", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S45", "User marked as not \"Not Authorized\" detected on computer containing PCI CHD"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S46", "One or more users who are marked as \"Not Authorized\" have been detected as attempting to or logging into a system that contains PCI Cardholder Data."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S47", "Access by users marked as \"Not Authorized\" who have attempted to or successfully logged into a computer with PCI Cardholder Data should be investigated to see if a breach has occurred."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S40", "Access Control, Least Privilege, Data Protection"), 90, 87, 85);

            // Same numbers and Cfr text; its case passes column 8.
            IssueInfoHolder potentialPiiLoginHolder = new IssueInfoHolder("PotentialPiiLogin", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S49", "User marked as not \"Not Authorized\" detected on computer containing PII"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S50", "One or more users who are marked as \"Not Authorized\" have been detected as attempting to or logging into a system that contains PII."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S51", "Access by users marked as \"Not Authorized\" who have attempted to or successfully logged into a computer with PII should be investigated to see if a breach has occurred."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S40", "Access Control, Least Privilege, Data Protection"), 90, 87, 85);

            //BIS IR-SI13; #17 - `BIS RA5 n/a: 5.3`.  BIS RA5 is used because BIS IR-SI13 corresponds to DSS 5.3 which is a "subclause" or a "child" of newer version of BIS RA5.
            IssueInfoHolder unencryptedUsbDrivesHolder = new IssueInfoHolder("UnencryptedUsbDrives", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S53", "USB drives detected in use (unencrypted)"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S54", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with Sensitive Data may allow data loss through theft."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S55", "Eliminate the use of unencrypted USB drives."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 75, 79);

            // Score 50 and Severity 50 here, against 75 and 79 for the unencrypted USB holder
            // above, with the same Probability of 99.
            IssueInfoHolder usbDrivesHolder = new IssueInfoHolder("UsbDrives", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S57", "USB drives detected in use"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S58", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S59", "Reduce or eliminate the use of USB drives in the environment."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 50, 50);

            // Probability, score and severity are all 100, the highest numbers any holder in this
            // method carries.
            IssueInfoHolder unauthorizedAssetHolder = new IssueInfoHolder("UnauthorizedAsset", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S61", "Unauthorized asset"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S62", "As part of reviewing the asset inventory, some assets were identified as unauthorized."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S63", "Investigate and remove all assets that are not authorized."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S64", "Asset Inventory"), 100, 100, 100);

            //SECURITY-05-13 - User Access
            IssueInfoHolder unauthorizedUserHolder = new IssueInfoHolder("UnauthorizedUser", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S65", "Unauthorized user"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S66", "As part of reviewing the user access, some users were identified as unauthorized."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S67", "Investigate and remove all users that are not authorized as indicated in the Risk Treatment Plan and the User Access Review worksheet."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S68", "Access Control"), 100, 100, 100);

            // The disk-encryption holders share 99, 75 and 79, the same numbers as the unencrypted
            // USB holder.
            IssueInfoHolder unencryptedComputerDrivesStoringEphiHolder = new IssueInfoHolder("UnencryptedComputerDrivesStoringEphi", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S69", "Computer storing ePHI does not use disk encryption"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S70", "Theft is the most common form of data breach. Unencrypted computer drives storing ePHI may allow data loss through theft."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S71", "Implement disk encryption on computers storing ePHI."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 75, 79);

            // Same numbers as the ePHI disk-encryption holder; its case reads column 6.
            IssueInfoHolder unencryptedComputerDrivesStoringGdprPdHolder = new IssueInfoHolder("UnencryptedComputerDrivesStoringGdprPd", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S73", "Computer storing GDPR Personal Data does not use disk encryption"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S74", "Theft is the most common form of data breach. Unencrypted computer drives storing GDPR Personal Data may allow data loss through theft."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S75", "Implement disk encryption on computers storing GDPR Personal Data."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 75, 79);

            // Same numbers; its case reads column 7.
            IssueInfoHolder unencryptedComputerDrivesStoringPciChdHolder = new IssueInfoHolder("UnencryptedComputerDrivesStoringPciChd", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S77", "Computer storing PCI Cardholder Data does not use disk encryption"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S78", "Theft is the most common form of data breach. Unencrypted computer drives storing PCI Cardholder Data may allow data loss through theft."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S79", "Implement disk encryption on computers storing PCI Cardholder Data."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 75, 79);

            // Same numbers; its case reads column 8.
            IssueInfoHolder unencryptedComputerDrivesStoringPiiHolder = new IssueInfoHolder("UnencryptedComputerDrivesStoringPii", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S81", "Computer storing PII does not use disk encryption"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S82", "Theft is the most common form of data breach. Unencrypted computer drives storing PII may allow data loss through theft."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S83", "Implement disk encryption on computers storing PII."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S4", "Data Protection"), 99, 75, 79);

            // Probability 60, Score 72, Severity 60; the former third party holder below differs
            // only in its Score of 74.
            IssueInfoHolder formerUserWithEnabledAccountHolder = new IssueInfoHolder("FormerUserWithEnabledAccount", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S85", "Former User with enabled accounts"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S86", "Terminated users should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former users were identified. These accounts should be disabled or removed."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S87", "Disable or remove accounts for former users."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S40", "Access Control, Least Privilege, Data Protection"), 60, 72, 60);

            // Probability 60, Score 74, Severity 60, with the S40 text shared by the login and
            // former-user holders.
            IssueInfoHolder formerThirdPartyWithEnabledAccountHolder = new IssueInfoHolder("FormerThirdPartyWithEnabledAccount", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S89", "Former Third Parties with Enabled Accounts"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S90", "Terminated third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former third parties were identified. These accounts should be disabled or removed."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S91", "Disable or remove accounts for third parties."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S40", "Access Control, Least Privilege, Data Protection"), 60, 74, 60);

            // Probability 80, Score 100, Severity 80, the same numbers as the PCI cardholder data
            // holder at the top.
            IssueInfoHolder interactiveLoginByFormerUserOrThirdPartyHolder = new IssueInfoHolder("InteractiveLoginByFormerUserOrThirdParty", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S93", "Active login by Former User and Former Third Parties"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S94", "Terminated users and third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S95", "Investigate the attempted and successful logins by users marked as former users or third parties."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S40", "Access Control, Least Privilege, Data Protection"), 80, 100, 80);

            // Probability 95, Score 80, Severity 89, matching the not-authorized-computer holders;
            // its Cfr comes from key S100.
            IssueInfoHolder unrestrictedNetworkShareWithSensitiveDataHolder = new IssueInfoHolder("UnrestrictedNetworkShareWithSensitiveData", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S97", "Access to a network share authorized to store Sensitive Data is unrestricted"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S98", "Network shares authorized to store Sensitive Data were found as completely unrestricted (granting access to 'Everyone')."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S99", "Investigate the network shares authorized to store Sensitive Data with unrestricted access. Limit access to the minimum necessary."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S100", "Least Privilege"), 95, 80, 89);

            //SECURITY-05-04 – User Access
            IssueInfoHolder auditUserLoginHolder = new IssueInfoHolder("AuditUserLogin", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S101", "Audit user login in not turned on"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S102", "Login auditing is required for proper identification of access to computers and resources. In the event of a breach, audit logs can be used to identify unauthorized access"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S103", "Enable user login auditing."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S104", "Audit Logging"), 40, 30, 35);

            // Uses its own Cfr key S108 although its default text equals that of S4; its numbers,
            // 95, 80 and 89, match the other not-authorized holders.
            IssueInfoHolder piiOnNotAuthorizedDwpFolderHolder = new IssueInfoHolder("PiiOnNotAuthorizedDwpFolder", IL8N.IL8NHelper._getstring("DataSecurityIssue", "S105", "PII in Obvenia Workplace Project Folder not authorized to store data"), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S106", "PII data has been detected as stored in a Obvenia Workplace Project Folder not authorized to store PII."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S107", "Investigate the unauthorized Obvenia Workplace Project storing PII. PII should be stored in Obvenia Workplace Project Folders in accordance with organization policy."), IL8N.IL8NHelper._getstring("DataSecurityIssue", "S108", "Data Protection"), 95, 80, 89);

            // The switch and the override step are guarded together; any exception is logged
            // through ReportLogger and swallowed, so a failing check does not stop the caller.
            try
            {
                // One case runs per call. A type without a case leaves issueDetail as passed in,
                // so the result then rests on the Score it already carried.
                switch (issueDetail.IssueType)
                {
                    // This case scans the worksheet inline instead of through a helper. It reads
                    // column 7, the PCI cardholder column the other PCI cases use, and lists every
                    // computer with a positive count without looking at any authorization column.
                    case DataSecurityIssueType.PciChdFound:
                        IssueInfoHolder issueInfoHolder = pciChdFoundHolder;
                        List<string> lineItems = new List<string>();
                        // Each check is bracketed by two log lines carrying the issue code and
                        // DateTime.Now, so the two timestamps can be compared.
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        if (sensitiveDataAssessmentWorksheet != null)
                        {
                            foreach (Survey.Model.Category c in sensitiveDataAssessmentWorksheet.Categories)
                            {
                                foreach (Survey.Model.Topic t in c.Topics)
                                {
                                    List<InformTableRow> rows = t.Table.Rows;
                                    foreach (InformTableRow row in rows)
                                    {
                                        // Rows with no cells are skipped before any column is
                                        // read, as in the other table walks below.
                                        if (row.Cells.Count > 0)
                                        {
                                            string pciChdCount = row.GetInformRowCellString(7);
                                            // Non-numeric, empty, zero or negative counts all fail
                                            // this test, so a row whose count is "0" or blank is
                                            // not reported.
                                            if (IsAboveZeroAfterSuccessfulStringParse(pciChdCount))
                                            {
                                                string computerName = row.GetInformRowCellString(0);
                                                string ipV4Addresses = row.GetInformRowCellString(2);
                                                string lineItem = GetComputerNameIpV4LineItem(
                                                    computerName,
                                                    ipV4Addresses);
                                                lineItems.Add(lineItem);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        // Items are passed unsorted; the Calculate method sorts them in place
                        // before adding them to the detail.
                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems, ref issueDetail,
                            issueInfoHolder, oldAdditionalInformation);
                        break;

                    // Two steps: collect every computer with a positive ePHI count in column 5 of
                    // the sensitive data worksheet, then keep those the asset inventory marks "No"
                    // in column 8. Matching uses the formatted "name / IP" string, so a computer
                    // counts only when both worksheets hold the same name and address text.
                    case DataSecurityIssueType.EphiNotBackedUp:
                        IssueInfoHolder issueInfoHolder1 = ephiNotBackedUpHolder;
                        List<string> lineItems1 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder1.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        List<string> deviceNameIpV4sFromSensitiveDataAssessmentWorksheetEphiDataFiles = GetDataFilesDetectedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 5);
                        lineItems1 = GetDeviceNameIpV4sSubsetHasBackupAgentNoOnlyCAIFromAIW(assetInventoryWorksheet, deviceNameIpV4sFromSensitiveDataAssessmentWorksheetEphiDataFiles);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder1.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems1, ref issueDetail,
                            issueInfoHolder1, oldAdditionalInformation);
                        break;

                    // Same two-step check as the ePHI case, using column 8 of the sensitive data
                    // worksheet.
                    case DataSecurityIssueType.PiiNotBackedUp:
                        IssueInfoHolder issueInfoHolder2 = piiNotBackedUpHolder;
                        List<string> lineItems2 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder2.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        List<string> deviceNameIpV4sFromSensitiveDataAssessmentWorksheetPiiDataFiles = GetDataFilesDetectedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 8);
                        lineItems2 = GetDeviceNameIpV4sSubsetHasBackupAgentNoOnlyCAIFromAIW(assetInventoryWorksheet, deviceNameIpV4sFromSensitiveDataAssessmentWorksheetPiiDataFiles);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder2.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems2, ref issueDetail,
                            issueInfoHolder2, oldAdditionalInformation);
                        break;

                    // Same two-step check, using column 7.
                    case DataSecurityIssueType.PciChdNotBackedUp:
                        IssueInfoHolder issueInfoHolder3 = pciChdNotBackedUpHolder;
                        List<string> lineItems3 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder3.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        List<string> deviceNameIpV4sFromSensitiveDataAssessmentWorksheetPciChdDataFiles = GetDataFilesDetectedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 7);
                        lineItems3 = GetDeviceNameIpV4sSubsetHasBackupAgentNoOnlyCAIFromAIW(assetInventoryWorksheet, deviceNameIpV4sFromSensitiveDataAssessmentWorksheetPciChdDataFiles);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder3.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems3, ref issueDetail,
                            issueInfoHolder3, oldAdditionalInformation);
                        break;

                    // Same two-step check, using column 6.
                    case DataSecurityIssueType.GdprPdNotBackedUp:
                        IssueInfoHolder issueInfoHolder4 = gdprPdNotBackedUpHolder;
                        List<string> lineItems4 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder4.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        List<string> deviceNameIpV4sFromSensitiveDataAssessmentWorksheetGdprPdDataFiles = GetDataFilesDetectedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 6);
                        lineItems4 = GetDeviceNameIpV4sSubsetHasBackupAgentNoOnlyCAIFromAIW(assetInventoryWorksheet, deviceNameIpV4sFromSensitiveDataAssessmentWorksheetGdprPdDataFiles);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder4.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems4, ref issueDetail,
                            issueInfoHolder4, oldAdditionalInformation);
                        break;

                    // Lists computers with a positive count in column 5 whose column 9 reads
                    // exactly "Not Authorized"; no scan data is consulted.
                    case DataSecurityIssueType.ePHIOnNotAuthorizedComputer:
                        IssueInfoHolder issueInfoHolder5 = ephiOnNotAuthorizedComputerHolder;
                        List<string> lineItems5 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder5.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems5 = GetDataFilesDetectedNotAuthorizedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 5);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder5.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems5, ref issueDetail,
                            issueInfoHolder5, oldAdditionalInformation);
                        break;

                    // Same test with column 6.
                    case DataSecurityIssueType.GdprPdOnNotAuthorizedComputer:
                        IssueInfoHolder issueInfoHolder6 = gdprPdOnNotAuthorizedComputerHolder;
                        List<string> lineItems6 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder6.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems6 = GetDataFilesDetectedNotAuthorizedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 6);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder6.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems6, ref issueDetail,
                            issueInfoHolder6, oldAdditionalInformation);
                        break;

                    // Same test with column 7.
                    case DataSecurityIssueType.PciChdOnNotAuthorizedComputer:
                        IssueInfoHolder issueInfoHolder7 = pciChdOnNotAuthorizedComputerHolder;
                        List<string> lineItems7 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder7.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems7 = GetDataFilesDetectedNotAuthorizedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 7);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder7.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems7, ref issueDetail,
                            issueInfoHolder7, oldAdditionalInformation);
                        break;

                    // Same test with column 8.
                    case DataSecurityIssueType.PiiOnNotAuthorizedComputer:
                        IssueInfoHolder issueInfoHolder8 = piiOnNotAuthorizedComputerHolder;
                        List<string> lineItems8 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder8.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems8 = GetDataFilesDetectedNotAuthorizedDeviceNameIpV4sFromSDAW(sensitiveDataAssessmentWorksheet, 8);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder8.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems8, ref issueDetail,
                            issueInfoHolder8, oldAdditionalInformation);
                        break;

                    // Combines not-authorized domain users from the user access review with
                    // not-authorized local accounts from the local review, both limited to
                    // computers that have a positive count in column 5;
                    // GetLineItemsPotentialDataDetectedLoginIssue describes how logons are
                    // matched.
                    case DataSecurityIssueType.PotentialEphiLogin:
                        IssueInfoHolder issueInfoHolder9 = potentialEphiLoginHolder;
                        List<string> lineItems9 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder9.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems9 = GetLineItemsPotentialDataDetectedLoginIssue(
                            userAccessReviewWorksheet,
                            localUserAccessReviewWorksheet,
                            sensitiveDataAssessmentWorksheet,
                            data,
                            5);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder9.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems9, ref issueDetail,
                            issueInfoHolder9, oldAdditionalInformation);
                        break;

                    // Same login check with column 6.
                    case DataSecurityIssueType.PotentialGdprPdLogin:
                        IssueInfoHolder issueInfoHolder10 = potentialGdprPdLoginHolder;
                        List<string> lineItems10 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder10.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems10 = GetLineItemsPotentialDataDetectedLoginIssue(
                            userAccessReviewWorksheet,
                            localUserAccessReviewWorksheet,
                            sensitiveDataAssessmentWorksheet,
                            data,
                            6);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder10.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems10, ref issueDetail,
                            issueInfoHolder10, oldAdditionalInformation);
                        break;

                    // Same login check with column 7.
                    case DataSecurityIssueType.PotentialPciChdLogin:
                        IssueInfoHolder issueInfoHolder11 = potentialPciChdLoginHolder;
                        List<string> lineItems11 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder11.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems11 = GetLineItemsPotentialDataDetectedLoginIssue(
                            userAccessReviewWorksheet,
                            localUserAccessReviewWorksheet,
                            sensitiveDataAssessmentWorksheet,
                            data,
                            7);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder11.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems11, ref issueDetail,
                            issueInfoHolder11, oldAdditionalInformation);
                        break;

                    // Same login check with column 8.
                    case DataSecurityIssueType.PotentialPiiLogin:
                        IssueInfoHolder issueInfoHolder12 = potentialPiiLoginHolder;
                        List<string> lineItems12 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder12.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems12 = GetLineItemsPotentialDataDetectedLoginIssue(
                            userAccessReviewWorksheet,
                            localUserAccessReviewWorksheet,
                            sensitiveDataAssessmentWorksheet,
                            data,
                            8);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder12.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems12, ref issueDetail,
                            issueInfoHolder12, oldAdditionalInformation);
                        break;

                    // Uses scan data only: the drives returned by
                    // data.GetRemovableUnencryptedDrives, formatted by the encrypted-drive
                    // Calculate variant, which keeps the order it is given instead of sorting.
                    case DataSecurityIssueType.UnencryptedUsbDrives:
                        IssueInfoHolder issueInfoHolder13 = unencryptedUsbDrivesHolder;
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder13.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        List<EncryptedDrive> unencryptedBusbDrives = data.GetRemovableUnencryptedDrives();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder13.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemsEncryptedDrives(unencryptedBusbDrives, ref issueDetail,
                            issueInfoHolder13, oldAdditionalInformation);
                        break;

                    // The list from GetPhysicalDisks(true) is passed with data, because each line
                    // needs the computer name looked up by id.
                    case DataSecurityIssueType.UsbDrives:
                        IssueInfoHolder issueInfoHolder14 = usbDrivesHolder;
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder14.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        List<PhysicalDisk> physicalDisksUsb = data.GetPhysicalDisks(true);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder14.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemsPhysicalDisks(physicalDisksUsb, data, ref issueDetail,
                            issueInfoHolder14, oldAdditionalInformation);
                        break;

                    // Reads the asset inventory only: rows in the two asset tables and in the
                    // non-AD devices table are listed when column 9 reads "Not Authorized".
                    case DataSecurityIssueType.UnauthorizedAsset:
                        IssueInfoHolder issueInfoHolder15 = unauthorizedAssetHolder;
                        List<string> lineItems15 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder15.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems15 = GetDeviceNameIpV4sSubsetHasDeviceClassificationNotAuthorizedCAIFromAIW(assetInventoryWorksheet);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder15.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems15, ref issueDetail,
                            issueInfoHolder15, oldAdditionalInformation);
                        break;

                    // Domain rows come first and local rows are appended; the combined list is
                    // sorted later by the Calculate method.
                    case DataSecurityIssueType.UnauthorizedUser:
                        IssueInfoHolder issueInfoHolder16 = unauthorizedUserHolder;
                        List<string> lineItems16 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder16.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");

                        lineItems16 = GetNotAuthorizedUserNameDisplayNamesFromUAR(userAccessReviewWorksheet);
                        lineItems16.AddRange(GetNotAuthorizedUserNameDisplayNamesFromLUAR(localUserAccessReviewWorksheet));
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder16.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems16, ref issueDetail,
                            issueInfoHolder16, oldAdditionalInformation);
                        break;

                    // Flags computers with a positive count in column 5 whose encryption data
                    // contains the no-encryption marker from AssessmentData; only computers that
                    // appear as keys of the id map built by AssessmentData are checked.
                    case DataSecurityIssueType.UnencryptedComputerDrivesStoringEphi:
                        IssueInfoHolder issueInfoHolder17 = unencryptedComputerDrivesStoringEphiHolder;
                        List<string> lineItems17 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder17.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems17 = GetLineItemsDataFilesDetectedNoEncryptionDetectedIssue(sensitiveDataAssessmentWorksheet,
                            data, 5);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder17.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems17, ref issueDetail,
                            issueInfoHolder17, oldAdditionalInformation);
                        break;

                    // Same encryption check with column 6.
                    case DataSecurityIssueType.UnencryptedComputerDrivesStoringGdprPd:
                        IssueInfoHolder issueInfoHolder18 = unencryptedComputerDrivesStoringGdprPdHolder;
                        List<string> lineItems18 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder18.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems18 = GetLineItemsDataFilesDetectedNoEncryptionDetectedIssue(sensitiveDataAssessmentWorksheet, data, 6);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder18.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems18, ref issueDetail,
                            issueInfoHolder18, oldAdditionalInformation);
                        break;

                    // Same encryption check with column 7.
                    case DataSecurityIssueType.UnencryptedComputerDrivesStoringPciChd:
                        IssueInfoHolder issueInfoHolder19 = unencryptedComputerDrivesStoringPciChdHolder;
                        List<string> lineItems19 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder19.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems19 = GetLineItemsDataFilesDetectedNoEncryptionDetectedIssue(sensitiveDataAssessmentWorksheet, data, 7);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder19.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems19, ref issueDetail,
                            issueInfoHolder19, oldAdditionalInformation);
                        break;

                    // Same encryption check with column 8.
                    case DataSecurityIssueType.UnencryptedComputerDrivesStoringPii:
                        IssueInfoHolder issueInfoHolder20 = unencryptedComputerDrivesStoringPiiHolder;
                        List<string> lineItems20 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder20.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems20 = GetLineItemsDataFilesDetectedNoEncryptionDetectedIssue(sensitiveDataAssessmentWorksheet, data, 8);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder20.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems20, ref issueDetail,
                            issueInfoHolder20, oldAdditionalInformation);
                        break;

                    // Domain former users come from the user access review, plus enabled cloud
                    // users when cloudData is given; local former users from the local review are
                    // appended, keeping only accounts that are not disabled.
                    case DataSecurityIssueType.FormerUserWithEnabledAccount:
                        IssueInfoHolder issueInfoHolder21 = formerUserWithEnabledAccountHolder;
                        List<string> lineItems21 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder21.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems21 = GetLineItemsFormerUserWithEnabledAccountIssue(
                            userAccessReviewWorksheet,
                            data,
                            cloudData);
                        lineItems21.AddRange(GetLineItemsFormerUserLocalAccounts(localUserAccessReviewWorksheet, data));
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder21.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems21, ref issueDetail,
                            issueInfoHolder21, oldAdditionalInformation);
                        break;

                    // Mirror of the former user case for accounts typed "Former Third Party", with
                    // the same cloud and local rules.
                    case DataSecurityIssueType.FormerThirdPartyWithEnabledAccount:
                        IssueInfoHolder issueInfoHolder22 = formerThirdPartyWithEnabledAccountHolder;
                        List<string> lineItems22 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder22.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems22 = GetLineItemsFormerThirdPartyWithEnabledAccountIssue(
                            userAccessReviewWorksheet,
                            data,
                            cloudData);
                        lineItems22.AddRange(GetLineItemsFormerThirdPartyUserLocalAccounts(localUserAccessReviewWorksheet, data));
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder22.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems22, ref issueDetail,
                            issueInfoHolder22, oldAdditionalInformation);
                        break;

                    // Tests logons rather than enabled state: domain accounts with a successful
                    // interactive logon and enabled local accounts whose last logon year is 2000
                    // or later.
                    case DataSecurityIssueType.InteractiveLoginByFormerUserOrThirdParty:
                        IssueInfoHolder issueInfoHolder23 = interactiveLoginByFormerUserOrThirdPartyHolder;
                        List<string> lineItems23 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder23.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems23 = GetLineItemsInteractiveLoginByFormerUserOrThirdPartyIssue(
                            userAccessReviewWorksheet,
                            data);
                        lineItems23.AddRange(GetLineItemsFormerOrThirdPartyInteractiveLoginsLocalAccounts(localUserAccessReviewWorksheet, data));
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder23.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems23, ref issueDetail,
                            issueInfoHolder23, oldAdditionalInformation);
                        break;

                    // Reports shares the file share worksheet marks Authorized whose scanned
                    // counterpart has a matching path, a FullControl entry and an Everyone
                    // trustee.
                    case DataSecurityIssueType.UnrestrictedNetworkShareWithSensitiveData:
                        IssueInfoHolder issueInfoHolder24 = unrestrictedNetworkShareWithSensitiveDataHolder;
                        List<string> lineItems24 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder24.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems24 = GetLineItemsUnrestrictedNetworkShareWithSensitiveDataIssue(
                            fileShareIdentificationWorksheet,
                            data);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder24.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems24, ref issueDetail,
                            issueInfoHolder24, oldAdditionalInformation);
                        break;

                    // Every computer in sa.ComputerList whose logon auditing is off is reported if
                    // it also has a positive count in any of columns 5 to 8.
                    case DataSecurityIssueType.AuditUserLogin:
                        IssueInfoHolder issueInfoHolder25 = auditUserLoginHolder;
                        List<string> lineItems25 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder25.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems25 = GetLineItemsAuditUserLoginIssue(sensitiveDataAssessmentWorksheet,
                            data,
                            sa);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder25.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems25, ref issueDetail,
                            issueInfoHolder25, oldAdditionalInformation);
                        break;

                    // Reads only the dwp worksheet; its items are folder descriptions or names
                    // rather than computers.
                    case DataSecurityIssueType.PiiOnNotAuthorizedDwpFolder:
                        IssueInfoHolder issueInfoHolder26 = piiOnNotAuthorizedDwpFolderHolder;
                        List<string> lineItems26 = new List<string>();
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder26.IssueTypeSuffix + " S " + DateTime.Now.ToString() + "\n");
                        lineItems26 = GetLineItemsPiiOnNotAuthorizedDwpFolderIssue(dwpSensitiveDataAssessmentWorksheet);
                        LogIssueOutput("DataSecurityIssueType." + issueInfoHolder26.IssueTypeSuffix + " F " + DateTime.Now.ToString() + "\n");

                        CalculateDataSecurityIssueDetailLineItemStrings(lineItems26, ref issueDetail,
                            issueInfoHolder26, oldAdditionalInformation);
                        break;
                }

                // Score is set only by the Calculate methods, so a positive value means a case
                // found items or DEBUG forced the copy. Overrides from the report parameters run
                // only then, and may change the scoring after rValue is already true.
                if (issueDetail.Score > 0)
                {
                    rValue = true;
                    OverridesNA.OverrideIssueDetailScoring(reportParameterCollection, issueDetail);
                }
            }
            catch (Exception e)
            {
                // The full exception text is logged and rValue is returned as it stood: false
                // unless the failure came from the override call.
                ReportLogger.Log("Error determining issue: " + e);
            }
            return rValue;
        }

        /// <summary>
        /// Builds the worksheet rows with a positive count in the given column, lets AssessmentData
        /// map them to computer ids, and keeps each computer whose encryption data contains the
        /// marker from GetNoEncryptionDetectedString. Items are formatted from the worksheet row's
        /// DeviceName and IpAddresses, not from scan data. The index is 5, 6, 7 or 8 in the calls
        /// above.
        /// </summary>
        private static List<string> GetLineItemsDataFilesDetectedNoEncryptionDetectedIssue(
            Survey.Model.Survey sensitiveDataAssessmentWorksheet,
            AssessmentData data,
            int SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX)
        {
            List<string> rValue = new List<string>();
            string noEncryptionDetectedString = AssessmentData.GetNoEncryptionDetectedString();

            List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> rows = GetRowsDataFilesDetectedFromSDAW(
                sensitiveDataAssessmentWorksheet,
                SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX);

            Dictionary<int, Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> rowDict = data.GetComputerIdsSDAWRowsDictFromSDAWRows(rows);
            foreach (int computerId in rowDict.Keys)
            {
                // Encryption data is fetched once per mapped computer; a computer is listed when
                // DetectedEncryption contains the marker, whatever else it also contains.
                ComputerEncryption ce = data.GetComputerEncryptionData(computerId);
                if (ce.DetectedEncryption.Contains(noEncryptionDetectedString))
                {
                    Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow row = rowDict[computerId];
                    string lineItem = GetComputerNameIpV4LineItem(row.DeviceName, row.IpAddresses);
                    rValue.Add(lineItem);
                }
            }

            return rValue;
        }

        /// <summary>
        /// Looks up former users from the review, local computer/account rows excluded, in scan
        /// data first; when data is null that step is skipped. When cloudData is given, names not
        /// already found are looked up there and added if their Enabled text is "true" in any
        /// letter case. With both sources null the result is empty.
        /// </summary>
        private static List<string> GetLineItemsFormerUserWithEnabledAccountIssue(
            Survey.Model.Survey userAccessReviewWorksheet,
            AssessmentData data,
            CloudData cloudData)
        {
            List<KeyValuePair<string, string>> domainNameUserNameKvps = GetFormerUserDomainNameUserNameKvpsFromUARomitLocalAccounts(userAccessReviewWorksheet);
            List<string> rValue = new List<string>();
            if (data != null)
            {
                rValue = data.GetUserNameColonDisplayNameStringsFromDomainNameUserNameKvps(domainNameUserNameKvps);
            }
            if (cloudData != null)
            {
                // The user name part of each found item is the text before its first colon,
                // upper-cased; items without a colon are ignored.
                List<string> foundUserNames = rValue.Where(item => item.Contains(":")).Select(item => item.Substring(0, item.IndexOf(":")).ToUpper()).ToList();
                // Both sides are upper-cased before the comparison, so only letter case is
                // ignored; any other difference, such as spacing, keeps a name in the cloud
                // lookup.
                List<string> userNames = domainNameUserNameKvps.Select(item => item.Value).Where(name => !foundUserNames.Contains(name.ToUpper())).ToList();
                // Enabled is compared as text; a null value makes the ?. expression null, which is
                // not equal to "true", so the user is skipped. Cloud lines always use "UserName :
                // DisplayName", even when the display name is empty.
                rValue.AddRange(cloudData.GetUsersFromUserNames(userNames).Where(u => u.Enabled?.ToLower() == "true").Select(u => u.UserName + " : " + u.DisplayName));
            }
            return rValue;
        }

        /// <summary>
        /// Takes local review rows typed exactly "Former User", matches them to scanned local
        /// accounts by computer and account name, and lists each account that is not disabled. For
        /// example an enabled account "temp" on PC1 with an empty full name gives "PC1/temp".
        /// </summary>
        private static List<string> GetLineItemsFormerUserLocalAccounts(Survey.Model.Survey localUserAccessReview, AssessmentData data)
        {
            List<KeyValuePair<string, string>> computerNameUserNameKvps = GetAccountTypedComputerNameUserNameKVPFromLUAR(localUserAccessReview, new string[] { "Former User" });
            Dictionary<int, List<LocalAccount>> localAccountsByComputerId = GetLocalAccountByComputerIdDictFromComputerNameAndUserNameKvp(data, computerNameUserNameKvps);

            List<string> rValue = new List<string>();
            foreach (int computerId in localAccountsByComputerId.Keys)
            {
                List<LocalAccount> accounts = localAccountsByComputerId[computerId];
                foreach (LocalAccount account in accounts)
                {
                    if (!account.Disabled)
                    {
                        rValue.Add(GetUserNameColonDisplayName(account.ComputerName + "/" + account.Name, account.FullName));
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Mirror of the former user method for rows typed "Former Third Party"; the scan lookup
        /// and the cloud merge follow the same rules.
        /// </summary>
        private static List<string> GetLineItemsFormerThirdPartyWithEnabledAccountIssue(
            Survey.Model.Survey userAccessReviewWorksheet,
            AssessmentData data,
            CloudData cloudData)
        {
            List<KeyValuePair<string, string>> domainNameUserNameKvps = GetFormerThirdPartyDomainNameUserNameKvpsFromUARomitLocalAccounts(userAccessReviewWorksheet);
            List<string> rValue = new List<string>();
            if (data != null)
            {
                rValue = data.GetUserNameColonDisplayNameStringsFromDomainNameUserNameKvps(domainNameUserNameKvps);
            }
            if (cloudData != null)
            {
                List<string> foundUserNames = rValue.Where(item => item.Contains(":")).Select(item => item.Substring(0, item.IndexOf(":")).ToUpper()).ToList();
                List<string> userNames = domainNameUserNameKvps.Select(item => item.Value).Where(name => !foundUserNames.Contains(name.ToUpper())).ToList();
                rValue.AddRange(cloudData.GetUsersFromUserNames(userNames).Where(u => u.Enabled?.ToLower() == "true").Select(u => u.UserName + " : " + u.DisplayName));
            }
            return rValue;
        }

        /// <summary>
        /// Same as the local former user method, with the account type "Former Third Party".
        /// </summary>
        private static List<string> GetLineItemsFormerThirdPartyUserLocalAccounts(Survey.Model.Survey localUserAccessReview, AssessmentData data)
        {
            List<KeyValuePair<string, string>> computerNameUserNameKvps = GetAccountTypedComputerNameUserNameKVPFromLUAR(localUserAccessReview, new string[] { "Former Third Party" });
            Dictionary<int, List<LocalAccount>> localAccountsByComputerId = GetLocalAccountByComputerIdDictFromComputerNameAndUserNameKvp(data, computerNameUserNameKvps);

            List<string> rValue = new List<string>();
            foreach (int computerId in localAccountsByComputerId.Keys)
            {
                List<LocalAccount> accounts = localAccountsByComputerId[computerId];
                foreach (LocalAccount account in accounts)
                {
                    if (!account.Disabled)
                    {
                        rValue.Add(GetUserNameColonDisplayName(account.ComputerName + "/" + account.Name, account.FullName));
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Accepts both former account types and lists an account when it is enabled and has a last
        /// logon in year 2000 or later; a LastLogon of DateTime.MinValue, year 1, counts as never
        /// logged on.
        /// </summary>
        private static List<string> GetLineItemsFormerOrThirdPartyInteractiveLoginsLocalAccounts(Survey.Model.Survey localUserAccessReview, AssessmentData data)
        {
            List<KeyValuePair<string, string>> computerNameUserNameKvps = GetAccountTypedComputerNameUserNameKVPFromLUAR(localUserAccessReview, new string[] { "Former User", "Former Third Party" });
            Dictionary<int, List<LocalAccount>> localAccountsByComputerId = GetLocalAccountByComputerIdDictFromComputerNameAndUserNameKvp(data, computerNameUserNameKvps);

            List<string> rValue = new List<string>();
            foreach (int computerId in localAccountsByComputerId.Keys)
            {
                List<LocalAccount> accounts = localAccountsByComputerId[computerId];
                foreach (LocalAccount account in accounts)
                {
                    // This test admits year 2000 itself, whereas GetLocalUsersSuccessfullyLoggedIn
                    // requires a year after 2000.
                    if (!account.Disabled && !(account.LastLogon.Year < 2000))
                    {
                        rValue.Add(GetUserNameColonDisplayName(account.ComputerName + "/" + account.Name, account.FullName));
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Former users and former third parties from the review's "User Access Review" topics are
        /// mapped to user ids in scan data. Each id for which UserHasSuccessfulInteractiveLogon,
        /// called with false, returns true becomes "UserName : DisplayName". Cloud data is not
        /// consulted here.
        /// </summary>
        private static List<string> GetLineItemsInteractiveLoginByFormerUserOrThirdPartyIssue(
            Survey.Model.Survey userAccessReviewWorksheet,
            AssessmentData data)
        {
            List<string> rValue = new List<string>();
            List<KeyValuePair<string, string>> domainNameUserNameKvps = GetFormerUserOrFormerThirdPartyDomainNameUserNameKvpsFromUARomitLocalAccountsAA(userAccessReviewWorksheet);
            List<int> userIds = data.GetUserIdsFromDomainNameUserNameKvps(domainNameUserNameKvps);
            foreach (int userId in userIds)
            {
                if (data.UserHasSuccessfulInteractiveLogon(userId, false))
                {
                    User user = data.GetUserById(userId);
                    string item = user.UserName + " : " + user.DisplayName;
                    rValue.Add(item);
                }
            }
            return rValue;
        }

        private static List<string> GetLineItemsUnrestrictedNetworkShareWithSensitiveDataIssue(
            Survey.Model.Survey fileShareIdentificationWorksheet,
            AssessmentData data)
        {
            List<string> rValue = new List<string>();
            List<Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow> authorizedRows = GetStorageAuthorizationAuthorizedRowsFromFSIW(fileShareIdentificationWorksheet);
            // Scanned shares are indexed by domain and then by share name, and domains with no
            // shares are dropped, so each worksheet row needs only two lookups.
            Dictionary<string, Dictionary<string, Share>> dataFssByDomain = Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.GetSharesByDomain(data)
                .Where(ds => ds.Value.Any())
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToDictionary(s => s.Name));

            foreach (Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow row in authorizedRows)
            {
                // A row whose domain or share name has no scanned counterpart is skipped; both
                // lookups use exact keys.
                if (dataFssByDomain.TryGetValue(row.Domain, out Dictionary<string, Share> dataFssByName))
                {
                    if (dataFssByName.TryGetValue(row.Share, out Share dataFs))
                    {
                        // All three tests must hold. Path and Location are compared with
                        // case-sensitive Equals, so "D:\Data" and "d:\data" do not match; the
                        // FullControl and Everyone tests accept a hit in any entry of their lists.
                        bool pathMatch = dataFs.Path.Equals(row.Location);
                        bool hasFullControl = dataFs.FolderSecurityList.Any(fs => fs.Rights.ContainsIgnoreCase("FullControl"));
                        bool isEveryoneTrustee = dataFs.TrusteeList.Any(t => t.Name.ContainsIgnoreCase("Everyone"));
                        if (pathMatch && hasFullControl && isEveryoneTrustee)
                        {
                            // The line shows the scanned name and path, for example "Data :
                            // D:\Data".
                            rValue.Add(GetShareNameColonSharePathLineItem(dataFs.Name, dataFs.Path));
                        }
                    }
                }
            }

            return rValue;
        }

        /// <summary>
        /// Reports computers whose "Audit Logon Events" policy is off and that have a positive
        /// count in any of columns 5 to 8. The worksheet rows are mapped to computer ids and a
        /// short domain name per id comes from scan data; both maps feed the name and domain match
        /// below.
        /// </summary>
        private static List<string> GetLineItemsAuditUserLoginIssue(
            Survey.Model.Survey sensitiveDataAssessmentWorksheet,
            AssessmentData data,
            SecurityAssessment sa)
        {
            List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> rows = GetRowsSensitiveDataFilesDetectedFromSDAW(
                sensitiveDataAssessmentWorksheet);
            Dictionary<int, Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> sdawByComputerId = data.GetComputerIdsSDAWRowsDictFromSDAWRows(rows);
            Dictionary<int, string> shortDomainNameByComputerId = data.GetComputerIdsDomainShortNamesDict();

            List<string> rValue = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                // A fresh map per computer; when csa is null it stays empty and that computer
                // contributes nothing.
                Dictionary<string, List<PolicySettingRow>> audits = new Dictionary<string, List<PolicySettingRow>>();
                if (csa != null)
                {
                    // When the computer has no stored auditpol output, only its audit policy is
                    // passed; otherwise the output is passed too.
                    if (string.IsNullOrEmpty(csa.auditpolOutput))
                    {
                        sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref audits);
                    }
                    else
                    {
                        sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref audits, csa.auditpolOutput);
                    }
                }

                foreach (string auditprop in audits.Keys)
                {
                    List<PolicySettingRow> auditValues = audits[auditprop];
                    foreach (PolicySettingRow psr in auditValues)
                    {
                        // Property and setting are compared upper-cased, so "Audit logon events"
                        // and "No auditing" also match; any other setting value is not reported.
                        if (auditprop.ToUpper() == "AUDIT LOGON EVENTS")
                        {
                            if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                            {
                                // A computer is added once per qualifying policy row, and nothing
                                // here or in the Calculate step removes repeats.
                                Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow rowRow = GetSensitiveDataAssessmentWorksheetTableRowMatchingComputerNameShortDomainName(
                                    sdawByComputerId,
                                    shortDomainNameByComputerId,
                                    csa.computerName,
                                    csa.userDomain);
                                // A computer with auditing off but no sensitive-data row matching
                                // both its name and its domain is not reported.
                                if (rowRow != null)
                                {
                                    string lineItem = GetComputerNameIpV4LineItem(rowRow.DeviceName, rowRow.IpAddresses);
                                    rValue.Add(lineItem);
                                }
                            }
                        }
                    }
                }
            }

            return rValue;
        }

        /// <summary>
        /// Scans the dwp worksheet for rows whose column 3 reads exactly "Not Authorized" and whose
        /// column 4 count is positive, and lists each distinct description, or the name when no
        /// description is filled.
        /// </summary>
        private static List<string> GetLineItemsPiiOnNotAuthorizedDwpFolderIssue(
            Survey.Model.Survey dwpSensitiveDataAssessmentWorksheet)
        {
            List<string> rValue = new List<string>();

            if (dwpSensitiveDataAssessmentWorksheet != null)
            {
                foreach (Survey.Model.Category c in dwpSensitiveDataAssessmentWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string authorizedText = row.GetInformRowCellString(3);
                                if (authorizedText.Equals("Not Authorized"))
                                {
                                    string factIdCountText = row.GetInformRowCellString(4);
                                    if (IsAboveZeroAfterSuccessfulStringParse(factIdCountText))
                                    {
                                        //Get item path
                                        bool nameFilled = false;
                                        string name = row.GetInformRowCellStringAndIsItFilled(1, ref nameFilled);

                                        bool descriptionFilled = false;
                                        string description = row.GetInformRowCellStringAndIsItFilled(2, ref descriptionFilled);

                                        //Prefer DWP description over name, as description is more likely to be the item path
                                        string lineItem = "";
                                        // Example: description "\\srv\proj\A" and name "Project A"
                                        // both filled give the description; an unfilled
                                        // description with name "Project A" gives "Project A";
                                        // neither filled leaves an empty string, which is dropped
                                        // below.
                                        if (descriptionFilled)
                                        {
                                            lineItem = description;
                                        }
                                        else if (nameFilled)
                                        {
                                            lineItem = name;
                                        }

                                        if (!string.IsNullOrEmpty(lineItem))
                                        {
                                            // Repeats are removed with exact string comparison, so
                                            // two rows with the same path yield one item.
                                            if (!rValue.Contains(lineItem))
                                            {
                                                rValue.Add(lineItem);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return rValue;
        }

        /// <summary>
        /// Returns the first entry, in dictionary enumeration order, whose DeviceName equals the
        /// computer name and whose id maps to a short domain name equal to csaUserDomain; both
        /// comparisons are case-sensitive. Returns null when nothing matches, including when an id
        /// has no domain entry.
        /// </summary>
        private static Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow GetSensitiveDataAssessmentWorksheetTableRowMatchingComputerNameShortDomainName(
            Dictionary<int, Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> computerIdsSDAWRowsDict,
            Dictionary<int, string> computerIdsDomainShortNamesDict,
            string csaComputerName,
            string csaUserDomain)
        {
            Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow rValue = null;

            foreach (KeyValuePair<int, Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> item in computerIdsSDAWRowsDict)
            {
                int computerId = item.Key;

                bool computerNameMatch = false;
                Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow row = item.Value;
                if (row.DeviceName.Equals(csaComputerName))
                {
                    computerNameMatch = true;
                }

                bool shortDomainNameMatch = false;
                if (computerIdsDomainShortNamesDict.ContainsKey(computerId))
                {
                    string shortDomainName = computerIdsDomainShortNamesDict[computerId];
                    if (shortDomainName.Equals(csaUserDomain))
                    {
                        shortDomainNameMatch = true;
                    }
                }

                if (computerNameMatch && shortDomainNameMatch)
                {
                    rValue = row;
                    break;
                }
            }

            return rValue;
        }

        /// <summary>
        /// Returns true at the first row whose Share, Location and Domain all equal the arguments
        /// exactly; an empty list gives false.
        /// </summary>
        private static bool FileShareIdentificationWorksheetTableRowsContainsShare(
            List<Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow> fileShareIdentificationWorksheetTableRows,
            string share,
            string location,
            string domain)
        {
            bool rValue = false;
            foreach (Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow row in fileShareIdentificationWorksheetTableRows)
            {
                bool sharesEqual = row.Share.Equals(share);
                bool locationsEqual = row.Location.Equals(location);
                bool domainsEqual = row.Domain.Equals(domain);
                if (sharesEqual && locationsEqual && domainsEqual)
                {
                    rValue = true;
                    break;
                }
            }
            return rValue;
        }

        /// <summary>
        /// Builds not-authorized domain users from "User Access Review" topics, local rows
        /// excluded, and not-authorized local computer/account pairs from the local review. It also
        /// finds computer ids with a positive count in the given column. Domain results come from
        /// GetUsersAndUserNamesSuccessfullyLoggedIntoLogonEventDict over those computers' logon
        /// events, and local results from GetLocalUsersSuccessfullyLoggedIn are appended.
        /// </summary>
        private static List<string> GetLineItemsPotentialDataDetectedLoginIssue(
            Survey.Model.Survey userAccessReviewWorksheet,
            Survey.Model.Survey localUserAccessReviewWorksheet,
            Survey.Model.Survey sensitiveDataAssessmentWorksheet,
            AssessmentData data,
            int SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX)
        {
            List<string> rValue = new List<string>();

            List<KeyValuePair<string, string>> notAuthorizedDomainNameUserNameKvps = GetNotAuthorizedDomainNameUserNameKvpsFromUARomitLocalAccountsAA(userAccessReviewWorksheet);
            List<KeyValuePair<string, string>> notAuthorizedComputerNameUserNameKvps = GetNotAuthorizedComputerNameUserNameKvpsFromLUAR(localUserAccessReviewWorksheet);

            List<KeyValuePair<string, string>> dataFilesDetectedDomainNameComputerNameKvps = GetDataFilesDetectedDomainNameComputerNameKvpsFromSDAW(
                sensitiveDataAssessmentWorksheet,
                SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX);
            List<int> computerIds = data.GetComputerIdsFromDomainNameComputerNameKvps(dataFilesDetectedDomainNameComputerNameKvps);

            // The logon event dictionary is built only for the computers holding the chosen data
            // type, so logons on other computers are never considered.
            Dictionary<int, List<int>> computerLogonEvents = Util.Issues.HIPAA.HipaaGeneral.GetLogonEventDictionary(data, computerIds);
            List<int> userIds = data.GetUserIdsFromDomainNameUserNameKvps(notAuthorizedDomainNameUserNameKvps);
            Dictionary<int, List<LocalAccount>> localAccountsByComputerId = GetLocalAccountByComputerIdDictFromComputerNameAndUserNameKvp(data, notAuthorizedComputerNameUserNameKvps);

            // The domain result replaces the empty list, and the local result is then appended to
            // it.
            rValue = data.GetUsersAndUserNamesSuccessfullyLoggedIntoLogonEventDict(computerLogonEvents, userIds);

            rValue.AddRange(GetLocalUsersSuccessfullyLoggedIn(computerIds, localAccountsByComputerId));
            return rValue;
        }

        /// <summary>
        /// Pairs the category Id, used here as the domain name, with the column 0 computer name for
        /// every row with a positive count in the given column; the user review readers take the
        /// category Name instead.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetDataFilesDetectedDomainNameComputerNameKvpsFromSDAW(Survey.Model.Survey sensitiveDataAssessmentWorksheet,
            int SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX)
        {
            List<KeyValuePair<string, string>> rValue = new List<KeyValuePair<string, string>>();
            if (sensitiveDataAssessmentWorksheet != null)
            {
                foreach (Survey.Model.Category c in sensitiveDataAssessmentWorksheet.Categories)
                {
                    string domainName = c.Id;
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string noEncryptionDetectedCount = row.GetInformRowCellString(SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX);
                                if (IsAboveZeroAfterSuccessfulStringParse(noEncryptionDetectedCount))
                                {
                                    string computerName = row.GetInformRowCellString(0);
                                    KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(domainName, computerName);
                                    rValue.Add(kvp);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Same walk as the pair reader above, but each qualifying row is wrapped with its category
        /// in a SensitiveDataAssessmentWorksheetTableRow, whose DeviceName and IpAddresses the
        /// encryption check uses and which AssessmentData maps to computer ids.
        /// </summary>
        private static List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> GetRowsDataFilesDetectedFromSDAW(Survey.Model.Survey sensitiveDataAssessmentWorksheet,
            int SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX)
        {
            List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> rValue = new List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow>();
            if (sensitiveDataAssessmentWorksheet != null)
            {
                foreach (Survey.Model.Category c in sensitiveDataAssessmentWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string noEncryptionDetectedCount = row.GetInformRowCellString(SensitiveDataAssessmentWorksheetBuilder_DATA_FILES_DETECTED_INDEX);
                                if (IsAboveZeroAfterSuccessfulStringParse(noEncryptionDetectedCount))
                                {
                                    Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow sdawTr = new Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow(row, c);
                                    rValue.Add(sdawTr);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Collects rows with a positive count in any of columns 5, 6, 7 or 8 by passing each row
        /// to the add helper once per column.
        /// </summary>
        private static List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> GetRowsSensitiveDataFilesDetectedFromSDAW(
            Survey.Model.Survey sensitiveDataAssessmentWorksheet)
        {
            List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> rValue = new List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow>();
            if (sensitiveDataAssessmentWorksheet != null)
            {
                foreach (Survey.Model.Category c in sensitiveDataAssessmentWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                AddSensitiveDataAssessmentWorksheetTableRowToListIfDataFilesDetectedForType(row, ref rValue, c, 5);
                                AddSensitiveDataAssessmentWorksheetTableRowToListIfDataFilesDetectedForType(row, ref rValue, c, 6);
                                AddSensitiveDataAssessmentWorksheetTableRowToListIfDataFilesDetectedForType(row, ref rValue, c, 7);
                                AddSensitiveDataAssessmentWorksheetTableRowToListIfDataFilesDetectedForType(row, ref rValue, c, 8);
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Adds a wrapper for the row when the given column is positive and the list does not
        /// already contain an equal one. Contains uses the wrapper type's own equality, so whether
        /// a row positive in several columns is kept once depends on how that type compares
        /// instances.
        /// </summary>
        private static void AddSensitiveDataAssessmentWorksheetTableRowToListIfDataFilesDetectedForType(
            InformTableRow row,
            ref List<Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> rValue,
            Survey.Model.Category c,
            int SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX)
        {
            string dataFilesDetectedString = row.GetInformRowCellString(SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX);
            if (IsAboveZeroAfterSuccessfulStringParse(dataFilesDetectedString))
            {
                Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow sdawTr = new Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow(row, c);
                if (!rValue.Contains(sdawTr))
                {
                    rValue.Add(sdawTr);
                }
            }
        }

        /// <summary>
        /// Yields (category Name, user name) pairs for rows in topics named exactly "User Access
        /// Review" whose column 5 is exactly "No".
        /// </summary>
        private static List<KeyValuePair<string, string>> GetNotAuthorizedDomainNameUserNameKvpsFromUARomitLocalAccountsAA(Survey.Model.Survey userAccessReviewWorksheet)
        {
            List<KeyValuePair<string, string>> rValue = new List<KeyValuePair<string, string>>();

            if (userAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in userAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        if (t.Name.Equals("User Access Review"))
                        {
                            List<InformTableRow> rows = t.Table.Rows;
                            foreach (InformTableRow row in rows)
                            {
                                if (row.Cells.Count > 0)
                                {
                                    string authorizedString = row.GetInformRowCellString(5);
                                    if (authorizedString.Equals("No"))
                                    {
                                        string domainName = c.Name;
                                        string userName = row.GetInformRowCellString(0);
                                        // Names with a slash are skipped, leaving domain accounts
                                        // only: "PC1/admin" is dropped and "jdoe" kept.
                                        if (userName.Contains(@"/"))
                                        {
                                            continue;
                                        }
                                        KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(domainName, userName);
                                        rValue.Add(kvp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Reads topics named "Local Computer User Access Review" and, where column 5 is "No",
        /// splits column 0 at its first slash: "PC1/admin" gives ("PC1", "admin"). A value without
        /// a slash is skipped.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetNotAuthorizedComputerNameUserNameKvpsFromLUAR(Survey.Model.Survey localUserAccessReviewWorksheet)
        {
            List<KeyValuePair<string, string>> rValue = new List<KeyValuePair<string, string>>();

            if (localUserAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in localUserAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        if (t.Name.Equals("Local Computer User Access Review"))
                        {
                            List<InformTableRow> rows = t.Table.Rows;
                            foreach (InformTableRow row in rows)
                            {
                                if (row.Cells.Count > 0)
                                {
                                    string authorizedString = row.GetInformRowCellString(5);
                                    if (authorizedString.Equals("No"))
                                    {
                                        string ComputerNameSlashSAMAccountName = row.GetInformRowCellString(0);
                                        if (ComputerNameSlashSAMAccountName.Contains(@"/"))
                                        {
                                            string computerName = ComputerNameSlashSAMAccountName.Substring(0, ComputerNameSlashSAMAccountName.IndexOf(@"/"));
                                            string samAccountName = ComputerNameSlashSAMAccountName.Substring(ComputerNameSlashSAMAccountName.IndexOf(@"/") + 1);
                                            KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(computerName, samAccountName);
                                            rValue.Add(kvp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Returns scanned local accounts grouped by ComputerId, keeping only those whose
        /// ComputerName and Name appear together in the pairs. A null data gives an empty map, and
        /// computers or accounts absent from scan data simply do not appear.
        /// </summary>
        private static Dictionary<int, List<LocalAccount>> GetLocalAccountByComputerIdDictFromComputerNameAndUserNameKvp(
            AssessmentData data,
            List<KeyValuePair<string, string>> computerNameUserNameKvps)
        {
            if (data == null)
            {
                return new Dictionary<int, List<LocalAccount>>();
            }

            List<LocalAccount> localAccounts = data.GetLocalAccounts();

            // Build lookup: computerName → set of account names we care about
            Dictionary<string, HashSet<string>> allowedByComputer =
                new Dictionary<string, HashSet<string>>();
            // Repeated pairs collapse in the HashSet. The default string comparers are ordinal and
            // case-sensitive, so "PC1" and "pc1" are different computers.
            foreach (KeyValuePair<string, string> kvp in computerNameUserNameKvps)
            {
                if (!allowedByComputer.ContainsKey(kvp.Key))
                    allowedByComputer[kvp.Key] = new HashSet<string>();
                allowedByComputer[kvp.Key].Add(kvp.Value);
            }

            // Filter local accounts to only those matching computer + name,
            // grouping by ComputerId
            Dictionary<int, List<LocalAccount>> rValue =
                new Dictionary<int, List<LocalAccount>>();

            foreach (LocalAccount la in localAccounts)
            {
                // Example: pairs ("PC1", "admin") and ("PC1", "temp") keep the scanned accounts
                // PC1/admin and PC1/temp and drop PC1/guest and PC2/admin.
                if (allowedByComputer.ContainsKey(la.ComputerName)
                    && allowedByComputer[la.ComputerName].Contains(la.Name))
                {
                    if (!rValue.ContainsKey(la.ComputerId))
                        rValue[la.ComputerId] = new List<LocalAccount>();
                    rValue[la.ComputerId].Add(la);
                }
            }

            return rValue;
        }

        /// <summary>
        /// Walks the given computer ids in order and lists each matching local account whose last
        /// logon year is after 2000, formatted as computer/name with the full name appended when
        /// present. Ids with no entry in the map are skipped.
        /// </summary>
        private static List<string> GetLocalUsersSuccessfullyLoggedIn(
            List<int> computerIds,
            Dictionary<int, List<LocalAccount>> localAccountsByComputerId)
        {
            List<string> rValue = new List<string>();

            foreach (int computerId in computerIds)
            {
                if (!localAccountsByComputerId.TryGetValue(computerId, out List<LocalAccount> localAccounts))
                    continue;
                foreach (LocalAccount localAccount in localAccounts)
                {
                    if (localAccount.LastLogon.Year > 2000)
                        rValue.Add(GetUserNameColonDisplayName(localAccount.ComputerName + "/" + localAccount.Name, localAccount.FullName));
                }
            }
            return rValue;
        }

        /// <summary>
        /// Unlike the AA variant below, every topic is read, not only "User Access Review"; column
        /// 4 must be exactly "Former User", and slash-form names are skipped.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetFormerUserDomainNameUserNameKvpsFromUARomitLocalAccounts(Survey.Model.Survey userAccessReviewWorksheet)
        {
            List<KeyValuePair<string, string>> rValue = new List<KeyValuePair<string, string>>();

            if (userAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in userAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string accountTypeString = row.GetInformRowCellString(4);
                                if (accountTypeString.Equals("Former User"))
                                {
                                    string domainName = c.Name;
                                    string userName = row.GetInformRowCellString(0);
                                    if (userName.Contains(@"/"))
                                    {
                                        continue;
                                    }
                                    KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(domainName, userName);
                                    rValue.Add(kvp);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Returns (computer, account) pairs for local review rows whose column 4 equals one of the
        /// given types, compared case-sensitively; every topic is read. Cell 0 is split at its
        /// first slash, so "PC1/svc" gives ("PC1", "svc").
        /// </summary>
        private static List<KeyValuePair<string, string>> GetAccountTypedComputerNameUserNameKVPFromLUAR(
            Survey.Model.Survey localUserAccessReviewWorksheet,
            string[] accountTypeEquals)
        {
            List<KeyValuePair<string, string>> rValue = new List<KeyValuePair<string, string>>();

            if (localUserAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in localUserAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string accountTypeString = row.GetInformRowCellString(4);
                                if (accountTypeEquals.Contains(accountTypeString))
                                {
                                    string ComputerNameSlashSAMAccountName = row.GetInformRowCellString(0);
                                    string computerName = ComputerNameSlashSAMAccountName.Substring(0, ComputerNameSlashSAMAccountName.IndexOf(@"/"));
                                    string samAccountName = ComputerNameSlashSAMAccountName.Substring(ComputerNameSlashSAMAccountName.IndexOf(@"/") + 1);
                                    KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(computerName, samAccountName);
                                    rValue.Add(kvp);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Same reader as the former user one, matching column 4 against "Former Third Party".
        /// </summary>
        private static List<KeyValuePair<string, string>> GetFormerThirdPartyDomainNameUserNameKvpsFromUARomitLocalAccounts(Survey.Model.Survey userAccessReviewWorksheet)
        {
            List<KeyValuePair<string, string>> rValue = new List<KeyValuePair<string, string>>();

            if (userAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in userAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string accountTypeString = row.GetInformRowCellString(4);
                                if (accountTypeString.Equals("Former Third Party"))
                                {
                                    string domainName = c.Name;
                                    string userName = row.GetInformRowCellString(0);
                                    if (userName.Contains(@"/"))
                                    {
                                        continue;
                                    }
                                    KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(domainName, userName);
                                    rValue.Add(kvp);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Accepts either former account type, but only inside topics named "User Access Review",
        /// and skips slash-form names.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetFormerUserOrFormerThirdPartyDomainNameUserNameKvpsFromUARomitLocalAccountsAA(Survey.Model.Survey userAccessReviewWorksheet)
        {
            List<KeyValuePair<string, string>> rValue = new List<KeyValuePair<string, string>>();

            if (userAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in userAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        if (t.Name.Equals("User Access Review"))
                        {
                            List<InformTableRow> rows = t.Table.Rows;
                            foreach (InformTableRow row in rows)
                            {
                                if (row.Cells.Count > 0)
                                {
                                    string accountTypeString = row.GetInformRowCellString(4);
                                    bool isFormerUserOrFormerThirdParty = accountTypeString.Equals("Former User") ||
                                                                          accountTypeString.Equals("Former Third Party");
                                    if (isFormerUserOrFormerThirdParty)
                                    {
                                        string domainName = c.Name;
                                        string userName = row.GetInformRowCellString(0);
                                        if (userName.Contains(@"/"))
                                        {
                                            continue;
                                        }
                                        KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(domainName, userName);
                                        rValue.Add(kvp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Keeps rows of the file share worksheet whose StorageAuthorization is exactly
        /// "Authorized"; the rows themselves come from the worksheet builder.
        /// </summary>
        private static List<Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow> GetStorageAuthorizationAuthorizedRowsFromFSIW(Survey.Model.Survey fileShareIdentificationWorksheet)
        {
            List<Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow> rValue = new List<Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow>();
            List<Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow> rows = Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.GetFileShareIdentificationWorksheetTableRows(fileShareIdentificationWorksheet);
            foreach (Survey.Builders.CM2.FileShareIdentificationWorksheetBuilder.FileShareIdentificationWorksheetTableRow row in rows)
            {
                if (row.StorageAuthorization.Equals("Authorized"))
                {
                    rValue.Add(row);
                }
            }
            return rValue;
        }

        /// <summary>
        /// Appends " : displayName" only when the display name is non-empty: ("svc1", "Backup
        /// Service") gives "svc1 : Backup Service" and ("svc1", "") gives "svc1".
        /// </summary>
        private static string GetUserNameColonDisplayName(string userName, string displayName)
        {
            string rValue = userName;
            if (!string.IsNullOrEmpty(displayName))
            {
                rValue += " : " + displayName;
            }
            return rValue;
        }

        /// <summary>
        /// Lists column 0 and column 1 of every row whose column 5 is "No", across all topics of
        /// the user access review; slash-form names are kept here.
        /// </summary>
        private static List<string> GetNotAuthorizedUserNameDisplayNamesFromUAR(Survey.Model.Survey userAccessReviewWorksheet)
        {
            List<string> rValue = new List<string>();
            if (userAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in userAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string authorizedString = row.GetInformRowCellString(5);
                                if (authorizedString.Equals("No"))
                                {
                                    string userName = row.GetInformRowCellString(0);
                                    string displayName = row.GetInformRowCellString(1);
                                    string display = GetUserNameColonDisplayName(userName, displayName);
                                    rValue.Add(display);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Same reader for the local review, so its items carry the computer/account form found in
        /// column 0.
        /// </summary>
        private static List<string> GetNotAuthorizedUserNameDisplayNamesFromLUAR(Survey.Model.Survey localUserAccessReviewWorksheet)
        {
            List<string> rValue = new List<string>();
            if (localUserAccessReviewWorksheet != null)
            {
                foreach (Survey.Model.Category c in localUserAccessReviewWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string authorizedString = row.GetInformRowCellString(5);
                                if (authorizedString.Equals("No"))
                                {
                                    string userName = row.GetInformRowCellString(0);
                                    string displayName = row.GetInformRowCellString(1);
                                    string display = GetUserNameColonDisplayName(userName, displayName);
                                    rValue.Add(display);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Lists computers with a positive count in the given column whose column 9 is exactly "Not
        /// Authorized"; any other text, blanks included, is not reported.
        /// </summary>
        private static List<string> GetDataFilesDetectedNotAuthorizedDeviceNameIpV4sFromSDAW(Survey.Model.Survey sensitiveDataAssessmentWorksheet,
            int SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX)
        {
            List<string> rValue = new List<string>();
            if (sensitiveDataAssessmentWorksheet != null)
            {
                foreach (Survey.Model.Category c in sensitiveDataAssessmentWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string noEncryptionDetectedCount = row.GetInformRowCellString(SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX);
                                if (IsAboveZeroAfterSuccessfulStringParse(noEncryptionDetectedCount))
                                {
                                    string approvedString = row.GetInformRowCellString(9);
                                    if (approvedString.Equals("Not Authorized"))
                                    {
                                        string computerName = row.GetInformRowCellString(0);
                                        string ipV4Addresses = row.GetInformRowCellString(2);
                                        string lineItem = GetComputerNameIpV4LineItem(
                                            computerName,
                                            ipV4Addresses);
                                        rValue.Add(lineItem);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Builds the full list of "name / IP" strings for computers with a positive count in the
        /// given column; the backup checks filter it against the asset inventory. Repeats are kept.
        /// </summary>
        private static List<string> GetDataFilesDetectedDeviceNameIpV4sFromSDAW(Survey.Model.Survey sensitiveDataAssessmentWorksheet,
            int SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX)
        {
            List<string> rValue = new List<string>();
            if (sensitiveDataAssessmentWorksheet != null)
            {
                foreach (Survey.Model.Category c in sensitiveDataAssessmentWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                string dataFilesDetected = row.GetInformRowCellString(SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX);
                                if (IsAboveZeroAfterSuccessfulStringParse(dataFilesDetected))
                                {
                                    string computerName = row.GetInformRowCellString(0);
                                    string ipV4Addresses = row.GetInformRowCellString(2);
                                    string lineItem = GetComputerNameIpV4LineItem(
                                        computerName,
                                        ipV4Addresses);
                                    rValue.Add(lineItem);
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Union across columns 5 to 8, with one entry per distinct "name / IP" string.
        /// </summary>
        private static List<string> GetSensitiveDataFilesDetectedDeviceNameIpV4sFromSDAW(Survey.Model.Survey sensitiveDataAssessmentWorksheet)
        {
            List<string> rValue = new List<string>();
            if (sensitiveDataAssessmentWorksheet != null)
            {
                foreach (Survey.Model.Category c in sensitiveDataAssessmentWorksheet.Categories)
                {
                    foreach (Survey.Model.Topic t in c.Topics)
                    {
                        List<InformTableRow> rows = t.Table.Rows;
                        foreach (InformTableRow row in rows)
                        {
                            if (row.Cells.Count > 0)
                            {
                                AddDeviceNameIpV4toStringListIfDataFilesDetectedForType(row, ref rValue, 5);
                                AddDeviceNameIpV4toStringListIfDataFilesDetectedForType(row, ref rValue, 6);
                                AddDeviceNameIpV4toStringListIfDataFilesDetectedForType(row, ref rValue, 7);
                                AddDeviceNameIpV4toStringListIfDataFilesDetectedForType(row, ref rValue, 8);
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Adds the row's "name / IP" string when the column count is positive and the string is
        /// not already present; a row with both name and IP empty adds "" at most once.
        /// </summary>
        private static void AddDeviceNameIpV4toStringListIfDataFilesDetectedForType(
            InformTableRow row,
            ref List<string> rValue,
            int SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX)
        {
            string dataFilesDetectedString = row.GetInformRowCellString(SensitiveDataAssessmentWorksheetBuilderDATA_FILES_DETECTED_INDEX);
            if (IsAboveZeroAfterSuccessfulStringParse(dataFilesDetectedString))
            {
                string computerName = row.GetInformRowCellString(0);
                string ipV4Addresses = row.GetInformRowCellString(2);
                string lineItem = GetComputerNameIpV4LineItem(
                    computerName,
                    ipV4Addresses);
                if (!rValue.Contains(lineItem))
                {
                    rValue.Add(lineItem);
                }
            }
        }

        private static List<string> GetDeviceNameIpV4sSubsetHasBackupAgentNoOnlyCAIFromAIW(Survey.Model.Survey assetInventoryWorksheet,
            List<string> deviceNameIpV4sFullSetContainingSensitiveData)
        {
            List<string> rValue = new List<string>();

            if (assetInventoryWorksheet != null)
            {
                foreach (Survey.Model.Category c in assetInventoryWorksheet.Categories)
                {
                    if (c.Id.Equals("assetinventory"))
                    {
                        foreach (Survey.Model.Topic t in c.Topics)
                        {
                            if (t.Id.Equals("NIST_ASSET_TABLE"))
                            {
                                List<InformTableRow> rows = t.Table.Rows;
                                foreach (InformTableRow row in rows)
                                {
                                    if (row.Cells.Count > 0)
                                    {
                                        string approvedString = row.GetInformRowCellString(8);
                                        if (approvedString.Equals("No"))
                                        {
                                            string computerName = row.GetInformRowCellString(0);
                                            string ipV4Addresses = row.GetInformRowCellString(2);
                                            string cn_ip = GetComputerNameIpV4LineItem(
                                                computerName,
                                                ipV4Addresses);
                                            if (deviceNameIpV4sFullSetContainingSensitiveData.Contains(cn_ip))
                                            {
                                                rValue.Add(cn_ip);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// Reads the two NIST asset tables, where column 0 is the name and column 2 the IP, and the
        /// non-AD devices table, where column 1 is the name and column 0 the IP. Rows with column 9
        /// "Not Authorized" are listed, with no deduplication across tables.
        /// </summary>
        private static List<string> GetDeviceNameIpV4sSubsetHasDeviceClassificationNotAuthorizedCAIFromAIW(
            Survey.Model.Survey assetInventoryWorksheet)
        {
            List<string> rValue = new List<string>();

            if (assetInventoryWorksheet != null)
            {
                foreach (Survey.Model.Category c in assetInventoryWorksheet.Categories)
                {
                    if (c.Id.Equals("assetinventory"))
                    {
                        foreach (Survey.Model.Topic t in c.Topics)
                        {
                            if (t.Id.Equals("NIST_ASSET_TABLE") || t.Id.Equals("NIST_ADDITIONAL_ASSET_TABLE"))
                            {
                                List<InformTableRow> rows = t.Table.Rows;
                                foreach (InformTableRow row in rows)
                                {
                                    if (row.Cells.Count > 0)
                                    {
                                        string approvedString = row.GetInformRowCellString(9);
                                        if (approvedString.Equals("Not Authorized"))
                                        {
                                            string computerName = row.GetInformRowCellString(0);
                                            string ipV4Addresses = row.GetInformRowCellString(2);
                                            string lineItem = GetComputerNameIpV4LineItem(
                                                computerName,
                                                ipV4Addresses);
                                            rValue.Add(lineItem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Tested independently of the previous if, so each category is checked against
                    // both Ids.
                    if (c.Id.Equals("nonaddevices"))
                    {
                        foreach (Survey.Model.Topic t in c.Topics)
                        {
                            if (t.Id.Equals("NON_AD_DEVICES_TABLE"))
                            {
                                List<InformTableRow> rows = t.Table.Rows;
                                foreach (InformTableRow row in rows)
                                {
                                    if (row.Cells.Count > 0)
                                    {
                                        string approvedString = row.GetInformRowCellString(9);
                                        if (approvedString.Equals("Not Authorized"))
                                        {
                                            string computerName = row.GetInformRowCellString(1);
                                            string ipV4Addresses = row.GetInformRowCellString(0);
                                            string lineItem = GetComputerNameIpV4LineItem(
                                                computerName,
                                                ipV4Addresses);
                                            rValue.Add(lineItem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rValue;
        }

        /// <summary>
        /// When disks exist or DEBUG is set, copies the holder into issueDetail and adds one line
        /// per disk as computer name, dash, volume and model. Only the last volume is used: volumes
        /// {"E:", "F:"} give "PC1 - F: Model"; a null list leaves two spaces between the dash and
        /// the model.
        /// </summary>
        private static void CalculateDataSecurityIssueDetailLineItemsPhysicalDisks(
            List<PhysicalDisk> physicalDisks,
            AssessmentData data,
            ref DataSecurityIssueDetail issueDetail,
            IssueInfoHolder iih,
            List<string> oldAdditionalInformation)
        {
            if (physicalDisks.Count > 0 || DEBUG)
            {
                issueDetail.IssueCodeId = "DataSecurityIssueType." + iih.IssueTypeSuffix;
                issueDetail.Probability = iih.Probability;
                issueDetail.Score = iih.Score;
                issueDetail.Severity = iih.Severity;
                issueDetail.Title = iih.Title;
                issueDetail.Issue = iih.Issue;
                issueDetail.Recommendation = iih.Recommendation;
                issueDetail.Cfr = iih.Cfr;
                List<string> newInformationAdded = new List<string>();
                foreach (PhysicalDisk physicalDisk in physicalDisks)
                {
                    int computerId = physicalDisk.ComputerId;
                    string volume = string.Empty;
                    if (physicalDisk.volumes != null)
                    {
                        foreach (string vol in physicalDisk.volumes)
                        {
                            volume = vol;
                        }
                    }
                    // The computer is looked up once per disk, asking only for its Base parts.
                    Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                    string line = computer.Name + " - " + volume + " " + physicalDisk.model;
                    Issue.AddExtraInformation(issueDetail, line);
                    newInformationAdded.Add(line);
                }
                // Old notes are re-added with the extra true argument only when
                // ContainsIssueDetailNewLogic finds no match among this run's new lines. When
                // nothing is found this whole block is skipped, so old notes are not carried over.
                foreach (string s in oldAdditionalInformation)
                {
                    if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(newInformationAdded, s))
                    {
                        Issue.AddExtraInformation(issueDetail, s, true);
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for unencrypted drives: one line "Computer: NAME  Drive: X" per drive, with
        /// two spaces before "Drive", in input order.
        /// </summary>
        private static void CalculateDataSecurityIssueDetailLineItemsEncryptedDrives(
            List<EncryptedDrive> unencrytedUSBs,
            ref DataSecurityIssueDetail issueDetail,
            IssueInfoHolder iih,
            List<string> oldAdditionalInformation)
        {
            if (unencrytedUSBs.Count > 0 || DEBUG)
            {
                issueDetail.IssueCodeId = "DataSecurityIssueType." + iih.IssueTypeSuffix;
                issueDetail.Probability = iih.Probability;
                issueDetail.Score = iih.Score;
                issueDetail.Severity = iih.Severity;
                issueDetail.Title = iih.Title;
                issueDetail.Issue = iih.Issue;
                issueDetail.Recommendation = iih.Recommendation;
                issueDetail.Cfr = iih.Cfr;
                List<string> newInformationAdded = new List<string>();
                foreach (EncryptedDrive drive in unencrytedUSBs)
                {
                    string line = "Computer: " + drive.Computer.Name + "  Drive: " + drive.Drive;
                    Issue.AddExtraInformation(issueDetail, line);
                    newInformationAdded.Add(line);
                }
                foreach (string s in oldAdditionalInformation)
                {
                    if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(newInformationAdded, s))
                    {
                        Issue.AddExtraInformation(issueDetail, s, true);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by most cases. Sorts the caller's list in place with the default string comparer,
        /// copies every holder field into issueDetail, adds each item, then re-adds old notes not
        /// matched by ContainsIssueDetailNewLogic. With no items and DEBUG off, issueDetail is left
        /// unchanged, so its Score stays whatever the caller supplied.
        /// </summary>
        private static void CalculateDataSecurityIssueDetailLineItemStrings(
            List<string> lineitems,
            ref DataSecurityIssueDetail issueDetail,
            IssueInfoHolder iih,
            List<string> oldAdditionalInformation)
        {
            if (lineitems.Count > 0 || DEBUG)
            {
                // Sorting changes the caller's list; repeated items are kept and end up next to
                // each other.
                lineitems.Sort();
                issueDetail.IssueCodeId = "DataSecurityIssueType." + iih.IssueTypeSuffix;
                issueDetail.Probability = iih.Probability;
                issueDetail.Score = iih.Score;
                issueDetail.Severity = iih.Severity;
                issueDetail.Title = iih.Title;
                issueDetail.Issue = iih.Issue;
                issueDetail.Recommendation = iih.Recommendation;
                issueDetail.Cfr = iih.Cfr;
                List<string> newInformationAdded = new List<string>();
                foreach (string s in lineitems)
                {
                    Issue.AddExtraInformation(issueDetail, s);
                    newInformationAdded.Add(s);
                }
                foreach (string s in oldAdditionalInformation)
                {
                    if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(newInformationAdded, s))
                    {
                        Issue.AddExtraInformation(issueDetail, s, true);
                    }
                }
            }
        }

        /// <summary>
        /// Parses with long.TryParse: "3" and " 3 " give true; "0", "-2", "", "2.5" and "abc" give
        /// false, and a null string also fails the parse.
        /// </summary>
        private static bool IsAboveZeroAfterSuccessfulStringParse(string numberString)
        {
            bool rValue = false;
            long lngInt;
            if (long.TryParse(numberString, out lngInt))
            {
                if (lngInt > 0)
                {
                    rValue = true;
                }
            }

            return rValue;
        }

        /// <summary>
        /// Joins name and IP with " / " when both are non-empty; otherwise it returns whichever one
        /// is present, or "" when neither is. The backup checks use this string as the matching key
        /// between worksheets, so its format must stay the same for all callers.
        /// </summary>
        private static string GetComputerNameIpV4LineItem(string computerName, string ipV4Addresses)
        {
            string rValue = "";
            bool cnefNe = !string.IsNullOrEmpty(computerName);
            bool ipV4EfNe = !string.IsNullOrEmpty(ipV4Addresses);
            if (cnefNe && ipV4EfNe)
            {
                rValue = computerName + " / " + ipV4Addresses;
            }
            else if (cnefNe && !ipV4EfNe)
            {
                rValue = computerName;
            }
            else if (!cnefNe && ipV4EfNe)
            {
                rValue = ipV4Addresses;
            }
            return rValue;
        }

        /// <summary>
        /// The share name alone when the path is null or empty, otherwise "name : path".
        /// </summary>
        private static string GetShareNameColonSharePathLineItem(string shareName, string sharePath)
        {
            string rValue = shareName;
            if (!string.IsNullOrEmpty(sharePath))
            {
                rValue += " : " + sharePath;
            }
            return rValue;
        }

        /// <summary>
        /// Plain data holder for one issue type: the text fields are filled from
        /// IL8NHelper._getstring in HasIssue, and the three numbers are copied into issueDetail
        /// unchanged when the issue is found.
        /// </summary>
        public class IssueInfoHolder
        {
            public string IssueTypeSuffix = "";
            public string Title = "";
            public string Issue = "";
            public string Recommendation = "";
            public string Cfr = "";
            public int Probability = 0;
            public int Score = 0;
            public int Severity = 0;

            /// <summary>
            /// Arguments are stored in order, with probability before score and severity, so (99,
            /// 78, 75) means Probability 99, Score 78 and Severity 75.
            /// </summary>
            public IssueInfoHolder(string issueTypeSuffix,
                string title,
                string issue,
                string recommendation,
                string cfr,
                int probability,
                int score,
                int severity)
            {
                this.IssueTypeSuffix = issueTypeSuffix;
                this.Title = title;
                this.Issue = issue;
                this.Recommendation = recommendation;
                this.Cfr = cfr;
                this.Probability = probability;
                this.Score = score;
                this.Severity = severity;
            }
        }
    }
}
