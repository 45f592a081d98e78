/*
 * Builds issue findings for network, security and Exchange assessment reports. It decides whether
 * an issue exists, fills an issue detail's text and scores, and writes its line items as Word
 * runs. The boolean HasIssue overloads only test assessment counts. The ref-based Exchange
 * overload also fills the detail. It compares today's line items with those from an earlier report
 * and adds back any old item that has gone, greyed out as resolved. Every line item goes through
 * the four-argument AddExtraInformation, which keeps the runs, the resolved and unresolved lists,
 * and the resolution map in step.
 */
namespace NetworkAssessment {
    using global::NetworkAssessment.Exchange2.Data;
    using global::NetworkAssessment.Openvas;
    using global::NetworkAssessment.Openvas.OpenVas7;
    using global::NetworkAssessment.Reports.ComplianceMonitor.Util;
    using global::NetworkAssessment.Reports.Util;
    using global::NetworkAssessment.SQLite.Data;
    using global::NetworkAssessment.Util;
    using Independentsoft.Office.Word;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using global::Utility;

    public partial class Issue {

        /// <summary>
        /// Returns a new list on every call, so a caller may add or remove entries without changing
        /// what later callers get.
        /// </summary>
        public static List<string> GetMICROSOFT_CLOUD_NONCONTROL_ISSUECODEIDS_WITHOUT_TYPE_PREFIX() {
            List<string> retVal = new List<string>() {
                "OnPremiseSyncHasNotOccurredIn15Days", "EnabledGroupNotSyncing", "UnverifiedDomain",
                "TeamsGuestAllowedToCreateRemoveChannels" };
            return retVal;
        }

        /// <summary>
        /// Forwards to the four-argument overload, passing only the vulnerability scan and nulls
        /// for the model and the scans.
        /// </summary>
        public static bool HasIssue(IssueType issueType, VulnerabilityScan vulnData) {
            return HasIssue(issueType, null, vulnData, null);
        }

        /// <summary>
        /// Forwards to the four-argument overload, passing only the OpenVAS 5 scans and nulls for
        /// the model and the vulnerability data.
        /// </summary>
        public static bool HasIssue(IssueType issueType, OpenVas5Scan[] scans) {
            return HasIssue(issueType, null, null, scans);
        }

        /// <summary>
        /// Forwards to the four-argument overload, passing only the assessment model.
        /// </summary>
        public static bool HasIssue(IssueType issueType, NetworkAssessmentModel data) {
            return HasIssue(issueType, data, null, null);
        }

        /// <summary>
        /// Answers yes or no for three Exchange issue types from counts on the assessment. Any
        /// other issue type falls through the switch and gives false.
        /// </summary>
        public static bool HasIssue(Issue.IssueType issueType, global::NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data) {
            bool retVal = false;
            // Demo mode reports every issue type as present before any data is read.
            if (DEMO_MODE) {
                return true;
            }

            switch (issueType) {
                case Issue.IssueType.EmptyDistributionLists: {
                        int emptyDistributionListCount = data.GetEmptyDistributionListCount();
                        if (emptyDistributionListCount > 0) {
                            retVal = true;
                        }
                    }
                    break;
                // One mailbox at any of the three utilization levels is enough. For example,
                // counts of 0, 0 and 3 sum to 3, so the result is true.
                case Issue.IssueType.MailboxQuota: {
                        int high1 = data.GetHighMailboxUtilizationCount(90);
                        int high2 = data.GetHighMailboxUtilizationCount(75);
                        int high3 = data.GetHighMailboxUtilizationCount(50);
                        if (high1 + high2 + high3 > 0) {
                            retVal = true;
                        }
                    }
                    break;
                case Issue.IssueType.MailboxNoQuota: {
                        int count = data.GetMailboxWithoutQuotaCount();
                        if (count > 0) {
                            retVal = true;
                        }
                    }
                    break;
            }
            return retVal;
        }

        public static bool HasIssue(IssueType issueType, SecurityAssessment data, OpenVas5Scan[] scans, Dictionary<string, WifiNetwork> wifiScans) {
            return HasIssue(issueType, data, scans, wifiScans, null);
        }

