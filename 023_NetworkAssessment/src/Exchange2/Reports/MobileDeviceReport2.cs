/*
 * Turns ActiveSync device statistics from an Exchange assessment into Word report charts. The two
 * counting methods walk each user's activeSyncDeviceStats entries and tally one field each, model
 * or operating system, into string-to-count dictionaries. The pie-chart method takes those two
 * dictionaries, draws each as a top-five pie and appends it to the document body as a centered
 * image paragraph. The bar-chart helper works apart from them: it takes name/count pairs, shortens
 * their labels and passes them to ExchangeRiskReport2.GetBarChart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.style;
using Independentsoft.Office.Word;
using NetworkAssessment.Exchange2.Data;
using System.Drawing;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Exchange2.Reports
{
    public class MobileDeviceReport2
    {
        /// <summary>
        /// Section key passed to IL8NHelper._getstring to look up the translated chart titles, such
        /// as "S8" with its English fallback.
        /// </summary>
        static string category = "Mobile Device Report";
        public static int id = 1;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static System.Drawing.Font chartFont = new System.Drawing.Font(_defaultFontName, 18); 
        public static System.Drawing.Font chartTitleFont = new System.Drawing.Font(_defaultFontName, 36);

        private static IReportStyle _reportStyle;

        /// <summary>
        /// Tallies the DeviceModel field of each device entry, not DeviceOS. Entries where
        /// GetDictionaryValue yields an empty string, the fallback passed here, are skipped; two
        /// devices reporting "iPhone" produce {"iPhone": 2}.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsCounts(ExchangeAssessment2 data)
        {
            Dictionary<string, int> mobileDeviceModels = new Dictionary<string, int>();
            foreach (ExchangeUser2 user in data.users2)
            {
                foreach (SortedDictionary<string, string> deviceStatItem in user.activeSyncDeviceStats)
                {
                    string deviceModel = ExchangeAssessment2.GetDictionaryValue(deviceStatItem, "DeviceModel", "");
                    if (deviceModel == "")
                    {
                        continue;
                    }
                    if (!mobileDeviceModels.ContainsKey(deviceModel))
                    {
                        mobileDeviceModels.Add(deviceModel, 1);
                    }
                    else
                    {
                        int updateVal = mobileDeviceModels[deviceModel];
                        updateVal++;
                        mobileDeviceModels[deviceModel] = updateVal;
                    }
                }
            }

            return mobileDeviceModels;
        }

        /// <summary>
        /// Same tally over DeviceOS. A value made only of spaces is skipped, but kept values are
        /// stored untrimmed, so "iOS 17" and "iOS 17 " count as separate keys.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsTypeCounts(ExchangeAssessment2 data)
        {
            Dictionary<string, int> mobileDeviceModels = new Dictionary<string, int>();
            foreach (ExchangeUser2 user in data.users2)
            {
                string uid = user.userIndex;
                foreach (SortedDictionary<string, string> deviceStatItem in user.activeSyncDeviceStats)
                {
                    string deviceModel = ExchangeAssessment2.GetDictionaryValue(deviceStatItem, "DeviceOS", "");
                    if (!string.IsNullOrEmpty(deviceModel.Trim()))
                    {
                        if (!mobileDeviceModels.ContainsKey(deviceModel))
                        {
                            mobileDeviceModels.Add(deviceModel, 1);
                        }
                        else
                        {
                            int updateVal = mobileDeviceModels[deviceModel];
                            updateVal++;
                            mobileDeviceModels[deviceModel] = updateVal;
                        }
                    }
                }
            }

            return mobileDeviceModels;
        }

        /// <summary>
        /// One pie of the five most common device models and one of the device operating systems,
        /// each titled inside the chart.
        /// </summary>
        public static void MobileDeviceUsersPieCharts(WordDocument doc, ExchangeAssessment2 data, Dictionary<string, int> osDictionary, Dictionary<string, int> osTypeDictionary)
        {
            // The model chart is added before the OS chart; each bitmap is disposed by its using
            // block as soon as its paragraph has been added.
            using (Bitmap bmp = ChartsAndGraphs.PieChartTopFive(osDictionary, IL8N.IL8NHelper._getstring(category, "S8", "Mobile Device Names"), ""))
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
            using (Bitmap bmp = ChartsAndGraphs.PieChartTopFive(osTypeDictionary, IL8N.IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), ""))
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
        }

        /// <summary>
        /// Bar chart of the pairs, largest at the top, 640 px wide. A leading "N-" or "N - " that
        /// keeps keys unique is dropped from the label unless two labels would then be the same.
        /// </summary>
        public static Image GetBarChartWithRemoveNumberAndDash(List<KeyValuePair<string, int>> items, string title, string subTitle, string xAxis, bool is3D)
        {
            Dictionary<string, int> bars = new Dictionary<string, int>();
            // Sorting by count first decides which pair keeps the short label when two stripped
            // labels collide: the higher count wins it.
            foreach (KeyValuePair<string, int> pair in items.OrderByDescending(p => p.Value))
            {
                // Strips leading digits, a dash and any spaces around it: "12 - Outlook" and
                // "12-Outlook" both become "Outlook"; a key without that prefix is unchanged.
                string label = System.Text.RegularExpressions.Regex.Replace(pair.Key, @"^\d+\s*-\s*", "");
                // If the stripped label is taken, the full key is used instead, so "1-iPhone" (9)
                // gives "iPhone" and a later "2-iPhone" (4) stays "2-iPhone". Writing through the
                // indexer means a repeated key overwrites rather than throws.
                bars[bars.ContainsKey(label) ? pair.Key : label] = pair.Value;
            }
            // Height grows with the bar count: 10 bars ask for 50 + 12 × 10 = 170.
            return ExchangeRiskReport2.GetBarChart(bars, 320, 50 + 12 * bars.Count, title, subTitle, xAxis, is3D);
        }
    }
}
