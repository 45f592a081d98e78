/*
 * Produces parts of a compliance evidence report from assessment data.
 * SetUnableToScanIpsAndIpsMissingPatches sorts Msba scan results into two caller-owned IP lists.
 * ProtectionAgainstMaliciousSoftwareAvAsOutput pairs anti-virus and anti-spyware issue runs, finds
 * computers whose endpoint protection could not be detected, and appends the resulting paragraphs
 * to a Word document in a fixed order. HasApplicationAnalysisIssue reads one survey answer to
 * decide whether an application analysis finding applies. The methods share no state; everything
 * flows through their parameters and the AssessmentData object.
 */
using System;
using System.Collections.Generic;

using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using System.Net.NetworkInformation;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {

        /// <summary>
        /// Fills the two caller-supplied lists with Msba IPs, each IP at most once because of the
        /// Contains checks. The lists are only appended to, never replaced, so entries from earlier
        /// calls stay and are not added again; both must be non-null. A result is ignored entirely
        /// when GetComputerIdsMatchingIpWildcardInBetween returns no computer ids for its Ip, so
        /// only IPs known to the assessment database can be reported.
        /// </summary>
        public static void SetUnableToScanIpsAndIpsMissingPatches(SQLite.Data.AssessmentData ad, 
                                                                  List<Msba> mbsas, 
                                                                  ref List<string> unableToScanIps, 
                                                                  ref List<string> ipsMissingPatches)
        {
            foreach (Msba msba in mbsas)
            {
                List<int> computerIds = ad.GetComputerIdsMatchingIpWildcardInBetween(msba.Ip);
                if (computerIds.Count == 0)
                    continue;

                foreach (MbsaIssue mi in msba.IssueList)
                {
                    // The comparison is exact and case-sensitive. One matching issue is enough,
                    // and further matches for the same IP are absorbed by the Contains check.
                    if (mi.Score == "Unable to scan")
                    {
                        if (!unableToScanIps.Contains(msba.Ip))
                        {
                            unableToScanIps.Add(msba.Ip);
                        }
                    }
                }

                // GetOverallCritical reduces the whole issue list to one number, and only the
                // value 2 puts the IP into ipsMissingPatches. An IP can therefore end up in both
                // lists, for example when it has an "Unable to scan" issue and its list also
                // scores 2.
                int overallCriticalIssue = NetworkFullDetail.GetOverallCritical(msba.IssueList);

                if (overallCriticalIssue == 2)
                {
                    if (!ipsMissingPatches.Contains(msba.Ip))
                    {
                        ipsMissingPatches.Add(msba.Ip);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the malicious-software protection findings to doc.Body. The output is either one
        /// centered "No issues found." line or up to four sections in this order: computers whose
        /// detection failed, no protection, out of date, and not enabled. issueList supplies the
        /// per-issue runs, and savedServices is passed to both BuildDetectByServiceList and
        /// GetEndpointSoftware. A section is written only when its list is non-empty.
        /// </summary>
        public static void ProtectionAgainstMaliciousSoftwareAvAsOutput(WordDocument doc, string[] savedServices, 
                                                                        List<IssueDetail> issueList, SQLite.Data.AssessmentData ad)
        {
            List<Independentsoft.Office.Word.Run> runsListRun1Resolved = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun1Bad = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun2Resolved = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun2Bad = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun3Resolved = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun3Bad = new List<Independentsoft.Office.Word.Run>();

            #region analysis - anti-virus
            // Each call splits the runs of one issue type into resolved and bad lists through ref
            // parameters. The numbering pairs run 1 with run 4, run 2 with run 5, and run 3 with
            // run 6 in the merge below.
            Issue.SetResolvedRunsBadRuns(issueList, "AntiVirusNotInstalled", ref runsListRun1Resolved, ref runsListRun1Bad);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiVirusNotUpToDate", ref runsListRun2Resolved, ref runsListRun2Bad);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiVirusNotEnabled", ref runsListRun3Resolved, ref runsListRun3Bad);
            #endregion

            #region analysis - anti-spyware
            List<Independentsoft.Office.Word.Run> runsListRun4Resolved = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun4Bad = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun5Resolved = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun5Bad = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun6Resolved = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun6Bad = new List<Independentsoft.Office.Word.Run>();

            Issue.SetResolvedRunsBadRuns(issueList, "AntiSpywareNotInstalled", ref runsListRun4Resolved, ref runsListRun4Bad);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiSpywareNotUpToDate", ref runsListRun5Resolved, ref runsListRun5Bad);
            Issue.SetResolvedRunsBadRuns(issueList, "AntiSpywareNotEnabled", ref runsListRun6Resolved, ref runsListRun6Bad);
            #endregion

            List<Independentsoft.Office.Word.Run> runsListRun1ResolvedRefined = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun1BadRefined = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun2ResolvedRefined = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun2BadRefined = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun3ResolvedRefined = new List<Independentsoft.Office.Word.Run>();
            List<Independentsoft.Office.Word.Run> runsListRun3BadRefined = new List<Independentsoft.Office.Word.Run>();

            // Each anti-virus check is merged with its anti-spyware counterpart (not installed,
            // not up to date, not enabled) into one refined resolved/bad pair. Only these refined
            // lists are read afterwards; the six unrefined pairs are not used again.
            Issue.SetAVASResolvedRunsBadRuns(runsListRun1Resolved, runsListRun1Bad, runsListRun4Resolved, runsListRun4Bad, ref runsListRun1ResolvedRefined, ref runsListRun1BadRefined);
            Issue.SetAVASResolvedRunsBadRuns(runsListRun2Resolved, runsListRun2Bad, runsListRun5Resolved, runsListRun5Bad, ref runsListRun2ResolvedRefined, ref runsListRun2BadRefined);
            Issue.SetAVASResolvedRunsBadRuns(runsListRun3Resolved, runsListRun3Bad, runsListRun6Resolved, runsListRun6Bad, ref runsListRun3ResolvedRefined, ref runsListRun3BadRefined);

            // No AV/AS
            List<string> computerNamesAVASDetectionFailed = new List<string>();
            List<int> computerIdsAVASDetectionFailed = new List<int>();
            // Called once, before the per-computer loop whose GetEndpointSoftware calls receive
            // the same savedServices.
            ad.BuildDetectByServiceList(savedServices);
            // The filter "id > 0" selects every computer with a positive id. Computers whose
            // Include check fails for ad.runDate are skipped before any endpoint or WMI lookup.
            List<int> computerIds = ad.GetComputerIds("id > 0");
            foreach (int computerId in computerIds)
            {
                Computer computerDetails = ad.GetComputerDetails(computerId, SQLite.Data.AssessmentData.ComputerParts.Base);
                bool include = computerDetails.Include(ad.runDate);
                if (!include)
                {
                    continue;
                }

                List<SecurityCenter> endpointProtectionAVList = new List<SecurityCenter>();
                List<SecurityCenter> endPointProtectionASList = new List<SecurityCenter>();
                List<SecurityCenter> intrusionProtectionList = new List<SecurityCenter>();
                List<SecurityCenter> firewallList = new List<SecurityCenter>();
                ad.GetEndpointSoftware(computerId, ref endpointProtectionAVList, ref endPointProtectionASList, ref intrusionProtectionList, ref firewallList, savedServices);
                string wmiWorking = "";
                // wmiWorks is read as text for this computer. Only a value equal to "false" in any
                // letter case counts as a WMI failure, so a "true" value or an empty result leaves
                // the computer unflagged.
                ad.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computerId.ToString(), ref wmiWorking);
                // A computer is flagged when WMI is not working and no anti-virus entry was found.
                // The anti-spyware test below can also flag it: for example, AV found, AS list
                // empty and wmiWorks "False" still put the computer in both lists once.
                if (endpointProtectionAVList.Count == 0 &&
                    wmiWorking.ToLower() == "false")
                {
                    computerNamesAVASDetectionFailed.Add(computerDetails.Name);
                    computerIdsAVASDetectionFailed.Add(computerDetails.Id);
                }

                if (endPointProtectionASList.Count == 0 &&
                    wmiWorking.ToLower() == "false")
                {
                    // These Contains checks keep a computer that fails both the AV and the AS test
                    // from being added a second time by this branch.
                    if (!computerNamesAVASDetectionFailed.Contains(computerDetails.Name))
                    {
                        computerNamesAVASDetectionFailed.Add(computerDetails.Name);
                    }

                    if (!computerIdsAVASDetectionFailed.Contains(computerDetails.Id))
                    {
                        computerIdsAVASDetectionFailed.Add(computerDetails.Id);
                    }
                }
            }

            // The clean message needs all four conditions: no detection failures and no bad runs
            // in any refined list. A single bad run in any of the three lists switches to the
            // detailed sections.
            if (computerNamesAVASDetectionFailed.Count == 0 &&
                runsListRun1BadRefined.Count == 0 &&
                runsListRun2BadRefined.Count == 0 &&
                runsListRun3BadRefined.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S256", "No issues found."), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else
            {
                #region Not detected
                // The headline count comes from the names list, while the bullet list below is
                // driven by the ids list.
                if (computerNamesAVASDetectionFailed.Count > 0)
                {
                    Independentsoft.Office.Word.Paragraph paragraph3 = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S257", "Automated detection was unable to be completed on "), true, false, false, "red");
                    Independentsoft.Office.Word.Run run4;
                    // The wording depends on the count: 1 gives "1 computer" and 3 gives "3
                    // computers". These words are built inline rather than through IL8NHelper.
                    if (computerNamesAVASDetectionFailed.Count > 1)
                        run4 = OfficeWordAPIUtil.CreateRunColor(computerNamesAVASDetectionFailed.Count.ToString() + " computers", true, false, true, "red");
                    else
                        run4 = OfficeWordAPIUtil.CreateRunColor(computerNamesAVASDetectionFailed.Count.ToString() + " computer", true, false, true, "red");
                    Independentsoft.Office.Word.Run run5 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S258", ". The computers should be investigated to assure proper anti-virus and anti-spyware detection."), true, false, false, "red");
                    paragraph3.Add(run3);
                    paragraph3.Add(run4);
                    paragraph3.Add(run5);
                    doc.Body.Add(paragraph3);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (int computerId in computerIdsAVASDetectionFailed)
                    {
                        // Each failed computer becomes one level-0 list paragraph. Its text is the
                        // extra-information string without the OS version, passed through
                        // GetStringBlankSlashesRemoved.
                        string computerStr = Issue.GetComputerExtraInformationStringNoOsVersion(ad, computerId);
                        computerStr = Issue.GetStringBlankSlashesRemoved(computerStr);

                        OfficeWordAPIUtil.AddListParagraph(doc,
                                                           computerStr,
                                                           0,
                                                           false, "",
                                                           false,
                                                           false,
                                                           false);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                #endregion

                Independentsoft.Office.Word.Run lineRun;

                // lineRun holds a single Break. The same instance is added twice to each section
                // paragraph, after the headline runs and before the detail runs.
                lineRun = new Independentsoft.Office.Word.Run();
                lineRun.Add(new Independentsoft.Office.Word.Break());

                #region Nothing detected
                // This section covers the merged "not installed" pair; its headline is the refined
                // bad count followed by " computers" and the localized S259 text.
                if (runsListRun1BadRefined.Count > 0)
                {
                    Independentsoft.Office.Word.Paragraph paragraph4 = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run5 = new Independentsoft.Office.Word.Run();
                    Independentsoft.Office.Word.Run run6 = new Independentsoft.Office.Word.Run();
                    run5 = OfficeWordAPIUtil.CreateRunColor(runsListRun1BadRefined.Count.ToString() + " computers", true, false, true, "red");
                    run6 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S259", " were detected as having no anti-virus or anti-spyware."), true, false, false, "red");
                    paragraph4.Add(run5);
                    paragraph4.Add(run6);
                    paragraph4.Add(lineRun);
                    paragraph4.Add(lineRun);

                    bool additionalTextRunHasUrl = false;
                    // Turns the refined text runs into additional-information runs, resolved and
                    // bad separately. The same ref flag is passed to both calls.
                    List<Independentsoft.Office.Word.Run> resolvedAdditionalInformationTextRuns =
                        Issue.AdditionalInformationRunsFromTextRuns(runsListRun1ResolvedRefined, ref additionalTextRunHasUrl);
                    List<Independentsoft.Office.Word.Run> badAdditionalInformationTextRuns =
                        Issue.AdditionalInformationRunsFromTextRuns(runsListRun1BadRefined, ref additionalTextRunHasUrl);

                    // Resolved runs are struck through and placed before the bad runs, so fixed
                    // items appear crossed out ahead of the ones still outstanding.
                    foreach (Independentsoft.Office.Word.Run run in resolvedAdditionalInformationTextRuns)
                    {
                        run.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
                    }

                    foreach (Independentsoft.Office.Word.Run run in resolvedAdditionalInformationTextRuns)
                    {
                        paragraph4.Add(run);
                    }

                    foreach (Independentsoft.Office.Word.Run run in badAdditionalInformationTextRuns)
                    {
                        paragraph4.Add(run);
                    }

                    doc.Body.Add(paragraph4);
                }
                #endregion

                #region Out of date
                // This section covers the merged "not up to date" pair and uses the same layout.
                // Its headline is just the bad count followed by the localized S260 text.
                if (runsListRun2BadRefined.Count > 0)
                {
                    Independentsoft.Office.Word.Paragraph paragraph4 = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run5 = new Independentsoft.Office.Word.Run();
                    Independentsoft.Office.Word.Run run6 = new Independentsoft.Office.Word.Run();
                    run5 = OfficeWordAPIUtil.CreateRunColor(runsListRun2BadRefined.Count.ToString(), true, false, true, "red");
                    run6 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S260", " active but out of date anti-virus or anti-spyware detected."), true, false, false, "red");
                    paragraph4.Add(run5);
                    paragraph4.Add(run6);
                    paragraph4.Add(lineRun);
                    paragraph4.Add(lineRun);

                    bool additionalTextRunHasUrl = false;
                    List<Independentsoft.Office.Word.Run> resolvedAdditionalInformationTextRuns =
                        Issue.AdditionalInformationRunsFromTextRuns(runsListRun2ResolvedRefined, ref additionalTextRunHasUrl);
                    List<Independentsoft.Office.Word.Run> badAdditionalInformationTextRuns =
                        Issue.AdditionalInformationRunsFromTextRuns(runsListRun2BadRefined, ref additionalTextRunHasUrl);

                    foreach (Independentsoft.Office.Word.Run run in resolvedAdditionalInformationTextRuns)
                    {
                        run.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
                    }

                    foreach (Independentsoft.Office.Word.Run run in resolvedAdditionalInformationTextRuns)
                    {
                        paragraph4.Add(run);
                    }

                    foreach (Independentsoft.Office.Word.Run run in badAdditionalInformationTextRuns)
                    {
                        paragraph4.Add(run);
                    }

                    doc.Body.Add(paragraph4);
                }
                #endregion

                #region Not enabled
                // This section covers the merged "not enabled" pair, with headline text S469, and
                // follows the same order of headline, two line-break runs, struck-through resolved
                // runs, then bad runs.
                if (runsListRun3BadRefined.Count > 0)
                {
                    Independentsoft.Office.Word.Paragraph paragraph4 = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run5 = new Independentsoft.Office.Word.Run();
                    Independentsoft.Office.Word.Run run6 = new Independentsoft.Office.Word.Run();
                    run5 = OfficeWordAPIUtil.CreateRunColor(runsListRun3BadRefined.Count.ToString(), true, false, true, "red");
                    run6 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S469", " active anti-virus or anti-spyware but not enabled detected."), true, false, false, "red");
                    paragraph4.Add(run5);
                    paragraph4.Add(run6);
                    doc.Body.Add(paragraph4);
                    paragraph4.Add(lineRun);
                    paragraph4.Add(lineRun);

                    bool additionalTextRunHasUrl = false;
                    List<Independentsoft.Office.Word.Run> resolvedAdditionalInformationTextRuns =
                        Issue.AdditionalInformationRunsFromTextRuns(runsListRun3ResolvedRefined, ref additionalTextRunHasUrl);
                    List<Independentsoft.Office.Word.Run> badAdditionalInformationTextRuns =
                        Issue.AdditionalInformationRunsFromTextRuns(runsListRun3BadRefined, ref additionalTextRunHasUrl);

                    foreach (Independentsoft.Office.Word.Run run in resolvedAdditionalInformationTextRuns)
                    {
                        run.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
                    }

                    foreach (Independentsoft.Office.Word.Run run in resolvedAdditionalInformationTextRuns)
                    {
                        paragraph4.Add(run);
                    }

                    foreach (Independentsoft.Office.Word.Run run in badAdditionalInformationTextRuns)
                    {
                        paragraph4.Add(run);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Returns true only when the survey topic with id OSS_EHR1000 has a selected choice equal
        /// to YES, compared case-insensitively through ToUpper. If several topics carry that id,
        /// the last one's choice wins. If none does, useEHR stays empty and the result is false.
        /// </summary>
        public static bool HasApplicationAnalysisIssue(Survey.Model.Survey onsiteSecuritySurvey)
        {
            bool hasApplicationAnalysis = false;
            string useEHR = string.Empty;
            string outsideSolution = string.Empty;
            foreach (Topic topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_EHR1000"))
            {
                useEHR = topic.GetSelectedChoice();
            }


            if (useEHR.ToUpper() == "YES")
            {
                if (outsideSolution.ToUpper() != "YES")
                {
                    hasApplicationAnalysis = true;
                }
            }

            return hasApplicationAnalysis;
        }
    }
}
