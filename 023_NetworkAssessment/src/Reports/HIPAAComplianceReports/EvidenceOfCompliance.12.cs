/*
 * Writes the malicious-software protection evidence section of a Word report, covering anti-virus
 * and anti-spyware findings. Issue entries for the not installed, out of date and not enabled
 * checks are each split into resolved and unresolved runs, and the matching anti-virus and
 * anti-spyware lists are then merged per check. Next it walks the included computers and collects
 * those where no endpoint product was found and WMI is recorded as not working. It then writes
 * either a centered "no issues" line, or a red notice for the undetectable computers followed by
 * one paragraph per check that still has unresolved entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using System.Data.SqlClient;
using NetworkDetectiveHelper;
using System.IO.Abstractions;
using NetworkAssessment.IL8N;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {


        /// <summary>
        /// Anti-Virus As Output.
        /// </summary>
        /// <param name="issueList">The list of issues passed in</param>
        /// <param name="doc">Word document we are writing to</param>
        public static void ProtectionAgainstMaliciousSoftwareAvAsOutput(WordDocument doc, string[] savedServices, List<IssueDetail> issueList, AssessmentData ad)
        {
            // Six anti-virus run lists, one resolved/unresolved pair per check, filled by
            // reference from issues matching the given name.
            List<Run> AVnotInstalled = new List<Run>();
            List<Run> AVnotInstalled_resolved = new List<Run>();
            List<Run> AVoutOfDate = new List<Run>();
            List<Run> AVoutOfDate_resolved = new List<Run>();
            List<Run> AVnotEnabled = new List<Run>();
            List<Run> AVnotEnabled_resolved = new List<Run>();

            //Set up a bunch of stuff
            Issue.SetResolvedRunsBadRuns(issueList, "AntiVirusNotInstalled", ref AVnotInstalled_resolved, ref AVnotInstalled);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiVirusNotUpToDate", ref AVoutOfDate_resolved, ref AVoutOfDate);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiVirusNotEnabled", ref AVnotEnabled_resolved, ref AVnotEnabled);

            // The same three checks for anti-spyware, filled the same way so they can be merged
            // pairwise with the anti-virus lists below.
            List<Run> ASnotInstalled = new List<Run>();
            List<Run> ASnotInstalled_resolved = new List<Run>();
            List<Run> ASoutOfDate = new List<Run>();
            List<Run> ASoutOfDate_resolved = new List<Run>();
            List<Run> ASnotEnabled = new List<Run>();
            List<Run> ASnotEnabled_resolved = new List<Run>();

            Issue.SetResolvedRunsBadRuns(issueList, "AntiSpywareNotInstalled", ref ASnotInstalled_resolved, ref ASnotInstalled);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiSpywareNotUpToDate", ref ASoutOfDate_resolved, ref ASoutOfDate);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiSpywareNotEnabled", ref ASnotEnabled_resolved, ref ASnotEnabled);

            // Merged anti-virus/anti-spyware pairs; only these merged lists are written to the
            // document, the per-product lists serve as inputs.
            List<Run> AVASnotInstalled = new List<Run>();
            List<Run> AVASnotInstalled_resolved = new List<Run>();
            List<Run> AVASoutOfDate = new List<Run>();
            List<Run> AVASoutOfDate_resolved = new List<Run>();
            List<Run> AVASnotEnabled = new List<Run>();
            List<Run> AVASnotEnabled_resolved = new List<Run>();

            // Each call takes the resolved and unresolved lists of both products for one check and
            // fills the merged resolved and unresolved outputs.
            Issue.SetAVASResolvedRunsBadRuns(AVnotInstalled_resolved, AVnotInstalled, ASnotInstalled_resolved, ASnotInstalled, ref AVASnotInstalled_resolved, ref AVASnotInstalled);

            Issue.SetAVASResolvedRunsBadRuns(AVoutOfDate_resolved, AVoutOfDate, ASoutOfDate_resolved, ASoutOfDate, ref AVASoutOfDate_resolved, ref AVASoutOfDate);

            Issue.SetAVASResolvedRunsBadRuns(AVnotEnabled_resolved, AVnotEnabled, ASnotEnabled_resolved, ASnotEnabled, ref AVASnotEnabled_resolved, ref AVASnotEnabled);

            // Names and ids of computers whose protection could not be determined; names drive the
            // count in the notice, ids drive the detail list.
            List<string> computerListThatCouldNotBeDetected = new List<string>();
            List<int> computerListThatCouldNotBeDetected_IDs = new List<int>();

            // Called once with the saved services before the loop, which passes the same services
            // to GetEndpointSoftware for each computer.
            ad.BuildDetectByServiceList(savedServices);
            List<int> computerIds = ad.GetComputerIds("id > 0");
            foreach (int lookupComputerId in computerIds)
            {
                // Only the base details are loaded; Include is applied to each one against the
                // assessment run date and excluded computers add nothing.
                Computer lookupComputer = ad.GetComputerDetails(lookupComputerId, AssessmentData.ComputerParts.Base);

                //Skip over computers that should not be included.
                bool shouldInclude = lookupComputer.Include(ad.runDate);
                if (!shouldInclude)
                    continue;

                //Prep a few lists to hold the data.
                List<SecurityCenter> SC_AV = new List<SecurityCenter>();
                List<SecurityCenter> SC_AS = new List<SecurityCenter>();
                List<SecurityCenter> SC_HF = new List<SecurityCenter>();
                List<SecurityCenter> SC_UredAcc = new List<SecurityCenter>();

                ad.GetEndpointSoftware(lookupComputerId, ref SC_AV, ref SC_AS, ref SC_HF, ref SC_UredAcc, savedServices);

                // If the database read leaves this empty, the comparisons below fail and the
                // computer is not counted as undetectable.
                string wmiWorks = "";

                ad.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + lookupComputerId.ToString(), ref wmiWorks);

                // A computer counts as undetectable only when nothing was found and WMI is
                // recorded as "false", case-insensitively. Finding nothing with WMI working is not
                // counted here.
                if ((SC_AV.Count == 0 && wmiWorks.ToLower() == "false"))
                {
                    computerListThatCouldNotBeDetected.Add(lookupComputer.Name);
                    computerListThatCouldNotBeDetected_IDs.Add(lookupComputer.Id);
                }

                // Same test for anti-spyware, with Contains checks so a computer failing both
                // tests is listed once. For example, a computer with no AV, no AS and wmiWorks
                // "False" adds one name and one id.
                if (SC_AS.Count == 0 && wmiWorks.ToLower() == "false")
                {
                    if (!computerListThatCouldNotBeDetected.Contains(lookupComputer.Name))
                    {
                        computerListThatCouldNotBeDetected.Add(lookupComputer.Name);
                    }
                    if (!computerListThatCouldNotBeDetected_IDs.Contains(lookupComputer.Id))
                    {
                        computerListThatCouldNotBeDetected_IDs.Add(lookupComputer.Id);
                    }
                }
            }

            // Only unresolved merged lists and undetectable computers are checked, so a report
            // whose entries are all resolved still prints the "No issues found." line.
            if (computerListThatCouldNotBeDetected.Count == 0 && AVASnotInstalled.Count == 0 && AVASoutOfDate.Count == 0 && AVASnotEnabled.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S256", "No issues found."), HorizontalAlignmentType.Center);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else
            {
                // The notice is built as three red runs in one paragraph: a localized lead-in, the
                // count, and a localized request to investigate.
                if (computerListThatCouldNotBeDetected.Count > 0)
                {
                    Paragraph para = new Paragraph();
                    Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S257", "Automated detection was unable to be completed on "), true, false, false, "red");
                    Run run2 = new Run();
                    // Singular or plural wording chosen by count: 1 gives "1 computer", 3 gives "3
                    // computers".
                    if (computerListThatCouldNotBeDetected.Count > 1)
                        run2 = OfficeWordAPIUtil.CreateRunColor(computerListThatCouldNotBeDetected.Count.ToString() + " computers", true, false, true, "red");
                    else
                        run2 = OfficeWordAPIUtil.CreateRunColor(computerListThatCouldNotBeDetected.Count.ToString() + " computer", true, false, true, "red");
                    Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S258", ". The computers should be investigated to assure proper anti-virus and anti-spyware detection."), true, false, false, "red");
                    para.Add(run1);
                    para.Add(run2);
                    para.Add(run3);
                    doc.Body.Add(para);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // One list entry per undetectable id, using its extra-information string
                    // without OS version and with blank slash segments removed.
                    foreach (int computerId in computerListThatCouldNotBeDetected_IDs)
                    {
                        string compReportString = Issue.GetComputerExtraInformationStringNoOsVersion(ad, computerId);
                        compReportString = Issue.GetStringBlankSlashesRemoved(compReportString);
                        OfficeWordAPIUtil.AddListParagraph(doc, compReportString);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                // A single run containing a line break, reused to add spacing after the heading
                // runs of each check paragraph.
                Run breakRun = new Run();
                breakRun.Add(new Break());

                // The count is followed by a hard-coded " computers", so a count of 1 reads "1
                // computers".
                if (AVASnotInstalled.Count > 0)
                {
                    Paragraph para = new Paragraph();
                    Run run1 = new Run();
                    Run run2 = new Run();
                    run1 = OfficeWordAPIUtil.CreateRunColor(AVASnotInstalled.Count.ToString() + " computers", true, false, true, "red");
                    run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S259", " were detected as having no anti-virus or anti-spyware."), true, false, false, "red");
                    para.Add(run1);
                    para.Add(run2);
                    para.Add(breakRun);
                    para.Add(breakRun);

                    // The same flag variable is passed by reference to both conversions, so the
                    // second call starts from whatever value the first call left in it.
                    bool resolved = false;
                    List<Run> resolvedRuns = Issue.AdditionalInformationRunsFromTextRuns(AVASnotInstalled_resolved, ref resolved);
                    List<Run> badRuns = Issue.AdditionalInformationRunsFromTextRuns(AVASnotInstalled, ref resolved);

                    // Strikethrough is explicitly set off on every resolved run before the runs
                    // are added.
                    foreach (Run resolvedRun in resolvedRuns)
                    {
                        resolvedRun.SingleStrikethrough = ExtendedBoolean.False;
                    }

                    // Resolved runs are appended before unresolved ones, so within the paragraph
                    // resolved entries come first.
                    foreach (Run resolvedRun in resolvedRuns)
                    {
                        para.Add(resolvedRun);
                    }
                    foreach (Run badRun in badRuns)
                    {
                        para.Add(badRun);
                    }

                    doc.Body.Add(para);

                }

                // Out-of-date paragraph; the count run has no "computers" suffix, so the localized
                // message text follows the bare number.
                if (AVASoutOfDate.Count > 0)
                {
                    Paragraph para = new Paragraph();
                    Run run1 = new Run();
                    Run run2 = new Run();
                    run1 = OfficeWordAPIUtil.CreateRunColor(AVASoutOfDate.Count.ToString() ?? "", true, false, true, "red");
                    run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S260", " active but out of date anti-virus or anti-spyware detected."), true, false, false, "red");
                    para.Add(run1);
                    para.Add(run2);
                    para.Add(breakRun);
                    para.Add(breakRun);

                    bool resolved = false;
                    List<Run> resolvedRuns = Issue.AdditionalInformationRunsFromTextRuns(AVASoutOfDate_resolved, ref resolved);
                    List<Run> badRuns = Issue.AdditionalInformationRunsFromTextRuns(AVASoutOfDate, ref resolved);

                    foreach (Run resolvedRun in resolvedRuns)
                    {
                        resolvedRun.SingleStrikethrough = ExtendedBoolean.False;
                    }

                    foreach (Run resolvedRun in resolvedRuns)
                    {
                        para.Add(resolvedRun);
                    }
                    foreach (Run badRun in badRuns)
                    {
                        para.Add(badRun);
                    }

                    doc.Body.Add(para);

                }

                // Not-enabled paragraph, built like the out-of-date one but attached to the body
                // right after its count and message runs.
                if (AVASnotEnabled.Count > 0)
                {
                    Paragraph para = new Paragraph();
                    Run run1 = new Run();
                    Run run2 = new Run();
                    run1 = OfficeWordAPIUtil.CreateRunColor(AVASnotEnabled.Count.ToString() ?? "", true, false, true, "red");
                    run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S469", " active anti-virus or anti-spyware but not enabled detected."), true, false, false, "red");
                    para.Add(run1);
                    para.Add(run2);

                    doc.Body.Add(para);

                    // Breaks and detail runs are appended to the paragraph object after it has
                    // been added to the body.
                    para.Add(breakRun);
                    para.Add(breakRun);

                    bool resolved = false;
                    List<Run> resolvedRuns = Issue.AdditionalInformationRunsFromTextRuns(AVASnotEnabled_resolved, ref resolved);
                    List<Run> badRuns = Issue.AdditionalInformationRunsFromTextRuns(AVASnotEnabled, ref resolved);

                    foreach (Run resolvedRun in resolvedRuns)
                    {
                        resolvedRun.SingleStrikethrough = ExtendedBoolean.False;
                    }

                    // Resolved runs again come before unresolved ones; unlike the notice above, no
                    // empty paragraph is written after any of the check paragraphs.
                    foreach (Run resolvedRun in resolvedRuns)
                    {
                        para.Add(resolvedRun);
                    }
                    foreach (Run badRun in badRuns)
                    {
                        para.Add(badRun);
                    }

                }
            }
        }
    }
}