        /// <summary>
        /// Tests one security issue type against the assessment, the external scans or the wifi
        /// scans. Each case reads only the source it needs, so the other arguments may be null for
        /// that case. Types not handled here give false.
        /// </summary>
        public static bool HasIssue(Issue.IssueType issueType, SecurityAssessment data, OpenVas5Scan[] scans, Dictionary<string, WifiNetwork> wifiScans, SecurityIssueDetail oldIssueDetail) {
            bool retVal = false;
            if (DEMO_MODE) {
                return true;
            }

            switch (issueType) {
                case Issue.IssueType.SecurityExternalVulnerabilities: {
                        int val = 0;
                        int val2 = 0;
                        int val3 = 0;
                        // The three counters start at zero and are filled by reference. Any
                        // nonzero counter marks the issue.
                        OpenVas5Scan.GetScanCategoryCount(ref val, ref val2, ref val3, scans);
                        if ((val > 0) || (val2 > 0) || (val3 > 0)) {
                            retVal = true;
                        }
                    }
                    break;
                case Issue.IssueType.Leakage: {
                        if (data.systemProtocolLeakagePortList.Count > 0) {
                            retVal = true;
                        }
                    }
                    break;
                case Issue.IssueType.SystemControls: {
                        // Both lists must be non-empty. Unrestricted ports with no computers in
                        // the assessment do not raise the issue.
                        if ((data.unrestrictedSystemControlPortList.Count > 0) && (data.ComputerList.Count > 0)) {
                            retVal = true;
                        }
                    }
                    break;
                case Issue.IssueType.UserControls: {
                        if (data.unrestrictedSiteCategoryList.Count > 0) {
                            retVal = true;
                        }
                    }
                    break;
                case Issue.IssueType.InsecureWireless: {
                        int insecurityWirelessNetworkCount = WifiScan.GetInsecurityWirelessNetworkCount(wifiScans);
                        if (insecurityWirelessNetworkCount > 0) {
                            retVal = true;
                        }
                    }
                    break;
                case Issue.IssueType.InconsistentPolicies: {
                        // The value is filled by reference. Anything below 100.0 counts as
                        // inconsistent, so 99.5 raises the issue and exactly 100.0 does not.
                        double consistency = 0.0;
                        data.GetPolicyConsistency(ref consistency);
                        if (consistency < 100.0) {
                            retVal = true;
                        }
                    }
                    break;
                case Issue.IssueType.PasswordPolicies: {
                        // The three counters are filled by reference, and any nonzero one raises
                        // the issue.
                        int val12 = 0;
                        int val13 = 0;
                        int val14 = 0;
                        data.GetPasswordNotEnforcedCount(ref val12, ref val13, ref val14);
                        if ((val12 > 0) || (val13 > 0) || (val14 > 0)) {
                            retVal = true;
                        }
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Fills the given Exchange issue detail in place for its IssueType and reports whether it
        /// scored. The detail is the only output besides the return value. A type found in the
        /// ignored code list returns false at once and leaves the detail untouched. Otherwise each
        /// case sets IssueCodeId every time. It fills the title, text and scores only when items
        /// were found or DEBUG is set. The result then depends only on whether Score ended above
        /// zero.
        /// </summary>
        public static bool HasIssue(ref ExchangeIssueDetail issueDetail, ExchangeAssessment2 ea, ExchangeIssueDetail oldIssueDetail, ReportParameterCollection reportParameterCollection = null) {
            List<string> ignoredIssueCodeIds = GetIgnoredIssueCodeIds(reportParameterCollection);
            // Finds the code ids mapped to this detail's type. If any of them is ignored in the
            // report parameters, the issue is suppressed.
            foreach (KeyValuePair<string, Issue.ExchangeIssueType> kvp in ExchangeIssueTypeByIssueCodeIdDictionary) {
                if (kvp.Value.Equals(issueDetail.IssueType)) {
                    string issueCodeId = kvp.Key;
                    bool isIgnored = ignoredIssueCodeIds.Contains(issueCodeId);
                    if (isIgnored) {
                        return false;
                    }
                }
            }
            // Collects the plain text of the earlier report's line items. Only Text elements are
            // read, so the tab and break runs that AddExtraInformation writes around each item add
            // nothing here.
            List<string> oldAdditionalInformation = new List<string>();
            if (oldIssueDetail != null) {
                foreach (Run r in oldIssueDetail.AdditionalInformationRuns) {
                    RunContentCollection cc = r.Content;
                    foreach (object o in cc) {
                        if (o is Text) {
                            Text t = (Text)o;
                            oldAdditionalInformation.Add(t.Value);
                        }
                    }
                }
            }
            switch (issueDetail.IssueType) {
                case Issue.ExchangeIssueType.EmptyDistributionLists: {
                        issueDetail.IssueCodeId = "ExchangeIssueType.EmptyDistributionLists";
                        List<string> emptyDistributionLists = ea.GetEmptyDistributionLists();
                        if ((emptyDistributionLists.Count > 0) || DEBUG) {
                            issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S1", "Empty Distribution Lists");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = string.Empty + emptyDistributionLists.Count.ToString() + " " + IL8N.IL8NHelper._getstring(category, "S2", "lists do not contain any members or groups. Empty groups may be merely legacy lists which can be removed or lists which should be populated. Empty distribution lists will not deliver messages to individual mailboxes and may be lost or missed. This is often a sign of misconfiguration.") + " ";
                            issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S3", "We suggest examining each empty Exchange Distribution list and either removing the list or populating properly.");
                            issueDetail.Probability = 20;
                            issueDetail.Score = 20;
                            issueDetail.Severity = 20;

                            // Each current item is written as unresolved. Then every old item
                            // missing from the current list is written back as resolved. For
                            // example, old items A and B with current items B and C give B and C
                            // unresolved, then A greyed.
                            List<string> newAdditionalInformation = new List<string>();
                            foreach (string s in emptyDistributionLists) {
                                AddExtraInformation(issueDetail, s);
                                newAdditionalInformation.Add(s);
                            }
                            foreach (string oldAi in oldAdditionalInformation) {
                                if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAi)) {
                                    AddExtraInformation(issueDetail, oldAi, true);
                                }
                            }
                        }
                    }
                    break;
                case ExchangeIssueType.MailboxNoQuota: {
                        issueDetail.IssueCodeId = "ExchangeIssueType.MailboxNoQuota";
                        List<string> mailboxWithoutQuotas = ea.GetMailboxWithoutQuotas();
                        if ((mailboxWithoutQuotas.Count > 0) || DEBUG) {
                            issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S4", "Mailbox without Quota");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = string.Empty + mailboxWithoutQuotas.Count.ToString() + " " + IL8N.IL8NHelper._getstring(category, "S5", "mailboxes do not have quotas assigned. Mailboxes without quotas could potentially grow unrestrained. Completely unconstrained growth of individual mailboxes is discouraged as it can affect other Exchange users. An email outage may result if any user without a quota receives sufficient email to fill up existing disk capacity.") + " ";
                            issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S6", "We recommend placing quotas on all mailboxes to prevent unrestrained mailbox growth.");
                            issueDetail.Probability = 20;
                            issueDetail.Score = 20;
                            issueDetail.Severity = 20;

                            List<string> newAdditionalInformation = new List<string>();
                            foreach (string s in mailboxWithoutQuotas) {
                                AddExtraInformation(issueDetail, s);
                                newAdditionalInformation.Add(s);
                            }
                            foreach (string oldAi in oldAdditionalInformation) {
                                if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAi)) {
                                    AddExtraInformation(issueDetail, oldAi, true);
                                }
                            }
                        }
                    }
                    break;
                case Issue.ExchangeIssueType.MailboxQuota90: {
                        issueDetail.IssueCodeId = "ExchangeIssueType.MailboxQuota90";
                        // The three quota cases use the bands 90–101, 75–90 and 50–75. Each band's
                        // upper bound is the next higher band's lower bound.
                        List<string> l2 = ea.GetHighMailboxUtilizations(90, 101);
                        if ((l2.Count > 0) || DEBUG) {
                            issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S7", "Mailbox Size versus Quota") + " (>90%)";
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S8", "Some mailboxes were found to be using over 90% of their quota. Once a mailbox quota is hit, the particular user will no longer be able to receive email.");
                            issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S9", "We propose immediately enlarging the mailbox quota or archiving mailbox contents to reduce space utilization for all mailboxes over") + " 90%.";
                            // Probability, score and severity are all set to 90 for this band. The
                            // 75 and 50 bands lower probability and score but keep severity at 90.
                            issueDetail.Probability = 90;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 90;

                            List<string> newAdditionalInformation = new List<string>();
                            foreach (string s in l2) {
                                AddExtraInformation(issueDetail, s);
                                newAdditionalInformation.Add(s);
                            }
                            foreach (string oldAi in oldAdditionalInformation) {
                                if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAi)) {
                                    AddExtraInformation(issueDetail, oldAi, true);
                                }
                            }
                        }
                    }
                    break;
                case Issue.ExchangeIssueType.MailboxQuota75: {
                        issueDetail.IssueCodeId = "ExchangeIssueType.MailboxQuota75";
                        List<string> l2 = ea.GetHighMailboxUtilizations(75, 90);
                        if ((l2.Count > 0) || DEBUG) {
                            issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S7", "Mailbox Size versus Quota") + " (>75%)";
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S10", "Some mailboxes were found to be using over 75% of their quota. Once a mailbox quota is hit, the particular user will no longer be able to receive email.");
                            issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S9", "We propose immediately enlarging the mailbox quota or archiving mailbox contents to reduce space utilization for all mailboxes over") + " 75%.";
                            issueDetail.Probability = 60;
                            issueDetail.Score = 65;
                            issueDetail.Severity = 90;

                            List<string> newAdditionalInformation = new List<string>();
                            foreach (string s in l2) {
                                AddExtraInformation(issueDetail, s);
                                newAdditionalInformation.Add(s);
                            }
                            foreach (string oldAi in oldAdditionalInformation) {
                                if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAi)) {
                                    AddExtraInformation(issueDetail, oldAi, true);
                                }
                            }
                        }
                    }
                    break;
                case Issue.ExchangeIssueType.MailboxQuota50: {
                        issueDetail.IssueCodeId = "ExchangeIssueType.MailboxQuota50";
                        List<string> l2 = ea.GetHighMailboxUtilizations(50, 75);
                        if ((l2.Count > 0) || DEBUG) {
                            issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S7", "Mailbox Size versus Quota") + " (>50%)";
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S11", "Some mailboxes were found to be using over 50% of their quota. Once a mailbox quota is hit, the particular user will no longer be able to receive email.");
                            issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S9", "We propose immediately enlarging the mailbox quota or archiving mailbox contents to reduce space utilization for all mailboxes over") + " 50%.";
                            issueDetail.Probability = 30;
                            issueDetail.Score = 35;
                            issueDetail.Severity = 90;

                            List<string> newAdditionalInformation = new List<string>();
                            foreach (string s in l2) {
                                AddExtraInformation(issueDetail, s);
                                newAdditionalInformation.Add(s);
                            }
                            foreach (string oldAi in oldAdditionalInformation) {
                                if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAi)) {
                                    AddExtraInformation(issueDetail, oldAi, true);
                                }
                            }
                        }
                    }
                    break;
                case Issue.ExchangeIssueType.MailboxDisabled: {
                        issueDetail.IssueCodeId = "ExchangeIssueType.MailboxDisabled";
                        // A mailbox counts as disabled when IsMailboxEnabled is not "true" in any
                        // letter case. A missing key gives an empty string and so also counts as
                        // disabled. Only entries with a primary SMTP address are kept.
                        List<string> disabledMailboxes = new List<string>();
                        foreach (SortedDictionary<string, string> sd in ea.mailboxDatabase) {
                            string isMailboxEnabled = ExchangeAssessment2.GetDictionaryValue(sd, "IsMailboxEnabled", string.Empty);
                            if (isMailboxEnabled.ToLower() != "true") {
                                string primarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(sd, "PrimarySmtpAddress", string.Empty);
                                if (!string.IsNullOrEmpty(primarySmtpAddress)) {
                                    disabledMailboxes.Add(primarySmtpAddress);
                                }
                            }
                        }
                        List<string> nonEmptyDisabledMailboxes = new List<string>();
                        // Utilization from 1 up to 101 stands for non-empty here. Only disabled
                        // addresses that also appear in this list are reported, and the match is
                        // exact and case-sensitive.
                        List<string> l2 = ea.GetHighMailboxUtilizations(1, 101);
                        foreach (string s in l2) {
                            if (disabledMailboxes.Contains(s)) {
                                nonEmptyDisabledMailboxes.Add(s);
                            }
                        }

                        if ((nonEmptyDisabledMailboxes.Count > 0) || DEBUG) {
                            issueDetail.Title = IL8N.IL8NHelper._getstring(category, "S12", "Disabled Mailboxes");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8N.IL8NHelper._getstring(category, "S13", "We found non-empty disabled mailboxes. These mailboxes while not in use consume disk space and possibly Exchange licenses.");
                            issueDetail.Recommendation = IL8N.IL8NHelper._getstring(category, "S14", "Investigate the need to preserve disabled mailboxes. We recommend archiving and removing mailboxes that are no longer in use.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;

                            List<string> newAdditionalInformation = new List<string>();
                            foreach (string s in nonEmptyDisabledMailboxes) {
                                AddExtraInformation(issueDetail, s);
                                newAdditionalInformation.Add(s);
                            }
                            foreach (string oldAi in oldAdditionalInformation) {
                                if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAi)) {
                                    AddExtraInformation(issueDetail, oldAi, true);
                                }
                            }
                        }
                    }
                    break;
            }
            // A detail whose type matched no case keeps the Score it came in with. That score
            // alone decides the result.
            bool hasIssue = false;
            if (issueDetail.Score > 0) {
                hasIssue = true;
                // Score overrides from the report parameters apply only after all fields are set,
                // and only to issues that scored. The parameters may be null.
                OverridesNA.OverrideIssueDetailScoring(reportParameterCollection, issueDetail);
            }
            return hasIssue;
        }

        public static bool HasIssue(ref SecurityIssueDetail issueDetail, SecurityAssessment sa, ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans) {
            // Convenience overload that passes null for the remaining optional inputs and false
            // for the flag.
            return HasIssue(ref issueDetail, sa, reportParameterCollection, openVasBuilder, internalScans, wifiScans, null, false, null, null);
        }

        /// <summary>
        /// Same as the full overload, but carries the earlier report's detail so old line items can
        /// be compared.
        /// </summary>
        public static bool HasIssue(ref SecurityIssueDetail issueDetail, SecurityAssessment sa, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, SecurityIssueDetail oldIssueDetail) => HasIssue(ref issueDetail, sa, null, openVasBuilder, internalScans, wifiScans, oldIssueDetail);

        /// <summary>
        /// Formats a computer as name / IP addresses / OS, using the OS value without its version.
        /// </summary>
        private static string GetExtraInformationNoOsVersion(Computer computer) {
            string retVal = string.Empty;
            retVal = computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValueNoOsVersion;

            return retVal;
        }

        private static string GetExtraInformationWithOsVersion(Computer computer) {
            string retVal = string.Empty;
            retVal = computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValue;

            return retVal;
        }

        /// <summary>
        /// Writes the computer as an unresolved line item. It records the computer's id only when
        /// the detail keeps an id list, since a null list is skipped.
        /// </summary>
        private static void AddExtraInformation(IssueDetail issueDetail, Computer computer) {
            AddExtraInformation(issueDetail, computer, false);
            if (issueDetail.ComputerIds != null) {
                issueDetail.ComputerIds.Add(computer.Id);
            }
        }

        /// <summary>
        /// Loads only the base computer details by id and formats them like
        /// GetExtraInformationNoOsVersion.
        /// </summary>
        public static string GetComputerExtraInformationStringNoOsVersion(AssessmentData ad, int computerId) {
            Computer computer = ad.GetComputerDetails(computerId, global::NetworkAssessment.SQLite.Data.AssessmentData.ComputerParts.Base);
            string retVal = computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValueNoOsVersion;
            return retVal;
        }

        public static string GetComputerExtraInformationStringWithOsVersion(AssessmentData ad, int computerId) {
            Computer computer = ad.GetComputerDetails(computerId, global::NetworkAssessment.SQLite.Data.AssessmentData.ComputerParts.Base);
            string retVal = computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValue;
            return retVal;
        }

        /// <summary>
        /// Removes the separators left by blank fields. For example, " /  / Windows" becomes " /
        /// Windows" and then "Windows", and "PC1 /  / " becomes "PC1 / " and then "PC1". Replace
        /// makes a single pass over the string, so in " /  /  / " only the first pair is merged and
        /// " /  / " remains.
        /// </summary>
        public static string GetStringBlankSlashesRemoved(String computerExtraInformationString) {
            computerExtraInformationString = computerExtraInformationString.Replace(" /  / ", " / ");
            if (computerExtraInformationString.StartsWith(" / ")) {
                computerExtraInformationString = computerExtraInformationString.Substring(3);
            }
            if (computerExtraInformationString.EndsWith(" / ")) {
                computerExtraInformationString = computerExtraInformationString.Substring(0, computerExtraInformationString.Length - 3);
            }
            return computerExtraInformationString;
        }

        /// <summary>
        /// Only the misaligned-OS type gets a code id that depends on the standard. The standard's
        /// full name is trimmed and its spaces become underscores. For example, " Level 1 Baseline
        /// " gives "SecurityIssueType.Misaligned.OS.Configuration_For_Level_1_Baseline". Every
        /// other type uses its enum name.
        /// </summary>
        public static String GetCodeIdByTypeAndStandard(SecurityIssueType issueType, CMoStandardReport standard) {
            if (issueType == SecurityIssueType.MisalignedOsConfigurationForSelectedStandard) {
                string standardFullName = standard.StandardFullName.Trim().Replace(" ", "_");
                string codeId = "SecurityIssueType.Misaligned.OS.Configuration_For_" + standardFullName;
                return codeId;
            } else {
                return issueType.ToString();
            }
        }

        /// <summary>
        /// Uses the OS value with its version, unlike the NoOsVersion helpers.
        /// </summary>
        private static void AddExtraInformation(IssueDetail issueDetail, Computer computer, bool resolved) {
            string str = computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValue;
            AddExtraInformation(issueDetail, str, resolved);
        }

        public static void AddExtraInformation(IssueDetail issueDetail, CMoDeviceReport device, bool resolved) {
            string str = device.Name + " / " + device.IpAddresses + " / " + device.OSDetailedName;
            AddExtraInformation(issueDetail, str, resolved);
        }

        public static void AddExtraInformation(IssueDetail issueDetail, string lineItem) {
            AddExtraInformation(issueDetail, lineItem, false);
        }

        /// <summary>
        /// Appends one line item to the detail as three runs in order: a tab, the text, then a line
        /// break. It also records the item as resolved or unresolved. Resolved items are drawn in
        /// gray. HasIssue relies on this layout when it reads old items back from the runs.
        /// </summary>
        public static void AddExtraInformation(IssueDetail issueDetail, string lineItem, bool resolved = false, bool IncludePreviousMarker = false) {
            // An entry kept from the previous report is marked as resolved.
            resolved |= IncludePreviousMarker;
            Run run = new Run();
            run.Add(new Tab());
            issueDetail.AdditionalInformationRuns.Add(run);
            // The text run uses the detail's default font at size 22 and no bold or italic.
            Run text = OfficeApiUtil.CreateRun(lineItem, _defaultFontName, 22, false, false);
            if (resolved) {
                text.Color = new RunContentColor() {
                    Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.Gray)
                };
                text.SingleStrikethrough = default(Independentsoft.Office.ExtendedBoolean);
                issueDetail.LineItemsResolved.Add(lineItem);
            } else {
                issueDetail.LineItemsUnresolved.Add(lineItem);
            }
            issueDetail.AdditionalInformationRuns.Add(text);
            Run run2 = new Run();
            run2.Add(new Break());
            issueDetail.AdditionalInformationRuns.Add(run2);
            // Any exception from this Add is swallowed. The runs and the resolved or unresolved
            // list written above stay in place either way.
            try {
                issueDetail.InformationWithResolution.Add(lineItem, resolved);
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Generic form of the compare step in the Exchange cases. The delegate turns each current
        /// item into its line text, which is written as unresolved. Old texts not found among the
        /// new ones by IssueUtil.ContainsIssueDetailNewLogic are added back as resolved.
        /// </summary>
        private static void AddComparedAdditionalInformation<T>(IEnumerable<T> items, IssueDetail issueDetail, List<String> oldAdditionalInformation, Func<T, string> getAdditionalInfoFunc) {
            List<String> newAdditionalInformation = new List<String>();
            foreach (T item in items) {
                string additionalInfo = getAdditionalInfoFunc(item);
                AddExtraInformation(issueDetail, additionalInfo);
                newAdditionalInformation.Add(additionalInfo);
            }
            foreach (string oldAi in oldAdditionalInformation) {
                if (!IssueUtil.ContainsIssueDetailNewLogic(newAdditionalInformation, oldAi)) {
                    AddExtraInformation(issueDetail, oldAi, true);
                }
            }
        }
    }
}
