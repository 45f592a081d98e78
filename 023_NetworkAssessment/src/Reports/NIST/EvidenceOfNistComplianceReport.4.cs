/*
 * Builds parts of the NIST compliance evidence report from survey worksheets and assessment
 * database results, as lists and PASS/FAIL strings. Each Populate method walks a worksheet's
 * categories, topics and table rows and reads a status text from a fixed column. It collects the
 * row's column 0 value into lists passed by ref, adding each value once, with the category name as
 * a prefix in two of the methods. The terminated-users check also loads enabled domain users and
 * local accounts from AssessmentData and matches them by exact string against former users and
 * third parties from the interview. A static helper builds a Word paragraph whose runs get
 * underline, italics, bold or colour by matching their text, and ends it with a period run.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport
    {

        /// <summary>
        /// Scans each table-style topic of the antivirus worksheet and routes rows by the status in
        /// column 4: "Not Detected" sends column 0 to notDetected, and "Verified Not Present" sends
        /// it to missingAv. The lists are not recreated here, so callers must pass initialised
        /// lists. Entries already in them are kept, and new values are added only once. Both lists
        /// are sorted even when the worksheet is null.
        /// </summary>
        public void PopulateNotDetectedMissingAv
        (
           global::NetworkAssessment.Survey.Model.Survey wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET
           , ref List<string> notDetected
           , ref List<string> missingAv
        )
        {
            #region anti-virus
            if (wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET != null)
            {
                if (wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET.Categories != null)
                {
                    foreach (Category category in wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET.Categories)
                    {
                        if (category.Topics != null)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                if (topic != null)
                                {
                                    // Only table-style topics are read; topics of any other style
                                    // are skipped without touching their Table.
                                    if (topic.Style == SurveyHelper.TopicStyle.Table)
                                    {
                                        foreach (InformTableRow row in topic.Table.Rows)
                                        {
                                            if (row != null)
                                            {
                                                // Five cells are required because the status is at
                                                // index 4; shorter rows are ignored.
                                                if (row.Cells.Count > 4)
                                                {
                                                    // Null cell values become empty strings, so the
                                                    // comparisons below never see null.
                                                    string sCol0 = row.Cells[0].Value?.ToString() ?? "";
                                                    string sCol1 = row.Cells[1].Value?.ToString() ?? "";
                                                    string sCol2 = row.Cells[2].Value?.ToString() ?? "";
                                                    string sCol3 = row.Cells[3].Value?.ToString() ?? "";
                                                    string sCol4 = row.Cells[4].Value?.ToString() ?? "";

                                                    if (!string.IsNullOrEmpty(sCol4))
                                                    {
                                                        // Matching is exact and case-sensitive, so "not
                                                        // detected" or a value with trailing spaces goes
                                                        // into neither list.
                                                        if (sCol4.Equals("Not Detected"))
                                                        {
                                                            //keep running tally of not detected

                                                            if (!notDetected.Contains(sCol0))
                                                            {
                                                                notDetected.Add(sCol0);
                                                            }
                                                        }

                                                        if (sCol4.Equals("Verified Not Present"))
                                                        {
                                                            if (!missingAv.Contains(sCol0))
                                                            {
                                                                missingAv.Add(sCol0);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //sort our lists alphabetically
            notDetected.Sort();
            missingAv.Sort();

            #endregion
        }

        /// <summary>
        /// Finds terminated people who still hold enabled accounts. Enabled users are keyed
        /// "domain/user" and local accounts "domain/computer/account"; worksheet rows tagged
        /// "Former User" or "Former Third Party" in column 4 are keyed "category/column 0". A
        /// former entry counts only when its key equals an enabled key exactly. For example,
        /// category "CORP" with cell "user1" gives "CORP/user1", which matches enabled user user1
        /// in domain CORP. All six lists are replaced with new instances, so their incoming
        /// contents are discarded.
        /// </summary>
        public void PopulateTerminatedUsersWithEnabledAccounts
        (
            AssessmentData ad
            , global::NetworkAssessment.Survey.Model.Survey wsTITLE_USERACCESSREVIEWWORKSHEET
            , ref List<string> enabledUsers
            , ref List<string> enabledLocalAccounts
            , ref List<string> formerUsers
            , ref List<string> formerThirdParties
            , ref List<string> formerUsersEnabled
            , ref List<string> formerThirdPartiesEnabled
            , ref int totalFormerEnabled
            , ref string passFailTerminatedUsersWithEnabledAccounts
        )
        {
            //populate enabled users and local accounts
            enabledUsers = new List<string>();
            enabledLocalAccounts = new List<string>();
            // Each domain from GetDomains is queried separately for its enabled users and local
            // accounts.
            foreach (SqlDomain sqlDomain in ad.GetDomains())
            {
                //users
                List<User> thisEnabledUsers = ad.GetEnabledUsersForDomain(sqlDomain.id);
                List<LocalAccount> thisEnabledLocalAccounts = ad.GetEnabledLocalAccountsForDomain(sqlDomain.id);
                foreach (User eu in thisEnabledUsers)
                {
                    // The domain prefix keeps same-named users in different domains apart and
                    // forms the key that worksheet rows are matched against.
                    string enabledString = sqlDomain.Name + "/" + eu.UserName;
                    // List.Contains is a linear scan, so building these lists grows quadratically
                    // with the number of accounts.
                    if (!enabledUsers.Contains(enabledString))
                    {
                        enabledUsers.Add(enabledString);
                    }
                }

                //local accounts
                foreach (LocalAccount la in thisEnabledLocalAccounts)
                {
                    // Local accounts carry the computer name as a middle segment, so a worksheet
                    // row matches one only if its column 0 holds "computer/account".
                    string enabledString = sqlDomain.Name + "/" + la.ComputerName + "/" + la.Name;
                    if (!enabledLocalAccounts.Contains(enabledString))
                    {
                        enabledLocalAccounts.Add(enabledString);
                    }
                }
            }

            //populate all former users and third parties from interview
            formerUsers = new List<string>();
            formerThirdParties = new List<string>();
            // Without a worksheet both former lists stay empty, so nothing can match and the
            // result is PASS.
            if (wsTITLE_USERACCESSREVIEWWORKSHEET != null)
            {
                if (wsTITLE_USERACCESSREVIEWWORKSHEET.Categories != null)
                {
                    foreach (Category category in wsTITLE_USERACCESSREVIEWWORKSHEET.Categories)
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            if (topic != null)
                            {
                                if (topic.Table != null)
                                {
                                    foreach (InformTableRow row in topic.Table.Rows)
                                    {
                                        if (row != null)
                                        {
                                            if (row.Cells != null)
                                            {
                                                if (row.Cells.Count > 4)
                                                {
                                                    // The status comes from column 4 while the key uses
                                                    // column 0; a null column 0 leaves the key as just
                                                    // the category name followed by a slash.
                                                    string sCol0 = row.Cells[4].Value?.ToString() ?? "";
                                                    string fqdn = category.Name + "/" + row.Cells[0].Value?.ToString();
                                                    if (sCol0.Equals("Former User"))
                                                    {
                                                        if (!formerUsers.Contains(fqdn))
                                                        {
                                                            formerUsers.Add(fqdn);
                                                        }
                                                    }

                                                    if (sCol0.Equals("Former Third Party"))
                                                    {
                                                        if (!formerThirdParties.Contains(fqdn))
                                                        {
                                                            formerThirdParties.Add(fqdn);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //create filtered list of formerUsers or formerThirdParties with existing accounts and enabled
            formerUsersEnabled = new List<string>();
            formerThirdPartiesEnabled = new List<string>();
            foreach (string fu in formerUsers)
            {
                // An entry matching an enabled domain user is added; the local account list is
                // checked only when it does not match, so each name goes into formerUsersEnabled
                // at most once.
                if (enabledUsers.Contains(fu))
                {
                    if (!formerUsersEnabled.Contains(fu))
                    {
                        formerUsersEnabled.Add(fu);
                    }
                }
                else if (enabledLocalAccounts.Contains(fu))
                {
                    if (!formerUsersEnabled.Contains(fu))
                    {
                        formerUsersEnabled.Add(fu);
                    }
                }
            }
            // Third parties are filtered the same way into their own list. A name tagged both ways
            // in different rows can therefore appear in both enabled lists and be counted twice in
            // the total.
            foreach (string tp in formerThirdParties)
            {
                if (enabledUsers.Contains(tp))
                {
                    if (!formerThirdPartiesEnabled.Contains(tp))
                    {
                        formerThirdPartiesEnabled.Add(tp);
                    }
                }
                else if (enabledLocalAccounts.Contains(tp))
                {
                    if (!formerThirdPartiesEnabled.Contains(tp))
                    {
                        formerThirdPartiesEnabled.Add(tp);
                    }
                }
            }

            totalFormerEnabled = formerUsersEnabled.Count + formerThirdPartiesEnabled.Count;

            // PASS only when no former user or third party has an enabled account; a single match,
            // giving a total of 1, already gives FAIL. The text comes from IL8NHelper._getstring
            // with keys S233 and S232.
            passFailTerminatedUsersWithEnabledAccounts = totalFormerEnabled < 1 ? IL8NHelper._getstring(category, "S233", "PASS") : IL8NHelper._getstring(category, "S232", "FAIL");
        }

        /// <summary>
        /// Collects asset inventory rows whose column 9 reads exactly "Not Authorized" into a new
        /// list, keyed "category/column 0" and each added once. It then sets PASS when the list is
        /// empty and FAIL otherwise, using the same string keys as the terminated-users check.
        /// </summary>
        public void PopulateUnauthorizedDevices
        (
           global::NetworkAssessment.Survey.Model.Survey wsTITLE_ASSETINVENTORYWORKSHEET
           , ref List<string> notAuthorizedDevices
           , ref string passFailUnauthorizedDevices
        )
        {
            // The list is recreated on each call, so a null worksheet or one without categories
            // yields an empty list and PASS.
            notAuthorizedDevices = new List<string>();
            if (wsTITLE_ASSETINVENTORYWORKSHEET != null)
            {
                if (wsTITLE_ASSETINVENTORYWORKSHEET.Categories != null)
                {
                    foreach (Category category in wsTITLE_ASSETINVENTORYWORKSHEET.Categories)
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            if (topic != null)
                            {
                                if (topic.Table != null)
                                {
                                    foreach (InformTableRow row in topic.Table.Rows)
                                    {
                                        if (row != null)
                                        {
                                            if (row.Cells != null)
                                            {
                                                // Ten cells are needed to reach index 9; shorter
                                                // rows are skipped and counted neither way.
                                                if (row.Cells.Count > 9)
                                                {
                                                    string sCol9 = row.Cells[9].Value?.ToString() ?? "";
                                                    // A null column 0 gives a key of just the category
                                                    // name and a slash.
                                                    string fqdn = category.Name + "/" + row.Cells[0].Value?.ToString();
                                                    if (sCol9.Equals("Not Authorized"))
                                                    {
                                                        if (!notAuthorizedDevices.Contains(fqdn))
                                                        {
                                                            notAuthorizedDevices.Add(fqdn);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            passFailUnauthorizedDevices = notAuthorizedDevices.Count < 1 ? IL8NHelper._getstring(category, "S233", "PASS") : IL8NHelper._getstring(category, "S232", "FAIL");
        }

        /// <summary>
        /// Builds one Word paragraph with one run per string in allRuns, in order, then appends
        /// periodRun. Formatting is chosen by text equality, so two runs with identical text always
        /// get the same styling. A null or empty textColor leaves run colour unset. Otherwise one
        /// RunContentColor is created and the same instance is assigned to every run.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph GetSpecialFormattingParagraphAddPeriod
            (
                List<string> allRuns
                , List<string> underlineRuns = null
                , List<string> italicRuns = null
                , List<string> boldRuns = null
                , string textColor = null
            )
        {
            Independentsoft.Office.Word.Color color = null;
            Independentsoft.Office.Word.RunContentColor runColor = null;
            if (!string.IsNullOrEmpty(textColor))
            {
                color = OfficeWordAPIUtil.SetColor(textColor);
                runColor = new Independentsoft.Office.Word.RunContentColor(color);
            }

            Independentsoft.Office.Word.Paragraph paragraph1 = new Independentsoft.Office.Word.Paragraph();

            foreach (string s in allRuns)
            {
                {
                    Independentsoft.Office.Word.Run r = new Independentsoft.Office.Word.Run(s);
                    // A null formatting list means no run gets that style, which lets callers pass
                    // only the lists they need.
                    if (underlineRuns != null)
                    {
                        if (underlineRuns.Contains(s))
                        {
                            r.Underline = singleUnderline;
                        }
                    }

                    if (italicRuns != null)
                    {
                        if (italicRuns.Contains(s))
                        {
                            r.Italic = italicOn;
                        }
                    }

                    if (boldRuns != null)
                    {
                        if (boldRuns.Contains(s))
                        {
                            r.Bold = italicOn;
                        }
                    }

                    if (!string.IsNullOrEmpty(textColor))
                    {
                        r.Color = runColor;
                    }

                    // Runs keep the order of allRuns, so callers control spacing and punctuation
                    // through the strings they pass.
                    paragraph1.Add(r);
                }
            }

            //add period run to end of paragraph
            paragraph1.Add(periodRun);

            return paragraph1;
        }
    }
}
