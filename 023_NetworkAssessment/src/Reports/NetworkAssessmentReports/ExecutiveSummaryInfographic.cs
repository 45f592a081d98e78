/*
 * Builds an executive-summary infographic as a Word document and returns it as bytes.
 * GenerateAssessmentDocumentBytes hands a memory stream to GenerateAssessmentDocument, which
 * switches the thread culture, picks colors for one of two infographic styles and bundles every
 * input into one ExecutiveSummaryData object. ProcessData fills that object with the combined
 * issue list, a peak score per category, an overall score and a data breach liability total.
 * GetIconBlocks and GetSidebarBlock then turn those results into nine colored icon blocks and one
 * sidebar panel, which the renderer lays out and saves to the stream. The original culture is
 * restored on every path, and errors are logged rather than thrown.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.BdrAssessmentReports;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.SQLServerAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.Reports.Util.Infographics.Renderer;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Holds no state between calls; every piece of working data lives in a fresh
    /// ExecutiveSummaryData created per document.
    /// </summary>
    public class ExecutiveSummaryInfographic
    {
        /// <summary>
        /// Every IL8NHelper._getstring call in this class passes this value together with an
        /// S-numbered key and English text.
        /// </summary>
        public const string category = "Executive Summary Infographic";

        /// <summary>
        /// Because GenerateAssessmentDocument logs and swallows exceptions, a failure before the
        /// save returns an empty array instead of throwing. Note that savedServices sits before sa
        /// here but is passed later in the inner call's argument order.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, string[] savedServices, SecurityAssessment sa, OpenVasBuilder openVasBuilder, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, List<WifiScan> wifiScans, ExchangeAssessment2 exchangeData, CloudData cloudData, SqlServer sqlData, List<Survey.Model.Survey> surveys, Survey.Model.Survey exceptionWorksheet, Issue.ReportParameterCollection reportParameterCollection, int infographicStyle)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, data, sa, openVasBuilder, internalScans, wifiScans, exchangeData, cloudData, sqlData, surveys, exceptionWorksheet, outStream, savedServices, reportParameterCollection, infographicStyle);
            // ToArray copies everything written to the stream regardless of its current position,
            // so no rewind is needed after Save.
            var outBytes = outStream.ToArray();

            return outBytes;
        }

        /// <summary>
        /// Everything after the culture switch runs inside try/finally, so the thread never keeps
        /// the report's culture, even when rendering fails.
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment sa, OpenVasBuilder openVasBuilder, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, List<WifiScan> wifiScans, ExchangeAssessment2 exchangeData, CloudData cloudData, SqlServer sqlData, List<Survey.Model.Survey> surveys, Survey.Model.Survey exceptionWorksheet, MemoryStream outStream, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, int infographicStyle)
        {
            // save original culture
            var originalCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                // set culture sent in from list reports
                if (string.IsNullOrEmpty(data.culture)) // default to en-US
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Run this again since we're changing culture
                // This is for FastReports which are singletons, hit w/ multiple threads, and changing Thread.CurrentThread.CurrentCulture
                // re-running SetRunDateAd fixes issues
                reportStyle.SetRunDateAd(data, false);

                // Both the style passed in and the style attached to data are refreshed under the
                // new culture, since either may be used later.
                data.reportStyle.SetRunDateAd(data, false);

                var word = new OfficeWordAPIUtil(theme);

                // Style indices 0 and 1 each override parts of this default; any other value
                // renders with the default unchanged.
                InfographicStyle style = FUDStyleRenderer.GetDefaultStyle("", "");

                // Style 0 replaces the whole palette: black text, two header accents, three
                // background shades, and the title font reused for headers.
                if (infographicStyle == 0)
                {
                    style.TextColor = System.Drawing.Color.Black;
                    style.HeaderTextAccentColor = System.Drawing.Color.White;
                    style.HeaderTextAccentColor2 = System.Drawing.Color.FromArgb(118, 58, 48);
                    style.HeaderFont = style.TitleFont;
                    style.BackgroundColor = System.Drawing.Color.FromArgb(245, 185, 175);
                    style.SecondaryBackgroundColor = System.Drawing.Color.FromArgb(250, 229, 229);
                    style.TertiaryBackgroundColor = System.Drawing.Color.FromArgb(228, 72, 84);
                    // BlockFormatData is replaced with a single entry whose text color is white,
                    // discarding whatever formats the default style held.
                    style.BlockFormatData = new List<InfographicStyle.BlockFormat>() { new InfographicStyle.BlockFormat { ForeColor = System.Drawing.Color.White } };
                }
                else if (infographicStyle == 1)
                {
                    // Style 1 changes fewer properties than style 0: the default text and
                    // background colors stay, and only the header accents, header font, tertiary
                    // background and block text color change.
                    style.HeaderTextAccentColor = System.Drawing.Color.White;
                    style.HeaderTextAccentColor2 = System.Drawing.Color.FromArgb(255, 186, 21);
                    style.HeaderFont = style.TitleFont;
                    style.TertiaryBackgroundColor = System.Drawing.Color.Gray;
                    style.BlockFormatData = new List<InfographicStyle.BlockFormat>() { new InfographicStyle.BlockFormat { ForeColor = System.Drawing.Color.White } };
                }

                // The has-data flags, issue list, scores and liability on this object are still
                // unset here; ProcessData fills them.
                ExecutiveSummaryData esData = new ExecutiveSummaryData
                {
                    ad = data,
                    savedServices = savedServices,
                    sa = sa,
                    openVasBuilder = openVasBuilder,
                    internalScans = internalScans,
                    wifiScans = wifiScans,
                    ed = exchangeData,
                    cloudData = cloudData,
                    sqlData = sqlData,
                    surveys = surveys,
                    exceptionWorksheet = exceptionWorksheet,
                    reportParameterCollection = reportParameterCollection
                };

                // Must run before GetIconBlocks and GetSidebarBlock, because they read
                // IssueScores, the has-data flags, OverallIssueScore and TotalLiability, which
                // only ProcessData sets; with IssueScores still null the icon blocks would throw.
                ProcessData(esData, reportStyle, theme);

                InfographicContent content = new InfographicContent();
                content.HeaderTitle = IL8NHelper._getstring(category, "S1", "Network Excecutive Summary");
                content.MainText.Add(IL8NHelper._getstring(category, "S2", "This report contains a summary of issues detected during your business IT assessment and is based on industry-wide best practices for network health, performance, and security."));


                // Only style 1 shows the summary icon image; every other style gets an empty
                // reference section.
                if (infographicStyle == 1)
                {
                    content.ReferenceSection = new InfographicReferenceSection()
                    {
                        Image = Resources.infographics_executive_summary_icon
                    };
                }
                else
                {
                    content.ReferenceSection = new InfographicReferenceSection()
                    {
                    };
                }


                // The renderer receives the nine icon blocks in GetIconBlocks order, followed by
                // the sidebar as the last block.
                content.Blocks.AddRange(GetIconBlocks(esData));
                content.Blocks.Add(GetSidebarBlock(esData, theme));

                WordDocument wordDocument = new WordDocument();

                
                // The header background choice is fixed here for both styles.
                FUDStyleRenderer.HeaderBackground headerBackground = FUDStyleRenderer.HeaderBackground.MapBlocks;
               
                
                    // The third argument is true only for style 0, so style 1 and any other value
                    // render with it false.
                    wordDocument = new FUDStyleRenderer(false, FUDStyleRenderer.RendererLayout.NineGridPlusTwoSidebar, infographicStyle == 0 ? true : false, 1, headerBackground).Render(content, style, reportStyle);

                
                // Writes into the caller's stream; nothing is written if any earlier step threw.
                wordDocument.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so callers see only a short or empty byte array.
                ReportLogger.Log(e);
            }
            finally
            {
                // restore original culture
                Thread.CurrentThread.CurrentCulture = originalCulture;
            }
        }

        /// <summary>
        /// Works in three stages: collect issues from each data source that is present, derive the
        /// overall and per-category scores, then compute the breach liability from the network
        /// data.
        /// </summary>
        private void ProcessData(ExecutiveSummaryData data, IReportStyle reportStyle, ReportTheme theme)
        {
            // A fresh list per call, so repeated processing of one object does not duplicate
            // issues.
            data.AllIssues = new List<IssueDetail>();

            // Each flag is simply whether its source object was supplied; GetIconBlocks uses these
            // flags to tell gray (no data) from green (no issues).
            data.hasNetworkData = data.ad != null;
            data.hasSecurityData = data.sa != null;
            data.hasExchangeData = data.ed != null;
            data.hasMsCloudData = data.cloudData != null;
            data.HasSQLData = data.sqlData != null;

            // Add all issues by namespace and category.
            if (data.hasNetworkData)
            {
                // The null argument is passed as-is here and in the other issue calls.
                data.AllIssues.AddRange(ConsolidatedUtil.GetNetworkIssueDetails(data.exceptionWorksheet, data.ad, data.surveys, null, reportStyle, data.savedServices, data.reportParameterCollection));
            }
            if (data.hasSecurityData)
            {
                data.AllIssues.AddRange(ConsolidatedUtil.GetSecurityIssueDetails(data.exceptionWorksheet, data.sa, data.reportParameterCollection, data.openVasBuilder, data.internalScans, data.wifiScans, data.surveys, null));
            }
            if (data.hasExchangeData)
            {
                data.AllIssues.AddRange(ConsolidatedUtil.GetExchangeIssueDetails(data.exceptionWorksheet, data.ed, data.surveys, null, data.reportParameterCollection));
            }
            if (data.hasMsCloudData)
            {
                data.AllIssues.AddRange(MicrosoftCloudIssueUtil.GetIssueDetails(data.cloudData, data.surveys, null, data.reportParameterCollection));
            }
            if (data.HasSQLData)
            {
                data.AllIssues.AddRange(SqlServerHealthReport2.GetIssueDetails(data.sqlData, data.reportParameterCollection, reportStyle));
            }
            // BDR issues come from the same network assessment data, so they share its flag; the
            // order of additions does not affect the results because scores are summed or
            // maximized.
            if (data.hasNetworkData)
            {
                data.AllIssues.AddRange(BdrNeedsAnalysisReport2.GetIssueDetails(data.ad, data.surveys, false, data.reportParameterCollection));
            }

            // Get all issue category sets as Dictionary<string, HasSet<string>>.
            var categories = GetIssueCategories();

            // Sum full scores into OverallIssueScore.
            data.IssueScores = new Dictionary<string, int>();

            // Seeding every category with 0 guarantees that GetIconBlocks' dictionary lookups
            // never miss, and a category with no issues reads 0.
            foreach (string bucket in categories.Keys)
            {
                data.IssueScores[bucket] = 0;
            }

            foreach (var issue in data.AllIssues)
            {
                // If we have a mitigation excuse, skip that issue
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    continue;
                }

                // Added before the category lookup, so issues whose code belongs to no category
                // still raise the overall score.
                data.OverallIssueScore += issue.Score;
                // FirstOrDefault on a dictionary yields a default pair with a null Key when no set
                // contains the code. If a code appeared in two sets, the first one enumerated
                // would win.
                var bucket = categories.Where(entry => (entry.Value.Contains(issue.IssueCodeId))).FirstOrDefault().Key;

                if (string.IsNullOrEmpty(bucket))
                {
                    continue;
                }

                // A category keeps the highest single issue score, not a sum. Example: Passwords
                // issues scored 40 and 75 give IssueScores["Passwords"] = 75, while
                // OverallIssueScore grows by 115.
                if (issue.Score > data.IssueScores[bucket])
                {
                    data.IssueScores[bucket] = issue.Score;
                }
            }

            // Get business critical data liability (POTENTIAL DATA BREACH LIABILITY)
            Dictionary<int, List<string>> computerIps = DataBreachLiabilityUtil.GetComputerIps(data.ad);
            // Maps machine name to computer id; the keys drive the per-computer liability loop
            // below.
            SortedDictionary<string, int> sortedComputers = data.ad.GetSortedComputersDataBreach(true);
            int totalData = 0;
            decimal totalLiability = 0;

            // Check if we will throw an OutOfMemoryException (since there could be too many dataPIIEntries)
            bool tooMuch = false;
            long piiFilesCnt = 0;
            long cardpanCnt = 0;

            piiFilesCnt = data.ad.GetPiiFilesCount();
            cardpanCnt = data.ad.GetCardPanFilesEntriesCount();

            // Example: 1,500,000 PII files plus 600,000 card PAN entries gives 2,100,000, which
            // exceeds the 2,000,000 limit and takes the single aggregate call instead of
            // per-computer enumeration.
            long potentialMemoryUsage = piiFilesCnt + cardpanCnt;

            if (potentialMemoryUsage > 2000000L)
            {
                tooMuch = true;
            }

            if (tooMuch)
            {
                // One aggregate call replaces loading each computer's sensitive file lists.
                data.TotalLiability = DataBreachLiabilityUtil.GetPotentialLiabilityTotalMonetaryValue(data.ad, theme);
            }
            else
            {
                // Generate data for businesscritical worksheet
                foreach (KeyValuePair<string, int> keyKvpValue in sortedComputers)
                {
                    string machineName = keyKvpValue.Key;
                    int computerId = keyKvpValue.Value;

                    // find all businesscritical data
                    SortedDictionary<string, SortedDictionary<string, List<string>>> sensitiveFilesWithTypes = data.ad.GetSensitiveDataForComputerId(computerId);
                    int totalCount = 0;

                    // totalCount starts at 0 for each computer and is increased through the ref
                    // parameter.
                    DataBreachLiabilityReportExcel.AddValuesToSensitiveDataCount(sensitiveFilesWithTypes, ref totalCount);

                    totalData += totalCount;

                    // Liability is computed per computer from that computer's count and then
                    // summed, rather than computed once from the combined count.
                    decimal liability = DataBreachLiabilityUtil.ComputeLiability(totalCount, theme);

                    totalLiability += liability;
                }

                // Only assigned after the loop, so TotalLiability stays 0 when there are no
                // computers.
                data.TotalLiability = totalLiability;
            }
        }

        /// <summary>
        /// Builds a new dictionary on each call, with nine categories whose keys must match the
        /// strings GetIconBlocks looks up. Codes use the "Type.Name" form and are matched exactly
        /// and case-sensitively against IssueCodeId. Network also holds the BDR backup issues,
        /// while Hardware holds only aged hardware.
        /// </summary>
        public Dictionary<string, HashSet<string>> GetIssueCategories()
        {
            var categories = new Dictionary<string, HashSet<string>>()
            {
                {
                    "Hardware", 
                    new HashSet<string>() {
                        "BdrIssueType.AgedHardware"
                    }
                },
                {
                    "Network",
                    new HashSet<string>() {
                        "NetworkIssueType.DHCPErrors",
                        "NetworkIssueType.InsecureListeningPorts",
                        "NetworkIssueType.TooFewDC",
                        "NetworkIssueType.OfflineDC",
                        "NetworkIssueType.TooManyDomainAdmins",
                        "NetworkIssueType.TooFewOU",
                        "NetworkIssueType.NotPopulatedOU",
                        "NetworkIssueType.UserNotLoggedIn30Days",
                        "BdrIssueType.CriticalServersNotBackedUp",
                        "BdrIssueType.CriticalWorkstationsNotBackedUp",
                        "BdrIssueType.InsufficientUploadSpeed",
                        "BdrIssueType.NoBackup",
                        "BdrIssueType.ExchangeNotBackedUp",
                        "BdrIssueType.ExchangeNotBackedUp30Days",
                        "BdrIssueType.RecentBackupFailures",
                        "BdrIssueType.SqlServerNotBackedUp",
                        "BdrIssueType.SqlServerNotBackedUp30Days"
                    }
                },
                {
                    "MS Exchange",
                    new HashSet<string>() {
                        "ExchangeIssueType.EmptyDistributionLists",
                        "ExchangeIssueType.MailboxNoQuota",
                        "ExchangeIssueType.MailboxQuota90",
                        "ExchangeIssueType.MailboxQuota75",
                        "ExchangeIssueType.MailboxQuota50",
                        "ExchangeIssueType.MailboxDisabled"
                    }
                },
                {
                    "MS Cloud",
                    GetMSCloudIssueCategoriesHashSetOfIssueCodeIds()
                },
                {
                    "MS Teams",
                    GetMSTeamsIssueCategoriesHashSetOfIssueCodeIds()
                },
                {
                    "Passwords",
                    new HashSet<string>() {
                        "NetworkIssueType.MBSAPwdPotentialRisk",
                        "NetworkIssueType.MBSAPwdSevereRisk",
                        "NetworkIssueType.PasswordExpiration",
                        "SecurityIssueType.InconsistentPasswordPolicy",
                        "SecurityIssueType.CompromisedPasswords",
                        "SecurityIssueType.PasswordAge",
                        "SecurityIssueType.PasswordComplexityNotEnabled",
                        "SecurityIssueType.PasswordHistoryNotEnforced",
                        "SecurityIssueType.PasswordHistorySixPasswords",
                        "SecurityIssueType.PasswordLength"
                    }
                },
                {
                    "Software",
                    new HashSet<string>() {
                        "NetworkIssueType.AntiVirusNotUpToDate",
                        "NetworkIssueType.AntiSpywareNotUpToDate",
                        "NetworkIssueType.UnsupportedOffice",
                        "NetworkIssueType.UnsupportedOs"
                    }
                },
                {
                    "SQL",
                    new HashSet<string>() {
                        "SQLIssueType.BackupCompression",
                        "SQLIssueType.CLR",
                        "SQLIssueType.LightweightPooling",
                        "SQLIssueType.PriorityBoost",
                        "SQLIssueType.AdHocWorkloads",
                        "SQLIssueType.AutoShrink",
                        "SQLIssueType.AutoClose",
                        "SQLIssueType.DataAndLogFilePlacement",
                        "SQLIssueType.FilePlacementOnOSDrive",
                        "SQLIssueType.TempDbPlacement",
                        "SQLIssueType.AvailableDiskSpace",
                        "SQLIssueType.AvailableDiskSpaceTrend",
                        "SQLIssueType.IOStalls",
                        "SQLIssueType.SignalWaits",
                        "SQLIssueType.AverageCurrentTasks",
                        "SQLIssueType.PhysicalMemoryAvailable",
                        "SQLIssueType.SQLServerAgentRunning",
                        "SQLIssueType.FailedJobs"
                    }
                },
                {
                    "Security",
                    new HashSet<string>()
                    {
                        "SecurityIssueType.LeakedProtocols",
                        "SecurityIssueType.UnrestrictedSystemControlPorts",
                        "NetworkIssueType.AntiVirusNotInstalled",
                        "NetworkIssueType.AntiVirusNotEnabled",
                        "NetworkIssueType.AntiSpywareNotInstalled",
                        "NetworkIssueType.AntiSpywareNotEnabled",
                        "NetworkIssueType.FewSecurityPatches",
                        "NetworkIssueType.LotsSecurityPatches"
                    }
                }
            };

            return categories;
        }

        /// <summary>
        /// Generates the cloud set from the enum, so new MicrosoftCloudIssueType members join MS
        /// Cloud automatically. The not-found member and the five Teams codes are skipped, which
        /// keeps the MS Cloud and MS Teams sets disjoint and gives every cloud code at most one
        /// bucket.
        /// </summary>
        public HashSet<string> GetMSCloudIssueCategoriesHashSetOfIssueCodeIds()
        {
            var cloudAndTeamsIssues = GetMSTeamsIssueCategoriesHashSetOfIssueCodeIds();

            var allCloudIssues = new HashSet<string>();

            foreach (Issue.MicrosoftCloudIssueType issue in Enum.GetValues(typeof(Issue.MicrosoftCloudIssueType)))
            {
                var issueName = Enum.GetName(typeof(Issue.MicrosoftCloudIssueType), issue);

                // A name comparison, so renaming this enum member would let it slip into the
                // category.
                if (issueName.Equals("MicrosoftCloudIssueTypeNotFound")) continue;

                var issueCodeId = "MicrosoftCloudIssueType." + issueName;

                if (cloudAndTeamsIssues.Contains(issueCodeId)) continue;

                allCloudIssues.Add("MicrosoftCloudIssueType." + issueName);
            }

            return allCloudIssues;
        }

        /// <summary>
        /// A fixed set of five, rebuilt on each call. The entries mix naming styles, yet each must
        /// equal "MicrosoftCloudIssueType." plus the exact enum name to be excluded from MS Cloud
        /// and matched in ProcessData.
        /// </summary>
        public HashSet<string> GetMSTeamsIssueCategoriesHashSetOfIssueCodeIds()
        {
            var teamsIssues = new HashSet<string>() {
                "MicrosoftCloudIssueType.meeting_restrictanonymousjoin_v1",
                "MicrosoftCloudIssueType.meeting_anonymousstartmeeting_v1",
                "MicrosoftCloudIssueType.TeamsGuestAllowedToCreateRemoveChannels",
                "MicrosoftCloudIssueType.meeting_pstnusersbypasslobby_v1",
                "MicrosoftCloudIssueType.meeting_autoadmitusers_v1"
            };
            return teamsIssues;
        }

        /// <summary>
        /// PickCategoryColor reads these colors by index, so their order is part of the contract.
        /// </summary>
        private Color[] GetCategoryPalette()
        {
            return new Color[]
            {
                System.Drawing.Color.Gray, // No Data
                System.Drawing.Color.FromArgb(111, 229, 35), // Risk Score 0 (Green)
                System.Drawing.Color.FromArgb(33, 127, 114), // Risk Score 1-50 (Blue)
                System.Drawing.Color.FromArgb(249, 111, 43), // Risk Score 51-70 (Orange)
                System.Drawing.Color.FromArgb(242, 15, 37) // Risk Score 71 - (Red)
            };
        }

        /// <summary>
        /// hasData matters only when the score is 0, so a nonzero score gets a risk color even when
        /// the flag is false. Examples: 0 with data gives index 1, 50 gives 2, 51 gives 3, 71 gives
        /// 4; negative scores also land on index 2.
        /// </summary>
        private Color PickCategoryColor(Color[] palette, int riskScore, bool hasData)
        {
            if (riskScore == 0 && !hasData)
            {
                return palette[0];
            }
            else if (riskScore == 0)
            {
                return palette[1];
            }
            else if (riskScore <= 50)
            {
                return palette[2];
            }
            else if (riskScore <= 70)
            {
                return palette[3];
            }

            return palette[4];
        }

        /// <summary>
        /// Creates nine blocks in a fixed order, all sharing one legend image and legend index 0.
        /// Network, Hardware and Software depend on network data; Security and Passwords on network
        /// or security data; MS Cloud and MS Teams both on cloud data. Each key must exist in
        /// IssueScores, which ProcessData guarantees by seeding every category.
        /// </summary>
        private List<ColorKeyedIconBlock> GetIconBlocks(ExecutiveSummaryData data)
        {
            List<ColorKeyedIconBlock> blocks = new List<ColorKeyedIconBlock>();

            Image LegendImage = Resources.es_infographic_legend;
            int LegendIndex = 0;
            Color[] CategoryPalette = GetCategoryPalette();

            // Add Network block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S3", "Network"), Resources.ES_Network_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["Network"], data.hasNetworkData), LegendImage, LegendIndex));

            // Add Hardware block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S4", "Hardware"), Resources.ES_Hardware_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["Hardware"], data.hasNetworkData), LegendImage, LegendIndex));

            // Add Software block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S5", "Software"), Resources.ES_Software_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["Software"], data.hasNetworkData), LegendImage, LegendIndex));

            // Add Security block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S6", "Security"), Resources.ES_Security_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["Security"], (data.hasNetworkData || data.hasSecurityData)), LegendImage, LegendIndex));
            
            // Add Passwords block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S7", "Passwords"), Resources.ES_Password_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["Passwords"], (data.hasNetworkData || data.hasSecurityData)), LegendImage, LegendIndex));

            // Add SQL block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S8", "SQL"), Resources.ES_SQL_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["SQL"], data.HasSQLData), LegendImage, LegendIndex));

            // Add MS Cloud block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S9", "MS Cloud"), Resources.ES_MSCloud_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["MS Cloud"], data.hasMsCloudData), LegendImage, LegendIndex));

            // Add MS Teams block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S10", "MS Teams"), Resources.ES_MSTeams_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["MS Teams"], data.hasMsCloudData), LegendImage, LegendIndex));

            // Add MS Exchange block
            blocks.Add(new ColorKeyedIconBlock(IL8NHelper._getstring(category, "S11", "MS Exchange"), Resources.ES_MSExchange_Icon, PickCategoryColor(CategoryPalette, data.IssueScores["MS Exchange"], data.hasExchangeData), LegendImage, LegendIndex));

            return blocks;
        }

        private DynamicTextImageBlock GetSidebarBlock(ExecutiveSummaryData data, ReportTheme theme)
        {
            // Load base image for sidebar block.
            Bitmap SidebarImage = Resources.infographics_executive_summary_panel;

            // Calculate the overall flag
            Bitmap OverallFlagImage = data.OverallIssueScore > 0 ? Resources.infographics_flag_red : Resources.infographics_flag_green;

            // Add the overall flag at top of the image
            InfographicUtil.OverlayCompositeImage(SidebarImage, OverallFlagImage, 97, 732, 1.0f, 1.0f, 1.0f);

            // Create dynamic block with source image.
            int widthPixels = 135;
            // Keeps the panel's aspect ratio at a width of 135. Example: a 1000×4000 panel gives
            // 4000 × 0.135 = 540. The float casts keep the ratio from truncating to 0.
            int heightPixels = (int)(SidebarImage.Height * ((float)widthPixels / (float)SidebarImage.Width));

            DynamicTextImageBlock block = new DynamicTextImageBlock(SidebarImage, widthPixels, heightPixels, true, false);

            // RowHeights has six entries and ColumnWidths five. The second index passed to AddText
            // reaches 5, so it addresses rows: headings go in rows 1 and 4, and values in rows 2
            // and 5.
            int[] ColumnWidths = { 500, 225, 1540, 225, 500 };
            int[] RowHeights = { 1066, 750, 380, 1910, 750, 380 };

            block.DefineTable(ColumnWidths, RowHeights);

            // “POTENTIAL DATA BREACH LIABILITY
            block.AddText(IL8NHelper._getstring(category, "S12", "POTENTIAL DATA BREACH LIABILITY"), "Calibri", 26, System.Drawing.Color.White, 1, 1, true, false, false, 3, 1);

            // Adjust font size based on length
            int fontPixels = 30;
            if (data.TotalLiability >= 1000000000)
            {
                fontPixels = 26;
            }

            if (data.TotalLiability >= 10000000000)
            {
                fontPixels = 24;
            }

            if (data.TotalLiability >= 100000000000)
            {
                fontPixels = 22;
            }

            if (data.TotalLiability >= 1000000000000)
            {
                fontPixels = 20;
            }

            // N0 inserts group separators from the current culture, which is still the report
            // culture set in GenerateAssessmentDocument, while the currency symbol comes from the
            // theme. Zero shows green and any positive amount red.
            block.AddText(String.Format("{0}{1:N0}", theme.CurrencySymbol, data.TotalLiability), "Calibri", fontPixels, data.TotalLiability > 0 ? System.Drawing.Color.Red : System.Drawing.Color.Green, 2, 2, false, false, false, 1, 1);

            // “OVERALL FULL ISSUE SCORE
            block.AddText(IL8NHelper._getstring(category, "S13", "OVERALL FULL ISSUE SCORE"), "Calibri", 26, System.Drawing.Color.White, 1, 4, true, false, false, 3, 1);

            // The score is shown in red when above 0, matching the flag chosen at the top of the
            // panel.
            block.AddText(data.OverallIssueScore.ToString(), "Calibri", 30, data.OverallIssueScore > 0 ? System.Drawing.Color.Red : System.Drawing.Color.Green, 2, 5, false, false, false, 1, 1);

            return block;
        }

        /// <summary>
        /// Shared state passed between ProcessData and the block builders; one instance is created
        /// per document.
        /// </summary>
        private class ExecutiveSummaryData
        {
            // bools
            public bool hasNetworkData;
            public bool hasExchangeData;
            public bool hasSecurityData;
            public bool hasMsCloudData;
            public bool HasSQLData;

            // params
            public AssessmentData ad;
            public string[] savedServices;
            public SecurityAssessment sa;
            public OpenVasBuilder openVasBuilder;
            public List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans;
            public List<WifiScan> wifiScans;
            public ExchangeAssessment2 ed;
            public CloudData cloudData;
            public SqlServer sqlData;
            /// <summary>
            /// The object initializer in GenerateAssessmentDocument overwrites this empty list with
            /// the caller's value, which may be null.
            /// </summary>
            public List<Survey.Model.Survey> surveys = new List<Survey.Model.Survey>();
            public Survey.Model.Survey exceptionWorksheet;
            public Issue.ReportParameterCollection reportParameterCollection;

            // Data
            public List<IssueDetail> AllIssues;
            /// <summary>
            /// Starts at the int default of 0 and is only added to, never reset, so it is correct
            /// only for a freshly created instance.
            /// </summary>
            public int OverallIssueScore;
            /// <summary>
            /// Maps each category name from GetIssueCategories to the highest unmitigated score
            /// among its issues.
            /// </summary>
            public Dictionary<string, int> IssueScores;
            public decimal TotalLiability;
        }
    }
}
