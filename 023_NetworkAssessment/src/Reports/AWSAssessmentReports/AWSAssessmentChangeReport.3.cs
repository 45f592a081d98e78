/*
 * Builds the comparison sections of the AWS change report in a Word document. Current data comes
 * from _aws, and earlier data comes from _awsOld, which may be null so that the old side arrives
 * as null. Two vertical table builders show one object's values row by row, pairing a label with
 * the current and earlier value from each selector. Each builder then adds a Deleted, Added,
 * Changed or No Change status paragraph before its table. The section methods build localized
 * headers, column widths, selectors and an identity match, then hand the two snapshots to the
 * horizontal or summary comparison helpers.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.aws;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.AWSAssessmentReports.Util;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    public partial class AWSAssessmentChangeReport
    {
        /// <summary>
        /// Adds a vertical comparison table. When both old and new data are given and no row differs, only a "no change" note is added unless showTableIfUnchanged is set
        /// </summary>
        /// <typeparam name="T"> The type of data being compared </typeparam>
        /// <param name="doc"> The doc to add the table to </param>
        /// <param name="newAndOldData"> Contains both the new data and the old data being compared </param>
        /// <param name="rowSelectors"> The functions that will define the different header and body cells </param>
        /// <param name="showTableIfUnchanged"> Whether to show the table when no row is changed. Irrelevant when either old or new is missing. </param>
        /// <param name="labelColPct"> The percentage of space the first cell (which is the label for the row) should occupy </param>
        private void AddVerticalComparisonTable<T>(WordDocument doc, Tuple<T, T> newAndOldData, KeyValuePair<string, Func<T, string>>[] rowSelectors, bool showTableIfUnchanged = false, int labelColPct = 20)
        {
            // anyChanged is true whenever either side is null. Otherwise it is true only if some
            // selector returns different strings for Item1 (new) and Item2 (old). Strings compare
            // by value, so "a" against "b" counts as a change and "a" against "a" does not.
            bool anyChanged = !(newAndOldData.Item1 != null && newAndOldData.Item2 != null) || (rowSelectors.Where(s => s.Value(newAndOldData.Item1) != s.Value(newAndOldData.Item2)).Any());

            // By the rule above, the early exit happens only when both objects exist, no selector
            // differs and showTableIfUnchanged is false. In that case a single centred note
            // replaces both the status line and the table.
            if (!(showTableIfUnchanged || anyChanged))
            {
                if (!(newAndOldData.Item1 == null && newAndOldData.Item2 == null))
                {
                    Paragraph noChange = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S238", "No Change"), HorizontalAlignmentType.Center, false, true);
                    doc.Body.Add(noChange);
                }
                return;
            }

            // Rows are added to this table through ReportModernUtil with the same table type, so
            // the rows match the table's styling.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (KeyValuePair<string, Func<T, string>> selector in rowSelectors)
            {
                // Add regular row
                Row row = new Row();

                Paragraph headerP = OfficeWordAPIUtil.CreateParagraph(selector.Key, HorizontalAlignmentType.Right);
                // The label cell takes labelColPct and the data cell below takes 100 -
                // labelColPct, so each row fills the full width; the default of 20 gives 20 and
                // 80.
                Cell headerC = CreateCell(headerP, labelColPct);
                row.Add(headerC);

                // An absent side keeps an empty string, so the selectors are only called on
                // non-null objects.
                string oldData = "", newData = "";

                if (newAndOldData.Item1 != null)
                {
                    newData = selector.Value(newAndOldData.Item1);
                }

                if (newAndOldData.Item2 != null)
                {
                    oldData = selector.Value(newAndOldData.Item2);
                }

                Paragraph dataP;
                // The cell content depends on which sides exist. A deleted object shows its old
                // value with the extra trailing true flag. An added object or an unchanged value
                // shows the value once. A changed value shows the old value with that flag,
                // followed by a run holding a space and the new value, so old "x" and new "y"
                // render as "x" then " y".
                if (newAndOldData.Item1 == null)
                {
                    dataP = OfficeWordAPIUtil.CreateParagraph(oldData, HorizontalAlignmentType.Center, false, false, false, true);
                }
                else if (newAndOldData.Item2 == null)
                {
                    dataP = OfficeWordAPIUtil.CreateParagraph(newData, HorizontalAlignmentType.Center, false, false, false);
                }
                else if (newData == oldData)
                {
                    dataP = OfficeWordAPIUtil.CreateParagraph(newData, HorizontalAlignmentType.Center, false, false, false);
                }
                else
                {
                    dataP = CreateParagraph(oldData, HorizontalAlignmentType.Center, false, false, false, true);
                    Run newDataRun = new Run($" {newData}");
                    dataP.Add(newDataRun);
                }

                Cell dataC = CreateCell(dataP, 100 - labelColPct);
                row.Add(dataC);

                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }

            // Checks run in this order, so Item1 being null wins. When both sides are null the
            // table still gets rows of empty strings and the status reads Deleted.
            string changeReport = "";
            if (newAndOldData.Item1 == null)
            {
                changeReport = IL8NHelper._getstring(category, "S236", "Deleted");
            }
            else if (newAndOldData.Item2 == null)
            {
                changeReport = IL8NHelper._getstring(category, "S235", "Added");
            }
            else if (anyChanged)
            {
                changeReport = IL8NHelper._getstring(category, "S237", "Changed");
            }
            else
            {
                changeReport = IL8NHelper._getstring(category, "S238", "No Change");
            }

            Paragraph status = OfficeWordAPIUtil.CreateParagraph(changeReport, HorizontalAlignmentType.Center, true, true, true);

            // The status paragraph goes into the body before the table, so it appears above it.
            doc.Body.Add(status);

            doc.Body.Add(table);
        }

        /// <summary>
        /// This variant has no early exit, so it always adds the table and a status line, even when
        /// nothing differs. Every label cell is shaded with white text and every value cell is
        /// light-shaded with black text. The widths are firstColPct and 100 - firstColPct.
        /// </summary>
        private void AddShadedVerticalComparisonTable<T>(WordDocument doc, Tuple<T, T> newAndOldData, List<KeyValuePair<string, Func<T, string>>> rowSelectors, int firstColPct)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] colPcts = { firstColPct, 100 - firstColPct };

            // Set once any row differs. The status below still checks for null sides before
            // looking at this flag.
            bool changed = false;
            foreach (KeyValuePair<string, Func<T, string>> selector in rowSelectors)
            {
                Row changeRow = new Row();

                Paragraph header = OfficeWordAPIUtil.CreateParagraph(selector.Key, HorizontalAlignmentType.Center, true);
                Cell headerCell = CreateCell(header, colPcts[0]);
                SetCellTextColor(headerCell, "white");
                SetCellShadeHex(headerCell, "4472C4");

                Paragraph changeP;
                // Here oldData is read from Item1 and data from Item2, as the names stand; the
                // status mapping below uses the same Item1/Item2 meaning as the other builder.
                string oldData = "";
                if (newAndOldData.Item1 != null)
                {
                    oldData = selector.Value(newAndOldData.Item1);
                }

                string data = "";
                if (newAndOldData.Item2 != null)
                {
                    data = selector.Value(newAndOldData.Item2);
                }

                // The comparison uses the raw selector strings, before any placeholder is
                // substituted.
                if (oldData == data)
                {
                    changeP = OfficeWordAPIUtil.CreateParagraph(oldData, HorizontalAlignmentType.Center);
                } 
                else
                {
                    if (string.IsNullOrEmpty(data)) data = IL8NHelper._getstring(category, "S54", "<none>");
                    changeP = OfficeWordAPIUtil.CreateParagraph(data, HorizontalAlignmentType.Center, false, false, false, true);
                    Run newRun = new Run($" {oldData}");
                    changeP.Add(newRun);
                    changed = true;
                }

                Cell changeC = CreateCell(changeP, colPcts[1]);
                SetCellTextColor(changeC, "black");
                SetCellShadeHex(changeC, "D9E2F3");

                changeRow.Add(headerCell);
                changeRow.Add(changeC);

                // Rows go through the coloured left/right column helper rather than the modern row
                // helper, which keeps the shading set above.
                AddColoredRowToMicrosoftCloudLeftRightColTable(table, changeRow);
            }

            string changeReport = "";
            if (newAndOldData.Item1 == null)
            {
                changeReport = IL8NHelper._getstring(category, "S236", "Deleted");
            } 
            else if (newAndOldData.Item2 == null)
            {
                changeReport = IL8NHelper._getstring(category, "S235", "Added");
            } 
            else if (changed)
            {
                changeReport = IL8NHelper._getstring(category, "S237", "Changed");
            } 
            else
            {
                changeReport = IL8NHelper._getstring(category, "S238", "No Change");
            }

            Paragraph status = OfficeWordAPIUtil.CreateParagraph(changeReport, HorizontalAlignmentType.Center, true, true, true);
            
            doc.Body.Add(status);

            doc.Body.Add(table);
        }

        /// <summary>
        /// The earlier settings are null when there is no _awsOld snapshot, which makes the status
        /// read Added.
        /// </summary>
        private void AccountSettingsSection(WordDocument doc)
        {
            AddEmptyPara(doc);

            Tuple<AccountSettings, AccountSettings> accountSettings = new Tuple<AccountSettings, AccountSettings>(_aws.GetAccountSettings(), _awsOld?.GetAccountSettings());

            // The organization selector uses ?. so an account without an organization gives a null
            // string instead of throwing. The trailing 20 is the label column percentage.
            AddShadedVerticalComparisonTable<AccountSettings>(doc, accountSettings, new List<KeyValuePair<string, Func<AccountSettings, string>>>() {
                new KeyValuePair<string, Func<AccountSettings, string>>(IL8NHelper._getstring(category, "S39", "Account ID"), x => x.AccountId),
                new KeyValuePair<string, Func<AccountSettings, string>>(IL8NHelper._getstring(category, "S41", "Organization ID"), x => x.Organization?.OrganizationId)
            }, 20);
        }

        private void ContactInformationSection(WordDocument doc, Tuple<AccountInfo, AccountInfo> contactInfo)
        {
            AddEmptyPara(doc);
            // This uses the shared _contactTableRowSelectors field. Because showTableIfUnchanged
            // stays false, identical contact details collapse to the single No Change note.
            AddVerticalComparisonTable<AccountInfo>(doc, contactInfo, _contactTableRowSelectors, labelColPct:20);
        }

        private void AWSRegionsSection(WordDocument doc)
        {
            // The header widths are percentages and add up to 100.
            KeyValuePair<string, int>[] regionHeadersAndWidths = 
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S51", "Region"), 50),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S52", "Status"), 50)
            };

            Func<EC2Region, string>[] regionRowSelectors =
            {
                x => x.RegionName,
                x => x.Status
            };

            // Regions from the two snapshots are paired by RegionName. A missing _awsOld passes
            // null as the old list.
            AddHorizontalComparisonTables<EC2Region>(doc, regionHeadersAndWidths, regionRowSelectors, _aws.GetRegions(), _awsOld?.GetRegions(), (a, b) => a.RegionName == b.RegionName);
        }

        private void AWSServicesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] serviceHeadersAndWidths =
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S55", "Service"), 40),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S51", "Region"), 60)
            };

            Func<AwsService, BasicColumnEntry>[] serviceRowSelectors =
            {
                x => new BasicColumnEntry(x.ServiceName),
                x => new BasicColumnEntry(x.Region)
            };

            // Comparer<bool> orders false before true, so negating the result puts enabled
            // services first and breaks ties by name. For example, a enabled and b disabled gives
            // +1, negated to -1, so a sorts first. Both lists below are already filtered to
            // enabled services, so in practice the order falls to the name comparison.
            Func<AwsService, AwsService, int> serviceComparator = (a, b) =>
            {
                int enabledCompare = Comparer<bool>.Default.Compare(a.Enabled, b.Enabled);
                if (enabledCompare != 0) return -enabledCompare; // Enabled ones go first
                return Comparer<string>.Default.Compare(a.ServiceName, b.ServiceName);
            };

            var awsServiceNamesDict = AWSReportsUtil.GetAWSServiceNamesDict();

            // Only enabled services are compared, and their names are run through the
            // readable-name dictionary first. The ?. chain on the old side yields null instead of
            // throwing when _awsOld is missing. Services are paired by ServiceName and sorted with
            // the comparator above.
            AddHorizontalComparisonTables<AwsService>(doc, serviceHeadersAndWidths, serviceRowSelectors,
                AWSReportsUtil.ReplaceServiceNamesWithReadableNames(_aws.GetServices("").Where(x => x.Enabled), awsServiceNamesDict).ToList(),
                AWSReportsUtil.ReplaceServiceNamesWithReadableNames(_awsOld?.GetServices("")?.Where(x => x.Enabled), awsServiceNamesDict)?.ToList(),
                (a, b) => a.ServiceName == b.ServiceName, serviceComparator);
        }

        private void IAMUserGroupsSection(WordDocument doc)
        {
            // The five widths add up to 100 (20+15+25+25+15).
            KeyValuePair<string, int>[] groupHeadersAndWidths =
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S57", "Name"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 15),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S59", "Group ID"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S60", "ARN"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S61", "Date Created"), 15),
            };

            Func<IAMGroup, string>[] groupRowSelectors =
            {
                x => x.GroupName,
                x  => x.Path,
                x => x.GroupId,
                x => x.ARN,
                x => x.CreationDate,
            };

            // Groups are paired across snapshots by GroupId, so a renamed group with the same ID
            // shows as changed rather than as removed and added.
            AddHorizontalComparisonTables<IAMGroup>(doc, groupHeadersAndWidths, groupRowSelectors, _aws.GetIAMGroups(""), _awsOld?.GetIAMGroups(""), (a, b) => a.GroupId == b.GroupId);
        }

        private void IAMUsersSection(WordDocument doc)
        {
            // The six widths add up to 100 (20+10+20+20+15+15).
            KeyValuePair<string, int>[] userHeadersAndWidths =
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S62", "Username"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S63", "User ID"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S60", "ARN"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S61", "Date Created"), 15),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S64", "Last Login"), 15),
            };

            // These selectors return BasicColumnEntry instead of strings, which lets a cell carry
            // extra settings. The last-login cell turns the minimum date into a "never" text and
            // is coloured red when IsDateMoreThan30DaysOld returns true for the date.
            Func<IAMUser, BasicColumnEntry>[] userRowSelectors =
            {
                x => new BasicColumnEntry(x.UserName),
                x  => new BasicColumnEntry(x.Path),
                x => new BasicColumnEntry(x.UserID),
                x => new BasicColumnEntry(x.ARN),
                x => new BasicColumnEntry(x.CreationDate),
                x => new BasicColumnEntry(ReplaceDateMinValueWithNever(x.LastLogin), false, IsDateMoreThan30DaysOld(x.LastLogin) ? "red" : "")
            };

            // Users are paired by UserID.
            AddHorizontalComparisonTables<IAMUser>(doc, userHeadersAndWidths, userRowSelectors, _aws.GetIAMUsers(""), _awsOld?.GetIAMUsers(""), (a, b) => a.UserID == b.UserID);
        }

        private void IAMRolesSection(WordDocument doc)
        {
            // The widths add up to 100, and the last column has an empty header.
            KeyValuePair<string, int>[] roleHeadersAndWidths =
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S57", "Name"), 20),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 15),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                new KeyValuePair<string, int>("", 20)
            };

            // Each list feeds one column. The first three columns hold a single selector with a
            // null key. The last two columns stack three labelled values each, and each label is
            // the key paired with its selector.
            List<KeyValuePair<string, Func<IAMRole, string>>>[] roleRowSelectors =
            {
                new List<KeyValuePair<string, Func<IAMRole, string>>>
                {
                    new KeyValuePair<string, Func<IAMRole, string>>(null, r=>r.RoleName),
                },
                new List<KeyValuePair<string, Func<IAMRole, string>>>
                {
                    new KeyValuePair<string, Func<IAMRole, string>>(null, r=>r.Path),
                },
                new List<KeyValuePair<string, Func<IAMRole, string>>>
                {
                    new KeyValuePair<string, Func<IAMRole, string>>(null, r=>r.Description),
                },
                new List<KeyValuePair<string, Func<IAMRole, string>>>
                {
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S160", "Role ID"), r=>r.RoleId),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S60", "ARN"), r=>r.ARN),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S161", "Max Session Duration"), r=>r.GetMaxSessionDurationFormatted())
                },
                new List<KeyValuePair<string, Func<IAMRole, string>>>
                {
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), r=>r.CreateDate),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S162", "Last Used Date"), r=>r.LastUsedDate),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S163", "Last Used Region"), r=>r.LastUsedRegion),
                },
            };

            // Roles are paired by RoleId. The final argument is passed as null.
            AddSummaryComparisonTables<IAMRole>(doc, roleHeadersAndWidths, roleRowSelectors, _aws.GetIAMRoles(""), _awsOld?.GetIAMRoles(""), (a, b) => a.RoleId == b.RoleId, null);
        }
    }
}
