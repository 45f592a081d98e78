/*
 * Builds the per-assessment coverage series and the comparison tables for a client progress
 * report. Each Get...Percentages method walks the given list of assessments in order and emits one
 * (assessment creation date, percentage) pair per assessment, computed either from that
 * assessment's stored domain computer grades or from its scan data. The matching helpers pair a
 * computer in one assessment with the entry that has the same domain name and computer name in
 * another. The score-card code combines that matching with a letter-grade ranking to list which
 * factors improved between the last two assessments. The table builders turn these results into
 * Word tables with localized headers, grade-colored cells and one paragraph per listed item.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Footers;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using AssessmentData = NetworkAssessment.SQLite.Data.AssessmentData;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    public partial class ClientProgressReport
    {

        #region Effort Chart

        /// <summary>
        /// Computes patch coverage from raw scan data rather than stored grades. For each
        /// assessment it merges two update-output lists and collects the distinct upper-cased names
        /// of computers that have at least one issue whose Score contains "Failed". It then reports
        /// (entries - failing computers) / entries * 100, where the denominator is the number of
        /// merged entries, not distinct computers. Example: 4 entries with one failing computer
        /// gives (4 - 1) / 4 * 100 = 75.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetPatchCoveragePercentagesOld(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> patchCoveragePercentage = new List<KeyValuePair<DateTime, decimal>>();

            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessmentsFilteredSorted)
            {
                List<string> computersWithMissingPatches = new List<string>();
                List<Msba> mbsaUpdatesOutput = clientProgressAssessment.CurrentNetworkScanData.GetMbsaUpdatesOutput();
                // The Windows Update summary is appended to the same list, so a computer present
                // in both sources adds two to the entry count while its name is counted once among
                // failing computers.
                mbsaUpdatesOutput.AddRange(clientProgressAssessment.CurrentNetworkScanData.GetMbsaPatchSummaryFromWindowsUpdates(-1));
                if (mbsaUpdatesOutput.Count > 0)
                {
                    foreach (Msba msb in mbsaUpdatesOutput)
                    {
                        // Entries with no issues are skipped here but still count toward the
                        // total.
                        if (msb.IssueList.Count < 1) continue;

                        for (int i = 0; i < msb.IssueList.Count; i++)
                        {
                            MbsaIssue issue = msb.IssueList[i];
                            // Issues without a score are ignored; the "Failed" match uses
                            // String.IndexOf(string), which is case-sensitive.
                            if (issue.Score == null) continue;

                            if (issue.Score.IndexOf("Failed") >= 0)
                            {
                                bool isCritical = false;
                                if (issue.Score.IndexOf("non-critical") < 0) isCritical = true;
                                // Upper-casing the name before the Contains check makes names that
                                // differ only in case count as one failing computer.
                                if (!computersWithMissingPatches.Contains(msb.Computer.ToUpper()))
                                {
                                    computersWithMissingPatches.Add(msb.Computer.ToUpper());
                                }
                            }
                        }
                    }
                }
                // An assessment whose merged list is empty reaches a 0 / 0 decimal division, which
                // throws DivideByZeroException, so each assessment needs at least one entry.
                decimal totalComputers = (decimal)mbsaUpdatesOutput.Count;
                decimal totalWithOutMissingPatches = (totalComputers - (decimal)computersWithMissingPatches.Count);
                decimal patchedTotalPercent = ((totalWithOutMissingPatches / totalComputers) * (decimal)100);

                // Output keeps input order, and because it is a list of pairs, two assessments
                // with the same creation date produce two entries with equal keys.
                patchCoveragePercentage.Add(new KeyValuePair<DateTime, decimal>(clientProgressAssessment.AssessmentDateCreated, patchedTotalPercent));
            }
            return patchCoveragePercentage;
        }

        /// <summary>
        /// For each assessment, returns the percentage of its domain computers that have a
        /// non-empty antivirus grade and have neither their antivirus nor their antispyware grade
        /// equal to "F". Computers with an empty antivirus grade stay in the denominator but never
        /// reach the numerator. Example: 8 domain computers of which 6 pass gives 6 / 8 * 100 = 75.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetAntivirusCoveragePercentages(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> avPercentages = new List<KeyValuePair<DateTime, decimal>>();

            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessmentsFilteredSorted)
            {
                decimal totalComputers = (decimal)clientProgressAssessment.DomainComputersList.Count;
                List<int> computerIdsWithoutAv = new List<int>();
                foreach (ClientProgressDomainComputer cpc in clientProgressAssessment.DomainComputersList)
                {
                    if (!string.IsNullOrEmpty(cpc.ClientProgressComputer.GradeAntivirus))
                    {
                        // The list filled here holds the computers that pass both checks, and its
                        // count is the numerator.
                        if (!cpc.ClientProgressComputer.GradeAntivirus.Equals("F") && !cpc.ClientProgressComputer.GradeAntispyware.Equals("F"))
                        {
                            computerIdsWithoutAv.Add(cpc.ClientProgressComputer.Id);
                        }
                    }
                }
                // A DomainComputersList with no entries makes this decimal division throw
                // DivideByZeroException.
                decimal withoutAVOpacity = (decimal)computerIdsWithoutAv.Count / totalComputers * 100;
                avPercentages.Add(new KeyValuePair<DateTime, decimal>(clientProgressAssessment.AssessmentDateCreated, withoutAVOpacity));
            }
            return avPercentages;
        }

        /// <summary>
        /// Computes backup coverage from scan data. The General helpers receive every computer id
        /// returned for "id &gt; 0" plus the saved services, and fill the not-installed and
        /// not-enabled id lists that are read afterwards. Only computers whose Include check passes
        /// for the scan run date form the denominator, and any of them found in either list counts
        /// as lacking backup. Example: 10 included computers, 2 of them listed (one in both lists
        /// still counts once), gives (10 - 2) / 10 * 100 = 80.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetBackupCoveragePercentages(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> backupCoveragePercentages = new List<KeyValuePair<DateTime, decimal>>();

            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessmentsFilteredSorted)
            {
                // The ids and the computer details both come from the same scan data object, so
                // the id lists and the computers refer to the same scan.
                List<int> ids = clientProgressAssessment.CurrentNetworkScanData.GetComputerIds("id > 0");
                List<Computer> computers = clientProgressAssessment.CurrentNetworkScanData.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
                List<int> computerIdsNotInstalled = new List<int>();
                List<int> computerIdsNotEnabled = new List<int>();
                General.BackupNotInstalled(clientProgressAssessment.CurrentNetworkScanData, ids, savedServices, computerIdsNotInstalled);
                General.BackupNotEnabled(clientProgressAssessment.CurrentNetworkScanData, ids, savedServices, computerIdsNotEnabled);

                List<Computer> computersIncludeOnly = new List<Computer>();
                foreach (Computer computer in computers)
                {
                    // Filtering happens before counting, so ids in the missing lists that belong
                    // to excluded computers do not lower the percentage.
                    bool include = computer.Include(clientProgressAssessment.CurrentNetworkScanData.runDate);
                    if (!include) continue;
                    computersIncludeOnly.Add(computer);
                }
                List<Computer> computersWithoutBackup = new List<Computer>();
                decimal totalComputers = (decimal)computersIncludeOnly.Count;
                foreach (Computer computer in computersIncludeOnly)
                {
                    // The OR test adds a computer once even when it is in both the not-installed
                    // and the not-enabled lists.
                    if (computerIdsNotInstalled.Contains(computer.Id) || computerIdsNotEnabled.Contains(computer.Id))
                    {
                        computersWithoutBackup.Add(computer);
                    }
                }
                decimal totalComputersMissingBackup = (decimal)computersWithoutBackup.Count;
                decimal totalComputerBackupCount = totalComputers - totalComputersMissingBackup;
                // Zero included computers gives a 0 / 0 decimal division, which throws
                // DivideByZeroException.
                decimal backupCoveragePercentage = totalComputerBackupCount / totalComputers * 100;
                backupCoveragePercentages.Add(new KeyValuePair<DateTime, decimal>(clientProgressAssessment.AssessmentDateCreated, backupCoveragePercentage));
            }
            return backupCoveragePercentages;
        }

        /// <summary>
        /// Computes patch coverage from stored grades: the percentage of domain computers whose
        /// missing-critical-patches grade is not "F", where only computers with a non-empty
        /// antivirus grade can reach the numerator. The denominator is all domain computers.
        /// Example: 5 computers, one with an empty antivirus grade and one graded "F" for patches,
        /// gives 3 / 5 * 100 = 60.
        /// </summary>
        public static List<KeyValuePair<DateTime, decimal>> GetPatchCoveragePercentages(List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices)
        {
            List<KeyValuePair<DateTime, decimal>> patchCoveragePercentage = new List<KeyValuePair<DateTime, decimal>>();

            foreach (ClientProgressAssessment clientProgressAssessment in clientProgressAssessmentsFilteredSorted)
            {
                decimal totalComputers = (decimal)clientProgressAssessment.DomainComputersList.Count;
                List<int> computerIdsWithoutMissingCriticalPatch = new List<int>();
                foreach (ClientProgressDomainComputer cpc in clientProgressAssessment.DomainComputersList)
                {
                    // The gate reads the antivirus grade, not the patch grade, so a computer with
                    // an empty antivirus grade is left out of the numerator whatever its patch
                    // grade is.
                    if (!string.IsNullOrEmpty(cpc.ClientProgressComputer.GradeAntivirus))
                    {
                        if (!cpc.ClientProgressComputer.GradeMissingCriticalPatches.Equals("F"))
                        {
                            computerIdsWithoutMissingCriticalPatch.Add(cpc.ClientProgressComputer.Id);
                        }
                    }
                }

                // A DomainComputersList with no entries makes this decimal division throw
                // DivideByZeroException.
                decimal withoutPatchesPercentage = (decimal)computerIdsWithoutMissingCriticalPatch.Count / totalComputers * 100;
                patchCoveragePercentage.Add(new KeyValuePair<DateTime, decimal>(clientProgressAssessment.AssessmentDateCreated, withoutPatchesPercentage));
            }
            return patchCoveragePercentage;
        }

        /// <summary>
        /// Returns the first entry in previousAssessment, in list order, whose domain Name and
        /// computer Name equal those of currentComp, using case-sensitive string.Equals. Returns
        /// null when currentComp is null or no entry matches. Entries whose domain, computer or
        /// computer name is null on either side are skipped.
        /// </summary>
        public static ClientProgressDomainComputer GetPreviousClientProgressDomainComputer(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment, ClientProgressAssessment currentAssessment)
        {
            ClientProgressDomainComputer previousComp = null;

            //loop through the previous assessments tol find the same computer
            foreach (ClientProgressDomainComputer cpdComp in previousAssessment.DomainComputersList)
            {
                if (currentComp != null && cpdComp != null)
                {
                    if (currentComp.ClientProgressDomain != null && currentComp.ClientProgressComputer != null
                        && currentComp.ClientProgressComputer.Name != null && cpdComp.ClientProgressDomain != null
                        && cpdComp.ClientProgressComputer != null && cpdComp.ClientProgressComputer.Name != null)
                    {
                        // The domain name is compared before the computer name, so computers with
                        // the same name in different domains are not paired.
                        if (currentComp.ClientProgressDomain.Name.Equals(cpdComp.ClientProgressDomain.Name))
                        {
                            if (currentComp.ClientProgressComputer.Name.Equals(cpdComp.ClientProgressComputer.Name))
                            {
                                return cpdComp;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Ranks grades as A=4, B=3, C=2, and F, "-" and "" all as 1. Returns true only when both
        /// grades are non-empty keys and the current rank is strictly higher. Examples: "C" to "A"
        /// is 4 &gt; 2, true; "F" to "-" is 1 &gt; 1, false; "A" to "B" is false; a lowercase or
        /// other letter is not a key, so false.
        /// </summary>
        public static bool HasReportCardScoreImproved(string previousScore, string currentScore)
        {
            //fail lowest
            Dictionary<string, int> gradeScoreDict = new Dictionary<string, int>()
            {
                {"A", 4 },
                {"B", 3},
                {"C", 2},
                {"F", 1},
                {"-", 1 },
                {"", 1 }
            };

            // A null or empty grade on either side returns false before any lookup.
            if (!string.IsNullOrEmpty(previousScore) && !string.IsNullOrEmpty(currentScore))
            {
                if (gradeScoreDict.ContainsKey(currentScore) && gradeScoreDict.ContainsKey(previousScore))
                {
                    if (gradeScoreDict[currentScore] > gradeScoreDict[previousScore])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares ten per-factor grades of the two computers with HasReportCardScoreImproved and
        /// returns the localized label of each improved factor, in this fixed order. An empty list
        /// means no factor improved. Both arguments and their ClientProgressComputer are
        /// dereferenced at once, so they must be non-null.
        /// </summary>
        public static List<string> GetReportCardScoreImprovementsString(ClientProgressDomainComputer previousComp, ClientProgressDomainComputer currentComp)
        {
            List<string> scoreCardImprovements = new List<string>();
            Computer prevComputer = previousComp.ClientProgressComputer;
            Computer currComputer = currentComp.ClientProgressComputer;

            // Each label is looked up under the class-level category with the given key; the third
            // argument is the default English text.
            if (HasReportCardScoreImproved(prevComputer.GradeAntivirus, currComputer.GradeAntivirus)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S18", "Anti-virus")); }
            if (HasReportCardScoreImproved(prevComputer.GradeAntispyware, currComputer.GradeAntispyware)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S19", "Anti-spyware")); }
            if (HasReportCardScoreImproved(prevComputer.GradeLocalFirewall, currComputer.GradeLocalFirewall)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S20", "Local Firewall")); }
            if (HasReportCardScoreImproved(prevComputer.GradeMissingCriticalPatches, currComputer.GradeMissingCriticalPatches)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S21", "Missing Critical Patches")); }
            if (HasReportCardScoreImproved(prevComputer.GradeInsecureListeningPorts, currComputer.GradeInsecureListeningPorts)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S22", "Insecure Listening Ports")); }
            if (HasReportCardScoreImproved(prevComputer.GradeFailedLogins, currComputer.GradeFailedLogins)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S23", "Failed Logins")); }
            if (HasReportCardScoreImproved(prevComputer.GradeNetworkVulnerabilities, currComputer.GradeNetworkVulnerabilities)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S24", "Network Vulnerabilities")); }
            if (HasReportCardScoreImproved(prevComputer.GradeScreenLockTimeout, currComputer.GradeScreenLockTimeout)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S25", "Screen Lock with Timeout")); }
            if (HasReportCardScoreImproved(prevComputer.GradeSystemAging, currComputer.GradeSystemAging)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S26", "System Aging")); }
            if (HasReportCardScoreImproved(prevComputer.GradeSupportOs, currComputer.GradeSupportOs)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S27", "Supported OS")); }

            return scoreCardImprovements;
        }

        /// <summary>
        /// Runs the same ten comparisons in the same order as GetReportCardScoreImprovementsString.
        /// The labels are action phrases with their own keys, for listing addressed security
        /// issues.
        /// </summary>
        public static List<string> GetReportCardScoreImprovementsStringForAddressedSecurityIssues(ClientProgressDomainComputer previousComp, ClientProgressDomainComputer currentComp)
        {
            List<string> scoreCardImprovements = new List<string>();
            Computer prevComputer = previousComp.ClientProgressComputer;
            Computer currComputer = currentComp.ClientProgressComputer;

            if (HasReportCardScoreImproved(prevComputer.GradeAntivirus, currComputer.GradeAntivirus)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S98", "Added Anti-virus")); }
            if (HasReportCardScoreImproved(prevComputer.GradeAntispyware, currComputer.GradeAntispyware)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S99", "Added Anti-spyware")); }
            if (HasReportCardScoreImproved(prevComputer.GradeLocalFirewall, currComputer.GradeLocalFirewall)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S100", "Enabled Local Firewall")); }
            if (HasReportCardScoreImproved(prevComputer.GradeMissingCriticalPatches, currComputer.GradeMissingCriticalPatches)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S101", "Installed Critical Patches")); }
            if (HasReportCardScoreImproved(prevComputer.GradeInsecureListeningPorts, currComputer.GradeInsecureListeningPorts)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S102", "Secured Listening Ports")); }
            if (HasReportCardScoreImproved(prevComputer.GradeFailedLogins, currComputer.GradeFailedLogins)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S103", "Addressed Failed Logins")); }
            if (HasReportCardScoreImproved(prevComputer.GradeNetworkVulnerabilities, currComputer.GradeNetworkVulnerabilities)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S104", "Corrected Network Vulnerabilities")); }
            if (HasReportCardScoreImproved(prevComputer.GradeScreenLockTimeout, currComputer.GradeScreenLockTimeout)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S105", "Added Screen Lock w/Timeout")); }
            if (HasReportCardScoreImproved(prevComputer.GradeSystemAging, currComputer.GradeSystemAging)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S106", "Mitigated System Aging")); }
            if (HasReportCardScoreImproved(prevComputer.GradeSupportOs, currComputer.GradeSupportOs)) { scoreCardImprovements.Add(IL8NHelper._getstring(category, "S107", "Updated to Supported OS")); }

            return scoreCardImprovements;
        }

        /// <summary>
        /// Builds a four-column table comparing the last two assessments in the list: the last is
        /// taken as current and the one before it as previous. A row is added only for a current
        /// computer that has a match in the previous assessment and whose overall grade ranks
        /// higher. The row shows the domain short name and computer name, both overall grades
        /// colored by grade, and one paragraph per improved factor.
        /// </summary>
        public static Table GetScoreCardImprovementDetailTable(WordDocument assessmentDoc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted)
        {
            Table cpTable = OfficeWordAPIUtil.BasicTable();

            // Column widths, in the order name, previous grade, current grade and improved
            // factors, are reused for the header row and for each data cell.
            int[] sizes = { 50, 10, 10, 30 };
            Paragraph[] headers = {
                                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Computer"), HorizontalAlignmentType.Left, true),
                                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Previous Grade"), HorizontalAlignmentType.Center, true),
                                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Current Grade"), HorizontalAlignmentType.Center, true),
                                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Improved Factors"), HorizontalAlignmentType.Center, true)
                                   };
            OfficeWordAPIUtil.CreateHeaderRow(headers, sizes, "center", cpTable);

            // A list with fewer than two assessments throws ArgumentOutOfRangeException at these
            // indexes.
            ClientProgressAssessment currentAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
            ClientProgressAssessment previousAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];
            foreach (ClientProgressDomainComputer currentComp in currentAssessment.DomainComputersList)
            {
                ClientProgressDomainComputer previousComp = GetPreviousClientProgressDomainComputer(currentComp, previousAssessment, currentAssessment);

                // Computers that are new in the current assessment have no previous match and are
                // skipped, so only computers seen in both assessments can appear.
                if (currentComp == null || previousComp == null) continue;

                // An unchanged or lower overall grade, or a grade that is not a ranking key,
                // yields no row.
                if (!HasReportCardScoreImproved(previousComp.ClientProgressComputer.GradeOverall, currentComp.ClientProgressComputer.GradeOverall)) continue;
                //only if there is a change
                Row row = new Row();
                // The name is the domain short name and the computer name joined by a backslash,
                // e.g. CORP\PC01.
                Paragraph compName = OfficeWordAPIUtil.CreateParagraph(currentComp.ClientProgressDomain.ShortName + @"\" + currentComp.ClientProgressComputer.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false);
                Paragraph prevGrade = OfficeWordAPIUtil.CreateParagraph(previousComp.ClientProgressComputer.GradeOverall, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false);
                Paragraph currGrade = OfficeWordAPIUtil.CreateParagraph(currentComp.ClientProgressComputer.GradeOverall, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false);
                Independentsoft.Office.Word.Tables.Cell computerNameCell = OfficeWordAPIUtil.CreateCell(compName, sizes[0]);
                // A single right border in the header color separates the name column from the
                // grade columns.
                RightBorder rb = new RightBorder();
                rb.Style = StandardBorderStyle.Single;
                rb.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                computerNameCell.RightBorder = rb;
                Independentsoft.Office.Word.Tables.Cell prevGradeOverall = OfficeWordAPIUtil.CreateCell(prevGrade, sizes[1]);
                Independentsoft.Office.Word.Tables.Cell currGradeOverall = OfficeWordAPIUtil.CreateCell(currGrade, sizes[2]);
                // The improvements cell is built directly so it can hold several paragraphs; its
                // width is set in twips from sizes[3].
                Independentsoft.Office.Word.Tables.Cell helperCell = new Independentsoft.Office.Word.Tables.Cell();
                helperCell.Width = new Width(TableWidthUnit.Twips, sizes[3]);
                foreach (string improvement in GetReportCardScoreImprovementsString(previousComp, currentComp))
                {
                    helperCell.Add(OfficeWordAPIUtil.CreateParagraph(improvement, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false));
                }
                row.Add(computerNameCell);
                row.Add(prevGradeOverall);
                row.Add(currGradeOverall);
                row.Add(helperCell);
                // The two grade colors are passed for the cells at index 1 and 2, which are the
                // previous and current grade cells added above.
                OfficeWordAPIUtil.AddRowToTableOverrideIndex1And2BackColor(cpTable, row,
                    GetColorFromGrade(previousComp.ClientProgressComputer.GradeOverall), GetColorFromGrade(currentComp.ClientProgressComputer.GradeOverall));
            }
            // Text size is applied once, after all rows are added.
            OfficeWordAPIUtil.TableTextSize(cpTable);
            return cpTable;
        }

        /// <summary>
        /// Maps "A", "B", "C" and "F" to the green, light green, orange and red color fields by
        /// case-sensitive comparison. Any other grade, such as "-" or "", gets light gray.
        /// </summary>
        public static Independentsoft.Office.Word.Color GetColorFromGrade(string gradeString)
        {
            if (gradeString.Equals("A"))
                return gradeAColorGreen;
            else if (gradeString.Equals("B"))
                return gradeBColorLightGreen;
            else if (gradeString.Equals("C"))
                return gradeCColorOrange;
            else if (gradeString.Equals("F"))
                return gradeFColorRed;
            return gradeNAColorLightGray;
        }

        /// <summary>
        /// Two-argument form with the same matching rule as the three-argument overload: first
        /// entry with the same domain Name and computer Name, or null when nothing matches or
        /// currentComp is null.
        /// </summary>
        public static ClientProgressDomainComputer GetPreviousClientProgressDomainComputer(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment)
        {
            ClientProgressDomainComputer previousComp = null;

            //loop through the previous assessments tol find the same computer
            foreach (ClientProgressDomainComputer cpdComp in previousAssessment.DomainComputersList)
            {
                if (currentComp != null && cpdComp != null)
                {
                    if (currentComp.ClientProgressDomain != null && currentComp.ClientProgressComputer != null
                        && currentComp.ClientProgressComputer.Name != null && cpdComp.ClientProgressDomain != null
                        && cpdComp.ClientProgressComputer != null && cpdComp.ClientProgressComputer.Name != null)
                    {
                        if (currentComp.ClientProgressDomain.Name.Equals(cpdComp.ClientProgressDomain.Name))
                        {
                            if (currentComp.ClientProgressComputer.Name.Equals(cpdComp.ClientProgressComputer.Name))
                            {
                                return cpdComp;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when currentComp has an entry with the same domain and computer name in
        /// previousAssessment.
        /// </summary>
        public static bool HasCurrentComputerInPreviousAssessment(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment)
        {
            if (GetPreviousClientProgressDomainComputer(currentComp, previousAssessment) == null) { return false; }
            return true;
        }

        /// <summary>
        /// Reverse lookup: returns the first entry in currentAssessment, in list order, whose
        /// domain Name and then computer Name equal those of prevComp. Returns null when prevComp
        /// is null or nothing matches, and skips entries with null parts as the forward lookup
        /// does.
        /// </summary>
        public static ClientProgressDomainComputer GetCurrentClientProgressDomainComputer(ClientProgressDomainComputer prevComp, ClientProgressAssessment currentAssessment)
        {
            ClientProgressDomainComputer currentComp = null;

            foreach (ClientProgressDomainComputer cpdComp in currentAssessment.DomainComputersList)
            {
                if (prevComp != null && cpdComp != null)
                {
                    if (prevComp.ClientProgressDomain != null && prevComp.ClientProgressComputer != null
                        && prevComp.ClientProgressComputer.Name != null && cpdComp.ClientProgressDomain != null
                        && cpdComp.ClientProgressComputer != null && cpdComp.ClientProgressComputer.Name != null)
                    {
                        if (prevComp.ClientProgressDomain.Name.Equals(cpdComp.ClientProgressDomain.Name))
                        {
                            if (prevComp.ClientProgressComputer.Name.Equals(cpdComp.ClientProgressComputer.Name))
                            {
                                return cpdComp;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the same lookup as HasCurrentComputerInPreviousAssessment. Because the match rule
        /// is symmetric, the result tells whether the given computer has an entry with the same
        /// domain and computer name in the assessment passed as the second argument.
        /// </summary>
        public static bool HasPreviousComputerInCurrentAssessment(ClientProgressDomainComputer currentComp, ClientProgressAssessment previousAssessment)
        {
            if (GetPreviousClientProgressDomainComputer(currentComp, previousAssessment) == null) { return false; }
            return true;
        }

        /// <summary>
        /// Builds a four-column table with one row per dictionary entry, in enumeration order. The
        /// key pair supplies the type and OS, the count column is the length of the name list, and
        /// the last cell holds one paragraph per computer name. An empty dictionary yields only the
        /// header row.
        /// </summary>
        public static Table GetAddedOrRemovedComputersTable(WordDocument assessmentDoc, Dictionary<KeyValuePair<string, string>, List<string>> typeOsKvpKeyAndComputerNamesDict)
        {
            Table cpTable = OfficeWordAPIUtil.BasicTable();

            // Widths for the type, OS, count and computer-name columns, shared by the header and
            // data cells.
            int[] sizes = { 20, 35, 10, 35 };
            Paragraph[] headers = {
                                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Type"), HorizontalAlignmentType.Left, true),
                                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S73", "OS"), HorizontalAlignmentType.Center, true),
                                   OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S74", "Count"), HorizontalAlignmentType.Center, true),
                                   OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Computer Name"), HorizontalAlignmentType.Center, true)
                                   };
            OfficeWordAPIUtil.CreateHeaderRow(headers, sizes, "center", cpTable);

            foreach (KeyValuePair<KeyValuePair<string, string>, List<string>> typeOsKvpKeyAndComputerName in typeOsKvpKeyAndComputerNamesDict)
            {
                Row row = new Row();
                Paragraph typeName = OfficeWordAPIUtil.CreateParagraph(typeOsKvpKeyAndComputerName.Key.Key, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false);
                Paragraph osName = OfficeWordAPIUtil.CreateParagraph(typeOsKvpKeyAndComputerName.Key.Value, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false);
                // The count is the list length, so a name listed twice is counted twice.
                Paragraph countValue = OfficeWordAPIUtil.CreateParagraph(typeOsKvpKeyAndComputerName.Value.Count.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false);
                Independentsoft.Office.Word.Tables.Cell typeNameCell = OfficeWordAPIUtil.CreateCell(typeName, sizes[0]);
                RightBorder rb = new RightBorder();
                rb.Style = StandardBorderStyle.Single;
                rb.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                typeNameCell.RightBorder = rb;
                Independentsoft.Office.Word.Tables.Cell osNameCell = OfficeWordAPIUtil.CreateCell(osName, sizes[1]);
                Independentsoft.Office.Word.Tables.Cell countValueCell = OfficeWordAPIUtil.CreateCell(countValue, sizes[2]);
                Independentsoft.Office.Word.Tables.Cell helperCell = new Independentsoft.Office.Word.Tables.Cell();
                helperCell.Width = new Width(TableWidthUnit.Twips, sizes[3]);
                foreach (string str in typeOsKvpKeyAndComputerName.Value)
                {
                    helperCell.Add(OfficeWordAPIUtil.CreateParagraph(str, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false));
                }
                row.Add(typeNameCell);
                row.Add(osNameCell);
                row.Add(countValueCell);
                row.Add(helperCell);
                OfficeWordAPIUtil.AddRowToTable(cpTable, row);
            }
            OfficeWordAPIUtil.TableTextSize(cpTable);
            return cpTable;
        }

        /// <summary>
        /// Sums the name-list lengths over all entries, matching the count column of
        /// GetAddedOrRemovedComputersTable. Example: {(Server, OS1): [a, b], (Workstation, OS2):
        /// [c]} gives 2 + 1 = 3; an empty dictionary gives 0.
        /// </summary>
        public static int GetAddedOrRemovedComputersCount(Dictionary<KeyValuePair<string, string>, List<string>> typeOsKvpKeyAndComputerNamesDict)
        {
            int count = 0;
            foreach (KeyValuePair<KeyValuePair<string, string>, List<string>> typeOsKvpKeyAndComputerName in typeOsKvpKeyAndComputerNamesDict)
            {
                count = count + typeOsKvpKeyAndComputerName.Value.Count;
            }
            return count;
        }

        #endregion Effort Chart
    }
}
