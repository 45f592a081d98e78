/*
 * Builds Word documents from a template held in the application resources, and offers table and
 * placeholder helpers for that work. The public entry points differ only in where output goes: the
 * byte-array overloads write into a MemoryStream, and the file overload writes into a newly
 * created file. All of them end in GenerateAssetDetailDocument, which sets the thread culture,
 * loads the BasicMSA template through MSAByTemplate, and saves it. AddMSAByTemplate works
 * differently: it rewrites placeholder text run by run and appends the template's body to a
 * caller's document instead of returning a new one. Styling values live in static fields that
 * every caller shares.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Test
{
    public class TrainingReport
    {

        /// <summary>
        /// Static fields are shared by every thread and every call, so changing one affects all
        /// later documents.
        /// </summary>
        public static Paragraph checkmarkParagraph, xParagraph;
        /// <summary>
        /// Hex form of _altRowColor: FF, FF and DC are 255, 255 and 220.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "000000";
        public static bool withHyperLinks = true;


        public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };

        public static string _defaultFontName = "Arial";
        public static int tableFontSize = 18;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");

        public static int _spacesBetweenSections = 5;
        /// <summary>
        /// Overwritten by each GenerateAssetDetailDocument call, so it holds whichever style was
        /// passed last.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        public static Bitmap imageSc = Resources.seccenter;
        public static Bitmap imageSv = Resources.wservices2;

        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Same colour as alternateRowColor, held as a System.Drawing.Color rather than a hex
        /// string.
        /// </summary>
        public static Color _altRowColor = Color.FromArgb(255,255,220);

        /// <summary>
        /// Builds the whole document in memory before returning the bytes. If generation fails, the
        /// exception is only printed, so the array can be empty or partial.
        /// </summary>
        public static byte[] GenerateAssetDetailDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, VulnerabilityScan scan, bool isHipaa)
        {
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssetDetailDocument(theme, reportStyle, memoryStream, data, scan, isHipaa);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Same as the overload above with no vulnerability scan; it passes null for the scan.
        /// </summary>
        public static byte[] GenerateAssetDetailDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, bool isHipaa)
        {
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssetDetailDocument(theme, reportStyle, memoryStream, data, null, isHipaa);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. The using block closes the file even when
        /// document generation throws.
        /// </summary>
        public static void GenerateAssetDetailDocumentFile(ReportTheme theme, string fileName, IReportStyle reportStyle, AssessmentData data, VulnerabilityScan vulnData, bool isHipaa)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateAssetDetailDocument(theme, reportStyle, fileStream, data, vulnData, isHipaa);
            }
        }



        /// <summary>
        /// Adds a two-cell row with the label in the first cell and the value in the second. A null
        /// or empty value adds no row at all, so tables built this way have no blank entries.
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, string tag, string val, int[] pctWidth)
        {
            if (string.IsNullOrEmpty(val))
            {
                return;
            }
            Paragraph[] paragraphs = new Independentsoft.Office.Word.Paragraph[2];
            // The label gets true as its first flag and the value gets all flags false, so the two
            // cells are formatted differently.
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(tag, HorizontalAlignmentType.Left, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Left, false, false, false);

            OfficeWordAPIUtil.CreateRow(paragraphs, pctWidth, table, "");
        }


        /// <summary>
        /// Loads the template bytes as a document and calls Replace once for each X-wrapped marker,
        /// swapping in a fixed uppercase text. The document is returned unsaved.
        /// </summary>
        public static WordDocument MSAByTemplate(byte[] docTemplate)
        {

            MemoryStream stream = new MemoryStream(docTemplate);
            WordDocument templateDoc = new WordDocument(stream);

            string mspName = "MSPNAMEREPLACED",
                mspState = "MSPSTATEREPLACED",
                mspAddress = "MSPADDRESSREPLACED",
                customerName = "CUSTOMERNAMEREPLACED",
                customerAddress = "CUSTOMERADDRESSREPLACED",
                ratePerMonth = "RATEPERMONTHREPLACED",
                additionalHourlyRate = "ADDITIONALHOURLYRATEREPLACED",
                hoursPerMonth = "HOURSPERMONTHREPLACED",
                totalProjectCost = "TOTALPROJECTCOSTREPLACED",
                effectiveDate = "EFFECTIVEDATEREPLACED"
                ;


            templateDoc.Replace("XeffectiveDateX", effectiveDate);
            templateDoc.Replace("XmspNameX", mspName);
            templateDoc.Replace("XmspStateX", mspState);
            templateDoc.Replace("XmspAddressX", mspAddress);
            templateDoc.Replace("XcustomerNameX", customerName);
            templateDoc.Replace("XcustomerAddressX", customerAddress);
            templateDoc.Replace("XratePerMonthX", ratePerMonth);
            templateDoc.Replace("XadditionalHourlyRateX", additionalHourlyRate);
            templateDoc.Replace("XhoursPerMonthX", hoursPerMonth);
            templateDoc.Replace("XtotalProjectCostX", totalProjectCost);


            return templateDoc;
        }

        /// <summary>
        /// Unlike MSAByTemplate, this rewrites Text elements directly and then copies the template
        /// body into mainDoc.
        /// </summary>
        public static void AddMSAByTemplate(WordDocument mainDoc, byte[] docTemplate)
        {

            MemoryStream stream = new MemoryStream(docTemplate);
            WordDocument templateDoc = new WordDocument(stream);

            string mspName = "MSPNAMEREPLACED",
                mspState = "MSPSTATEREPLACED",
                mspAddress = "MSPADDRESSREPLACED",
                customerName = "CUSTOMERNAMEREPLACED",
                customerAddress = "CUSTOMERADDRESSREPLACED",
                ratePerMonth = "RATEPERMONTHREPLACED",
                additionalHourlyRate = "ADDITIONALHOURLYRATEREPLACED",
                hoursPerMonth = "HOURSPERMONTHREPLACED",
                totalProjectCost = "TOTALPROJECTCOSTREPLACED",
                effectiveDate = "EFFECTIVEDATEREPLACED"
                ;

            // Each Run found gets the default ASCII font, whether or not it contains a marker.
            foreach (IContentElement element in templateDoc.GetContentElements())
            {
                if (element is Run)
                {
                    Run testRun = (Run)element;
                    testRun.AsciiFont = OfficeWordAPIUtil.DefaultFontName;
 
                    foreach (IContentElement element1 in testRun.GetContentElements())
                    {
                        string str = element1.GetType().ToString();

                        if (element1 is Text)
                        {
                            Text cProp = (Text)element1;

                            // Text elements with a null value are skipped, which keeps the
                            // Contains calls below from throwing.
                            if (cProp.Value == null) continue;

                            // A match replaces the whole Text value, not just the marker. For
                            // example, "Dated XeffectiveDateX." becomes "EFFECTIVEDATEREPLACED",
                            // and the word "Dated" is lost. Only the first matching branch runs,
                            // so a second marker in the same Text is also replaced away. A marker
                            // split across two Text elements is never matched.
                            if (cProp.Value.Contains("XeffectiveDateX"))
                            {
                                cProp.Value = effectiveDate;
                            }
                            else if (cProp.Value.Contains("XmspNameX"))
                            {
                                cProp.Value = mspName;
                            }
                            else if (cProp.Value.Contains("XmspStateX"))
                            {
                                cProp.Value = mspState;
                            }
                            else if (cProp.Value.Contains("XmspAddressX"))
                            {
                                cProp.Value = mspAddress;
                            }
                            else if (cProp.Value.Contains("XcustomerNameX"))
                            {
                                cProp.Value = customerName;
                            }
                            else if (cProp.Value.Contains("XcustomerAddressX"))
                            {
                                cProp.Value = customerAddress;
                            }
                            else if (cProp.Value.Contains("XratePerMonthX"))
                            {
                                cProp.Value = ratePerMonth;
                            }
                            else if (cProp.Value.Contains("XadditionalHourlyRateX"))
                            {
                                cProp.Value = additionalHourlyRate;
                            }
                            else if (cProp.Value.Contains("XhoursPerMonthX"))
                            {
                                cProp.Value = hoursPerMonth;
                            }
                            else if (cProp.Value.Contains("XtotalProjectCostX"))
                            {
                                cProp.Value = totalProjectCost;
                            }

                        }      
                    }

                }
            }

            // Blocks are appended after whatever mainDoc already holds, in template order. Each
            // one is cast to IBlockElement, so a block that is not one throws
            // InvalidCastException.
            foreach (IBlockContent element in templateDoc.Body.Content)
            {
                mainDoc.Body.Content.Add((IBlockElement)element);
            }        
        } 

        /// <summary>
        /// Sets the shared report style, switches the thread culture for formatting, and saves the
        /// template-based document to outStream. The caller owns outStream and must dispose it.
        /// </summary>
        public static void GenerateAssetDetailDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, VulnerabilityScan vulnData, bool isHipaa)
        {

            _reportStyle = reportStyle;
            // handle culture stuff
            System.Globalization.CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            try {

                // A null or empty culture falls back to en-US. An unrecognised culture name throws
                // inside the try and is handled by the catch.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // set up styles
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme);

                WordDocument document = new WordDocument();
                // The empty document created on the line above is replaced here by the template
                // document.
                document = MSAByTemplate(Resources.BasicMSA);
                // Nothing reaches outStream until this save, so a failure in an earlier step
                // leaves the stream untouched.
                document.Save(outStream);
            }
            catch (Exception ex)
            {
                // Every exception is printed and swallowed, so callers get no error signal. This
                // includes a null data argument, which fails on the culture check.
                Console.WriteLine(ex.ToString());
            }

            // reset culture
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }




    }
}
