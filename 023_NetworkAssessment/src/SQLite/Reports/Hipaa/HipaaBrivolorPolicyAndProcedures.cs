/*
 * Builds the HIPAA Policy and Procedures Word report by putting a generated cover section in front
 * of the body of a policy document stored as an embedded resource. GenerateDocument does the work
 * and writes to a caller-supplied stream, while GenerateDocumentBytes wraps it with a
 * MemoryStream. The report style is kept in a static field that each call overwrites. Failures are
 * logged and not rethrown, so a caller can get an incomplete or empty output.
 */
using System;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using NetworkAssessment.Properties;
using System.Globalization;
using NetworkAssessment.Reports.Util;
using System.Linq;
using Independentsoft.Office;

namespace NetworkAssessment.SQLite.Reports.Hipaa
{
    /// <summary>
    /// HIPAA Policy and Procedures document.
    /// </summary>
    public class HipaaBrivolorPolicyAndProcedures
    {
        private static string _category = "HIPAA Policy and Procedures";

        /// <summary>
        /// Shared by every call and replaced at the start of each GenerateDocument run.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Create the report as a byte array.
        /// </summary>
        public static byte[] GenerateDocumentBytes(IReportStyle reportStyle)
        {
            MemoryStream stream = new MemoryStream();

            // GenerateDocument logs any error instead of throwing, so the array returned here may
            // be empty or incomplete.
            GenerateDocument(reportStyle, stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Generate the complete document.
        /// </summary>
        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream)
        {
            CultureInfo prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;

            try
            {
                // The thread culture is forced to en-US while the document is built, then set back
                // to the caller's culture at the end.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                _reportStyle.IsLandscape = false;

                // Increase the header height.
                _reportStyle.HeaderPadding = 80;

                var doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;
                var documentSection = new Section();
                documentSection.PageMargins = margins;

                documentSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = documentSection;

                _reportStyle.SetHeadersAndFooters(doc,
                    IL8NHelper._getstring(_category, "S1", "HIPAA Policy and Procedures"),
                    IL8NHelper._getstring(_category, "S2", "HIPAA ASSESSMENT"));

                _reportStyle.ReportName = new List<string>() {
                    IL8NHelper._getstring(_category, "S3", "HIPAA Assessment"),
                    IL8NHelper._getstring(_category, "S1", "HIPAA Policy and Procedures")
                };
                _reportStyle.AddCoverTable(doc);

                // Page break
                OfficeApiUtil.AddPageBreak(doc);

                // Adding HIPAA Policy and procedures

                byte[] policyBytes = Resources.HIPAA_Policy_and_Procedures_Brivolor;
                MemoryStream policyStream = new MemoryStream(policyBytes);
                WordDocument policy = new WordDocument(policyStream);

                // The template's body refers to styles, numbering and theme by their ids. These
                // definitions therefore replace the target document's wholesale before the
                // template's content is moved in.
                doc.StyleDefinitions = policy.StyleDefinitions;
                doc.Theme = policy.Theme;
                doc.PresentationFormat = policy.PresentationFormat;
                doc.PartTitles = policy.PartTitles;
                doc.NumberingDefinitions = policy.NumberingDefinitions;

                doc.HyperlinkList = policy.HyperlinkList;
                doc.HeadingPairs = policy.HeadingPairs;
                doc.EnableScaling = policy.EnableScaling;

                foreach (IBlockContent element in policy.Body.Content)
                {
                    // Each block is cast to IBlockElement. A block that is not one throws
                    // InvalidCastException, which the catch below logs.
                    doc.Body.Content.Add((IBlockElement)element);
                }

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so execution continues and the culture is
                // still restored below.
                ReportLogger.Log("Error generating document: " + e);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
        }
    }
}
