/*
 * Builds an Excel workbook of Azure inventory data, with one worksheet per resource kind, and
 * either writes it to a stream or returns it as bytes. GenerateAssessmentDocumentBytes is a thin
 * wrapper that hands a MemoryStream to GenerateAssessmentDocument, which does all the work. That
 * method switches the current thread's culture to the one named in the data. For each of eleven
 * sheets it looks up title and header text through IL8NHelper, takes row data from
 * MicrosoftAzureReportHelperNA, computes column widths and appends the sheet. After the last sheet
 * it runs workbook cleanup and page setup, saves, and restores the thread's previous culture
 * whatever happened.
 */
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// All members are static, and the only state shared between calls is the category string used
    /// for every text lookup.
    /// </summary>
    public class MicrosoftCloudPracticeExcelA
    {
        /// <summary>
        /// Passed as the first argument of every IL8NHelper._getstring call below, so all titles
        /// and headers in this report are looked up under this one value. It is static but not
        /// readonly, so assigning it would change the lookups for every later report built in the
        /// process.
        /// </summary>
        private static string category = "MicrosoftCloudPracticeExcelA";
        /// <summary>
        /// Gets the whole workbook as a byte array by generating it into an in-memory stream.
        /// GenerateAssessmentDocument swallows its exceptions, so a failure never reaches this
        /// caller. If the failure happens before the workbook is saved, the stream was never
        /// written and the result is an empty array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AzureData data)
        {
            var outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, data, outStream);

            // MemoryStream.ToArray copies the entire contents regardless of the current position,
            // so wherever Save leaves the position does not matter.
            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the finished workbook into outStream, which must be writable. The stream is
        /// touched only by the final Save, so nothing is written to it until every sheet has been
        /// built. A null data throws at the culture check inside the try, so it is logged and
        /// swallowed like any other failure.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, AzureData data, Stream outStream)
        {
            // Captured before the try so the finally block can put it back. Later code on the same
            // thread then does not keep running under the report's culture.
            var systemcurrentculture = Thread.CurrentThread.CurrentCulture;

            // Everything from the culture switch to Save runs inside this try. An exception from
            // any step, including an unrecognised culture name, is printed and swallowed rather
            // than thrown to the caller.
            try
            {
                //language
                if (!String.IsNullOrEmpty(data.culture))
                {
                    // The CultureInfo constructor throws CultureNotFoundException for a name it
                    // does not recognise. That lands in the catch below, so no sheet is built and
                    // nothing is saved. Only CurrentCulture changes here; CurrentUICulture is left
                    // as it was.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                }
                else
                {
                    // Null and empty culture strings both fall back to en-US, rather than keeping
                    // whatever culture the thread already had.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }


				// AddSheet and SetA4LetterLandscape take this variable by ref, so they may replace
				// the instance. Every later call and the final Save must therefore go through this
				// variable, not through a copy taken earlier.
				Workbook xlsDocument = new Workbook();

                // Incremented just before each AddSheet, so the sheets receive the numbers 1
                // through 11 in the order they appear below. The subscription sheet gets 1 and the
                // cloud service role sheet gets 11.
                var sheetCount = 0;
                // Never reassigned, so every AddSheet call receives true.
                var isinrowgroup = true;

                // Each sheet block has the same shape: a looked-up title, a fixed sheet name,
                // header texts, rows from MicrosoftAzureReportHelperNA, widths, then AddSheet.
                // Only the title and headers go through IL8NHelper; the name strings are literals
                // and stay the same in every culture. Every lookup in this file shares the
                // category and the "S9999" second argument, and the lookups differ only in their
                // third text.
                string title = IL8NHelper._getstring(category, "S9999", "Azure Subscription");
                string name = "AzureSubscription";
                sheetCount++;
                // The header list and the rows are built separately and handed to AddSheet
                // together. Nothing in this method checks that each row has as many cells as there
                // are headers, or that their orders match. A header change here therefore does not
                // carry over to the row data.
                List<string> columnName = new List<string> {
                    IL8NHelper._getstring(category, "S9999", "Id"),
                    IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                    IL8NHelper._getstring(category, "S9999", "Entity Type"),
                    IL8NHelper._getstring(category, "S9999", "Display Name"),
                    IL8NHelper._getstring(category, "S9999", "Unique Key"),
                    IL8NHelper._getstring(category, "S9999", "State")
                    };
                // Unlike every other helper call in this method, this one takes a second argument,
                // here false.
                List<List<string>> rows = MicrosoftAzureReportHelperNA.GetAzureSubscriptionData(data, false);
                // The second argument is a per-sheet factor. It is 1 for the narrow sheets:
                // subscription with 6 headers, resource group with 7 and entity relationship with
                // 5. The wider sheets use values between 1.4 and 1.8. The result goes straight to
                // AddSheet.
                var widthcolumns = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName, 1);
                // Appends the first sheet to xlsDocument, with sheetCount at 1 at this point.
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title, name, columnName, rows, sheetCount, widthcolumns, isinrowgroup);

                string title2 = IL8NHelper._getstring(category, "S9999", "Azure Resource Group");
                string name2 = "AzureResourceGroup";
                sheetCount++;
                List<string> columnName2 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key")
                                        };
                List<List<string>> rows2 = MicrosoftAzureReportHelperNA.GetAzureResourceGroupData(data);
                var widthcolumns2 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName2, 1);
                // Second sheet, with sheetCount now 2. It follows the same steps as the first, but
                // its rows come from a helper call that takes only data.
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title2, name2, columnName2, rows2, sheetCount, widthcolumns2, isinrowgroup);

                string title3 = IL8NHelper._getstring(category, "S9999", "Azure Load Balancer");
                string name3 = "AzureLoadBalancer";
                sheetCount++;
                List<string> columnName3 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "Public IP Address"),
                                        IL8NHelper._getstring(category, "S9999", "Load Balancing Rule"),
                                        IL8NHelper._getstring(category, "S9999", "Health Probe"),
                                        IL8NHelper._getstring(category, "S9999", "Inbound NAT Rules"),
                                        IL8NHelper._getstring(category, "S9999", "Backend Address Pools"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Display Name")
                                        };
                List<List<string>> rows3 = MicrosoftAzureReportHelperNA.GetAzureLoadBalancerData(data);
                // 15 headers with factor 1.5M; the M suffix makes this and the other fractional
                // factors decimal literals.
                var widthcolumns3 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName3, 1.5M);
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title3, name3, columnName3, rows3, sheetCount, widthcolumns3, isinrowgroup);

                string title4 = IL8NHelper._getstring(category, "S9999", "Azure Virtual Machine");
                string name4 = "AzureVirtualMachine";
                sheetCount++;
                List<string> columnName4 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Display Name"),
                                        IL8NHelper._getstring(category, "S9999", "Computer Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "Status"),
                                        IL8NHelper._getstring(category, "S9999", "OS Type"),
                                        IL8NHelper._getstring(category, "S9999", "Operating System"),
                                        IL8NHelper._getstring(category, "S9999", "vCPU"),
                                        IL8NHelper._getstring(category, "S9999", "RAM"),
                                        IL8NHelper._getstring(category, "S9999", "Host Group"),
                                        IL8NHelper._getstring(category, "S9999", "Host"),
                                        IL8NHelper._getstring(category, "S9999", "Public IP Address")
                                        };
                List<List<string>> rows4 = MicrosoftAzureReportHelperNA.GetAzureVirtualMachineData(data);
                // This is the largest factor in the file, 1.8M, for the sheet with the most
                // headers, 18.
                var widthcolumns4 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName4, 1.8M);
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title4, name4, columnName4, rows4, sheetCount, widthcolumns4, isinrowgroup);

                string title5 = IL8NHelper._getstring(category, "S9999", "Azure SQL Server");
                string name5 = "AzureSQLServer";
                sheetCount++;
                List<string> columnName5 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Display Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "State"),
                                        IL8NHelper._getstring(category, "S9999", "Active Directory Admin Login"),
                                        IL8NHelper._getstring(category, "S9999", "Administrator Login"),
                                        IL8NHelper._getstring(category, "S9999", "Version")
                                        };
                List<List<string>> rows5 = MicrosoftAzureReportHelperNA.GetAzureSQLServerData(data);
                // 14 headers with factor 1.5M, the same factor as the 15-header sheets. The other
                // 14-header sheets use 1.4M.
                var widthcolumns5 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName5, 1.5M);
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title5, name5, columnName5, rows5, sheetCount, widthcolumns5, isinrowgroup);

                string title6 = IL8NHelper._getstring(category, "S9999", "Azure Cloud Service");
                string name6 = "AzureCloudService";
                sheetCount++;
                List<string> columnName6 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "Host Name"),
                                        IL8NHelper._getstring(category, "S9999", "Label"),
                                        IL8NHelper._getstring(category, "S9999", "Provisioning State"),
                                        IL8NHelper._getstring(category, "S9999", "Status"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Display Name")
                                        };
                List<List<string>> rows6 = MicrosoftAzureReportHelperNA.GetAzureCloudServiceData(data);
                // The cloud service, database and cloud service role sheets each have 14 headers
                // and share the factor 1.4M.
                var widthcolumns6 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName6, 1.4M);
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title6, name6, columnName6, rows6, sheetCount, widthcolumns6, isinrowgroup);

                string title7 = IL8NHelper._getstring(category, "S9999", "Azure App Service");
                string name7 = "AzureAppService";
                sheetCount++;
                List<string> columnName7 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "FTP Host Name"),
                                        IL8NHelper._getstring(category, "S9999", "FTP Username"),
                                        IL8NHelper._getstring(category, "S9999", "FTPS Host Name"),
                                        IL8NHelper._getstring(category, "S9999", "Host Name"),
                                        IL8NHelper._getstring(category, "S9999", "Status"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Display Name")
                                        };
                List<List<string>> rows7 = MicrosoftAzureReportHelperNA.GetAzureAppServiceData(data);
                var widthcolumns7 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName7, 1.5M);
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title7, name7, columnName7, rows7, sheetCount, widthcolumns7, isinrowgroup);

                // Unlike the other sheets, which describe one kind of resource each, this sheet's
                // headers pair an Id and Entity Type with a Parent Id and Parent Entity Type.
                string title8 = IL8NHelper._getstring(category, "S9999", "Azure Entity Relationship");
                string name8 = "AzureEntityRelationship";
                sheetCount++;
                List<string> columnName8 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Parent Id"),
                                        IL8NHelper._getstring(category, "S9999", "Parent Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key")
                                        };
                List<List<string>> rows8 = MicrosoftAzureReportHelperNA.GetAzureEntityRelationshipData(data);
                var widthcolumns8 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName8, 1);
                // Eighth sheet; with 5 headers it has the fewest columns, and it keeps the factor
                // of 1 used by the other narrow sheets.
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title8, name8, columnName8, rows8, sheetCount, widthcolumns8, isinrowgroup);

                string title9 = IL8NHelper._getstring(category, "S9999", "Azure Database");
                string name9 = "AzureDatabase";
                sheetCount++;
                List<string> columnName9 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "SQL Server Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Display Name"),
                                        IL8NHelper._getstring(category, "S9999", "Elastic Pool Name"),
                                        IL8NHelper._getstring(category, "S9999", "Status"),
                                        IL8NHelper._getstring(category, "S9999", "Restore Point")
                                        };
                List<List<string>> rows9 = MicrosoftAzureReportHelperNA.GetAzureDatabaseData(data);
                var widthcolumns9 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName9, 1.4M);
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title9, name9, columnName9, rows9, sheetCount, widthcolumns9, isinrowgroup);

                string title10 = IL8NHelper._getstring(category, "S9999", "Azure Cloud Service Slot");
                string name10 = "AzureCloudServiceSlot";
                sheetCount++;
                List<string> columnName10 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "Status"),
                                        IL8NHelper._getstring(category, "S9999", "Deployment Id"),
                                        IL8NHelper._getstring(category, "S9999", "Deployment Name"),
                                        IL8NHelper._getstring(category, "S9999", "Uri"),
                                        IL8NHelper._getstring(category, "S9999", "Cloud Service Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscripton Id"),
                                        IL8NHelper._getstring(category, "S9999", "Subscripton Display Name")
                                        };
                List<List<string>> rows10 = MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotData(data);
                var widthcolumns10 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName10, 1.5M);
                // Tenth sheet, with 15 headers and factor 1.5M, the same pairing as the load
                // balancer and app service sheets.
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title10, name10, columnName10, rows10, sheetCount, widthcolumns10, isinrowgroup);

                string title11 = IL8NHelper._getstring(category, "S9999", "Azure Cloud Service Role");
                string name11 = "AzureCloudServiceRole";
                sheetCount++;
                List<string> columnName11 = new List<string> {
                                        IL8NHelper._getstring(category, "S9999", "Id"),
                                        IL8NHelper._getstring(category, "S9999", "Entity Type"),
                                        IL8NHelper._getstring(category, "S9999", "Name"),
                                        IL8NHelper._getstring(category, "S9999", "Type"),
                                        IL8NHelper._getstring(category, "S9999", "Location"),
                                        IL8NHelper._getstring(category, "S9999", "Unique Key"),
                                        IL8NHelper._getstring(category, "S9999", "Deployment Label"),
                                        IL8NHelper._getstring(category, "S9999", "Public IP Address"),
                                        IL8NHelper._getstring(category, "S9999", "Cloud Service Id"),
                                        IL8NHelper._getstring(category, "S9999", "Slot Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Id"),
                                        IL8NHelper._getstring(category, "S9999", "Resource Group Name"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Id"),
                                        IL8NHelper._getstring(category, "S9999", "Subscription Display Name")
                                        };
                List<List<string>> rows11 = MicrosoftAzureReportHelperNA.GetAzureCloudServiceRoleData(data);
                var widthcolumns11 = OfficeExcelAPIUtil.GetColumnWidthsEvenly(columnName11, 1.4M);
                // Last sheet, with sheetCount at 11. It is the only AddSheet call that also passes
                // a trailing empty string.
                OfficeExcelAPIUtil.AddSheet(ref xlsDocument, title11, name11, columnName11, rows11, sheetCount, widthcolumns11, isinrowgroup, "");

                // Called once, after the last sheet and before Save, so whatever it and the page
                // setup call change is part of the workbook as saved. A sheet added after these
                // two calls would be added after that processing had already run.
                OfficeApiXlsUtil.CleanWorkbook(xlsDocument);
                // Page setup takes data.reportStyle and the workbook by ref, like AddSheet, so it
                // too may replace the instance that is saved next.
                OfficeApiXlsUtil.SetA4LetterLandscape(data.reportStyle, ref xlsDocument, true);
                
				// The only write to outStream. The stream is neither closed nor disposed here, so
				// it stays with the caller.
				xlsDocument.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is printed to the console and not rethrown. Callers can tell
                // failure from success only by what ended up in the stream.
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs on success and on failure alike, restoring the culture captured before the
                // try.
                Thread.CurrentThread.CurrentCulture = systemcurrentculture;
            }
        }
    }
}
