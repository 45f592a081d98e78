/*
 * Builds evidence subsection 2.7.1. After the requirement and guidance block, it reads the user ID
 * worksheet from the surveys and sorts each non-system user's response into employee or
 * third-party counts, with or without cardholder data environment (CDE) access. It draws up to two
 * pie charts from those counts, in the chart style the report style selects. It then names the
 * users with CDE access, adds the 7.1.2 and 7.1.3 requirement block, and appends a security groups
 * table for each domain in the assessment data. All output is appended to the end of doc in call
 * order.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_7.Section7Sub
{
    class Section7_1
    {
        /// <summary>
        /// This is the category key for every localized string in the class. The foreach variable
        /// of the same name in the survey loop hides it only inside that loop.
        /// </summary>
        static string category = "Section7_1";
        static string Maincategory = "Evidence Report";

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, IReportStyle _reportStyle)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.7.1", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.7.1 - Limit access to system components and cardholder data"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph pciDSS1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "7.1"), IL8NHelper._getstring(category, "S3", "Limit access to system components and cardholder data to only those individuals whose job requires such access."), Maincategory);
            Paragraph pciDSS2 = new Paragraph();

            Paragraph pciGuidance = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "The more people who have access to cardholder data, the more risk there is that a user's account will be used maliciously. Limiting access to those with a legitimate business reason for the access helps an organization prevent mishandling of cardholder data through inexperience or malice."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciDSS1, pciDSS2, pciGuidance });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // populate users with access to the environment, but not including system users
            Survey.Model.Survey userPrivilegeSurvey = null;
            // Only the first survey with the user ID worksheet title is used, and any later one is
            // ignored. The loop below reads its categories with no null check, so the surveys
            // passed in must contain one.
            foreach (Survey.Model.Survey tmpSurvey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userPrivilegeSurvey = tmpSurvey;
                break; // assume 1 per project
            }

            // Each list gets one entry per qualifying user, holding that user's site id, so Count
            // is the number of users, not of distinct sites. The plain lists hold every employee
            // or third party, the CDE lists only those with CDE access, and the string lists the
            // names printed later.
            List<int> employeePrivilegeSites = new List<int>();
            List<int> employeePrivilegeSitesCDE = new List<int>();
            List<string> employeePrivilegeList = new List<string>();
            List<int> thirdPartyAccess = new List<int>();
            List<int> thirdPartyAccessCDE = new List<int>();
            List<string> thirdPartyAccessList = new List<string>();

            foreach (Category category in userPrivilegeSurvey.Categories)
            {
                if (category.Topics != null)
                {
                    foreach (Topic topic in category.Topics)
                    {
                        // Count > 4 guarantees Tags[4] exists. Tags are read by position: 0 is the
                        // site id, 2 the user name, 3 the domain and 4 the SID; index 1 is not
                        // read. Topics without a response are skipped.
                        if (topic.Response != null && topic.Tags != null && topic.Tags.Count > 4)
                        {
                            try
                            {
                                // If the site tag is not numeric, Convert.ToInt32 throws and the
                                // catch below drops this topic. No list has been changed at that
                                // point.
                                int siteId = Convert.ToInt32(topic.Tags[0]);
                                string userName = topic.Tags[2];
                                string domainName = topic.Tags[3];
                                string sid = topic.Tags[4];

                                // This continue moves to the next topic, leaving system accounts
                                // out of every count and list.
                                if (NetworkDetectiveHelper.NdHelper.IsSystemUser(userName, sid))
                                    continue;

                                // Responses are matched exactly, case included, and any other text
                                // adds the user nowhere. Vendor and Third Party answers both feed
                                // the third-party lists. Only the three CDE access answers add a
                                // name.
                                switch (topic.Response)
                                {
                                    case "Employee - no CDE access":
                                        employeePrivilegeSites.Add(siteId);
                                        break;
                                    case "Employee - POS Terminal Access Only":
                                        employeePrivilegeSites.Add(siteId);
                                        break;
                                    case "Employee - CDE access":
                                        employeePrivilegeSites.Add(siteId);
                                        employeePrivilegeSitesCDE.Add(siteId);
                                        employeePrivilegeList.Add(domainName + " " + sid + "\\" + userName);
                                        break;

                                    case "Vendor - no CDE access":
                                        thirdPartyAccess.Add(siteId);
                                        break;
                                    case "Vendor - POS Terminal Access Only":
                                        thirdPartyAccess.Add(siteId);
                                        break;
                                    case "Vendor - CDE access":
                                        thirdPartyAccess.Add(siteId);
                                        thirdPartyAccessCDE.Add(siteId);
                                        thirdPartyAccessList.Add(domainName + " " + sid + "\\" + userName);
                                        break;

                                    case "Third Party - no CDE access":
                                        thirdPartyAccess.Add(siteId);
                                        break;
                                    case "Third Party - POS Terminal Access Only":
                                        thirdPartyAccess.Add(siteId);
                                        break;
                                    case "Third Party - CDE access":
                                        thirdPartyAccess.Add(siteId);
                                        thirdPartyAccessCDE.Add(siteId);
                                        thirdPartyAccessList.Add(domainName + " " + sid + "\\" + userName);
                                        break;
                                }
                            }
                            catch (Exception) { } // skip users without proper information
                        }
                    }
                }
            }

            // The employee chart is drawn only when at least one employee entry was collected.
            if (employeePrivilegeSites.Count > 0)
            {
                Dictionary<string, int> employeePie = new Dictionary<string, int>();
                employeePie.Add(IL8NHelper._getstring(category, "S14", "With CDE Access"), employeePrivilegeSitesCDE.Count);
                // The slices are the CDE count and the remainder. With 10 employee entries of
                // which 3 have CDE access, the pie gets 3 with and 7 without.
                employeePie.Add(IL8NHelper._getstring(category, "S15", "Without CDE Access"), employeePrivilegeSites.Count - employeePrivilegeSitesCDE.Count);
                // Each chart quality value has its own branch, and a value matching none of the
                // three adds no chart. Legacy inserts the image at its own size. Standard2D and
                // Transparent3D differ only in the boolean passed to PieChartBigger, and both are
                // scaled to width 640 and a third of the image height.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap employeePrivilegeImage = ChartsAndGraphs.PieChart(employeePie, IL8NHelper._getstring(category, "S16", "Employees"));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(employeePrivilegeImage, HorizontalAlignmentType.center));
                    employeePrivilegeImage.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    var chart2D = ChartsAndGraphs.PieChartBigger(employeePie, IL8NHelper._getstring(category, "S16", "Employees"), false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart2D, 640, chart2D.Height / 3, HorizontalAlignmentType.center));
                    chart2D.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap employeePrivilegeImage = ChartsAndGraphs.PieChartBigger(employeePie, IL8NHelper._getstring(category, "S16", "Employees"), true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(employeePrivilegeImage, 640, employeePrivilegeImage.Height / 3, HorizontalAlignmentType.center));
                    employeePrivilegeImage.Dispose();
                }
            }

            // This repeats the employee chart steps, fed by the merged vendor and third-party
            // lists and titled for third parties.
            if (thirdPartyAccess.Count > 0)
            {
                Dictionary<string, int> thirdPartyPie = new Dictionary<string, int>();
                thirdPartyPie.Add(IL8NHelper._getstring(category, "S14", "With CDE Access"), thirdPartyAccessCDE.Count);
                thirdPartyPie.Add(IL8NHelper._getstring(category, "S15", "Without CDE Access"), thirdPartyAccess.Count - thirdPartyAccessCDE.Count);
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap thirdPartyAccessImage = ChartsAndGraphs.PieChart(thirdPartyPie, IL8NHelper._getstring(category, "S17", "Third Parties"));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(thirdPartyAccessImage, HorizontalAlignmentType.center));
                    thirdPartyAccessImage.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    var chart2D = ChartsAndGraphs.PieChartBigger(thirdPartyPie, IL8NHelper._getstring(category, "S17", "Third Parties"), false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart2D, 640, chart2D.Height / 3, HorizontalAlignmentType.center));
                    chart2D.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap thirdPartyAccessImage = ChartsAndGraphs.PieChartBigger(thirdPartyPie, IL8NHelper._getstring(category, "S17", "Third Parties"), true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(thirdPartyAccessImage, 640, thirdPartyAccessImage.Height / 3, HorizontalAlignmentType.center));
                    thirdPartyAccessImage.Dispose();
                }
            }
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The count in this heading comes from the CDE name list, so it reads "(0 users)" when
            // no names follow.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "Employees with access to the Cardholder Data Environment (") + employeePrivilegeList.Count.ToString() + IL8NHelper._getstring(category, "S6", " users)"), HorizontalAlignmentType.center, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            StringBuilder employeePrivilegeAll = new StringBuilder();
            // Names are joined with commas. Each entry is the domain, a space, the SID, a
            // backslash and the user name.
            foreach (string user in employeePrivilegeList)
            {
                employeePrivilegeAll.Append(user).Append(@",");
            }
            if (employeePrivilegeAll.Length > 0)
            {
                // Shortening by one character removes the trailing comma. With no names the
                // builder stays empty and no paragraph is written.
                employeePrivilegeAll.Length--;
                OfficeWordAPIUtil.AddParagraph(doc, employeePrivilegeAll.ToString(), HorizontalAlignmentType.center, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Third Parties with access to the Cardholder Data Environment (") + thirdPartyAccessList.Count.ToString() + IL8NHelper._getstring(category, "S8", " users)"), HorizontalAlignmentType.center, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A fresh builder keeps the employee names out of the third-party list.
            employeePrivilegeAll = new StringBuilder();
            foreach (string user in thirdPartyAccessList)
            {
                employeePrivilegeAll.Append(user).Append(@",");
            }
            if (employeePrivilegeAll.Length > 0)
            {
                employeePrivilegeAll.Length--;
                OfficeWordAPIUtil.AddParagraph(doc, employeePrivilegeAll.ToString(), HorizontalAlignmentType.center, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The second bordered block holds requirements 7.1.2 and 7.1.3, separated by an empty
            // paragraph.
            Paragraph pciDSS2_1_2 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S9", "7.1.2"), IL8NHelper._getstring(category, "S10", "- Restrict access to privileged user IDs to least privileges necessary to perform job responsibilities."), Maincategory);
            Paragraph pciDSS2_1_2_2 = new Paragraph();
            Paragraph pciDSS2_1_3 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S11", "7.1.3"), IL8NHelper._getstring(category, "S12", "Assign access based on individual personnel's job classification and function."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciDSS2_1_2, pciDSS2_1_2_2, pciDSS2_1_3 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "Through a review of Security Groups, we evaluate the privilege levels of individual users and ensure users are restricted to the least permissions necessary to perform their job responsibilities."), HorizontalAlignmentType.center, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<SqlDomain> domains = ad.GetDomains();
            // One security groups table follows for each domain, each with a blank paragraph after
            // it. With no domains, only the explanatory text above remains.
            foreach (SqlDomain domain in domains)
            {
                // security groups table
                ComplianceHelper.AddSecurityGroupsTable(ref doc, ad, domain, Survey.Model.Survey.InFormModule.NA);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

        }
    }
}
