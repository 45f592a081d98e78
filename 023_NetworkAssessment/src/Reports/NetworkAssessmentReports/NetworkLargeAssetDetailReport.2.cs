/*
 * Builds the table of contents for the large asset detail report and renders printer tables into a
 * Word document. TableofContents lists each included domain or workgroup with its computers, then
 * computers without a domain, then the Printers and Network Devices sections. For each entry it
 * picks between a bookmark link in this document and a link into a numbered chunk file, from a
 * running computer count divided by everyTh. That running count, the filtered computer lists and
 * the chunk totals are written back onto the shared NetworkLargeAssetDetailReportVariables object.
 * AddPrintersTable appends a heading and a five-column printer table, cutting it short in summary
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using static NetworkAssessment.Util.PageChunkManager;

namespace NetworkAssessment.Reports.NetworkAssessmentReports {
    public partial class NetworkLargeAssetDetailReport
    {

        /// <summary>
        /// Adds one to networkLargeAssetDetailReportVariables.totalComputerCount for every computer
        /// it lists, so which chunk each link targets depends on the count the caller passes in.
        /// </summary>
        public static void TableofContents(WordDocument doc, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Top-level entry number. It advances only for sections actually listed, because
            // excluded domains leave through continue before the increment.
            int idNumber = 1;
            // Starts at one so entries seen before any computer is counted link locally. A domain
            // whose computer count is zero keeps whatever value the previous domain left here.
            decimal totalPages = 1;

            // Each section can be switched off by the custom report template. The keys "Domain: ",
            // "Workgroup: " and "No Domain" must match the template's section names.
            bool includeDomainComputers = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Domain: ");
            bool includeWorkgroupComputers = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Workgroup: ");
            bool includeNoDomainComputers = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain");

            // The template may rename a section; otherwise the localized default plus ": " is
            // used, and the domain name is appended in upper case below.
            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Domain: ",IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S6", "Domain") + ": ");
            string wTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Workgroup: ", IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S294", "Workgroup") + ": ");
            string ndTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain", NetworkLargeFullDetail2.GetOtherString());

            
            if (data != null)
            {
                List<SqlDomain> domains = data.GetDomains();
                foreach (SqlDomain s in domains)
                {
                    // The chunk is recomputed only when the domain has computers; otherwise the
                    // previous totalPages decides where the heading link points.
                    if (data.GetComputerCountByDomain(s.id) > 0)
                    {
                        // The +1 gives the one-based position of the next computer. With everyTh
                        // of 50 and 49 already counted, ceil(50/50) = 1 keeps the link local; with
                        // 50 counted, ceil(51/50) = 2 sends it to a chunk file.
                        totalPages = Math.Ceiling(((decimal)networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                    }
                    if (totalPages <= 1)
                    {
                        if (!s.IsWorkgroup)
                        {
                            if (includeDomainComputers)
                            {
                                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S5", "Domain") + s.Name, (title + s.Name.ToUpper()), idNumber + " - ", doc);
                            }
                            else
                            {
                                // Skipping here also skips this domain's computer entries, its
                                // idNumber and its contribution to totalComputerCount, so excluded
                                // domains do not shift the chunk numbering.
                                continue;
                            }
                        }
                        else
                        {
                            if (includeWorkgroupComputers)
                            {
                                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S294", "Workgroup") + s.Name, wTitle + s.Name.ToUpper(), idNumber + " - ", doc);
                            }
                            else
                            {
                                continue;
                            }
                        }

                    }
                    else
                    {
                        // The file suffix is totalPages - 1, so totalPages of 2 targets
                        // nameOfReport-1.docx and 3 targets nameOfReport-2.docx.
                        string tempFileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (totalPages - 1).ToString() + ".docx";


                        if (!s.IsWorkgroup)
                        {
                            if (includeDomainComputers)
                            {
                                OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S5", "Domain") + s.Name, (title + s.Name.ToUpper()), idNumber + " - ", doc, 0, tempFileName);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (includeWorkgroupComputers)
                            {
                                OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S294", "Workgroup") + s.Name, (wTitle + s.Name.ToUpper()), idNumber + " - ", doc, 0, tempFileName);

                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    int computerLoopNumber = 1;


                    // Computers with an empty or null name are dropped before numbering. The
                    // filtered result is stored under the domain name, so two domains sharing a
                    // name leave only the later one's computers there.
                    Dictionary<string, int> computers = data.GetComputersWithAssetDetailData(s.id);
                    computers = computers.Where(kvp => !string.IsNullOrEmpty(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    networkLargeAssetDetailReportVariables.domainNameComputersDictionary[s.Name] = computers;
                    // The key order of this list fixes the idNumber.computerLoopNumber numbering.
                    // Storing the list keeps that same order available through the shared
                    // variables object.
                    List<string> computerNames = new List<string>(computers.Keys);
                    networkLargeAssetDetailReportVariables.domainNameComputerNamesDictionary[s.Name] = computerNames;
                    foreach (string name in computerNames)
                    {
                        // Recomputed for every computer, so a domain that crosses a chunk boundary
                        // has its earlier computers linked to one file and its later ones to the
                        // next.
                        totalPages = Math.Ceiling(((decimal)networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                        if (totalPages <= 1)
                        {
                            // Level 1 nests the computer under its domain entry, numbered like 2.3
                            // for the third computer of the second section.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S7", "Computers.") + idNumber + "." + computerLoopNumber,
                                name.ToUpper(), idNumber + "." + computerLoopNumber + " - ", doc, 1);
                        }
                        else
                        {
                            string tempFileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (totalPages - 1).ToString() + ".docx";

                            OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S7", "Computers.") + idNumber + "." + computerLoopNumber,
                           name.ToUpper(), idNumber + "." + computerLoopNumber + " - ", doc, 1, tempFileName);
                        }
                        computerLoopNumber++;
                        // The count is raised after the link is made, which is why the formula
                        // above adds one to reach this computer's position.
                        networkLargeAssetDetailReportVariables.totalComputerCount++;
                    }
                    idNumber++;
                }
            }


            if (includeNoDomainComputers)
            {
                // Domain id -1 selects computers that belong to no domain. Empty names are
                // filtered out, as for domains.
                networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = data.GetComputersWithAssetDetailData(-1);
                networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Where(kvp => !string.IsNullOrEmpty(kvp.Key)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                // The No Domain heading and its entries appear only when at least one named
                // computer remains after filtering. idNumber advances only in that case.
                if (networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Count > 0)
                {
                    totalPages = Math.Ceiling(((decimal)networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                    if (totalPages <= 1)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain", ndTitle, idNumber + " - ", doc);
                    }
                    else
                    {
                        string tempFileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (totalPages - 1).ToString() + ".docx";

                        OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile("NoDomain", ndTitle, idNumber + " - ", doc, 0, tempFileName);
                    }
                    int computerLoopNumber = 1;


                    List<string> computerNames = new List<string>(networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Keys);

                    foreach (string name in computerNames)
                    {
                        totalPages = Math.Ceiling(((decimal)networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                        if (totalPages <= 1)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S7", "Computers.") + idNumber + "." + computerLoopNumber,
                                name.ToUpper(), idNumber + "." + computerLoopNumber + " - ", doc, 1);
                        }
                        else
                        {
                            string tempFileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (totalPages - 1).ToString() + ".docx";

                            OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S7", "Computers.") + idNumber + "." + computerLoopNumber,
                           name.ToUpper(), idNumber + "." + computerLoopNumber + " - ", doc, 1, tempFileName);
                        }
                        computerLoopNumber++;
                        networkLargeAssetDetailReportVariables.totalComputerCount++;
                    }
                    idNumber++;
                }

            }
            // Snapshot of the running count once all computers are listed.
            networkLargeAssetDetailReportVariables.lastComputerCount = networkLargeAssetDetailReportVariables.totalComputerCount;
            // No +1 here: the whole count places Printers and Network Devices in the chunk of the
            // last computer. With everyTh 50, a count of 100 gives 2 (file -1), the same chunk as
            // computer 100, while 101 gives 3 (file -2). A count of zero gives 0 and keeps the
            // links local.
            totalPages = Math.Ceiling((decimal)networkLargeAssetDetailReportVariables.totalComputerCount / everyTh);
            if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Printers"))
            {
                string printerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Printers", IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S8", "Printers"));
                if (totalPages <= 1)
                {
                    // The postfix increment prints the current number and then advances it, so
                    // Network Devices gets the next number only when Printers is included.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S8", "Printers"), printerTitle, idNumber++ + " - ", doc);
                }
                else
                {
                    string tempFileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (totalPages - 1).ToString() + ".docx";
                    OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S8", "Printers"), printerTitle, idNumber++ + " - ", doc, 0, tempFileName);
                }
            }
            if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Network Devices"))
            {
                string physicalDevicesTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Network Devices", IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S10", "Network Devices"));
                if (totalPages <= 1)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S9", "Devices"), physicalDevicesTitle, idNumber++ + " - ", doc);
                }
                else
                {
                    string tempFileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (totalPages - 1).ToString() + ".docx";
                    OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S9", "Devices"), physicalDevicesTitle, idNumber++ + " - ", doc, 0, tempFileName);
                }
            }

            // With a single chunk nothing more is recorded. Otherwise lastChunkNumber is set to
            // the same ceiling just computed into totalPages.
            if (totalPages <= 1)
            {

            }
            else
            {
                networkLargeAssetDetailReportVariables.lastChunkNumber = (int)Math.Ceiling((decimal)networkLargeAssetDetailReportVariables.totalComputerCount / everyTh);

            }

            // The page break separates the contents from the sections that follow.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }




        /// <summary>
        /// Writes a Heading 4 with domainName, then the printer table. The returned table has
        /// already been added to the document body.
        /// </summary>
        public static Table AddPrintersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<SqlPrinter> printerList, bool firstTable, PageChunkManager pcm)
        {
            // Tables after the first get a blank paragraph before their heading, so consecutive
            // tables do not run together.
            if (!firstTable)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 4");
            Table printerTable = OfficeWordAPIUtil.BasicTable();
            // Five columns of width 20 each, one per paragraph in the header and row arrays. These
            // three lengths must stay equal.
            int[] widths = new int[5] { 20, 20, 20, 20, 20 };
            Paragraph[] printerParameters = new Paragraph[5];
            printerParameters[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S40", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            printerParameters[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S41", "Printer Name"), HorizontalAlignmentType.Center, true, false, false);
            printerParameters[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S42", "Accessed From"), HorizontalAlignmentType.Center, true, false, false);
            printerParameters[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S43", "Location"), HorizontalAlignmentType.Center, true, false, false);
            printerParameters[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S43", "Location"), HorizontalAlignmentType.Center, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(printerParameters, widths, "", printerTable);

            int currentRow = 0;
            // The loop indexes printerList directly, so the row count from GetMaxRows is what
            // bounds it. In summary mode it can be smaller than the list.
            int maxRows = GetMaxRows(onlySummary, printerList.Count);

            for (int i = 0; i < maxRows; i++)
            {
                SqlPrinter tempPrinter = printerList[i];

                string ip = string.Empty;
                // A null or empty IP becomes an empty string. The other printer fields are passed
                // through as they are.
                if (!string.IsNullOrEmpty(tempPrinter.ip))
                {
                    ip = tempPrinter.ip;
                }

                Paragraph[] parameters = new Paragraph[5];
                parameters[0] = OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Center, false, false, false);
                parameters[1] = OfficeWordAPIUtil.CreateParagraph(tempPrinter.Name, HorizontalAlignmentType.Center, false, false, false);
                parameters[2] = OfficeWordAPIUtil.CreateParagraph(tempPrinter.hostname, HorizontalAlignmentType.Center, false, false, false);
                parameters[3] = OfficeWordAPIUtil.CreateParagraph(tempPrinter.location, HorizontalAlignmentType.Center, false, false, false);
                parameters[4] = OfficeWordAPIUtil.CreateParagraph(tempPrinter.comment, HorizontalAlignmentType.Center, false, false, false);

                OfficeWordAPIUtil.CreateRow(parameters, widths, printerTable, 1);
                currentRow++;
            }
            // Text size is applied after all rows exist, so it covers the header and every data
            // row before the table is added to the body.
            OfficeWordAPIUtil.TableTextSize(printerTable);
            assessmentDoc.Body.Add(printerTable);
            if (onlySummary)
            {
                // Counts the printers left out of the summary. If 30 printers were listed with
                // maxRows of 10, the note would begin with "20 additional Printer".
                int remainder = printerList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainder + " " + IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S45", "additional Printer") + HasS(remainder) + " " + IL8NHelper._getstring(NetworkLargeAssetDetailReport.category, "S46", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);

            }
            return printerTable;
        }
    }
}
