/*
 * Builds a landscape Word report of Windows services grouped by domain and then by account,
 * written to a stream or returned as a byte array. GenerateDocument sets the thread culture and
 * the shared static style, adds the cover, and then either a table of contents plus detail pages
 * or a single "none detected" message. Detail pages flow from DetailSection through
 * DomainDetailSection to UserDetailSection, and each domain number is passed down into the
 * headings and bookmarks. Because _reportStyle is static, it is shared by every call and is
 * replaced at the start of each GenerateDocument.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Runs;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class WindowsServiceAccountReport
    {

        private static string category = "Windows Service Report";


        /// <summary>
        /// Set from data.reportStyle on each GenerateDocument call and read by the rest of the
        /// document-building code, so it always reflects the most recent call.
        /// </summary>
        private static IReportStyle _reportStyle;

        public static byte[] GenerateDocumentBytes(Customization.ReportTheme theme, IReportStyle reportStyle, SQLite.Data.AssessmentData data)
        {
            // Failures inside GenerateDocument are logged rather than thrown, so if one happens
            // before Save this returns an empty array.
            MemoryStream tempOut = new MemoryStream();
            GenerateDocument(theme, reportStyle, tempOut, data);
            return tempOut.ToArray();
        }
        public static void GenerateDocument(Customization.ReportTheme theme, IReportStyle reportStyle, Stream outStream, SQLite.Data.AssessmentData data)
        {
            // Saved so the culture can be put back at the end; the restore sits after the catch
            // and so also runs when generation fails inside the try.
            System.Globalization.CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            reportStyle.SetRunDateAd(data, false);
            // Both styles get the run date, but only data.reportStyle is used after this point.
            data.reportStyle.SetRunDateAd(data, false);
            _reportStyle = data.reportStyle;
            try
            {
                // A missing culture falls back to en-US; an unknown culture name throws inside the
                // try, so it is logged and nothing is saved.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                // Page orientation and header padding are set on the shared style before the
                // section, headers and cover are created.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();


                Independentsoft.Office.Word.Sections.PageMargins mySectionPageMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section();
                section1.PageMargins = mySectionPageMargins;
                section1.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section1;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                _reportStyle.SetHeadersAndFooters(doc, IL8N.IL8NHelper._getstring(category, "S1", "Windows Service Accounts"), IL8N.IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                _reportStyle.ReportName = new List<string>() { IL8N.IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8N.IL8NHelper._getstring(category, "S1", "Windows Service Accounts") };

                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                // Keys of this dictionary identify accounts by domain and user; GetDomains and
                // GetUsers split them back out further down.
                Dictionary<string, List<Service>> userServiceDictionary = WindowsServiceAccountReport2.GetUserServices(data, false, 0);
                List<string> MessagesUserStartNames = WindowsServiceAccountReport2.GetUserServicesUserStartNames(data, false, 0);


                // With no accounts, five blank paragraphs push the centred message down the page
                // in place of the contents and detail pages.
                if (userServiceDictionary.Count > 0)
                {

                    TableOfContent(doc, userServiceDictionary, data);

                    DetailSection(doc, userServiceDictionary, data);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S10", "No Windows Service Accounts Detected."), HorizontalAlignmentType.Center, true);
                }

                // Saving is the last step, so any earlier exception leaves outStream unwritten.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log(e);
            }
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        private static void TableOfContent(WordDocument doc, Dictionary<string, List<Service>> userServiceDictionary, SQLite.Data.AssessmentData data)
        {

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);



            // In the contents, the domain number only advances for domains that have at least one
            // account.
            int domainLoop = 1;
            List<string> domains = WindowsServiceAccountReport2.GetDomains(userServiceDictionary.Keys.ToList());
            foreach (string domain in domains)
            {
                string domainToPrint = domain;
                // The "NO_DOMAIN" key is shown with a display string, but the raw key is still
                // passed on because lookups by domain use it.
                if(domain == "NO_DOMAIN")
                {
                    domainToPrint = NetworkLargeFullDetail2.GetOtherString();
                }
                List<string> users = WindowsServiceAccountReport2.GetUsers(userServiceDictionary.Keys.ToList(), domain);
                if(users.Count > 0)
                {
                    WindowsServiceAccountReport2.TableOfContentForDomainNonModernized(doc, data, domainToPrint, domainLoop, users, domain);
                    domainLoop++;
                }


            }
        }

            /// <summary>
            /// Each domain that still has accounts after machine accounts are removed gets its own
            /// page.
            /// </summary>
            private static void DetailSection(WordDocument doc, Dictionary<string, List<Service>> userServiceDictionary, SQLite.Data.AssessmentData data)
        {
            int domainLoop = 1;
            List<string> domains = WindowsServiceAccountReport2.GetDomains(userServiceDictionary.Keys.ToList());
            foreach (string domain in domains)
            {

                List<string> users = WindowsServiceAccountReport2.GetUsers(userServiceDictionary.Keys.ToList(), domain);
                // Accounts ending in "$" are machine accounts and are dropped, so a domain made up
                // only of them gets no detail page.
                users.RemoveAll(x => x.EndsWith("$"));
                if (users.Count > 0)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    DomainDetailSection(doc, domain, domainLoop, userServiceDictionary, data);
                }
                // This counter advances for every domain, including ones skipped above, so detail
                // headings can skip numbers.
                domainLoop++;



            }
        }







        /// <summary>
        /// Writes the numbered domain heading and bookmark, then one section for each remaining
        /// account in list order, numbered from 1.
        /// </summary>
        public static void DomainDetailSection(WordDocument doc, string domain, int count, Dictionary<string, List<Service>> userServiceDictionary, SQLite.Data.AssessmentData data)
        {
            String cleanDomain = domain;
            if(domain == "NO_DOMAIN")
            {
                cleanDomain = NetworkLargeFullDetail2.GetOtherString();
            }
            // The workgroup check runs on the display name, so the "NO_DOMAIN" replacement string
            // is tested, not the raw key.
            if (data.IsThisStringAWorkGroup(cleanDomain))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + IL8N.IL8NHelper._getstring(category, "S11", "Workgroup") + ": " + cleanDomain, "Heading 1");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + WindowsServiceAccountReport2.GetDomainColonDomainNameOrOther(cleanDomain), "Heading 1");
            }
            // The bookmark joins the localised word for "Domain" with the domain number, for
            // example "Domain2" for the second domain.
            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S5", "Domain") + count, doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            List<string> users = WindowsServiceAccountReport2.GetUsers(userServiceDictionary.Keys.ToList(), domain);
            // Same "$" filter as DetailSection, so the sections written here match the check made
            // there.
            users.RemoveAll(x => x.EndsWith("$"));
            int userLoop = 1;
            foreach (string user in users)
            {

                UserDetailSection(doc, user,domain,  count,userLoop, userServiceDictionary,  data);
                userLoop++;
            }
        }

        /// <summary>
        /// Writes the heading, a bookmark and a table for one account, with one row per service.
        /// </summary>
        public static void UserDetailSection(WordDocument doc, String user, string domain,int count,  int userCount, Dictionary<string, List<Service>> userServiceDictionary, SQLite.Data.AssessmentData data)
        {
            String cleanDomain = domain;
            if(domain == "NO_DOMAIN")
            {
                cleanDomain = NetworkLargeFullDetail2.GetOtherString();
            }

            // For domain 2 and account 3 this gives a heading such as "2.3 - CORP\svc_sql"; only
            // the user part is lower-cased.
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + userCount + " - " + cleanDomain + "\\" + user.ToLower(), "Heading 1");
            // The bookmark uses the raw domain key and the user name in its original case, for
            // example "NO_DOMAINsvc".
            OfficeWordAPIUtil.AddBookmark(domain + user, doc);    
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Service> userServices = WindowsServiceAccountReport2.GetUserServices(user, domain, userServiceDictionary);

            // These widths for the computer, service, enabled and running columns add up to 100.
            int[] columnSizes = new int[] { 25, 35, 20, 20 };

            Table table = OfficeWordAPIUtil.BasicTable();

            Paragraph[] headerRow = new Paragraph[4];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S6", "Computer"), HorizontalAlignmentType.Center, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S7", "Windows Service"), HorizontalAlignmentType.Center, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S8", "Enabled"), HorizontalAlignmentType.Right, true);
            headerRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S9", "Running"), HorizontalAlignmentType.Right, true);
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, columnSizes, "Left", table);


            foreach (Service service in userServices)
            {

                try
                {
                    // Each row looks up its computer separately; if the lookup or anything else in
                    // the row throws, the error is logged, that row is left out and the table is
                    // still added.
                    global::NetworkAssessment.Computer computer = data.GetComputerDetails(service.ComputerId, NetworkAssessment.SQLite.Data.AssessmentData.ComputerParts.Base);
                    string displayName = computer.Name;

                    Paragraph[] row = new Paragraph[4];
                    row[0] = OfficeWordAPIUtil.CreateParagraph(displayName, HorizontalAlignmentType.Center);
                    row[1] = OfficeWordAPIUtil.CreateParagraph(service.DisplayName, HorizontalAlignmentType.Center);

                    // The comparison ignores case, and any start mode other than "disabled" counts
                    // as enabled and gets a mark.
                    if (service.StartMode.ToLower() == "disabled")
                    {
                        row[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right);
                    }
                    else
                    {
                        row[2] = OfficeWordAPIUtil.GetMark(true);
                    }
                    // Only the exact value "false", ignoring case, leaves the running cell blank;
                    // any other value shows a mark.
                    if (service.Started.ToLower() == "false")
                    {
                        row[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right);
                    }
                    else
                    {
                        row[3] = OfficeWordAPIUtil.GetMark(true);
                    }

                    OfficeWordAPIUtil.CreateRow(row, columnSizes, table);
                }
                catch (Exception e)
                {
                    NetworkAssessment.Util.ReportLogger.Log(e);
                }


            }

            // Styling is applied after all rows exist, and the two mark columns (indexes 2 and 3)
            // are then coloured green.
            OfficeWordAPIUtil.ApplyTableStyle(table, 0, true);
            OfficeWordAPIUtil.SetColumnTextColor(table, 2, OfficeWordAPIUtil.CheckMarkGreen);
            OfficeWordAPIUtil.SetColumnTextColor(table, 3, OfficeWordAPIUtil.CheckMarkGreen);

            doc.Body.Add(table);

            // The blank paragraph separates this table from the next account's heading.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
    }

}
