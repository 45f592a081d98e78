/*
 * Writes the report's table of contents into the Word document as a numbered list of links, one
 * top-level entry per report section, in a fixed section order. When report modernization is on,
 * the custom report template decides whether each section is kept and can replace its title. Some
 * sections are also kept only when the assessment data or its database holds matching rows. When
 * modernization is off, the whole job is handed to TableOfContentNonModernized. A single counter
 * numbers the top-level entries, and lists of key/text pairs carry the nested entries for Azure,
 * for each domain or workgroup, and for the server types.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        #region TableOfContentReportSurveyResultsSection

        //Generates Table of Content.						
        public static void TableOfContent(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData data, OpenVasBuilder openVasBuilder, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // lev is the number the next top-level entry will show. It starts at 1, and most
            // blocks pass it in and then increment it only when they actually write an entry. For
            // example, with Discovery Tasks and Assessment Summary both kept, they become 1 and 2,
            // and the next written section is numbered 3.
            var lev = 1;
            // This flag turns true as soon as the domain loop runs once, whatever that iteration
            // writes. It decides whether the "Domain: No Domain" entry is added after the loop.
            bool isDomain = false;

            // The heading and blank paragraph are written before the modernization check, so both
            // branches start after them and TableOfContentNonModernized does not write its own
            // heading here.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Full Detail Report", "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Everything up to the else belongs to the modernized layout. Each block follows the
            // same steps: ask the template whether the section is kept, resolve its title, add a
            // link, then advance lev.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                //Discovery Tasks
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    // IncludeSection and GetCustomOrOriginalSectionTitle both look the section up
                    // by the fixed English name given as their second argument. The translated
                    // default passed third is used when the template gives no custom title.
                    // Changing that fixed name changes which template entry is consulted.
                    var discoverTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring("Full Detail Report", "S5", "Discovery Tasks"));
                    // The arguments are, in order: a key string, the visible title, the current
                    // number, the document, and a list of child entries. Null for the list means
                    // the entry has no sub-entries.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S70", "DiscoveryTasks"), discoverTitle, lev, doc, null, null);
                    // The increment sits inside the if, so a section dropped by the template does
                    // not use up a number.
                    ++lev;
                }

                //Assessment Summary To Table of Content	 

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary"))
                {
                    var assessmentSummaryTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary", IL8NHelper._getstring("Full Detail Report", "S6", "Assessment Summary"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S73", "AssessmentSummary"), assessmentSummaryTitle, lev, doc, null, null);
                    ++lev;
                }

                // Both references stay null when data is null or lacks them, and then the Azure
                // block is skipped entirely.
                CloudData cloudData = null;
                AzureData azureData = null;
                if (data != null)
                {
                    if (data.cloudData != null)
                    {
                        cloudData = data.cloudData;
                    }
                    if (data.azureData != null)
                    {
                        azureData = data.azureData;
                    }
                }
                if (cloudData != null || azureData != null)
                {
                    // Both conditions must hold: at least one non-null reference, and
                    // data.HasCloudOrAzureData(). data is non-null here because one of the two
                    // references was read from it.
                    if (data.HasCloudOrAzureData())
                    {
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Azure"))
                        {
                            // This table is filled only from cloudData. With Azure data alone it
                            // stays empty, the display name stays empty, and the title gets no
                            // suffix.
                            List<System.Collections.Generic.KeyValuePair<string, string>> orgInfoTable = new List<KeyValuePair<string, string>>();
                            if (cloudData != null)
                            {
                                MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref orgInfoTable);
                            }
                            string displayName = "";
                            // The loop does not stop at the first match, so if several rows have
                            // the exact key "Display Name", the value of the last one is used.
                            foreach (var orgInfoTableItem in orgInfoTable)
                            {
                                if (orgInfoTableItem.Key.Equals("Display Name"))
                                {
                                    displayName = orgInfoTableItem.Value;
                                }
                            }
                            var azureTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Azure", IL8NHelper._getstring("Full Detail Report", "S502", "Azure"));
                            // For example, a title of "Azure" with display name "Lab" becomes
                            // "Azure: Lab". An empty or missing name leaves the title unchanged.
                            if (!string.IsNullOrEmpty(displayName))
                            {
                                azureTitle += ": " + displayName;
                            }
                            // One subsection counter is shared by three runs of children: the ten
                            // fixed titles, the Groups entry, and the inventory titles. Together
                            // they form one continuous sequence under the Azure number.
                            var subsection = 1;
							var azureItemsTable = new List<KeyValuePair<string, string>>();
                            // These ten translated titles, in this fixed order, take subsections 1
                            // to 10.
                            var azureSectionTitles = new List<string> {
                                IL8NHelper._getstring("Microsoft Cloud", "S4", "Organization"),
                                IL8NHelper._getstring("Microsoft Cloud", "S5", "Domains"),
								IL8NHelper._getstring("Microsoft Cloud", "S6", "Supported Services"),
                                IL8NHelper._getstring("Microsoft Cloud", "S7", "On Premise Sync"),
								IL8NHelper._getstring("Microsoft Cloud", "S8", "Applications"),
								IL8NHelper._getstring("Microsoft Cloud", "S9", "Web URLs"),
								IL8NHelper._getstring("Microsoft Cloud", "S10", "Organization Contacts"),
								IL8NHelper._getstring("Microsoft Cloud", "S11", "Proxy Addresses"),
								IL8NHelper._getstring("Microsoft Cloud", "S12", "Service Plans"),
								IL8NHelper._getstring("Microsoft Cloud", "S13", "Subscribed SKUs"),
							};
							var groupsString = IL8NHelper._getstring("Microsoft Cloud", "S14", "Groups");
							var groupsCloudOnassString = IL8NHelper._getstring("Microsoft Cloud", "S15", "Cloud Only");
							var groupsOnpremisesyncString = IL8NHelper._getstring("Microsoft Cloud", "S16", "On Premise Synced");
							// The inventory list holds Users, Guest Users and Devices, followed by
							// whatever titles GetAzureInfrastructureSectionTitles returns. Its
							// length is not fixed here, so the last subsection number depends on
							// that helper.
							var invetoryRepoItemsTable = new List<string>();
							invetoryRepoItemsTable.Add(IL8NHelper._getstring("Microsoft Cloud", "S17", "Users"));
							invetoryRepoItemsTable.Add(IL8NHelper._getstring("Microsoft Cloud", "S501", "Guest Users"));
							invetoryRepoItemsTable.Add(IL8NHelper._getstring("Microsoft Cloud", "S18", "Devices"));
							var azureInfrastructureTitles = MicrosoftAzureReportHelperNA.GetAzureInfrastructureSectionTitles();
							invetoryRepoItemsTable.AddRange(azureInfrastructureTitles);

							foreach (var itemCategory in azureSectionTitles)
							{
								// Each child's key is a bookmark id from GetBookmarkId, built from
								// NumDots(lev, subsection, -1) followed by the title. The -1
								// stands in the third-level slot when there is no third level. The
								// visible text is "lev.subsection title", so with lev 3 the first
								// child reads "3.1 Organization".
								var azureItemBookMark = Reports.Util.SurveyResults.GetBookmarkId(NumDots(lev, subsection, -1) + itemCategory);
								var azureItemDisplayName = itemCategory;
								azureItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(azureItemBookMark, lev.ToString() + "." + subsection.ToString() + " " + azureItemDisplayName));
								subsection = subsection + 1;
							}

							// After the ten titles, Groups takes subsection 11. It gets two
							// third-level children numbered by groupsSubsection. With lev 3 the
							// texts are "3.11 Groups", "3.11.1 Cloud Only" and "3.11.2 On Premise
							// Synced".
							var groupsBM = groupsString;
							var groupsBookMark = Reports.Util.SurveyResults.GetBookmarkId(NumDots(lev, subsection, -1) + groupsBM);
							azureItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(groupsBookMark, lev.ToString() + "." + subsection.ToString() + " " + groupsBM));
							int groupsSubsection = 1;
							var groupsCloudOnlySectionMark = groupsCloudOnassString;
							// The third-level ids pass groupsSubsection to NumDots in place of -1,
							// so Cloud Only and On Premise Synced get ids different from any
							// second-level child.
							var groupsCloudOnlySectionBookMark = Reports.Util.SurveyResults.GetBookmarkId(NumDots(lev, subsection, groupsSubsection) + groupsCloudOnlySectionMark);
							azureItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(groupsCloudOnlySectionBookMark, lev.ToString() + "." + subsection.ToString() + "." + groupsSubsection.ToString() + " " + groupsCloudOnlySectionMark));
							++groupsSubsection;
							var groupsOnPremisesyncSectionMark = groupsOnpremisesyncString;
							var groupsOnPremisesyncSectionBookMark = Reports.Util.SurveyResults.GetBookmarkId(NumDots(lev, subsection, groupsSubsection) + groupsOnPremisesyncSectionMark);
							azureItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(groupsOnPremisesyncSectionBookMark, lev.ToString() + "." + subsection.ToString() + "." + groupsSubsection.ToString() + " " + groupsOnPremisesyncSectionMark));
							// subsection is advanced only after both Groups children are added, so
							// they share the Groups number 11, and the inventory titles start at
							// 12.
							subsection = subsection + 1;
							foreach (var itemCategory in invetoryRepoItemsTable)
							{
								var azureItemBookMark = Reports.Util.SurveyResults.GetBookmarkId(NumDots(lev, subsection, -1) + itemCategory);
								var azureItemDisplayName = itemCategory;
								// The add and the increment share one line, so each inventory
								// title takes the next number in turn. With lev 3: Users 3.12,
								// Guest Users 3.13, Devices 3.14, then the infrastructure titles.
								azureItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(azureItemBookMark, lev.ToString() + "." + subsection.ToString() + " " + azureItemDisplayName)); subsection = subsection + 1;
							}

							// The entry's key is always the translated "Azure" string, even when
							// the template supplies a custom title. The custom or default title,
							// plus any display-name suffix, is what the reader sees, and all
							// collected Azure children hang beneath it.
							ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S502", "Azure"), azureTitle, lev, doc, azureItemsTable, null);

                            // lev advances only when the Azure entry was written, that is, when
                            // all three outer conditions held.
                            ++lev;
                        }
                    }
                }

                //Domain List
                var domains = data.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(networkLargeFullDetail2Variables));

                if ((data != null) && (domains != null))
                {
                    // domaincount is the zero-based position of the domain and goes into every
                    // child key. lev gives the visible number. With default strings, the first
                    // domain's keys start with "Domain0" and the second's with "Domain1".
                    var domaincount = 0;
                    foreach (var domain in domains)
                    {
                        // The counter and the child list are created fresh for each domain, so
                        // every domain's children restart at 1 and never carry over to the next
                        // domain.
                        var subsection = 1;
                        List<System.Collections.Generic.KeyValuePair<string, string>> domainItemsTable = new List<KeyValuePair<string, string>>();

                        // The flag is set before any template check, so a domain counts even if
                        // every one of its sections is dropped.
                        isDomain = true;

                        // Domain Controllers, FSMO Roles, Organizational Units and Group Policy
                        // Objects are added only for real domains. The order of the checks below
                        // is the order and numbering of the children.
                        if (!domain.IsWorkgroup)
                        {
                            //Domain Controllers
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers"))
                            {
                                var domainControllersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers", IL8NHelper._getstring("Full Detail Report", "S10", "Domain Controllers"));
                                // The key joins the translated "Domain", the index and a short
                                // suffix; the text is lev.subsection plus the title. With lev 4,
                                // the first domain and all sections kept, this gives key
                                // "Domain0DC" with text "4.1 Domain Controllers", and FSMO follows
                                // as 4.2.
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S9", "DC"), lev.ToString() + "." + subsection.ToString() + " " + domainControllersTitle));
                                ++subsection;
                            }

                            //FSMO Roles
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles"))
                            {
                                var fsmoRolesTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles", IL8NHelper._getstring("Full Detail Report", "S12", "FSMO Roles"));
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S11", "FSMO"), lev.ToString() + "." + subsection.ToString() + " " + fsmoRolesTitle));
                                ++subsection;
                            }

                            //Organizational Units
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units"))
                            {
                                var organizationalUnitsTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units", IL8NHelper._getstring("Full Detail Report", "S14", "Organizational Units"));
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S13", "OU"), lev.ToString() + "." + subsection.ToString() + " " + organizationalUnitsTitle));
                                ++subsection;
                            }

                            //Group Policy Objects
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects"))
                            {
                                var groupPolicyObjectsTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects", IL8NHelper._getstring("Full Detail Report", "S16", "Group Policy Objects"));
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S15", "GP"), lev.ToString() + "." + subsection.ToString() + " " + groupPolicyObjectsTitle));
                                ++subsection;
                            }
                        }

                        //Users
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Users"))
                        {
                            // Users and Service Accounts are added for both domains and
                            // workgroups. In a workgroup, which has no earlier children, Users is
                            // therefore numbered lev.1.
                            var usersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Users", IL8NHelper._getstring("Full Detail Report", "S17", "Users"));
                            // The Users key suffix reuses S17, the same string id as the Users
                            // title default.
                            domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S17", "Users"), lev.ToString() + "." + subsection.ToString() + " " + usersTitle));
                            ++subsection;
                        }

                        //Service Accounts
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts"))
                        {
                            var serviceAccountsTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts", IL8NHelper._getstring("Full Detail Report", "S19", "Service Accounts"));
                            domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S18", "SA"), lev.ToString() + "." + subsection.ToString() + " " + serviceAccountsTitle));
                            ++subsection;
                        }

                        // Real domains get Security Groups and Active Directory Computers.
                        // Workgroups get Computers in Workgroup instead. Both computer entries use
                        // the same S22 key suffix, so each domain index has a single computers key
                        // either way.
                        if (!domain.IsWorkgroup)
                        {
                            //Security Groups
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups"))
                            {
                                var securityGroupsTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups", IL8NHelper._getstring("Full Detail Report", "S21", "Security Groups"));
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S20", "SG"), lev.ToString() + "." + subsection.ToString() + " " + securityGroupsTitle));
                                ++subsection;
                            }

                            //Computers
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers"))
                            {
                                var computersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers", IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers"));
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S22", "Computers"), lev.ToString() + "." + subsection.ToString() + " " + computersTitle));
                                ++subsection;
                            }
                        }
                        else
                        {
                            //Computers
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup"))
                            {
                                string computersInWorkgroup = IL8NHelper._getstring("Full Detail Report", "S74", "Computers in Workgroup");
                                string computersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup", computersInWorkgroup);
                                // computersTitle is passed by ref along with the domain and the
                                // translated default title, so this call can replace the text that
                                // is added on the next line.
                                SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupTitle(domain, computersInWorkgroup, ref computersTitle);
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S22", "Computers"), lev.ToString() + "." + subsection.ToString() + " " + computersTitle));
                                ++subsection;
                            }
                        }

                        //Server Aging
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging"))
                        {
                            // Server Aging and Workstation Aging are added for both domains and
                            // workgroups, after the computers entry. They take the next two
                            // numbers when kept.
                            var serverAgingTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging", IL8NHelper._getstring("Full Detail Report", "S25", "Server Aging"));
                            domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S24", "ServerAging"), lev.ToString() + "." + subsection.ToString() + " " + serverAgingTitle));
                            ++subsection;
                        }

                        //Workstation Aging
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging"))
                        {
                            var workstationAgingTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging", IL8NHelper._getstring("Full Detail Report", "S27", "Workstation Aging"));
                            domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + IL8NHelper._getstring("Full Detail Report", "S26", "WorkstationAging"), lev.ToString() + "." + subsection.ToString() + " " + workstationAgingTitle));
                            ++subsection;
                        }

                        if (!domain.IsWorkgroup)
                        {
                            //Domain DNS
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS"))
                            {
                                var dnsTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS", IL8NHelper._getstring("Full Detail Report", "S29", "Domain DNS"));
                                // Unlike the other suffixes, "DNS" is a literal here and is not
                                // translated. DNS is added only for real domains and is the last
                                // child of a domain.
                                domainItemsTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString() + "DNS", lev.ToString() + "." + subsection.ToString() + " " + dnsTitle));
                                ++subsection;
                            }
                        }

                        //Domain: Workgroup or Domain:
                        if (domain.IsWorkgroup)
                        {
                            //Workgroup
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:"))
                            {
                                var workGroupTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:", IL8NHelper._getstring("Full Detail Report", "S71", "Workgroup:"));
                                // Trailing colons are trimmed from the title and ": " is appended,
                                // so "Workgroup:" becomes "Workgroup: ".
                                // GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints
                                // then builds the final text, using the rename setting. The
                                // children are written only through this call, so if the heading
                                // is dropped its children are not shown.
                                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString(), domain.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(workGroupTitle.TrimEnd(':') + ": ", GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), lev, doc, domainItemsTable, null);
                            }
                        }
                        else
                        {
                            //Domains
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain"))
                            {
                                var domainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain", IL8NHelper._getstring("Full Detail Report", "S7", "Domain"));
                                // The visible text is the trimmed title, then ": ", then
                                // domain.name. A custom title of "Site::" becomes "Site: "
                                // followed by the name. The key is the translated "Domain" plus
                                // the index, which is also the prefix of this domain's child keys.
                                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domaincount.ToString(), domainTitle.TrimEnd(':') + ": " + domain.name, lev, doc, domainItemsTable, null);
                            }
                        }

                        // Both counters advance for every domain, even when the template dropped
                        // its heading. A dropped domain still uses up a top-level number.
                        ++lev;
                        ++domaincount;
                    }
                }

                //Domain No Domain:
                if (!isDomain)
                {
                    // This entry appears only when the domain loop never ran: when the list was
                    // null or empty, or when data was null.
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain: No Domain"))
                    {
                        var noDomainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Domain: No Domain", IL8NHelper._getstring("Full Detail Report", "S31", "Domain: No Domain"));
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S30", "NoDomain"), noDomainTitle, lev, doc, null, null);
                        ++lev;
                    }
                }

                //Non Ad Devices
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices"))
                {
                    // Non A/D Devices depends only on the template, with no data check.
                    var nonAdDevicesTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices", IL8NHelper._getstring("Full Detail Report", "S33", "Non A/D Devices"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S32", "NonAdDevices"), nonAdDevicesTitle, lev, doc, null, null);
                    ++lev;
                }

                //Servers
				var serversTable = new List<KeyValuePair<string, string>>();
				// The server children are numbered from 1 under the current lev. lev stays
				// unchanged until the Servers heading is written, so their prefixes match the
				// number that heading will get.
				var serversTableIndex = 1;

                //MS SQL Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers"))
                {
                    var msSqlServersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers", IL8NHelper._getstring("Full Detail Report", "S36", "MS SQL Servers"));
                    // With lev 7 and every server type kept, the texts run "7.1 MS SQL Servers",
                    // "7.2 Web Servers", "7.3 Time Servers", and so on through VMware. A dropped
                    // type does not use up an index.
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S35", "MsSqlServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + msSqlServersTitle));
                    ++serversTableIndex;
                }

                //Web Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers"))
                {
                    var webServersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers", IL8NHelper._getstring("Full Detail Report", "S38", "Web Servers"));
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S37", "WebServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + webServersTitle));
                    ++serversTableIndex;
                }

                //Time Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers"))
                {
                    var timeServersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers", IL8NHelper._getstring("Full Detail Report", "S40", "Time Servers"));
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S39", "TimeServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + timeServersTitle));
                    ++serversTableIndex;
                }

                //Exchange Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers"))
                {
                    var exchangeServersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers", IL8NHelper._getstring("Full Detail Report", "S42", "Exchange Servers"));
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S41", "ExchangeServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + exchangeServersTitle));
                    ++serversTableIndex;
                }

                //DHCP Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers"))
                {
                    var dhcpSrversTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers", IL8NHelper._getstring("Full Detail Report", "S44", "DHCP Servers"));
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S43", "DHCPServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + dhcpSrversTitle));
                    ++serversTableIndex;
                }

                //Hyper -V Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers"))
                {
                    var hyperVServersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers", IL8NHelper._getstring("Full Detail Report", "S46", "Hyper-V Servers"));
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S45", "HyperVServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + hyperVServersTitle));
                    ++serversTableIndex;
                }

                //Mac Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MacOS Database Servers") && data.HasMacDataTables())
                {
                    // The MacOS entry also needs data.HasMacDataTables(), and VMware below needs
                    // data.HaveVMwareData(). Without that data the entry is skipped and the
                    // following types move up one number.
                    var macDBServersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "MacOS Database Servers", IL8NHelper._getstring("Full Detail Report", "S603", "MacOS Database Servers"));
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S602", "MacDBServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + macDBServersTitle));
                    ++serversTableIndex;
                }

                if (data.HaveVMwareData() && CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers"))
                {
                    var vmwareTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers", IL8NHelper._getstring("Full Detail Report", "S475", "VMware Servers"));
                    serversTable.Add(new System.Collections.Generic.KeyValuePair<string, string>(IL8NHelper._getstring("Full Detail Report", "S474", "VMwareServers"), lev.ToString() + "." + serversTableIndex.ToString() + " " + vmwareTitle));
                    ++serversTableIndex;
                }

                //Servers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Servers"))
                {
                    var serversTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Servers", IL8NHelper._getstring("Full Detail Report", "S34", "Servers"));
                    // The collected server children are written only as part of this heading. If
                    // the template drops "Servers", serversTable is never written and lev does not
                    // advance. The key and the title default share S34.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S34", "Servers"), serversTitle, lev, doc, serversTable, null);
                    ++lev;
                }

                //Printers
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Printers"))
                {
				    var printersTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Printers", IL8NHelper._getstring("Full Detail Report", "S47", "Printers"));
                    // Printers uses S47 both as its key and as its title default.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S47", "Printers"), printersTitle, lev, doc, null, null);
                    ++lev;
                }

                //Network Shares
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares"))
                {
                    var networkSharesTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares", IL8NHelper._getstring("Full Detail Report", "S49", "Network Shares"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S48", "NetworkShares"), networkSharesTitle, lev, doc, null, null);
                    ++lev;
                }

                //Major Applications
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications"))
                {
                    var majorApplicationsTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications", IL8NHelper._getstring("Full Detail Report", "S51", "Major Applications"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S50", "MajorApplications"), majorApplicationsTitle, lev, doc, null, null);
                    ++lev;
                }

                //MBSAScanner
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment"))
                {
                    var systemPasswordStrengthAssessmentTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment", IL8NHelper._getstring("Full Detail Report", "S53", "System Password Strength Assessment"));
					int mbsasCountPW = 0;
                    // GetCountFromTable takes a table name, a filter and a ref count. An empty
                    // filter counts every row. The entry needs rows in "mbsas" and
                    // WasMBSAPasswordsRun() both to be true; the template keeping the section is
                    // not enough on its own.
                    data.db.GetCountFromTable("mbsas", "", ref mbsasCountPW);
                    if (mbsasCountPW > 0 && data.WasMBSAPasswordsRun())
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), systemPasswordStrengthAssessmentTitle, lev, doc, null, null);
                        ++lev;
                    }
                }

                //Patch Summary
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary"))
                {
                    var patchSummaryTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary", IL8NHelper._getstring("Full Detail Report", "S55", "Patch Summary"));
                    int mbsasCountPatch = 0;
                    // Only "mbsas" rows with a non-empty updatesOutput are counted here, unlike
                    // the unfiltered count used for password strength.
                    data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref mbsasCountPatch);
                    int windowsCountPatch = 0;
                    data.db.GetCountFromTable("windowsUpdates", "", ref windowsCountPatch);
                    int linuxCountPatch = 0;
                    // The Linux and Mac tables are counted only when they exist, so without them
                    // their counts stay 0 and cannot trigger the entry.
                    if (data.HasLinuxDataTables())
                    {
                        data.db.GetCountFromTable("linuxPkgsPatches", "", ref linuxCountPatch);
                    }
                    int macCountPatch = 0;
                    if (data.HasMacDataTables())
                    {
                        data.db.GetCountFromTable("macPatches", "", ref macCountPatch);
                    }

                    // A single source is enough: any non-zero count, or MBSA updates having run,
                    // writes the Patch Summary link.
                    if ((mbsasCountPatch > 0) || (windowsCountPatch > 0) || (linuxCountPatch > 0) || (macCountPatch > 0) || data.WasMBSAUpdatesRun())
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S54", "PatchSummary"), patchSummaryTitle, lev, doc, null, null);
                        ++lev;
                    }
                }

                //Endpoint Security and Backup
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup"))
                {
                    var endpointSecurityAndBackupTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup", IL8NHelper._getstring("Full Detail Report", "S57", "Endpoint Security and Backup"));
                    // Endpoint Security and Backup depends only on the template, with no data
                    // check.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S56", "SecurityAndBackup"), endpointSecurityAndBackupTitle, lev, doc, null, null);
                    ++lev;
                }

                //Listening Ports
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports"))
                {
                    var listeningPortsTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports", IL8NHelper._getstring("Full Detail Report", "S59", "Remote Listening Ports"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S58", "ListeningPorts"), listeningPortsTitle, lev, doc, null, null);
                    ++lev;
                }

                //Internet Access
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access"))
                {
                    var internetAccessTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access", IL8NHelper._getstring("Full Detail Report", "S61", "Internet Access"));
                    int internetAccessCount = 0;
                    // The link is written only when the "internetAccess" table has at least one
                    // row. An empty table leaves lev unchanged.
                    data.db.GetCountFromTable("internetAccess", "", ref internetAccessCount);
                    if (internetAccessCount > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S60", "InternetAccess"), internetAccessTitle, lev, doc, null, null);
                        ++lev;
                    }
                }

                //External Speed Test
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test"))
                {
                    var externalSpeedTestTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test", IL8NHelper._getstring("Full Detail Report", "S63", "External Speed Test"));
                    int internetSpeedCount = 0;
                    // External Speed Test is kept only when the "ndts" table has at least one row.
                    data.db.GetCountFromTable("ndts", "", ref internetSpeedCount);
                    if (internetSpeedCount > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S62", "SpeedTest"), externalSpeedTestTitle, lev, doc, null, null);
                        ++lev;
                    }
                }

                //External Domains
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain"))
                {
                    var internetDomainTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain", IL8NHelper._getstring("Full Detail Report", "S65", "Internet Domain"));
                    int externalDomainsCount = 0;
                    // Internet Domain is kept only when the "externalDomains" table has at least
                    // one row.
                    data.db.GetCountFromTable("externalDomains", "", ref externalDomainsCount);
                    if (externalDomainsCount > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S64", "InternetDomain"), internetDomainTitle, lev, doc, null, null);
                        ++lev;
                    }
                }

                //External Findings
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities"))
                {
                    var externalSecurityVulnerabilitiesTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities", IL8NHelper._getstring("Full Detail Report", "S67", "External Security Vulnerabilities"));
                    // The null check comes first, so with no builder HasScans() is never called
                    // and the entry is skipped.
                    if (openVasBuilder != null && openVasBuilder.HasScans())
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S66", "ExternalScan"), externalSecurityVulnerabilitiesTitle, lev, doc, null, null);
                        ++lev;
                    }
                }
                //Local Accounts
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts"))
                {
                    var localAccountTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts", IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"));
                    // The key here is the literal "LocalAccounts", and the title default comes
                    // from the "FullDetailExcelReport" string group rather than "Full Detail
                    // Report".
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("LocalAccounts", localAccountTitle, lev, doc, null, null);
					++lev;
                }

                //Appendix I: Detailed Computer Analysis
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Appendix I: Detailed Computer Analysis"))
                {
					var appendixITitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Appendix I: Detailed Computer Analysis", IL8NHelper._getstring("Full Detail Report", "S69", "Appendix I: Detailed Computer Analysis"));
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring("Full Detail Report", "S68", "AppendixI"), appendixITitle, lev, doc, null, null);
					++lev;
                }
            }
            else
            {
                // The same document reference, data, builder and variables are passed on, and the
                // legacy layout is built entirely by that method.
                TableOfContentNonModernized(ref doc, data, openVasBuilder, networkLargeFullDetail2Variables);
            }
            // The trace runs after either branch, once the table of contents is complete.
            Profiler.Trace("End");
        }
        #endregion
    }
}
