/*
 * Builds the table of contents for the large asset detail report, in which computers are spread
 * over several .docx files of everyTh computers each. Every entry links either to a bookmark in
 * this document or to a bookmark in a file named nameOfReport plus "-" and a chunk suffix. Domains
 * and workgroups come first, each with one sub-entry per named computer, then the no-domain
 * computers, then Printers and Network Devices, each gated by the custom report template. A
 * running totalComputerCount on the shared variables object decides which file each entry points
 * to. Modernized and plain branches build the same outline.
 */
using Independentsoft.Office;
using Independentsoft.Office.Logging;
using Independentsoft.Office.Odf;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {

        /// <summary>
        /// totalComputerCount is read as the starting count and raised once per listed computer, so
        /// its value on entry shifts every file assignment. The method also leaves the per-domain
        /// computer dictionaries, nonDomainComputerDictionary, lastComputerCount and, when more
        /// than one file is needed, lastChunkNumber on networkLargeAssetDetailReportVariables.
        /// </summary>
        public static void TableofContents(WordDocument doc, AssessmentData data, PageChunkManager pcm, NetworkLargeAssetDetailReportVariables networkLargeAssetDetailReportVariables)
        {

            // Chooses between two renderings of the same outline: ReportModernUtil entries that
            // take a list of sub-entries, or OfficeWordAPIUtil hyperlink paragraphs written one
            // line at a time.
            bool reportModernization = OfficeWordAPIUtil.ReportModernizationEnabled;
            if (reportModernization)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


                // Top-level section number shown before each entry and used in computer bookmark
                // ids. It advances only after a section's entry is written, so skipped sections
                // leave no gaps.
                int index = 1;

                // chunkNumber is the file of the computer being listed. numberComputerReports is
                // the file of a domain's first computer and is used for the domain's own entry.
                decimal chunkNumber = 1;
                decimal numberComputerReports = 1;

                // Template section keys include the trailing ": " for domains and workgroups. They
                // must match these strings exactly for a section to be found.
                bool includeDomain = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Domain: ");
                bool includeWorkgroup = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Workgroup: ");
                bool includeNoDomain = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain");
                // Each title falls back to the localized default when the template gives no custom
                // name. Domain and workgroup titles get the upper-cased domain name appended
                // later.
                string customizedDomainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate,"Domain: ", IL8NHelper._getstring(category, "S6", "Domain") + ": " );
                string customizedWorkgroupTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate,"Workgroup: ", IL8NHelper._getstring(category, "S294", "Workgroup") + ": ");
                string customizedNoDomainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain",NetworkLargeFullDetail2.GetOtherString());

                if (data != null)
                {

                    List<SqlDomain> domains = data.GetDomains();



                    foreach (SqlDomain domain in domains)
                    {

                        // Computed before this domain's hosts are counted, so it names the file
                        // that will hold the domain's first computer. If the domain has no
                        // computers, the value left by the previous domain is kept.
                        if (data.GetComputerCountByDomain(domain.id) > 0)
                        {
                            numberComputerReports = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                        }

                        int hostIndex = 1;

                        // Only computers with asset detail data for this domain are returned.
                        // Dropping null or empty names keeps blank entries out of both the
                        // contents and the later lookups, and ToDictionary cannot meet a duplicate
                        // key because the source keys are already unique.
                        Dictionary<string, int> computerNames = data.GetComputersWithAssetDetailData(domain.id);
                        // Filter out keys that are null or empty strings and create a new dictionary
                        computerNames = computerNames
                            .Where(kvp => !String.IsNullOrEmpty(kvp.Key))
                            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                        // Update the domain dictionary with the filtered dictionary
                        networkLargeAssetDetailReportVariables.domainNameComputersDictionary[domain.Name] = computerNames;

                        // List order follows the dictionary's key order, and hostIndex numbers the
                        // computers 1, 2, 3 within the section, giving labels such as 2.3.
                        List<string> hosts = new List<string>(computerNames.Keys);

                        networkLargeAssetDetailReportVariables.domainNameComputerNamesDictionary[domain.Name] = hosts;

                        // Sub-entries are gathered first because the modernized call writes the
                        // domain entry and all its computers together.
                        List<ReportModernUtil.SubsectionData> subsectionDataList = new List<ReportModernUtil.SubsectionData>();

                        foreach (string host in hosts)
                        {


                            // The +1 makes this the file of the computer about to be counted. With
                            // everyTh of 10, a count of 0 gives ceil(0.1) = 1, which stays in this
                            // document. A count of 10 gives ceil(1.1) = 2, so the computer links
                            // into the "-1" file.
                            chunkNumber = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);

                            if (chunkNumber <= 1)
                            {
                                subsectionDataList.Add(new ReportModernUtil.SubsectionData
                                {
                                    bookmarkId = IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                    hyperlinkText = index.ToString() + "." + hostIndex.ToString() + " " + host.ToUpper(),

                                });
                            }
                            else
                            {
                                // The suffix is the chunk number minus one, so chunk 2 maps to
                                // nameOfReport-1.docx and chunk 3 to nameOfReport-2.docx.
                                string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                                subsectionDataList.Add(new ReportModernUtil.SubsectionData
                                {
                                    bookmarkId = IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                    hyperlinkText = index.ToString() + "." + hostIndex.ToString() + " " + host.ToUpper(),
                                    otherfile = fileName,

                                });
                            }

                            hostIndex++;

                            // The count is raised after the link is built, so the next computer's
                            // chunk is computed from the updated total.
                            networkLargeAssetDetailReportVariables.totalComputerCount++;

                        }

                        // The domain entry goes to the file holding its first computer, even when
                        // its later computers spill into the next file.
                        if (numberComputerReports <= 1)
                        {


                            // In this branch the hosts were already counted and stored above. An
                            // excluded domain or workgroup still advances totalComputerCount, and
                            // continue skips the index++ at the end of the loop.
                            if (!domain.IsWorkgroup)
                            {
                                if (includeDomain)
                                {
                                    // The bookmark id joins the localized word and the raw domain
                                    // name, while the displayed text uses the customized title
                                    // with the name upper-cased. A null file name keeps the link
                                    // inside this document.
                                    ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S5", "Domain") + domain.Name, customizedDomainTitle + domain.Name.ToUpper(), index, doc, null, subsectionDataList);
                                }
                                else
                                    continue;
                            }

                            else
                            {
                                if (includeWorkgroup)
                                {
                                    ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name, customizedWorkgroupTitle + domain.Name.ToUpper(), index, doc, null, subsectionDataList);
                                }
                                else
                                    continue;
                            }
                        }
                        else
                        {
                            // Same suffix rule as for computers, applied to the domain's
                            // first-computer chunk.
                            string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (numberComputerReports - 1).ToString() + ".docx";

                            if (!domain.IsWorkgroup)
                            {
                                if (includeDomain)
                                {
                                    ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S5", "Domain") + domain.Name, customizedDomainTitle + domain.Name.ToUpper(), index, doc, fileName, subsectionDataList);
                                }
                                else
                                    continue;
                            } 
                            else
                            {
                                if (includeWorkgroup)
                                {
                                    ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name, customizedWorkgroupTitle + domain.Name.ToUpper(), index, doc, fileName, subsectionDataList);
                                }
                                else
                                    continue;
                            }
                        }

                        

                        // Reached only when an entry was written, because the excluded paths
                        // continue past it.
                        index++;

                    }

                }

               
                // Lists computers that belong to no domain, using the same chunking as domains and
                // continuing from the same running count and index.
                if (includeNoDomain)
                {



                    // The id -1 selects this group. The same empty-name filter as for domains is
                    // applied before the list is used or stored.
                    networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = data.GetComputersWithAssetDetailData(-1);
                    networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = networkLargeAssetDetailReportVariables.nonDomainComputerDictionary
                        .Where(kvp => !String.IsNullOrEmpty(kvp.Key))
                        .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    if (networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Count > 0)
                    {
                        // Fixed before the loop, so the No Domain entry points to the file of its
                        // first computer.
                        decimal chunkNumberNoDomain = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                        int hostIndex = 1;
                        List<string> hosts = new List<string>(networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Keys);
                        List<ReportModernUtil.SubsectionData> subsectionDataList = new List<ReportModernUtil.SubsectionData>();
                        foreach (string host in hosts)
                        {

                            
                            chunkNumber = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);

                            if (chunkNumber <= 1)
                            {
                                subsectionDataList.Add(new ReportModernUtil.SubsectionData
                                {
                                    bookmarkId = IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                    hyperlinkText = index.ToString() + "." + hostIndex.ToString() + " " + host.ToUpper(),

                                });
                            }
                            else
                            {
                                string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                                subsectionDataList.Add(new ReportModernUtil.SubsectionData
                                {
                                    bookmarkId = IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                    hyperlinkText = index.ToString() + "." + hostIndex.ToString() + " " + host.ToUpper(),
                                    otherfile = fileName,

                                });
                            }

                            hostIndex++;

                            networkLargeAssetDetailReportVariables.totalComputerCount++;

                        }

                        if (chunkNumberNoDomain <= 1)
                        {
                            // The bookmark id is the literal "NoDomain" and is not localized,
                            // unlike the domain and workgroup ids.
                            ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization("NoDomain", customizedNoDomainTitle, index, doc, null, subsectionDataList);

                        }
                        else
                        {
                            string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumberNoDomain - 1).ToString() + ".docx";
                            ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization("NoDomain", customizedNoDomainTitle, index, doc, fileName, subsectionDataList);
                        }



                        // Advanced only when at least one named no-domain computer exists;
                        // otherwise no entry is written.
                        index++;


                    }
                }
               
                

                // Records the total number of computers listed in the contents, across domains,
                // workgroups and the no-domain group.
                networkLargeAssetDetailReportVariables.lastComputerCount = networkLargeAssetDetailReportVariables.totalComputerCount;

                // There is no +1 here, so this is the file of the last listed computer, where
                // Printers and Network Devices are linked. With everyTh of 10, 20 computers give 2
                // (the "-1" file), 21 give 3, and 0 give 0, which stays in this document.
                chunkNumber = Math.Ceiling((decimal)networkLargeAssetDetailReportVariables.totalComputerCount / everyTh);

                if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Printers"))
                {
                    string customNameKey = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category, "S8", "Printers"));
                    if (chunkNumber <= 1)
                    {
                        // The post-increment uses the current index for this entry and leaves the
                        // next number for Network Devices.
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S8", "Printers"), customNameKey, index++, doc);


                    }
                    else
                    {
                        string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                        ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S8", "Printers"), customNameKey, index++, doc, fileName);
                    }
                }

                
                if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Network Devices"))
                {
                    string customNameKey = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Network Devices", IL8NHelper._getstring(category, "S10", "Network Devices"));
                    

                        if (chunkNumber <= 1)
                        {
                            // The bookmark id uses the localized "Devices" string, while the shown
                            // title defaults to "Network Devices".
                            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S9", "Devices"), customNameKey, index++, doc);


                        }
                        else
                        {
                            string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                            ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S9", "Devices"), customNameKey, index++, doc, fileName);
                        }
                    
                }


                // lastChunkNumber is written only when more than one file is needed. Otherwise it
                // keeps whatever value it already held.
                if (chunkNumber <= 1)
                {


                }
                else
                {
                    networkLargeAssetDetailReportVariables.lastChunkNumber = (int)Math.Ceiling((decimal)networkLargeAssetDetailReportVariables.totalComputerCount / everyTh);
                }
                // Runs only in the modernized branch, after all contents entries have been added.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
            }
            else
            {
                // Plain rendering: each domain line is written before its computers, and computer
                // lines pass level 1 where section lines pass 0 or omit it.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                //For Table of Contents Generation
                int index = 1;

                // In this branch one chunkNumber serves both the domain heading and each computer.
                // It is recomputed per computer inside the host loop.
                decimal chunkNumber = 1;


                bool includeDomain = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Domain: ");
                bool includeWorkgroup = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Workgroup: ");
                bool includeNoDomain = CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate,"No Domain");


                string customizedDomainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate,"Domain: ", IL8NHelper._getstring(category, "S6", "Domain") + ": ");
                string customizedWorkgroupTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate,"Workgroup: ", IL8NHelper._getstring(category, "S294", "Workgroup") + ": ");
                string customizedNoDomainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "No Domain", NetworkLargeFullDetail2.GetOtherString());

                if (data != null)
                {

                    List<SqlDomain> domains = data.GetDomains();

                    foreach (SqlDomain domain in domains)
                    {

                        // Uses the count before this domain's computers, so the heading links to
                        // the file of its first computer. With no computers here, the last
                        // computer's chunk from earlier stays in place.
                        if (data.GetComputerCountByDomain(domain.id) > 0)
                        {
                            chunkNumber = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                        }

                        if (chunkNumber <= 1)
                        {


                            // Here continue runs before the host loop. For an excluded domain or
                            // workgroup, no computers are listed, counted or stored in the
                            // dictionaries, and index is not advanced.
                            if (!domain.IsWorkgroup)
                            {
                                if (includeDomain)
                                {
                                    // The third argument is the visible number prefix, such as "1
                                    // - ", shown before the linked title.
                                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domain.Name, customizedDomainTitle + domain.Name.ToUpper(), index.ToString() + " - ", doc);

                                }
                                else
                                    continue;
                            }
                            else
                            {
                                if (includeWorkgroup)
                                {
                                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name, customizedWorkgroupTitle + domain.Name.ToUpper(), index.ToString() + " - ", doc);
                                }
                                else
                                    continue;
                            }
                        }
                        else
                        {
                            // The file name comes from the chunk of the domain's first computer,
                            // using the same minus-one suffix as computer links.
                            string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                            if (!domain.IsWorkgroup)
                            {
                                if (includeDomain)
                                {
                                    // The 0 passed before the file name is the section level;
                                    // computer lines pass 1.
                                    OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(category, "S5", "Domain") + domain.Name, customizedDomainTitle + domain.Name.ToUpper(), index.ToString() + " - ", doc, 0, fileName);
                                }
                                else
                                    continue;
                            }
                            else
                            {
                                if (includeWorkgroup)
                                {
                                    OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(category, "S294", "Workgroup") + domain.Name, customizedWorkgroupTitle + domain.Name.ToUpper(), index.ToString() + " - ", doc, 0, fileName);
                                }
                                else
                                    continue;
                            } 
                        }

                       

                        // The computer list is fetched only after the domain line is written, so
                        // the loop below runs only for included domains.
                        int hostIndex = 1;

                        Dictionary<string, int> computerNames = data.GetComputersWithAssetDetailData(domain.id);

                        // Filter out keys that are null or empty strings and create a new dictionary
                        computerNames = computerNames
                            .Where(kvp => !String.IsNullOrEmpty(kvp.Key))
                            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

                        // Update the domain dictionary with the filtered dictionary
                        networkLargeAssetDetailReportVariables.domainNameComputersDictionary[domain.Name] = computerNames;



                        List<string> hosts = new List<string>(computerNames.Keys);

                        networkLargeAssetDetailReportVariables.domainNameComputerNamesDictionary[domain.Name] = hosts;
                        
                        foreach (string host in hosts)
                        {


                            


                                // Recomputed per computer from the running count. With everyTh of
                                // 10 and a count of 25, ceil(26 / 10) = 3, giving
                                // nameOfReport-2.docx.
                                chunkNumber = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);

                            if (chunkNumber <= 1)
                            {
                                // The bookmark id matches the modernized branch's format, the
                                // localized "Computers." prefix followed by section and computer
                                // numbers, such as 2.1.
                                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                    host.ToUpper(), index.ToString() + "." + hostIndex.ToString() + " - ", doc, 1);
                            }
                            else
                            {
                                string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                                OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                host.ToUpper(), index.ToString() + "." + hostIndex.ToString() + " - ", doc, 1, fileName);
                            }
                           
                            

                           

                            hostIndex++;

                            // Raised after the link so the next computer's file is computed from
                            // the new total.
                            networkLargeAssetDetailReportVariables.totalComputerCount++;

                        }



                        // Reached only for included domains, since excluded ones continue before
                        // this point.
                        index++;

                    }



                }

                // no domain section for computers that are not testing domain
                if (includeNoDomain)
                {


                    // Same -1 lookup and empty-name filter as in the modernized branch, stored on
                    // the variables object.
                    networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = data.GetComputersWithAssetDetailData(-1);
                    networkLargeAssetDetailReportVariables.nonDomainComputerDictionary = networkLargeAssetDetailReportVariables.nonDomainComputerDictionary
                        .Where(kvp => !String.IsNullOrEmpty(kvp.Key))
                        .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    if (networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Count > 0)
                    {
                        // Computed before the no-domain computers are counted, so the heading
                        // points to the file of the first one.
                        decimal numberComputerReportsNoDomain = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);
                        if (numberComputerReportsNoDomain <= 1)
                        {
                            // The literal "NoDomain" bookmark id matches the one used in the
                            // modernized branch.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain", customizedNoDomainTitle, index.ToString() + " - ", doc);

                        }
                        else
                        {
                            string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (numberComputerReportsNoDomain - 1).ToString() + ".docx";
                            OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile("NoDomain", customizedNoDomainTitle, index.ToString() + " - ", doc, 0, fileName);
                        }

                        int hostIndex = 1;



                        // Computer numbering restarts at 1 under the current index and continues
                        // the shared running count.
                        List<string> hosts = new List<string>(networkLargeAssetDetailReportVariables.nonDomainComputerDictionary.Keys);

                        foreach (string host in hosts)
                        {




                            chunkNumber = Math.Ceiling((decimal)(networkLargeAssetDetailReportVariables.totalComputerCount + 1) / everyTh);

                            if (chunkNumber <= 1)
                            {
                                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                    host.ToUpper(), index.ToString() + "." + hostIndex.ToString() + " - ", doc, 1);
                            }
                            else
                            {
                                string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                                OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(category, "S7", "Computers.") + index.ToString() + "." + hostIndex.ToString(),
                                host.ToUpper(), index.ToString() + "." + hostIndex.ToString() + " - ", doc, 1, fileName);
                            }

                            hostIndex++;

                            networkLargeAssetDetailReportVariables.totalComputerCount++;

                        }

                        // Advanced only when the no-domain section had at least one named
                        // computer.
                        index++;


                    }
                }

                // Holds the final count of all listed computers, matching the modernized branch.
                networkLargeAssetDetailReportVariables.lastComputerCount = networkLargeAssetDetailReportVariables.totalComputerCount;

                // The file holding the last computer, computed without +1, decides where the
                // Printers and Network Devices links point.
                chunkNumber = Math.Ceiling((decimal)networkLargeAssetDetailReportVariables.totalComputerCount / everyTh);

                if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Printers"))
                {
                    string customNameKey = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category, "S8", "Printers"));
                    if (chunkNumber <= 1)
                    {
                        // index++ + " - " prints the current number with the dash suffix, then
                        // advances index for the next section.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Printers"), customNameKey, index++ + " - ", doc);


                    }
                    else
                    {
                        string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                        OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(category, "S8", "Printers"), customNameKey, index++ + " - ", doc, 0, fileName);
                    }
                }


                if (CustomReportHelperNA.IncludeSection(networkLargeAssetDetailReportVariables.customReportTemplate, "Network Devices"))
                {
                    string customNameKey = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeAssetDetailReportVariables.customReportTemplate, "Network Devices", IL8NHelper._getstring(category, "S10", "Network Devices"));
                    if (chunkNumber <= 1)
                    {
                        // As in the modernized branch, the bookmark id is localized "Devices"
                        // while the shown title defaults to "Network Devices".
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S9", "Devices"), customNameKey, index++ + " - ", doc);


                    }
                    else
                    {
                        string fileName = networkLargeAssetDetailReportVariables.nameOfReport + "-" + (chunkNumber - 1).ToString() + ".docx";
                        OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile(IL8NHelper._getstring(category, "S9", "Devices"), customNameKey, index++ + " - ", doc, 0, fileName);
                    }
                }

                // lastChunkNumber is updated only when the computers span more than one file.
                if (chunkNumber <= 1)
                {


                }
                else
                {
                    networkLargeAssetDetailReportVariables.lastChunkNumber = (int)Math.Ceiling((decimal)networkLargeAssetDetailReportVariables.totalComputerCount / everyTh);
                }
            }
        }
    }
}
