/*
 * Decides whether one security issue applies to the assessed network and, when it does, fills the
 * passed SecurityIssueDetail with its localized title, issue text, recommendation, scores and line
 * items. HasIssue first returns false if any issue code id mapped to the detail's type appears in
 * the report's ignored list. It then gathers the plain text of the previous report's line items
 * and runs the single check that issueDetail.IssueType selects, against the assessment, WiFi
 * scans, vulnerability scans or device reports. Most checks that fire add their current findings
 * first, then re-add older entries that none of the new ones match. The result is true when the
 * detail ends with a positive Score, after OverridesNA has adjusted its scoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using System.Data.SQLite;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Fills issueDetail in place through ref and reports whether it should be added to the
        /// report. A non-null oldIssueDetail supplies earlier line items that are carried forward;
        /// forNIST additionally sets Cfr. cMoDevicesDetail and standard are read only by the OS
        /// configuration case. The return value depends only on issueDetail.Score after the switch,
        /// so a detail that arrives with a positive Score returns true even when its check does not
        /// fire.
        /// </summary>
        public static bool HasIssue(ref SecurityIssueDetail issueDetail, SecurityAssessment sa, ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, SecurityIssueDetail oldIssueDetail, bool forNIST = false, List<CMoDeviceReport> cMoDevicesDetail = null, CMoStandardReport standard = null)
        {
            // The ignored list is read once from the report parameters and used only by the
            // early-exit loop below.
            List<string> ignoredIssueCodeIds = GetIgnoredIssueCodeIds(reportParameterCollection);

            // A missing assessment is replaced by a freshly built one, so the cases below can read
            // sa.ComputerList and call sa's methods without a null check.
            if (sa == null)
            {
                sa = new SecurityAssessment();
            }

            // Several issue code ids may map to the same SecurityIssueType, so every entry is
            // scanned. If any key whose value equals this detail's type is ignored, the method
            // returns false before any check runs or any field is set.
            foreach (KeyValuePair<string, SecurityIssueType> entry in SecurityIssueTypeByIssueCodeIdDictionary)
            {
                if (entry.Value.Equals(issueDetail.IssueType))
                {
                    string issueCodeId = entry.Key;

                    if (ignoredIssueCodeIds.Contains(issueCodeId))
                    {
                        return false;
                    }
                }
            }

            // Collects the previous detail's line items as plain strings, so each check can
            // compare them with its fresh findings and keep the ones that are no longer detected.
            List<string> oldLineItems = new List<string>();

            if (oldIssueDetail != null)
            {
                // Only Text content inside each run is taken; other run content is skipped. A run
                // that holds several Text pieces contributes one string for each of them.
                foreach (Run r in oldIssueDetail.AdditionalInformationRuns)
                {
                    RunContentCollection runs = r.Content;

                    foreach (IRunContent run2 in runs)
                    {
                        if (run2 is Text)
                        {
                            Text t = (Text)run2;
                            oldLineItems.Add(t.Value);
                        }
                    }
                }
            }

            // Each case logs a start marker ending in "S", runs its test, fills the detail when
            // the test fails or DEBUG is set, then logs the run count and an end marker ending in
            // "F". A type that has no case here leaves issueDetail unchanged.
            switch (issueDetail.IssueType)
            {
                case SecurityIssueType.PasswordComplexityNotEnabled:
                    LogIssueOutput("SecurityIssueType.PasswordComplexityNotEnabled: S " + DateTime.Now + "\n");

                    // The check reports the issue when the assessment says password complexity
                    // failed; DEBUG forces every case into its reporting branch regardless of the
                    // data.
                    if (sa.FailedPasswordComplexityNotEnabled() || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.PasswordComplexityNotEnabled";
                        issueDetail.Title = IL8NHelper._getstring(category, "S15", "Password complexity not enabled");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Issue = IL8NHelper._getstring(category, "S16", "Enforcing password complexity limits the ability of an attacker to acquire a password through brute force.");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S17", "Enable password complexity to assure that network user account passwords are secure.");
                        // Probability, Score and Severity are fixed numbers per issue type. The
                        // Score set here is what the final Score > 0 test reads.
                        issueDetail.Probability = 90;
                        issueDetail.Score = 75;
                        issueDetail.Severity = 79;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1705", "Authenticator Management");
                        }

                        // extraInforFilled records each value added in this run, so the loop over
                        // old line items can skip any entry that is already present again.
                        List<string> extraInforFilled = new List<string>();

                        // Each computer that GetDisabledPasswordComplexityComputers returns
                        // becomes one line item, in the order it returns them.
                        foreach (string computer in GetDisabledPasswordComplexityComputers(sa))
                        {
                            AddExtraInformation(issueDetail, computer);
                            extraInforFilled.Add(computer);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            // Old entries are matched with ContainsIssueDetailNewLogic rather than
                            // exact equality; only entries it does not match are re-added.
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            // Old entries that were not found again are re-added with the third
                            // argument set to true, which marks them apart from the fresh findings
                            // added above with the default.
                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    // The log reports the number of runs divided by three using integer division,
                    // so 12 runs log 4 and 7 runs log 2.
                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.PasswordComplexityNotEnabled: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.ScreenLockoutTurnedOff:
                    LogIssueOutput("SecurityIssueType.ScreenLockoutTurnedOff: S " + DateTime.Now + "\n");
                    // Starts as true and becomes false as soon as one computer has a screensaver
                    // configured that is not secure.
                    bool screensaverTest = true;
                    List<string> noScreenLockedComputerEntry = new List<string>();

                    foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                    {
                        // Only computers with a screensaver enabled are judged; a computer whose
                        // screensaver flag is false never lands in the list, whatever its
                        // isScreenSaverSecure value.
                        if (csa.screensaver)
                        {
                            if (!csa.isScreenSaverSecure)
                            {
                                screensaverTest = false;
                                // A computer is added once per assessment entry, so a name that
                                // appears twice in ComputerList is listed twice.
                                noScreenLockedComputerEntry.Add(csa.computerName);
                            }
                        }
                    }

                    // The issue fires when at least one computer failed the test above, or when
                    // DEBUG is set.
                    if (!screensaverTest || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.ScreenLockoutTurnedOff";
                        issueDetail.Title = IL8NHelper._getstring(category, "S18", "Automatic screen lock not turned on.");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S19", "Enable automatic screen lock on the specified computers.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S20", "Automatic screen lock prevents unauthorized access when users leave their computers. Having no screen lock enabled allows unauthorized access to network resources.");
                        issueDetail.Probability = 70;
                        issueDetail.Score = 72;
                        issueDetail.Severity = 70;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1706", "Access Control");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string luComputerEntry in noScreenLockedComputerEntry)
                        {
                            AddExtraInformation(issueDetail, luComputerEntry);
                            extraInforFilled.Add(luComputerEntry);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }
                    else
                    {
                        // In this case the two closing log lines sit in the else branch, so they
                        // are written only when the check did not fire.
                        LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                        LogIssueOutput("SecurityIssueType.ScreenLockoutTurnedOff: F " + DateTime.Now + "\n");
                    }
                    break;
                case SecurityIssueType.ScreenLockoutTooLong:
                    LogIssueOutput("SecurityIssueType.ScreenLockoutTooLong: S " + DateTime.Now + "\n");
                    // Reuses the list variable declared in the previous case, which C# allows
                    // because all switch sections share one scope; a new list is assigned so
                    // earlier contents never carry over.
                    noScreenLockedComputerEntry = new List<string>();
                    bool screenLockoutTooLong = false;

                    foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                    {
                        // A computer counts when its screensaver is secure and its timeout exceeds
                        // 900: a timeout of 900 passes, 901 is flagged. Unsecured screensavers are
                        // left to the ScreenLockoutTurnedOff case.
                        if (csa.isScreenSaverSecure && csa.screenSaverTimeout > 900)
                        {
                            screenLockoutTooLong = true;

                            // Unlike the previous case, names are checked before adding, so a
                            // computer listed twice in the assessment appears once.
                            if (!noScreenLockedComputerEntry.Contains(csa.computerName))
                            {
                                noScreenLockedComputerEntry.Add(csa.computerName);
                            }
                        }
                    }

                    if (screenLockoutTooLong || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.ScreenLockoutTooLong";
                        issueDetail.Title = IL8NHelper._getstring(category, "S21", "Screen lock time is > 15 minutes");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S22", "Reduce screen lockout to 15 minutes or less on the specified computers.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S23", "Even though screen lockout has been activated, extensive lockout times may lead to authorized access when users leave their computers.");
                        issueDetail.Probability = 68;
                        issueDetail.Score = 68;
                        issueDetail.Severity = 68;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1706", "Access Control");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string luComputerEntry in noScreenLockedComputerEntry)
                        {
                            AddExtraInformation(issueDetail, luComputerEntry);
                            extraInforFilled.Add(luComputerEntry);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.ScreenLockoutTooLong: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.PasswordHistoryNotEnforced:
                    LogIssueOutput("SecurityIssueType.PasswordHistoryNotEnforced: S " + DateTime.Now + "\n");
                    // Stays true unless some computer has an "Enforce password history" row whose
                    // setting reads "not defined" in any letter case.
                    bool passwordHistoryTest = true;

                    foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                    {
                        Dictionary<string, List<PolicySettingRow>> pswpolicyRows = new Dictionary<string, List<PolicySettingRow>>();
                        // GetPolicySettingRows fills the dictionary by ref, keyed by policy name,
                        // with the setting rows for this one computer's password policy.
                        sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref pswpolicyRows);

                        foreach (string policy in pswpolicyRows.Keys)
                        {
                            List<PolicySettingRow> pswRowsPolicy = pswpolicyRows[policy];

                            foreach (PolicySettingRow row in pswRowsPolicy)
                            {
                                // Policy names and settings are compared after ToUpper, so
                                // "Enforce password history" and "ENFORCE PASSWORD HISTORY" both
                                // match.
                                if (policy.ToUpper() == "ENFORCE PASSWORD HISTORY")
                                {
                                    if (row.setting.ToUpper() == "NOT DEFINED")
                                    {
                                        passwordHistoryTest = false;
                                        // This break leaves only the row loop; the two checks that
                                        // follow carry the failure out of the policy loop and then
                                        // the computer loop, so scanning stops at the first
                                        // failing computer.
                                        break;
                                    }
                                }
                            }
                            if (!passwordHistoryTest)
                            {
                                break;
                            }
                        }

                        if (!passwordHistoryTest)
                        {
                            break;
                        }
                    }

                    // When this case fires it sets text and scores but adds no line items of its
                    // own and does not carry old line items forward.
                    if (!passwordHistoryTest || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.PasswordHistoryNotEnforced";
                        issueDetail.Title = IL8NHelper._getstring(category, "S24", "Password history not enforced");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S25", "Enabling password history enforcement to assure that users do not reuse at least the past 6 passwords.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S26", "The reuse of previous passwords increases the likelihood of breach by an attacker. Enabling password history enforcement in a domain will prevent users from using old passwords.");
                        issueDetail.Probability = 85;
                        issueDetail.Score = 79;
                        issueDetail.Severity = 79;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1705", "Authenticator Management");
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.PasswordHistoryNotEnforced: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.PasswordHistorySixPasswords:
                    LogIssueOutput("SecurityIssueType.PasswordHistorySixPasswords: S " + DateTime.Now + "\n");
                    // Initialized here but overwritten after the loop, where it becomes true only
                    // when no computer was collected.
                    bool pwd = true;
                    List<string> computerPwdHistory = new List<string>();

                    foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                    {
                        Dictionary<string, List<PolicySettingRow>> pswpolicyRows = new Dictionary<string, List<PolicySettingRow>>();
                        sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref pswpolicyRows);

                        foreach (string policy in pswpolicyRows.Keys)
                        {
                            List<PolicySettingRow> pswRowsPolicy = pswpolicyRows[policy];

                            foreach (PolicySettingRow row in pswRowsPolicy)
                            {
                                // Only the "Enforce password history" policy is examined; every
                                // other policy's rows are walked without effect.
                                if (policy.ToUpper() == "ENFORCE PASSWORD HISTORY")
                                {
                                    // The setting's first space-separated token is parsed as the
                                    // remembered-password count; for example "5 passwords
                                    // remembered" yields 5.
                                    string[] values = row.setting.Split(' ');
                                    if (values.Length > 0)
                                    {
                                        int i;
                                        // A first token that is not a whole number, such as "NOT"
                                        // from "Not Defined", makes Convert.ToInt32 throw; the
                                        // catch moves on to the next row, so undefined settings
                                        // never count as too short here.
                                        try
                                        {
                                            i = Convert.ToInt32(values[0]);
                                        }
                                        catch
                                        {
                                            continue;
                                        }
                                        // Fewer than six remembered passwords fails: 5 is flagged,
                                        // 6 passes. The row's whole computerList is added, and the
                                        // break skips that policy's remaining rows.
                                        if (i < 6)
                                        {
                                            computerPwdHistory.AddRange(row.computerList);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The issue stands when at least one computer was collected above.
                    pwd = computerPwdHistory.Count == 0;

                    if (!pwd || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.PasswordHistorySixPasswords";
                        issueDetail.Title = IL8NHelper._getstring(category, "S27", "Password history not remembered for at least six passwords");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S28", "Increase password history to remember at least six passwords.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S29", "Short password histories allow users to rotate through a known set of passwords, thus reducing the effectiveness of a good password management policy.");
                        issueDetail.Probability = 85;
                        issueDetail.Score = 72;
                        issueDetail.Severity = 79;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1705", "Authenticator Management");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string computerEntry in computerPwdHistory)
                        {
                            AddExtraInformation(issueDetail, computerEntry);
                            extraInforFilled.Add(computerEntry);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.PasswordHistorySixPasswords: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.PasswordLength:
                    LogIssueOutput("SecurityIssueType.PasswordLength: S " + DateTime.Now + "\n");
                    // General.MinimunPasswordLength is given the threshold 8 and returns the
                    // entries it finds for this assessment; a non-empty list fires the issue.
                    List<string> passwordLength = General.MinimunPasswordLength(sa, 8);

                    if (passwordLength.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.PasswordLength";
                        issueDetail.Title = IL8NHelper._getstring(category, "S30", "Passwords less than 8 characters allowed");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S31", "Enable enforcement of password length to 8 or more characters.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S32", "Passwords are not required to be 8 or more characters, allowing users to pick extremely short passwords which are vulnerable to brute force attacks.");
                        issueDetail.Probability = 60;
                        issueDetail.Score = 75;
                        issueDetail.Severity = 79;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1705", "Authenticator Management");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string luComputerEntry in passwordLength)
                        {
                            AddExtraInformation(issueDetail, luComputerEntry);
                            extraInforFilled.Add(luComputerEntry);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            // This case compares old entries with plain List.Contains, so an old
                            // entry is skipped only when it equals a new one exactly, character
                            // for character.
                            if (extraInforFilled.Contains(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.PasswordLength: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.PasswordAge:
                    LogIssueOutput("SecurityIssueType.PasswordAge: S " + DateTime.Now + "\n");
                    // Stays true unless some computer's "Maximum password age" setting starts with
                    // a number above 90.
                    bool expirationTest = true;

                    foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                    {
                        Dictionary<string, List<PolicySettingRow>> pswpolicyRows = new Dictionary<string, List<PolicySettingRow>>();
                        sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref pswpolicyRows);

                        foreach (string policy in pswpolicyRows.Keys)
                        {
                            List<PolicySettingRow> pswRowsPolicy = pswpolicyRows[policy];

                            foreach (PolicySettingRow row in pswRowsPolicy)
                            {
                                if (policy.ToUpper() == "MAXIMUM PASSWORD AGE")
                                {
                                    string[] values = row.setting.Split(' ');
                                    if (values.Length > 0)
                                    {
                                        int i;
                                        try
                                        {
                                            // As in the history case, a setting whose first token
                                            // is not a number is skipped rather than treated as a
                                            // failure.
                                            i = Convert.ToInt32(values[0]);
                                        }
                                        catch
                                        {
                                            continue;
                                        }
                                        // An age of 91 or more fails and 90 passes; for example
                                        // "42 days" parses to 42 and passes. The breaks that
                                        // follow stop scanning at the first failing computer.
                                        if (i > 90)
                                        {
                                            expirationTest = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (!expirationTest)
                            {
                                break;
                            }
                        }

                        if (!expirationTest)
                        {
                            break;
                        }
                    }

                    // Like the password history case, this one sets only text, scores and Cfr when
                    // it fires; no line items are added here.
                    if (!expirationTest || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.PasswordAge";
                        issueDetail.Title = IL8NHelper._getstring(category, "S33", "Maximum password age greater than 90 days");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S34", "Modify the maximum password age to be 90 days or less.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S35", "Passwords that are not changed regularly are more vulnerable to attack and unauthorized use. Minimizing the allowed password age greatly reduces the window of time that a lost or stolen password poses a threat.");
                        // Probability is set to 0 while Score is 70, so the detail still passes
                        // the final Score > 0 test when this issue fires.
                        issueDetail.Probability = 0;
                        issueDetail.Score = 70;
                        issueDetail.Severity = 79;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1705", "Authenticator Management");
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.PasswordAge: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.AccountLockoutDisabled:
                    LogIssueOutput("SecurityIssueType.AccountLockoutDisabled: S " + DateTime.Now + "\n");
                    // General.AccountLockoutDisabled returns the entries to report; each becomes a
                    // line item when the list is non-empty.
                    List<string> accountLockout = General.AccountLockoutDisabled(sa);

                    if (accountLockout.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.AccountLockoutDisabled";
                        issueDetail.Title = IL8NHelper._getstring(category, "S36", "Account lockout is not enabled for some computers.");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S37", "Enable account lockout for all users.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S38", "Account lockout (disabling an account after a number of failed attempts) significantly reduces the risk of an attacker acquiring a password through a brute force attack.");
                        issueDetail.Probability = 100;
                        issueDetail.Score = 77;
                        issueDetail.Severity = 79;

                        List<string> extraInforFilled = new List<string>();
                        foreach (string lockout in accountLockout)
                        {
                            AddExtraInformation(issueDetail, lockout);
                            extraInforFilled.Add(lockout);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            // Old entries are matched with exact List.Contains here, as in the
                            // password length case.
                            if (extraInforFilled.Contains(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }

                        // Here Cfr is set after the line items rather than before them; the fields
                        // end up the same either way.
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1706", "Access Control");
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.AccountLockoutDisabled: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.InconsistentPasswordPolicy:
                    LogIssueOutput("SecurityIssueType.InconsistentPasswordPolicy: S " + DateTime.Now + "\n");

                    // The whole check sits in a try block: any exception is logged and the case
                    // continues to its closing log lines, keeping whatever fields were already
                    // assigned to issueDetail before the failure.
                    try
                    {
                        List<string> pwdPolicy = new List<string>();
                        // GetPasswordPolicyRows returns a dictionary keyed by policy name, each
                        // holding a list of setting rows.
                        Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = sa.GetPasswordPolicyRows();

                        foreach (KeyValuePair<string, List<PolicySettingRow>> keyPair in passwordPolicyRows)
                        {
                            // A policy with more than one row counts as inconsistent; with two
                            // rows for "Minimum password length" that policy name becomes a line
                            // item, and a single row adds nothing.
                            if (keyPair.Value.Count > 1)
                            {
                                pwdPolicy.Add(keyPair.Key);
                            }
                        }

                        if (pwdPolicy.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "SecurityIssueType.InconsistentPasswordPolicy";
                            issueDetail.Title = IL8NHelper._getstring(category, "S39", "Inconsistent password policy / Exceptions to password policy");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S40", "Eliminate inconsistencies and exceptions to the password policy. See the Security Policy Assessment report for policy details.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S41", "Password policies are not consistently applied from one computer to the next. A consistent password policy ensure adherence to password best practices.");
                            issueDetail.Probability = 80;
                            issueDetail.Score = 68;
                            issueDetail.Severity = 79;
                            if(forNIST)
                            {
                                issueDetail.Cfr = IL8NHelper._getstring(category, "S1707", "Password Policy");
                            }

                            List<string> extraInforFilled = new List<string>();
                            foreach (string lineItem in pwdPolicy)
                            {
                                AddExtraInformation(issueDetail, lineItem);
                                extraInforFilled.Add(lineItem);
                            }

                            foreach (string lineItem in oldLineItems)
                            {
                                if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                                {
                                    continue;
                                }

                                AddExtraInformation(issueDetail, lineItem, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is only logged; it does not stop report generation or
                        // change the return value by itself.
                        ReportLogger.Log("Error determining issue: " + ex);
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.InconsistentPasswordPolicy: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.InsecureWifi:
                    LogIssueOutput("SecurityIssueType.InsecureWifi: S " + DateTime.Now + "\n");
                    // Collects distinct SSIDs of open or WEP networks across every scan, interface
                    // and network list.
                    List<string> ssid = new List<string>();
                    foreach (WifiScan ws in wifiScans)
                    {
                        foreach (WifiInterface wi in ws.interfaceList)
                        {
                            foreach (WifiNetwork wn in wi.networkList)
                            {
                                // The encryption type is lower-cased and searched for "open" and
                                // "wep"; a network is skipped only when neither appears.
                                // "WPA2-Personal" is skipped, while "Open" and "WEP-64" are kept.
                                if (wn.encryptionType.ToLower().IndexOf("open") < 0 && wn.encryptionType.ToLower().IndexOf("wep") < 0)
                                {
                                    continue;
                                }

                                // An empty or null SSID is replaced with "<blank>" on the
                                // WifiNetwork object itself, so the scan data keeps that label
                                // after this call.
                                if (String.IsNullOrEmpty(wn.ssid)) wn.ssid = "<blank>";
                                // The same SSID seen on several interfaces or scans is listed
                                // once, in first-seen order.
                                if (ssid.Contains(wn.ssid))
                                {
                                    continue;
                                }
                                ssid.Add(wn.ssid);
                            }
                        }
                    }

                    if (ssid.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.InsecureWifi";
                        issueDetail.Title = IL8NHelper._getstring(category, "S42", "Open or insecure WiFi protocols available");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S43", "Ensure company's WiFi is secure and discourage the use of any open WiFi connections.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S44", "Open or insecure WiFi protocols may allow an attacker access to the company's network and resources.");
                        issueDetail.Probability = 50;
                        issueDetail.Score = 50;
                        issueDetail.Severity = 50;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1708", "Transmission Security");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string ssIdItem in ssid)
                        {
                            // Each line item is prefixed with "Insecure Wireless - ", and
                            // extraInforFilled stores the prefixed string so that old entries
                            // saved with the prefix can be matched against it.
                            string lineItem = "Insecure Wireless - " + ssIdItem;
                            AddExtraInformation(issueDetail, lineItem);

                            extraInforFilled.Add(lineItem);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }
                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.InsecureWifi: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.SecurityExternalVulCritical:
                    LogIssueOutput("SecurityIssueType.SecurityExternalVulCritical: S " + DateTime.Now + "\n");
                    // ExternalVulCritical reads the OpenVAS builder results; its items are counted
                    // with the LINQ Count() extension.
                    var externalCriticallVulnItems = ExternalVulCritical(openVasBuilder);
                    if (externalCriticallVulnItems.Count() > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.SecurityExternalVulCritical";
                        issueDetail.Title = IL8NHelper._getstring(category, "S45", "Critical External Vulnerabilities Detected");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        // Both external vulnerability cases use the localization key S46 with
                        // different default texts, and each appends a period after the lookup.
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "We recommend assessing the risk of each vulnerability and remediating all external vulnerabilities as prescribed") + ".";
                        issueDetail.Issue = IL8NHelper._getstring(category, "S842", "Critical external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                        issueDetail.Probability = 95;
                        issueDetail.Score = 95;
                        issueDetail.Severity = 95;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1698", "Flaw Remediation");
                        }

                        // Unlike most cases, the external vulnerability cases add only current
                        // findings and never carry old line items forward.
                        foreach (string lineItem in externalCriticallVulnItems)
                        {
                            AddExtraInformation(issueDetail, lineItem);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.SecurityExternalVulCritical: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.SecurityExternalVulMedium:
                    LogIssueOutput("SecurityIssueType.SecurityExternalVulMedium: S " + DateTime.Now + "\n");
                    // ExternalVulMedium returns a HashSet, so each item appears at most once among
                    // the line items.
                    HashSet<string> externaMediumlVulnItems = ExternalVulMedium(openVasBuilder);
                    if (externaMediumlVulnItems.Count() > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.SecurityExternalVulMedium";
                        issueDetail.Title = IL8NHelper._getstring(category, "S48", "Medium External Vulnerabilities Detected");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "Assess the risk of each vulnerability and remediate all external vulnerabilities as prescribed") + ".";
                        issueDetail.Issue = IL8NHelper._getstring(category, "S844", "Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ";
                        issueDetail.Probability = 75;
                        issueDetail.Score = 70;
                        issueDetail.Severity = 75;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1698", "Flaw Remediation");
                        }

                        foreach (string lineItem in externaMediumlVulnItems)
                        {
                            AddExtraInformation(issueDetail, lineItem);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.SecurityExternalVulMedium: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.SecurityInternalVulCritical:
                    LogIssueOutput("SecurityIssueType.SecurityInternalVulCritical: S " + DateTime.Now + "\n");
                    // Internal findings come from the list of internal scans rather than from the
                    // OpenVAS builder used by the external cases.
                    HashSet<string> internalCriticallVulnItems = InternalVulCritical(internalScans);
                    if (internalCriticallVulnItems.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.SecurityInternalVulCritical";
                        // The title is looked up in GDPRIssueTitlesEN while the other texts use
                        // category.
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S64", "Critical Internal Vulnerabilities Detected");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Issue = IL8NHelper._getstring(category, "S853", "Critical internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S854", "We recommend assessing the risk of each vulnerability and remediating all internal vulnerabilities as prescribed") + ".";
                        issueDetail.Probability = 95;
                        issueDetail.Severity = 95;
                        issueDetail.Score = 95;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1698", "Flaw Remediation");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string lineItem in internalCriticallVulnItems)
                        {
                            AddExtraInformation(issueDetail, lineItem);
                            extraInforFilled.Add(lineItem);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.SecurityInternalVulCritical: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.SecurityInternalVulMedium:
                    LogIssueOutput("SecurityIssueType.SecurityInternalVulMedium: S " + DateTime.Now + "\n");
                    // As with the critical case, the HashSet removes duplicate items before they
                    // become line items.
                    HashSet<string> internaMediumlVulnItems = InternalVulMedium(internalScans);
                    if (internaMediumlVulnItems.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.SecurityInternalVulMedium";
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S65", "Medium Internal Vulnerabilities Detected");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Issue = IL8NHelper._getstring(category, "S851", "Medium severity internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ";
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S852", "Assess the risk of each vulnerability and remediate all internal vulnerabilities as prescribed") + ".";
                        issueDetail.Probability = 75;
                        issueDetail.Severity = 75;
                        issueDetail.Score = 70;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1698", "Flaw Remediation");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string lineItem in internaMediumlVulnItems)
                        {
                            AddExtraInformation(issueDetail, lineItem);
                            extraInforFilled.Add(lineItem);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.SecurityInternalVulMedium: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.LeakedProtocols:
                    LogIssueOutput("SecurityIssueType.LeakedProtocols: S " + DateTime.Now + "\n");
                    // The protocol names come from the assessment's protocol leakage port list;
                    // each one becomes a line item.
                    List<string> protocolNames = sa.GetProtocolsFromProtocolLeakagePortList();
                    if (protocolNames.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.LeakedProtocols";
                        issueDetail.Title = IL8NHelper._getstring(category, "S1710", "Unrestricted Outbound System Traffic");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S1711", "Implement outbound traffic filtering to block known system and management protocols.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S1712", "Unrestricted outbound access is allowed for some internal system protocols. These protocols can convey security related information regarding network devices and can be used to export configuration information.");
                        issueDetail.Probability = 35;
                        issueDetail.Score = 35;
                        issueDetail.Severity = 35;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1716", "Least Functionality");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string protocolName in protocolNames)
                        {
                            AddExtraInformation(issueDetail, protocolName);
                            extraInforFilled.Add(protocolName);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.LeakedProtocols: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.UnrestrictedSystemControlPorts:
                    LogIssueOutput("SecurityIssueType.UnrestrictedSystemControlPorts: S " + DateTime.Now + "\n");
                    // Protocol names here come from the control port list, and each one becomes a
                    // line item.
                    List<string> portProtocolNames = sa.GetProtocolsFromControlPortList();
                    if (portProtocolNames.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.UnrestrictedSystemControlPorts";
                        issueDetail.Title = IL8NHelper._getstring(category, "S1713", "Unrestricted System Control Ports in Use");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S1714", "Ensure adequate access controls in place to restrict or block the use of the identified ports or note them as acceptable risks.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S1715", "Restrict the use of network ports, protocols, and services listening on a system to those where there is a valid business need that authorizes use on each system. Restricting use of ports with protocols that are known to be targets of malicious individuals to a limited number of systems will prevent malicious software (such as a worm) from spreading unfettered. Unmanaged use of ports that are configured to use default port protocols that are known the be targeted by malicious individuals should be highly restricted and only allowed from the fewest computers possible. Unfettered access typically indicates the lack of adequate protection via a managed firewall. We recommend assessing which computers need use to these ports be restricted to the fewest computers possible.");
                        issueDetail.Probability = 45;
                        issueDetail.Score = 45;
                        issueDetail.Severity = 45;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1716", "Least Functionality");
                        }

                        List<string> extraInforFilled = new List<string>();
                        foreach (string protocolName in portProtocolNames)
                        {
                            AddExtraInformation(issueDetail, protocolName);
                            extraInforFilled.Add(protocolName);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.UnrestrictedSystemControlPorts: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.CompleteLackOfWebFiltering:
                    LogIssueOutput("SecurityIssueType.CompleteLackOfWebFiltering: S " + DateTime.Now + "\n");
                    // Becomes true when at least one computer reached every URL it tested.
                    bool urlResults = false;

                    foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                    {
                        // Counts the tested URLs this computer connected to; the counter resets
                        // for each computer.
                        int urlCounter = 0;
                        foreach (Url u in csa.urlList)
                        {
                            if (u.gotConnected)
                            {
                                urlCounter++;
                            }
                        }

                        // A computer with no tested URLs is excluded by the urlCounter > 0 test,
                        // which keeps an empty list from matching 0 == 0. With 4 of 4 URLs reached
                        // the flag is set; with 3 of 4 it is not.
                        if (urlCounter > 0)
                        {
                            if (urlCounter == csa.urlList.Count)
                            {
                                urlResults = true;
                            }
                        }
                    }

                    // This case adds no line items and carries no old entries forward; only text,
                    // scores and Cfr are set.
                    if (urlResults || DEBUG)
                    {
                        issueDetail.IssueCodeId = "SecurityIssueType.CompleteLackOfWebFiltering";
                        issueDetail.Title = IL8NHelper._getstring(category, "S52", "Lack of web filtering");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S53", "Put access controls in place to block websites that violate the company's Internet use policy.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S54", "Access to websites appears to be unrestricted. This issue does not imply that any particular user is currently accessing restricted sites, but rather that they can. Controlling access to the Internet and websites may help reduce risks related to security, legal, and productivity concerns. Lack of adequate content management filtering to block restricted sites may lead to increased network risk and business liability.") + "   ";
                        issueDetail.Probability = 60;
                        issueDetail.Score = 62;
                        issueDetail.Severity = 60;
                        if (forNIST)
                        {
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S1709", "Boundry Protection");
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.CompleteLackOfWebFiltering: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.CompromisedPasswords:
                    LogIssueOutput("SecurityIssueType.CompromisedPasswords: S " + DateTime.Now + "\n");

                    List<String> ciLineItems;
                    // Compromised-password line items exist only when the assessment holds an ad
                    // value; without one the list is empty and the issue fires only under DEBUG.
                    if (sa.ad != null)
                    {
                        ciLineItems = DarkWebNA.GetCompromisedPasswordsIssueSamCmmcTelbevanLineItems(sa.ad);
                    }
                    else
                    {
                        ciLineItems = new List<string>();
                    }

                    if (ciLineItems.Count > 0 || DEBUG)
                    {
                        // Only the year of the latest breach date is shown in the issue text; for
                        // a breach dated in March of some year, only that year's number is kept.
                        DateTime compromisedPasswordDate = DarkWebNA.GetCompromisedPasswordsIssueSamCmmcTelbevanLatestBreachDateTime(sa.ad);
                        string sdate = compromisedPasswordDate.Year + "";

                        issueDetail.IssueCodeId = "SecurityIssueType.CompromisedPasswords";
                        issueDetail.Title = IL8NHelper._getstring(category, "S889", "Compromised Passwords found on the Dark Web");
                        issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                        // The recommendation depends on HasDwidTable; the alternative text states
                        // that only the first five entries per domain are listed.
                        if (DarkWebNA.HasDwidTable(sa.ad))
                        {
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S89000", "Ensure the compromised passwords are no longer in use. We recommend having all users reset their password as the extent of the compromise is difficult to assess.");
                        }
                        else
                        {
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S890", "Ensure the compromised passwords are no longer in use. We recommend having all users reset their password as the extent of the compromise is difficult to assess. Only the first 5 per domain are listed here.");
                        }
                        // The year is concatenated after the localized sentence, followed by a
                        // period.
                        issueDetail.Issue = IL8NHelper._getstring(category, "S891", "A scan of the Dark Web revealed one or more compromised passwords from your domain. The most recent compromise occurred in ") + sdate + ".";

                        //Set issue detail score and probibility based on SAM, CMMC and TELBEVAN settings
                        DarkWebNA.SetCompromisedPasswordIssueDetailSamScoreProbabilitySeverity(ref issueDetail, reportParameterCollection, compromisedPasswordDate);

                        List<string> extraInforFilled = new List<string>();
                        foreach (string lineItem in ciLineItems)
                        {
                            AddExtraInformation(issueDetail, lineItem);

                            extraInforFilled.Add(lineItem);
                        }

                        foreach (string lineItem in oldLineItems)
                        {
                            if (extraInforFilled.ContainsIssueDetailNewLogic(lineItem))
                            {
                                continue;
                            }

                            AddExtraInformation(issueDetail, lineItem, true);
                        }
                    }

                    LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                    LogIssueOutput("SecurityIssueType.CompromisedPasswords: F " + DateTime.Now + "\n");
                    break;
                case SecurityIssueType.MisalignedOsConfigurationForSelectedStandard:
                    {
                        LogIssueOutput("SecurityIssueType.MisalignedOsConfigurationForSelectedStandard: S " + DateTime.Now + "\n");

                        // The OS configuration check runs only when both device reports and a
                        // standard are supplied; otherwise this case logs only its start line.
                        if (cMoDevicesDetail != null && standard != null)
                        {
                            var mOsConfigDevices = new List<CMoDeviceReport>();

                            foreach (var cMoDevice in cMoDevicesDetail)
                            {
                                // A device counts only when its StandardCompliances dictionary has
                                // an entry for this standard's id whose value is false. A device
                                // with no dictionary, or with no entry for this standard, is not
                                // counted.
                                if (cMoDevice.StandardCompliances != null
                                    && cMoDevice.StandardCompliances.TryGetValue(standard.StandardId, out bool osConfigCompliant)
                                    && osConfigCompliant == false
                                    )
                                {
                                    mOsConfigDevices.Add(cMoDevice);
                                }
                            }

                            if (mOsConfigDevices.Any())
                            {
                                // The standard's full name fills the {0} placeholder in the
                                // localized title, and likewise in the recommendation and issue
                                // texts below.
                                issueDetail.Title = string.Format(
                                    IL8NHelper._getstring(category, "S1802", "Device OS configuration not aligned with the {0} Standard"),
                                    standard.StandardFullName
                                    );

                                // Categories are looked up with the IssueCodeId the detail already
                                // carried, because this case does not assign one.
                                issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);

                                issueDetail.Recommendation = $"{string.Format(IL8NHelper._getstring(category, "S1803", "Access Compliance Monitor to view the list of devices not aligned with the {0} standard and remediate the misaligned OS configurations per the remediation guidance."), standard.StandardFullName)}";

                                issueDetail.Issue = $"{string.Format(IL8NHelper._getstring(category, "S1804", "Failing to establish and maintain the secure configuration of enterprise assets (end-user devices, including portable and mobile; network devices; non-computing/IoT devices; and servers) and software (operating systems and applications) exposes organizations to cyber-attacks, sensitive data breaches, and ransomware extortion. Configuring device operating systems to align with the device's recommended Benchmark configurations helps reduce the number of exploitable weaknesses to guard against common cyber threats to enable the device's operating system configuration to comply with the {0} standard."), standard.StandardFullName)}";

                                // Score, Probability and Severity are set only when at least one
                                // device is misaligned; DEBUG is not consulted in this case.
                                issueDetail.Score = 90;
                                issueDetail.Probability = 100;
                                issueDetail.Severity = 100;

                                foreach (var device in mOsConfigDevices)
                                {
                                    // Each misaligned device is passed as a whole object to an
                                    // AddExtraInformation overload, with false as the third
                                    // argument.
                                    AddExtraInformation(issueDetail, device, false);
                                }

                                if (oldIssueDetail != null)
                                {
                                    // Old entries here come from the old detail's
                                    // InformationWithResolution keys, not from the Text runs
                                    // gathered at the top of the method.
                                    foreach (var oldLineItem in oldIssueDetail.InformationWithResolution.Keys)
                                    {
                                        // The current keys are copied into a list for
                                        // ContainsIssueDetailNewLogic; only old keys it does not
                                        // match are re-added with the flag set to true.
                                        if (!issueDetail.InformationWithResolution.Keys.ToList().ContainsIssueDetailNewLogic(oldLineItem))
                                        {
                                            AddExtraInformation(issueDetail, oldLineItem, true);
                                        }
                                    }
                                }
                            }

                            // These closing log lines are written only when both device reports
                            // and a standard were supplied.
                            LogIssueOutput("Line Items: " + (issueDetail.AdditionalInformationRuns.Count / 3) + "\n");
                            LogIssueOutput("SecurityIssueType.MisalignedOsConfigurationForSelectedStandard: F " + DateTime.Now + "\n");
                        }
                        break;
                    }
            }

            bool addIssue = false;

            // Score is the only test. Every case above that fires sets a positive Score, except
            // the compromised-password case, whose Score comes from DarkWebNA, and any unmatched
            // type, whose Score is whatever issueDetail arrived with.
            if (issueDetail.Score > 0)
            {
                addIssue = true;

                // Scoring overrides from the report parameters are applied only to details that
                // pass, and after the test, so an override cannot change this call's result.
                OverridesNA.OverrideIssueDetailScoring(reportParameterCollection, issueDetail);
            }

            return addIssue;
        }
    }
}
