/*
 * Builds the asset-inventory Excel workbook for one assessment and writes it to a stream.
 * GenerateAssessmentDocument first sets static state shared with the section builders: report
 * style, summary flag, run date and the thread culture. It then passes one Workbook through a
 * fixed sequence of builders: discovery and summary, cloud and Azure, per-domain sections,
 * whole-network sections, vulnerability and chart sections, and optional survey sheets. Finally it
 * cleans the workbook, sets the page layout and saves. PatchesLinuxUpdates is one of those
 * builders and writes Linux patch rows, starting a new sheet before the Excel row limit is passed.
 * The remaining helpers build or adjust cell formats, and CreateCell relies on the static format1
 * and format2 that SetMasterCellFormats assigns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.linux;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas;
using static NetworkAssessment.IL8N.IL8NHelper;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;
using Font = Independentsoft.Office.Spreadsheet.Font;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {

    public partial class AssetInventory {

        /// <summary>
        /// Every step runs inside one try block, so any exception from any section is logged and
        /// swallowed. In that case nothing is saved to outStream, and the caller cannot tell from
        /// the void return. The three optional surveys, when supplied, add extra sheets at the very
        /// end.
        /// </summary>
        public static void GenerateAssessmentDocument(AssessmentData data, OpenVasBuilder openVasBuilder, Stream outStream, IReportStyle reportStyle,
            string[] savedServices, Survey.Model.Survey applicationInventorySurvey = null, Survey.Model.Survey assetInventorySurvey = null,
            Survey.Model.Survey userAccessSurvey = null)
        {
            // Captured before anything changes, so the caller's culture can be restored after the
            // try/catch, whether generation finished or threw.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;

            // Stored in a static field of the class, so the value is shared by every call and
            // stays set after this method returns.
            _reportStyle = reportStyle;
            try
            {
                // Init runs inside the try, so a failure here is logged like any other, and no
                // workbook is produced.
                Init();

                //clear out the old worksheet names
                workSheetNames.Clear();

                // data is dereferenced here without a check. A null data therefore ends in the
                // catch block below, and the later `data != null` tests are never reached with
                // null.
                _onlySummary = data.onlySummary;
                _runDate = data.runDate;
                // Assigned on every call so the value left by an earlier run does not carry into
                // this one.
                _createTables = false;

                //set the current culture to the dotnet code, so that date formats are consistant
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);


                // A fresh workbook for each call. Every section below receives this same instance,
                // and it is written out only at the very end.
                Workbook book = new Workbook();
                // Must run before any section that calls CreateCell, because this call is what
                // assigns the static format1 and format2 fields.
                SetMasterCellFormats(book);

                // Starts as an empty list so that, without a database, the empty-list branch below
                // still gives the domain loop one entry to work on.
                List<SqlDomain> domlist = new List<SqlDomain>();
                if (data.db != null)
                    domlist = data.GetDomains();

                //check to see if this nessus file has the domain report parts
                bool assessmentDataWithoutDomainsTable = DomainsTableIsEmptyAndAssessmentDataNotNull(data);

                // Discovery and summary are called for every report, before any cloud or domain
                // section, whatever data contains. Each step's completion is logged with a
                // timestamp prefix.
                DiscoveryTasks(book, data);
                LogExcelExport(System.DateTime.Now.ToString() + " DiscoveryTasks finished");

                AssessmentSummary(book, data, openVasBuilder);
                LogExcelExport(System.DateTime.Now.ToString() + " AssessmentSummary finished");

                // Entered when either kind of cloud data is present. The two blocks inside are
                // independent, so a report can have cloud sheets, Azure sheets, both, or neither.
                if (data != null && (data.azureData != null || data.cloudData != null))
                {
                    CloudData cd = data.cloudData;
                    AzureData ad = data.azureData;
                    // Cloud sections run in a fixed order. Some of them also receive reportStyle,
                    // and CloudApplications receives the savedServices array passed by the caller.
                    if (cd != null)
                    {
                        CloudOrganization(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudOrganization finished");

                        CloudDomains(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudDomains finished");

                        CloudSupportedServices(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudSupportedServices finished");

                        CloudOnPremiseSync(book, cd, reportStyle);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudOnPremiseSync finished");

                        CloudApplications(book, cd, savedServices);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudApplications finished");
                        
                        CloudWebURLs(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudWebURLs finished");

                        CloudOrganizationContacts(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudOrganizationContacts finished");

                        CloudProxyAddresses(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudProxyAddresses finished");

                        CloudServicePlans(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudServicePlans finished");

                        CloudSubscribedSKUs(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudSubscribedSKUs finished");

                        CloudGroupsCloudOnly(book, cd);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudGroupsCloudOnly finished");

                        CloudGroupsOnPremiseSynced(book, cd, reportStyle);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudGroupsOnPremiseSynced finished");

                        CloudUsers(book, cd, reportStyle);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudUsers finished");

                        GuestUsers(book, cd, reportStyle);
                        LogExcelExport(System.DateTime.Now + "GuestUsers finished");

                        CloudDevices(book, cd, reportStyle);
                        LogExcelExport(System.DateTime.Now.ToString() + " CloudDevices finished");
                    }
                    // Azure sections take only the AzureData object and run only when it is
                    // present, independent of the cloud block above.
                    if (ad != null)
                    {
                        AzureSubscriptions(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureSubscriptions finished");

                        AzureResourceGroups(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureResourceGroups finished");

                        AzureLoadBalancers(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureLoadBalancers finished");

                        AzureVirtualMachines(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureVirtualMachines finished");

                        AzureAppServices(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureAppServices finished");

                        AzureCloudServiceSlots(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureCloudServiceSlots finished");

                        AzureCloudServiceRoles(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureCloudServiceRoles finished");

                        AzureSQLServers(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureSQLServers finished");

                        AzureDatabases(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureDatabases finished");

                        AzureCloudServices(book, ad);
                        LogExcelExport(System.DateTime.Now.ToString() + " AzureCloudServices finished");
                    }
                }

                // GetDomains may have produced null. In that case every per-domain section is
                // skipped, but the whole-network sections after the loop still run.
                if (data != null && domlist != null)
                {
                    // With no domains, one entry is synthesized so that the loop still runs once.
                    // This lets domain-independent sections such as LocalAccounts and Computers be
                    // called.
                    if (domlist.Count == 0)
                    {
                        List<Computer> activeComputers = data.GetActiveComputers(1);

                        if (activeComputers.Count > 0)
                        {
                            SqlDomain workgroup = new SqlDomain();
                            // The workgroup name is taken from the first computer in the list
                            // returned by GetActiveComputers. ShortName is set to empty, so the
                            // per-domain log lines for this entry show no name.
                            workgroup.name = FullDetailExcelReport.GetWorkgroupNameOrWORKGROUP(activeComputers[0]);
                            workgroup.IsWorkgroup = true;
                            workgroup.ShortName = "";
                            domlist.Add(workgroup);
                        }
                        else
                        {
                            // No active computers either: a default SqlDomain is added. Its
                            // IsWorkgroup is left at its default, so the Users path is taken
                            // rather than WorkgroupUsers.
                            domlist.Add(new SqlDomain());
                        }
                    }

                    // Each domain gets its own full pass through the domain sections below, in the
                    // same order. With three domains, every section here is called three times.
                    foreach (SqlDomain dom in domlist)
                    {
                        LogExcelExport(System.DateTime.Now.ToString() + " STARTING DOMAIN  " + dom.ShortName);

                        // When the data has no domains table, every section guarded by this flag
                        // is skipped for every domain. That covers DomainControllers, FsmoRoles,
                        // both Users calls, WorkgroupUsers, SecurityGroups and GroupPolicies.
                        if (!assessmentDataWithoutDomainsTable)
                        {
                            DomainControllers(book, data, dom);
                            LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " DomainControllers finished");

                            FsmoRoles(book, data, dom);
                            LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " FsmoRoles finished");
                        }

                        // Set to false right before it is tested, so the guarded block always
                        // runs. The same pattern repeats with each flag below (dummyName, dummy4,
                        // done and the skipped_areas flags), and each guarded call always
                        // executes.
                        bool break_processing = false;
                        if (!break_processing)
                        {
                            if (!assessmentDataWithoutDomainsTable)
                            {
                                // Workgroup entries list users through WorkgroupUsers, and real
                                // domains through Users.
                                if (dom.IsWorkgroup)
                                {
                                    WorkgroupUsers(book, data, dom);
                                    LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " WorkgroupUsers finished");
                                }
                                else
                                {
                                    // The fourth argument is false here and true in the second
                                    // Users call further down, whose log line names service
                                    // accounts.
                                    Users(book, data, dom, false, reportStyle);
                                    LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " Users finished");
                                }
                            }
                        }

                        // Local, Linux and Mac accounts and groups run for every entry, whether or
                        // not the domains table exists. A single log line after LinuxGroups covers
                        // all five calls.
                        LocalAccounts(book, data, dom, reportStyle);
                        LinuxAccounts(book, data, dom);

                        MacAccounts(book, data, dom, reportStyle);
                        MacGroups(book, data, dom);

                        LinuxGroups(book, data, dom);
                        LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " LocalAccounts finished");

                        if (!break_processing)
                        {
                            if (!assessmentDataWithoutDomainsTable)
                            {
                                // Second Users pass with the fourth argument set to true. It sits
                                // after the local and platform accounts, under the same
                                // domains-table condition as the first pass.
                                Users(book, data, dom, true, reportStyle);
                                LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " Users for Service Accounts finished");

                                SecurityGroups(book, data, dom);
                                LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " SecurityGroups finished");
                            }
                        }

                        if (!assessmentDataWithoutDomainsTable)
                        {
                            GroupPolicies(book, data, dom, reportStyle);
                            LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " GroupPolicies finished");
                        }

                        // Computers, aging, DNS and the Windows service and feature sections run
                        // for every domain entry, without regard to the domains-table flag.
                        Computers(book, data, dom, reportStyle);
                        LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " Computers finished");

                        ServerAging(book, data, dom, reportStyle);
                        LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " ServerAging finished");

                        bool break_processing_for_Excel = false;
                        if (!break_processing_for_Excel)
                        {
                            WorkstationAging(book, data, dom, reportStyle);
                        }

                        bool dummyName = false;
                        if (!dummyName)
                        {
                            DomainDns(book, data, dom);
                        }

                        bool dummy4 = false;
                        if (!dummy4)
                        {
                            WindowsServices(book, data, dom);
                            LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " WindowsServices finished");

                            WindowsServerFeatures(book, data, dom);
                            LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " WindowsServerFeatures finished");

                            WindowsOptionalFeatures(book, data, dom);
                            LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " WindowsOptionalFeatures finished");

                            WindowsStartupPrograms(book, data, dom);
                            LogExcelExport(System.DateTime.Now.ToString() + " domain: " + dom.ShortName + " WindowsStartupPrograms finished");
                        }
                    }
                }

                // From here on, sections are called once for the whole data set rather than once
                // per domain.
                NonAdDevices(book, data);

                bool done = false;
                if (!done)
                {
                    AddSqlServersSection(book, data);
                }

                bool skipped_areas__up_to_web_servers = false;
                if (!skipped_areas__up_to_web_servers)
                {
                    AddWebServersSection(book, data);
                }

                bool skipped_areas__up_to_time_servers = false;
                if (!skipped_areas__up_to_time_servers)
                {
                    AddTimeServersSection(book, data);
                }


                bool skipped_areas__up_to_exchange = false;
                if (!skipped_areas__up_to_exchange)
                {
                    AddExchangeServersSection(book, data);
                }

                bool skipped_areas__up_to_dhcp = false;
                if (!skipped_areas__up_to_dhcp)
                {
                    AddDhcpServersSection(book, data);
                }

                bool skipped_areas__up_to_hyperV = false;
                if (!skipped_areas__up_to_hyperV)
                {
                    AddHyperVServersSection(book, data);
                }

                bool skipped_areas__up_to_vmware = false;
                if (!skipped_areas__up_to_vmware)
                {
                    AddVMwareServersSection(book, data);
                }

                bool skipped_areas__up_to_macos_databases = false;
                if (!skipped_areas__up_to_macos_databases)
                {
                    AddMacOsDatabasesSection(book, data);
                }

                bool skipped_areas__up_to_linux_databases = false;
                if (!skipped_areas__up_to_linux_databases)
                {
                    AddLinuxDatabasesSection(book, data);
                }

                bool skipped_areas__up_to_linux_mailservers = false;
                if (!skipped_areas__up_to_linux_mailservers)
                {
                    AddLinuxMailServersSection(book, data);
                }

                bool skipped_areas__up_to_printers = false;
                if (!skipped_areas__up_to_printers)
                {
                    AddPrinterSection(book, data);
                }

                bool skipped_areas__up_to_netshare = false;
                if (!skipped_areas__up_to_netshare)
                {
                    AddNetworkSharesSection(book, data);
                }

                bool skipped_areas__up_to_lin_netshare = false;
                if (!skipped_areas__up_to_lin_netshare)
                {
                    // The one later section that still iterates domlist, including a synthesized
                    // workgroup or blank entry. AddLinuxNetworkSharesSection is called once per
                    // entry.
                    foreach (SqlDomain dm in domlist)
                    {
                        AddLinuxNetworkSharesSection(book, data, dm);
                    }
                }

                bool skipped_areas__up_to_majorapps = false;
                if (!skipped_areas__up_to_majorapps)
                {
                    AddMajorAppsSection(book, data);
                }

                bool skipped_areas__up_to_sqlServerKey = false;
                if (!skipped_areas__up_to_sqlServerKey)
                {
                    // Unlike its neighbours, this section receives the complete domain list,
                    // including any entry synthesized above.
                    AddProductSerialKeySection(book, data, domlist);
                }

                bool skipped_areas__up_MBSA_to_windows_updates = false;
                if (!skipped_areas__up_MBSA_to_windows_updates)
                {
                    // The MBSA sheet is only built when MBSA password checks were run or have
                    // stored values. data is dereferenced here without a null test.
                    if (data.WasMBSAPasswordsRun() || data.MBSAPasswordsHasValues())
                    {
                        MbsaAssessment(book, data);
                    }
                }

                bool skipped_areas__Patch_Windows_updates = false;
                if (!skipped_areas__Patch_Windows_updates)
                {
                    if (data != null)
                    {
                        PatchSheets(book, data);
                    }
                }

                // Adds a sheet only when the data contains Linux computers. See
                // PatchesLinuxUpdates below.
                PatchesLinuxUpdates(book, data);                

                bool skipped_areas__AV_AND_BACKUP = false;
                if (!skipped_areas__AV_AND_BACKUP)
                {
                    // The savedServices array from the caller is passed through, as it was to
                    // CloudApplications.
                    AddEndpointSecurityAndBackupSection(book, data, savedServices);
                }

                bool skipped_areas__listening_ports = false;
                if (!skipped_areas__listening_ports)
                {
                    AddListeningPortsSection(book, data);
                }

                bool skipped_areas__login_sessions = false;
                if (!skipped_areas__login_sessions)
                {
                    LoginSessions(book, data);
                }

                bool skipped_areas__vuln_summary = false;
                if (!skipped_areas__vuln_summary)
                {
                    // openVasBuilder is used without a null check. A null builder throws here, the
                    // catch logs it, and the workbook is not saved. ComputerDetails runs between
                    // the summary and details calls.
                    openVasBuilder.AddFullDetailExcelVulnerabilitySummary(book, data);
                }


                bool skipped_areas__computer_summary = false;
                if (!skipped_areas__computer_summary)
                {
                    ComputerDetails(book, data, reportStyle);
                }

                bool skipped_areas__vulnerability_scan = false;
                if (!skipped_areas__vulnerability_scan)
                {
                    openVasBuilder.AddFullDetailExcelVulnerabilityDetails(book, data);
                }

                bool skipped_areas__charts = false;
                if (!skipped_areas__charts)
                {
                    CreateCharts(book, data);
                }

                bool skipped_areas__svg_charts = false;
                if (!skipped_areas__svg_charts)
                {
                    SummaryCharts.DiskCapacityCharts(book, data);
                }

                bool skipped_areas__disk_usage_detail = false;
                if (!skipped_areas__disk_usage_detail)
                {
                    DriveDetails(book, data);
                }
                
                // Survey sheets are numbered consecutively across only the surveys supplied, in
                // the fixed order user access, asset, application. Example: with only the asset
                // and application surveys, asset gets 1 and application gets 2.
                int cnt = 1;   // Initialize count
                if (userAccessSurvey != null)
                {
                    AdditionalUsers(book, userAccessSurvey, cnt++);
                }

                if (assetInventorySurvey != null)
                {
                    AdditionalAssets(book, assetInventorySurvey, cnt++);
                }

                if (applicationInventorySurvey != null)
                {
                    AdditionalApplications(book, applicationInventorySurvey, cnt++);
                }

                // Cleanup and page setup run after every section, so they see the complete
                // workbook. SetA4LetterLandscape takes book by ref, and whatever instance it
                // leaves in book is the one saved.
                OfficeApiXlsUtil.CleanWorkbook(book);

                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);

				// Save is the last step inside the try. A failure in any earlier section skips it,
				// and nothing is written to outStream.
				book.Save(outStream);
			}
			catch (Exception ex)
			{
				// Logged and swallowed. Execution falls through to restoring the caller's culture.
				ReportLogger.Log(ex);
			}

			//reset the culture back to the users
			Thread.CurrentThread.CurrentCulture = culture;
		}

        /// <summary>
        /// Writes the Linux patch sheet with six columns: domain, computer name, IP address, issue,
        /// and two result columns. A computer with patch records gets one row per issue in its
        /// first record. A computer with no records gets one status row. When rows would pass the
        /// Excel limit, the current sheet is closed and a new one with the same headings is
        /// started.
        /// </summary>
        public static void PatchesLinuxUpdates(Workbook book, AssessmentData ad)
        {
            if (ad.HasLinuxComputers())
            {
                LinuxPatchAssuranceDetailsExcel lpade = new LinuxPatchAssuranceDetailsExcel();
                // Local list, so sheet names are made unique only against the sheets this method
                // creates. It starts empty, so the first name is checked against nothing.
                List<string> sheetNames = new List<string>();

                CMGRCExcelUtil excelUtilInstance = new CMGRCExcelUtil();
                // Each label comes from _getstring with a section key and a string ID, and the
                // English text is passed as the last argument.
                string sheetName = _getstring(category, "S688009", "Patches (Linux Updates)");

                string domainHeading = _getstring("Linux Patch Assurance Details", "S14", "Domain");
                string ipAddressHeading = _getstring("Linux Patch Assurance Details", "S3", "IP Address");
                string computerNameHeading = _getstring("Linux Patch Assurance Details", "S9", "Computer Name");
                string issueNameHeading = _getstring("Linux Patch Assurance Details", "S10", "Issue");
                string resultHeading = _getstring("Linux Patch Assurance Details", "S11", "Result");
                string assessmentHeading = _getstring("Linux Patch Assurance Details", "S12", "Assessment");

                string noneDetectedText = _getstring("Linux Patch Assurance Details", "S15", "None Detected");
                string noUpdatesMissingText = _getstring("Linux Patch Assurance Details", "S16", "No Updates Missing");
                string upToDateText = _getstring("Linux Patch Assurance Details", "S17", "Up to Date");

                string missingUpdatesStatusCannotBeAssessed = _getstring("Linux Patch Assurance Details", "S18",
                    "Missing updates status cannot be assessed. " +
                    "The necessary OS package manager was not detected as installed on the scanned computer.");

                // Computer columns and issue columns pick from the red bold, red or no-colour row
                // formats through GetCellFormatRedBoldOrBlack, according to the flags that lpade
                // computes.
                CellFormat redBoldCmGrcBorderHeaderCellFormat = excelUtilInstance.GetSectionHeadingFormat();
                CellFormat cmGrcBlueHeaderCellFormat = excelUtilInstance.GetCmGrcBlueHeaderCellFormat();

                CellFormat regularFormatNoForegroundColor = excelUtilInstance.GetCmGrcRowFormatNoForegroundColor();
                CellFormat regularNumberFormatNoForegroundColor = excelUtilInstance.GetCmGrcRowNumberFormatNoForegroundColor();

                CellFormat boldNumberFormatRedCmGrcBorder = excelUtilInstance.GetCmGrcRowNumberFormatRedBoldCmGrcBorder();
                CellFormat numberFormatRedCmGrcBorder = excelUtilInstance.GetCmGrcRowNumberFormatRedCmGrcBorder();

                CellFormat boldTextFormatRedCmGrcBorder = excelUtilInstance.GetCmGrcRowFormatRedBoldCmGrcBorder();
                CellFormat regularTextFormatRedCmGrcBorder = excelUtilInstance.GetCmGrcRowFormatRedCmGrcBorder();

                CellFormat formatBoldTextCmGrcBorder = excelUtilInstance.GetCmGrcRowFormatBoldCmGrcBorder();

                string sheetName1 = sheetName;
                // 31 is Excel's maximum sheet-name length.
                string finalSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(sheetNames, sheetName1, 31);

                Worksheet sheet = new Worksheet(finalSheetName);

                // line is the 1-based row for the next write. Headings go in row 1 and data starts
                // at row 2. Each Add call advances cellNum by ref, so consecutive calls fill
                // consecutive columns.
                int line = 1;

                int cellNum = 0;
                excelUtilInstance.AddFormattedStringCellToCurrentRow(domainHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                excelUtilInstance.AddFormattedStringCellToCurrentRow(computerNameHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                excelUtilInstance.AddFormattedStringCellToCurrentRow(ipAddressHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                excelUtilInstance.AddFormattedStringCellToCurrentRow(issueNameHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                excelUtilInstance.AddFormattedStringCellToCurrentRow(resultHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                excelUtilInstance.AddFormattedStringCellToCurrentRow(assessmentHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                line++;

                List<int> linuxComputerIds = ad.GetLinuxComputerIds();
                // The domain IDs that have Linux computers are turned into an ID-to-domain
                // dictionary. That dictionary drives the outer loop and supplies the domain name
                // written on each row.
                List<int> domainIdsWithLinuxComputers = ad.GetDomainIdsWithLinuxComputers();
                Dictionary<int, SqlDomain> domainIdsDomainsWithLinuxComputersDict =
                    ad.GetDomainIdsDomainsWithLinuxComputersDict(domainIdsWithLinuxComputers);

                List<LinuxComputerPatchInfo> patchInfos = new List<LinuxComputerPatchInfo>();

                // compPkgAuthentication may have a domainId that is not associated with a computer in the database.
                // Therefore, we start by iterating all the domains with computers.
                foreach (SqlDomain sqlDomain in domainIdsDomainsWithLinuxComputersDict.Values)
                {
                    // Built once per domain. Its ComputerIdsAndLinuxComputerPatchInfosDict maps
                    // computer IDs to the patch info whose name, IP and domain ID are written
                    // below.
                    LinuxMissingPatches linuxMissingPatches = new LinuxMissingPatches(ad, sqlDomain.id);

                    foreach (KeyValuePair<int, LinuxComputerPatchInfo> pair in
                        linuxMissingPatches.ComputerIdsAndLinuxComputerPatchInfosDict)
                    {
                        int computerId = pair.Key;
                        LinuxComputerPatchInfo patchInfo = pair.Value;
                        // Looks up the name by patchInfo.DomainId, not by the domain being
                        // iterated. A DomainId that is not a key in the dictionary throws
                        // KeyNotFoundException, which reaches the catch in
                        // GenerateAssessmentDocument.
                        string domainShortName = domainIdsDomainsWithLinuxComputersDict[patchInfo.DomainId].Name;

                        // Patch records are fetched by patchInfo.ComputerId. The count decides
                        // between the issue-row branch and the single status-row branch, and only
                        // the first record's issues are written.
                        List<LinuxCompPkgPatchData> pd = ad.GetLinuxPatches(patchInfo.ComputerId);

                        bool redBoldText = false; bool redText = false; bool blackText = false;

                        // The flags are set by ref from all of this computer's patch records.
                        // redBoldText and redText then pick the format for the domain, name and IP
                        // columns.
                        lpade.CalculateComputerIpAddressColor(pd, ref redBoldText, ref redText, ref blackText);

                        if (pd.Count > 0)
                        {
                            LinuxCompPkgPatchData d = pd[0];

                            // The check is made before any of this computer's rows are written, so
                            // one computer's issues are not split across two sheets. 1048576 is
                            // Excel's maximum row count per sheet.
                            int newRows = d.issues.Count;
                            if ((line + newRows) > 1048576)
                            {
                                // A sheet finished this way is added without the autofilter and
                                // column widths, which are applied only to the last sheet after
                                // the loop.
                                book.Sheets.Add(sheet);
                                sheetNames.Add(finalSheetName);
                                // The previous name is now in sheetNames, so the next name is made
                                // unique against it while being derived from the same base text.
                                finalSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(sheetNames, sheetName, 31);
                                sheet = new Worksheet(finalSheetName);

                                line = 1;

                                cellNum = 0;
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(domainHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(computerNameHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(ipAddressHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(issueNameHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(resultHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(assessmentHeading, cmGrcBlueHeaderCellFormat, ref sheet, ref cellNum, line);
                                line++;
                            }

                            //Print out patch issues
                            cellNum = 0;
                            // One format shared by the first three columns of all of this
                            // computer's issue rows. Each issue then picks its own format for the
                            // last three columns.
                            CellFormat computerCellFormat = lpade.GetCellFormatRedBoldOrBlack(
                                redBoldText, redText, boldTextFormatRedCmGrcBorder,
                                regularTextFormatRedCmGrcBorder, regularFormatNoForegroundColor);

                            if (pd.Count > 0)
                            {
                                // If the first record has no issues, no row at all is written for
                                // this computer.
                                if (d.issues.Count > 0)
                                {
                                    foreach (MbsaIssue issue in d.issues)
                                    {
                                        cellNum = 0;
                                        bool redBoldText1 = false; bool redText1 = false; bool blackText1 = false;
                                        // The colour flags are computed separately for each issue,
                                        // so two issues of the same computer can show in different
                                        // formats.
                                        lpade.CalculateIssueResultAssessmentColor(issue, ref redBoldText1, ref redText1, ref blackText1);
                                        CellFormat issueCellFormat = lpade.GetCellFormatRedBoldOrBlack(
                                            redBoldText1, redText1, boldTextFormatRedCmGrcBorder,
                                            regularTextFormatRedCmGrcBorder, regularFormatNoForegroundColor);
                                        excelUtilInstance.AddFormattedStringCellToCurrentRow(domainShortName, computerCellFormat, ref sheet, ref cellNum, line);
                                        excelUtilInstance.AddFormattedStringCellToCurrentRow(patchInfo.ComputerName, computerCellFormat, ref sheet, ref cellNum, line);
                                        excelUtilInstance.AddFormattedStringCellToCurrentRow(patchInfo.IPAddress, computerCellFormat, ref sheet, ref cellNum, line);
                                        excelUtilInstance.AddFormattedStringCellToCurrentRow(issue.Issue, issueCellFormat, ref sheet, ref cellNum, line);
                                        // Score is written under the Result heading and Result
                                        // under the Assessment heading, following the heading
                                        // order above.
                                        excelUtilInstance.AddFormattedStringCellToCurrentRow(issue.Score, issueCellFormat, ref sheet, ref cellNum, line);
                                        excelUtilInstance.AddFormattedStringCellToCurrentRow(issue.Result, issueCellFormat, ref sheet, ref cellNum, line);
                                        line++;
                                    }
                                }
                            }
                        }

                        else
                        {
                            // No patch records: one row in the plain format. HasPatchData fills
                            // all six columns with the none-detected texts. Without it, only four
                            // columns are written, with the cannot-be-assessed message in the
                            // issue column.
                            CellFormat computerCellFormat = regularFormatNoForegroundColor;

                            cellNum = 0;

                            if (patchInfo.HasPatchData)
                            {
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(domainShortName, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(patchInfo.ComputerName, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(patchInfo.IPAddress, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(noneDetectedText, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(noUpdatesMissingText, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(upToDateText, computerCellFormat, ref sheet, ref cellNum, line);
                            }
                            else
                            {
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(domainShortName, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(patchInfo.ComputerName, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(patchInfo.IPAddress, computerCellFormat, ref sheet, ref cellNum, line);
                                excelUtilInstance.AddFormattedStringCellToCurrentRow(missingUpdatesStatusCannotBeAssessed, computerCellFormat, ref sheet, ref cellNum, line);
                            }

                            // Advanced once whichever status row was written.
                            line++;
                        }
                    }

                }

                // line points at the next empty row, so stepping back gives the last written row.
                // Example: headings plus three data rows leave line at 5, the value becomes 4, and
                // the filter range is A1:F4. With no data rows, the range is A1:F1.
                line--;

                sheet.AutoFilter = new AutoFilter("A1:F" + line.ToString());

                // Widths for the six columns A to F: 30 for the first five and 35 for the last.
                XlsxFormatHelper.SetColumnWidths(ref sheet,
                    new int[] { 1, 2, 3, 4, 5, 6 },
                    new int[] { 30, 30, 30, 30, 30, 35 });

                // Added even when no computer produced a row, so a Linux-bearing assessment always
                // gets at least a heading-only sheet.
                book.Sheets.Add(sheet);
            }
        }

        /// <summary>
        /// Registers two workbook-level master formats, both with left alignment, no wrap, black
        /// font and a solid white fill. It then replaces the static format1 and format2 that
        /// CreateCell hands out.
        /// </summary>
        public static void SetMasterCellFormats(Workbook book)
        {
            MasterCellFormat newMasterCellFormat = new MasterCellFormat
            {
                Alignment = new CellAlignment
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    WrapText = false
                },
                Font = new Font
                {
                    Color = new DataBarColor { Color = Color.Black }
                },
                Fill = new Fill
                {
                    Pattern = new PatternFill
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor { Color = Color.White }
                    }
                }
            };

            // Created with no style and switched to thin before use. The one instance serves as
            // all four sides of the bordered master format, and the borderless one gets no border.
            Border border = new Border
            {
                Color = new BorderColor(Color.Black),
                Style = BorderStyle.None
            };

            border.Style = BorderStyle.Thin;
            MasterCellFormat cellFormat = new MasterCellFormat
            {
                Alignment = new CellAlignment
                {
                    HorizontalAlignment = HorizontalAlignment.Left,
                    WrapText = false
                },
                Font = new Font
                {
                    Color = new DataBarColor { Color = Color.Black }
                },
                Fill = new Fill
                {
                    Pattern = new PatternFill
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor { Color = Color.White }
                    }
                },
                Border = new CellBorder()
                {
                    Bottom = border,
                    Left = border,
                    Right = border,
                    Top = border
                },
                ApplyBorder = true
            };

            // The bordered format is added before the borderless one, so the two occupy successive
            // positions in MasterCellFormats.
            book.Styles.MasterCellFormats.Add(cellFormat);
            book.Styles.MasterCellFormats.Add(newMasterCellFormat);

            // Reassigned on every call. CreateCell uses these fields, so this method has to run
            // before any cell is created through CreateCell. GenerateAssessmentDocument calls it
            // right after creating the workbook.
            format1 = new CellFormat();
            format1.NumberFormatID = 1;
            format2 = new CellFormat();
            format2.NumberFormatID = 2;
        }

        /// <summary>
        /// A call with exactly six arguments binds to this overload rather than to the one with
        /// optional parameters, since C# prefers the candidate that needs no default values. It
        /// then forwards with italic off.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, 
            VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Returns a new format on every call: solid fill in backgroundColor, font in
        /// foregroundColor, thin black border on all four sides, and wrap text on. fontName
        /// defaults to null.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, 
            VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName = null, bool isItalic = false)
        {
            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            // In a solid pattern fill, the pattern's foreground colour is the visible cell colour,
            // which is why backgroundColor goes here.
            patternFill.ForegroundColor.Color = backgroundColor;
            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = isItalic;

            CellFormat format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;
            border.Style = BorderStyle.Thin;

            // Same black thin settings as the other sides, but a separate instance used only for
            // the right edge.
            Border rightBorder = new Border();
            rightBorder.Color = new BorderColor(Color.Black);
            rightBorder.Style = BorderStyle.None;
            rightBorder.Style = BorderStyle.Thin;


            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = rightBorder;
            format.Border.Top = border;
            format.ApplyBorder = true;
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;

            // Wrapping is on here, while both master formats and FormatCell set it off.
            format.Alignment.WrapText = true;

            return format;
        }

        /// <summary>
        /// Hands out one of the two shared static formats instead of building a new one. Until
        /// SetMasterCellFormats has run, format1 and format2 hold whatever was last assigned to
        /// them, if anything.
        /// </summary>
        public static Cell CreateCell(string text, bool withBorder)
        {
            Cell newCell = new Cell(text);
            if (withBorder)
            {
                newCell.Format = format2;
            }
            else
            {
                newCell.Format = format1;
            }
            return newCell;
        }

        /// <summary>
        /// Builds a new format for each call: white solid fill, black font, left alignment, no
        /// wrap, and thin black borders on every side.
        /// </summary>
        public static void FormatCell(Cell cell, bool withBorder)
        {
            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = Color.White;
            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = Color.Black;

            CellFormat format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;
            border.Style = BorderStyle.Thin;          
            
            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = border;
            format.Border.Top = border;
            // The thin borders are always defined, but they take effect only when withBorder is
            // true.
            format.ApplyBorder = withBorder;

            cell.Format = format;

            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
            format.Alignment.WrapText = false;
        }

        /// <summary>
        /// rowEnd is exclusive: rowStart 2 and rowEnd 5 update rows 2, 3 and 4, and rowEnd at or
        /// below rowStart changes nothing. The indexer takes the column first, then the row.
        /// </summary>
        public static void SetCellVerticalAlignment(ref Worksheet sheet, int rowStart, int rowEnd, int col, VerticalAlignment verticalAlignment)
        {
            for (int row = rowStart; row < rowEnd; row++)
            {
                try
                {
                    // Any exception for one cell is swallowed, so cells that cannot be reached or
                    // have no format or alignment are skipped, and the loop continues with the
                    // next row.
                    sheet[col, row].Format.Alignment.VerticalAlignment = verticalAlignment;
                }
                catch { }
            }
        }
    }

}
