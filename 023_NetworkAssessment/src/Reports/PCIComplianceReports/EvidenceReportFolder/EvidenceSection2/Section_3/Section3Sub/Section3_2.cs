/*
 * Writes the 2.3.1 evidence subsection for PCI requirement 3.2, branching on the presurvey answer
 * to STORE_CARDHOLDER_DATA. On "NO", it tabulates the computers that have panFiles rows in the
 * assessment database, then walks the CCW_3_2 topics of the compensating controls worksheet and
 * reports locations with PAN findings, grouped by a topic tag. On any other answer, it prints the
 * business justification and the CVC and PIN answers from the verification survey. Findings only
 * ever set hasIssues to true and areMitigated to false; this method never resets them.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Data;
using SA = NetworkAssessment.SQLite.Data.AssessmentData;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_3.Section3Sub
{
    class Section3_2
    {
        static string category = "Section3_2";
        static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, SecurityAssessment sa, SA na,
            ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.3.1", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.3.1 - Do not store sensitive authentication data after authorization"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            List<Paragraph> paragraphs = new List<Paragraph>();
            paragraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "3.2"), IL8NHelper._getstring(category, "S3", "Do not store sensitive authentication data after authorization (even if encrypted). If sensitive authentication data is received, render all data unrecoverable upon completion of the authorization process."), Maincategory));
            paragraphs.Add(new Paragraph());
            paragraphs.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "It is permissible for issuers and companies that support issuing services to store sensitive authentication data if:"), HorizontalAlignmentType.Justify, false, false, false));
            paragraphs.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "* There is a business justification, and"), HorizontalAlignmentType.Justify, false, false, false));
            paragraphs.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "* The data is stored securely."), HorizontalAlignmentType.Justify, false, false, false));
            paragraphs.Add(new Paragraph());
            paragraphs.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Sensitive authentication data includes the data as cited in the following Requirements 3.2.1 through 3.2.3:"), HorizontalAlignmentType.Justify, false, false, false));
            paragraphs.Add(new Paragraph());
            paragraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S8", "3.2.2"), IL8NHelper._getstring(category, "S9", "Do not store the card verification code or value (three-digit or four-digit number printed on the front or back of a payment card) used to verify card-not-present transactions."), Maincategory));
            paragraphs.Add(new Paragraph());
            paragraphs.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S10", "3.2.3"), IL8NHelper._getstring(category, "S11", "Do not store the personal identification number (PIN) or the encrypted PIN block."), Maincategory));
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, paragraphs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Indexing with [0] assumes a presurvey exists. An empty result throws instead of
            // skipping the section, and so does a missing STORE_CARDHOLDER_DATA topic on the next
            // line.
            Survey.Model.Survey presq = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];

            Topic storeCardData = SurveyHelper.GetTopicWithId(presq, "STORE_CARDHOLDER_DATA")[0];

            // The ToUpper comparison accepts "no" in any case. Any other answer, including an
            // empty one, takes the stores-data branch, and a null Response throws.
            if (storeCardData.Response.ToUpper() == "NO")
            {
                Paragraph doesntStoreCardData = new Paragraph();
                // The sentence is built from three runs so that only the middle word gets
                // different formatting: only that run passes true as the last flag.
                Run doesNot = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Our organization does") + " ", true, false, false);
                Run doesNotUnderlined = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S13", "not") + " ", true, false, true);
                Run doesNot2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S14", "store Cardholder Data in our environment."), true, false, false);
                doesntStoreCardData.Add(doesNot);
                doesntStoreCardData.Add(doesNotUnderlined);
                doesntStoreCardData.Add(doesNot2);
                doc.Body.Add(doesntStoreCardData);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "We have run a PAN Scanner against the following systems to search for Cardholder Data within our environment."), HorizontalAlignmentType.Justify); ;
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "Sampled Systems"), HorizontalAlignmentType.Justify, true, true);

                Table table = OfficeWordAPIUtil.BasicTable();
                // The three widths add up to 100 and are shared by the header cells and every body
                // cell of this table.
                int[] wid = { 34, 33, 33 };
                Cell machineHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Computer Name"), HorizontalAlignmentType.Justify, true, false, false, wid[0]);
                Cell ipHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "IP Addresses"), HorizontalAlignmentType.Justify, true, false, false, wid[1]);
                Cell osHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Operating System"), HorizontalAlignmentType.Justify, true, false, false, wid[2]);
                Row headerRow = new Row();
                headerRow.Add(machineHeader);
                headerRow.Add(ipHeader);
                headerRow.Add(osHeader);
                OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow);



                //go find the computers that were in the pan scan
                //look for new pan scan results
                DataTable panScannedComputers = new DataTable();
                Dictionary<int, string> panScanedComputersIds = new Dictionary<int, string>();
                bool foundNewPanScans = false;
                // The first query also selects osReleaseId. If it throws, for example because the
                // computers table has no such column, the exception is swallowed and
                // foundNewPanScans stays false.
                try
                {
                    string selectPanScannedComputers =
                  "select distinct b.id, b.name, b.ipAddresses, b.os, b.osVersionFromRegistry, b.caption, b.osReleaseId "
                  + "from panFiles as a "
                  + "join computers as b on (a.computerId = b.id) "
                  + "order by b.name";

                    na.db.GetDataTable(selectPanScannedComputers, ref panScannedComputers);
                    // Reached only when GetDataTable returned without throwing, so the fallback
                    // query below is skipped.
                    foundNewPanScans = true;
                }
                catch (Exception e)
                {

                }
                if (!foundNewPanScans)
                {
                    // Same query without osReleaseId. It is not wrapped in try, so a failure here
                    // propagates to the caller.
                    string selectPanScannedComputers =
                 "select distinct b.id, b.name, b.ipAddresses, b.os, b.osVersionFromRegistry, b.caption "
                 + "from panFiles as a "
                 + "join computers as b on (a.computerId = b.id) "
                 + "order by b.name";

                    na.db.GetDataTable(selectPanScannedComputers, ref panScannedComputers);
                }


                // The join with distinct yields one row per computer that has at least one
                // panFiles row, ordered by computer name. With no such rows the loop adds nothing.
                foreach (DataRow row in panScannedComputers.Rows)
                {
                    int computerId = SqliteHelper.GetIntFromDataRow(row, "id");
                    string name = SqliteHelper.GetStringFromDataRow(row, "name");
                    string ipAddresses = SqliteHelper.GetStringFromDataRow(row, "ipAddresses");
                    string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
                    string osFromRegistry = SQLiteDatabase.GetStringFromDataRow(row,"osVersionFromRegistry");
                    string caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
                    // The osReleaseId lookup sits in try because the fallback query does not
                    // select that column; the value stays empty if the lookup throws.
                    String osReleaseId = "";
                    try
                    {
                        osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
                    }
                    catch (Exception)
                    { }

                    string displayVersion = "";
                    try
                    {
                        // Neither query selects displayVersion, so this value stays empty whenever
                        // the lookup throws.
                        displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
                    }
                    catch (Exception)
                    { }

                    // The OS parts are merged into one display string, and the address list is
                    // reduced to IPv4 addresses for the table.
                    string os2 = SA.GetBestComputerOs(os, osFromRegistry,caption, osReleaseId, displayVersion);
                    string ipAddressStr = SA.GetOnlyIpV4Addresses(ipAddresses);

                    Cell machineCell = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Justify, false, false, false, wid[0]);
                    Cell ipCell = OfficeWordAPIUtil.CreateCell(ipAddressStr, HorizontalAlignmentType.Justify, false, false, false, wid[1]);
                    Cell osCell = OfficeWordAPIUtil.CreateCell(os2, HorizontalAlignmentType.Justify, false, false, false, wid[2]);
                    Row bodyRow = new Row();
                    bodyRow.Add(machineCell);
                    bodyRow.Add(ipCell);
                    bodyRow.Add(osCell);
                    OfficeWordAPIUtil.AddRowToTable(table, bodyRow);
                    panScanedComputersIds.Add(computerId, ipAddressStr);
                }




                doc.Body.Add(table);
                OfficeWordAPIUtil.CheckForEmptyTable(table, 1, IL8NHelper._getstring(category, "S33", "No entries."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);



                //verify the pans were not found on the pan scanned computers
                //go though the pan survey 
                Survey.Model.Survey cwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

                if (cwSurvey == null)
                {
                    return;
                }

                // Counts finding rows; the first finding also writes the red warning and sets the
                // issue flags.
                int panFound = 0;
                String prevTag = "";
                table = null;
                string currentTag = "";

                foreach (Topic topic in SurveyHelper.GetTopicWithId(cwSurvey, "CCW_3_2"))
                {

                    // A topic counts as a PAN finding when its Response is null or empty; topics
                    // with any response are skipped.
                    if (topic.Response == null || topic.Response == "")
                    {
                        // Checked before the increment at the end of the block, so the red warning
                        // and the flag changes happen once, for the first finding only.
                        if (panFound == 0)
                        {
                            Paragraph issues = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Primary Account Numbers were found on the following systems. Immediate attention is required."), HorizontalAlignmentType.Justify, true, true);
                            OfficeWordAPIUtil.SetParagraphTextColor(issues, "red");
                            doc.Body.Add(issues);
                            hasIssues = true;
                            areMitigated = false;
                        }

                        // The third tag groups findings. A new group starts whenever the tag
                        // differs from the previous topic's, so a tag that appears
                        // non-consecutively starts a second group. Each counted topic must have at
                        // least three tags or this indexing throws.
                        currentTag = topic.Tags[2];

                        if (currentTag != prevTag)
                        {
                            prevTag = currentTag;
                            table = null;
                        }

                        // A null table forces a new header row and group title. This happens for
                        // the first finding and after every tag change.
                        if (table == null)
                        {
                            string node1 = topic.Tags[0];
                            int node1Val = 0;
                            int.TryParse(node1, out node1Val);

                            table = OfficeWordAPIUtil.BasicTable();
                            // Replaces the earlier three-column widths with two equal columns. The
                            // cells of each finding row below also use these widths.
                            wid = new int[] { 50, 50 };
                            Cell location = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Location"), HorizontalAlignmentType.Justify, true, false, false, wid[0]);
                            Cell panFoundHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "PAN Discovered"), HorizontalAlignmentType.Justify, true, false, false, wid[1]);
                            Row panHeaderRow = new Row();
                            panHeaderRow.Add(location);
                            panHeaderRow.Add(panFoundHeader);
                            OfficeWordAPIUtil.AddHeaderRowToTable(table, panHeaderRow);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            // The group tag itself is written as a plain paragraph ahead of that
                            // group's rows.
                            OfficeWordAPIUtil.AddParagraph(doc, currentTag, HorizontalAlignmentType.Justify, false, false);
                        }

                        // Flattens the note onto one line. "a\r\nb" first becomes "a\nb", then "a,
                        // b". A null Note would throw.
                        string later = topic.Note.Replace("\r", "").Replace("\n", ", ");

                        Cell locator = OfficeWordAPIUtil.CreateCell(topic.Name, HorizontalAlignmentType.Justify, false, false, false, wid[0]);
                        Cell panNumbers = OfficeWordAPIUtil.CreateCell(later, HorizontalAlignmentType.Justify, false, false, false, wid[1]);
                        Row bodyRow = new Row();
                        bodyRow.Add(locator);
                        bodyRow.Add(panNumbers);
                        OfficeWordAPIUtil.AddRowToTable(table, bodyRow);
                        panFound++;
                    }
                }

                // Reached only when no topic with an empty response was found, including when the
                // worksheet has no CCW_3_2 topics.
                if (panFound < 1)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "No Primary Account Numbers were found during the scan."), HorizontalAlignmentType.Justify, true);
                }
            }
            else
            {
                // Any answer other than "NO" leads here, so a blank presurvey answer is reported
                // as storing cardholder data.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S25", "Our organization does store Cardholder Data in our environment."), HorizontalAlignmentType.Justify, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S26", "Business Justification:"), HorizontalAlignmentType.Justify, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // As with the presurvey, a missing verification survey or CHD_BIZJUST topic
                // throws. The justification text is trimmed before printing, and a null Response
                // throws.
                Survey.Model.Survey verify = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ)[0];
                Topic busJust = SurveyHelper.GetTopicWithId(verify, "CHD_BIZJUST")[0];
                OfficeWordAPIUtil.AddParagraph(doc, busJust.Response.Trim(), HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Topic cvc = SurveyHelper.GetTopicWithId(verify, "CHD_CVC")[0];
                // Only "NO", in any case, counts as verified. Any other CVC answer is reported as
                // an issue.
                if (cvc.Response.ToUpper() == "NO")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S27", "We have verified that the Card Validation Code is not stored in our environment."), HorizontalAlignmentType.Justify, true);
                }
                else
                {
                    // The flags are set for any non-"NO" answer; later steps in this method never
                    // restore them.
                    hasIssues = true;
                    areMitigated = false;
                    Paragraph issues = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "We have found instances where the Card Validation Code is stored in our environment. Immediate attention is required."), HorizontalAlignmentType.Justify, true);
                    OfficeWordAPIUtil.SetParagraphTextColor(issues, "red");
                    doc.Body.Add(issues);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S29", "Details:"), HorizontalAlignmentType.Justify, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The details are read with the follow-up-aware lookup, unlike the top-level
                    // questions, and [0] throws if no matching topic exists.
                    Topic details = SurveyHelper.GetTopicOrFollowupTopicWithId(verify, "CHD_CVC_DETAILS")[0];
                    OfficeWordAPIUtil.AddParagraph(doc, details.Response.Trim(), HorizontalAlignmentType.Justify);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Topic pin = SurveyHelper.GetTopicWithId(verify, "CHD_PIN")[0];
                // Same pattern as the CVC check. Here no blank paragraph separates the red warning
                // from the Details heading.
                if (pin.Response.ToUpper() == "NO")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S30", "We have verified that the Personal Identification Number is not stored in our environment."), HorizontalAlignmentType.Justify, true);
                }
                else
                {
                    hasIssues = true;
                    areMitigated = false;
                    Paragraph issues = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "We have found instances where the Personal Identification Number is stored in our environment. Immediate attention is required."), HorizontalAlignmentType.Justify, true);
                    OfficeWordAPIUtil.SetParagraphTextColor(issues, "red");
                    doc.Body.Add(issues);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S32", "Details:"), HorizontalAlignmentType.Justify, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    Topic details = SurveyHelper.GetTopicOrFollowupTopicWithId(verify, "CHD_PIN_DETAILS")[0];
                    OfficeWordAPIUtil.AddParagraph(doc, details.Response.Trim(), HorizontalAlignmentType.Justify);
                }
            }
        }
    }
}
