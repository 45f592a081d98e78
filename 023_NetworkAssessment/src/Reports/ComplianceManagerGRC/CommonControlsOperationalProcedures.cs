/*
 * Builds a portrait Word document with one chapter per common control, listing the requirements
 * that control satisfies, its description, guidance and procedures, and returns the saved document
 * as bytes. Both entry points deserialize standards and controls in different ways and pass them
 * to GenerateDocument. That method lays out the cover page, orders the controls, writes a linked
 * table of contents, then calls AddControl for each control. Each table of contents entry links to
 * a bookmark named "Control" plus the control's Id, which AddControl places under the matching
 * heading. The requirement table's bullets are produced by AddBulletPointToCell.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Ionic.Zip;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Drawing;
using Newtonsoft.Json.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.style;
using Newtonsoft.Json;
using System.Diagnostics.Eventing.Reader;
using System.Security;
using Ionic.BZip2;
using System.ServiceModel.Configuration;
using System.Web;
using NetworkAssessment.Reports.ComplianceManagerGRC;
using System.Security.Policy;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class CommonControlsOperationalProcedures
    {
        public const string category = "CommonControls";
        /// <summary>
        /// Set on every GenerateDocument call, so it holds the style of the most recent call.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// serializedStandards are the active standards, which fill the Requirements column.
        /// allStandards supplies the Other Requirements column. activeProceduresIds is not read in
        /// this method.
        /// </summary>
        public static byte[] Generate(JArray serializedStandards, JArray serializedControls, JArray allStandards,
            Dictionary<string, long[]> activeProceduresIds, IReportStyle reportStyle, ReportTheme theme)
        {
            var stream = new MemoryStream();
            List<Standard> standards = serializedStandards.ToObject<List<Standard>>();
            List<Control> controls = serializedControls.ToObject<List<Control>>();
            List<Standard> standardsAll = allStandards.ToObject<List<Standard>>();
            GenerateDocument(standards, controls, standardsAll, stream, reportStyle, theme);

            byte[] serializedSOA = new byte[0];
            // If GenerateDocument failed before Save, the stream is still empty and a zero-length
            // array is returned.
            serializedSOA = stream.ToArray();
            return serializedSOA;
        }
        
        public byte[] GenerateDocumentBytes(string selectedStandards, string selectedControls,IReportStyle reportStyle, ReportTheme theme)
        {
            var stream = new MemoryStream();
            List<Standard> standards = CMGRCUtil.DeserializeStandards(selectedStandards);
            List<Control> controls = CMGRCUtil.DeserializeSelectedControls(selectedControls);
            // Both lists come from selectedStandards, so in AddControl every standard is treated
            // as active. The Other Requirements column therefore always shows N/A for documents
            // built here.
            List<Standard> standardsAll = CMGRCUtil.DeserializeStandards(selectedStandards);
            GenerateDocument(standards, controls, standardsAll, stream, reportStyle, theme);

            byte[] serializedSOA = new byte[0];
            serializedSOA = stream.ToArray();
            return serializedSOA;
        }

        /// <summary>
        /// Exceptions raised while building or saving are logged and swallowed. The caller then
        /// receives a stream that may be empty, and no error is rethrown.
        /// </summary>
        public static void GenerateDocument(List<Standard> standards, List<Control> controls, List<Standard> standardsAll, MemoryStream outStream, IReportStyle reportStyle,
            ReportTheme theme)
        {
            // The current culture is captured so it can be put back after the try/catch. The
            // restore also runs after a logged exception, because the catch does not rethrow.
            var oldCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Forcing portrait keeps the page size set below consistent with the orientation the
            // style reports.
            _reportStyle.IsLandscape = false;
            OfficeWordAPIUtil officeWordApiUtil = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
            var document = new WordDocument();
            PageMargins pageMargins = OfficeWordAPIUtil.Margins;
            Section section = new Section();
            section.PageMargins = pageMargins;
            section.PageSize = _reportStyle.GetPortraitPageSize();
            document.Body.Section = section;
            document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
            // The list styles are created before any control is added, because AddListParagraph
            // and the bulleted requirement cells depend on document numbering.
            OfficeWordAPIUtil.CreateListStyle(document);


            try
            {
                var reportTitle = IL8NHelper._getstring(category, "S1", "Operational Procedures");
                
                _reportStyle.HeaderPadding = 80;
                
                var Arial16Gray199 = reportTitle;
                string reportCategory = IL8NHelper._getstring(category, "S2", "COMMON CONTROLS");
                _reportStyle.SetHeadersAndFootersReportModernization(document, Arial16Gray199, reportCategory,
                    reportStyle, theme);
                _reportStyle.ReportName = new List<string>
                {
                    IL8NHelper._getstring(category, "S3", "Common Controls"),
                    reportTitle
                };
                _reportStyle.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document);
                
                // Ordering happens before the table of contents is built, so the table of contents
                // and the chapters follow the same sequence.
                controls = CMGRCUtil.OrderControls(controls);            

                TableOfContent(document, controls);
                foreach (var control in controls)
                {
                    AddControl(document, control, standards, standardsAll);
                }
                document.Save(outStream);
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex);
            }
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Numbering starts at 1 and rises by one per control. The modern layout receives the
        /// number as an int, while the classic layout prefixes the entry text with "1 - ", "2 - "
        /// and so on.
        /// </summary>
        private static void TableOfContent(WordDocument doc, List<Control> controls)
        {
            int i = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            foreach (Control control in controls)
            {
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    // The bookmark name must match the one AddControl writes, otherwise the entry
                    // links nowhere.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Control" + control.Id.ToString(),
                        control.ControlId + " - " + control.ShortDesc.LocalizedText["en-US"], i, doc);
                    i++;
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Control" + control.Id.ToString(),
                        control.ControlId + " - " + control.ShortDesc.LocalizedText["en-US"],
                        (i).ToString() + " - ", doc);
                    i++;
                }
            }
        }

        /// <summary>
        /// Each control starts on a new page, with a heading, a bookmark and a two-column bordered
        /// table. The table is followed by Description, Guidance, Procedure, Responsibilities and
        /// Sanctions/Compliance sections.
        /// </summary>
        private static void AddControl(WordDocument doc, Control control, List<Standard> activeStandards,
            List<Standard> allStandards)
        {
            OfficeWordAPIUtil.AddPageBreakNew(doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, control.ControlId + " - " + control.ShortDesc.LocalizedText["en-US"], "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Control" + control.Id.ToString(), doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //Add 2 column table for requirements
            var reqIdsActive = activeStandards.Select(x => x.Id).ToList();
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            Row row = new Row();
            Cell leftCell = new Cell();
            Cell rightCell = new Cell();
            leftCell.VerticalAlignment = VerticalAlignmentType.Center;
            rightCell.VerticalAlignment = VerticalAlignmentType.Center;
            leftCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Requirements"), 
                HorizontalAlignmentType.Left, true, false, false));
            bool reqFound = false;
            // For each active standard, the control's requirements are kept when their Id appears
            // in that standard's requirement list, ordered, and joined with commas. For example,
            // matches with RequirementIds A.1 and A.2 in a standard shown as S become the bullet
            // "S: A.1, A.2". A standard with no match adds no bullet.
            foreach (var s in activeStandards)
            {
                var reqIds = s.Requirements.Select(x => x.Id).ToList();
                var items = control.Requirements.Where(x => reqIds.Contains(x.Id)).ToList();
                StringBuilder sb = new StringBuilder();
                foreach (var cri in CMGRCUtil.OrderRequirements(items))
                {
                    if (sb.Length > 0) {
                        sb.Append(", " + cri.RequirementId);
                    } else {
                        sb.Append(cri.RequirementId);
                    }
                }
                var text = s.IfStandardNameEqualsVariantGetStandardNameElseGetStandardNameHyphenVariant() + ": " + sb.ToString();
                if (sb.Length > 0){
                    AddBulletPointToCell(leftCell, text);
                    reqFound = true;
                }
            }
            // N/A appears only when no active standard produced a bullet.
            if (!reqFound) leftCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "N/A"), HorizontalAlignmentType.Left));
            leftCell.Add(new Paragraph()); //Add a trailing empty paragraph for the formatting

            
            rightCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Other Requirements"), 
                HorizontalAlignmentType.Left, true, false, false));
            reqIdsActive = activeStandards.Select(x => x.Id).ToList();
            reqFound = false;
            // Does the same as the left column but skips standards whose Id is in the active list,
            // so a standard never appears in both columns.
            foreach (var s in allStandards)
            {
                if (!reqIdsActive.Contains(s.Id))
                {
                    var reqIds = s.Requirements.Select(x => x.Id).ToList();
                    var items = control.Requirements.Where(x => reqIds.Contains(x.Id)).ToList();
                    StringBuilder sb = new StringBuilder();
                    foreach (var cri in CMGRCUtil.OrderRequirements(items))
                    {
                        if (sb.Length > 0) {
                            sb.Append(", " + cri.RequirementId);
                        } else {
                            sb.Append(cri.RequirementId);
                        }
                    }
                    var text = s.IfStandardNameEqualsVariantGetStandardNameElseGetStandardNameHyphenVariant() + ": " + sb.ToString();
                    if (sb.Length > 0){
                        AddBulletPointToCell(rightCell, text);
                        reqFound = true;
                    }
                }
            }
            if (!reqFound) rightCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "N/A"), 
                HorizontalAlignmentType.Left));
            rightCell.Add(new Paragraph()); //Add a trailing empty paragraph for the formatting

            Independentsoft.Office.Word.Color tableBordersColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
            // All four sides of both cells get a single black border.
            leftCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
            leftCell.TopBorder.Color = tableBordersColor;
            leftCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
            leftCell.LeftBorder.Color = tableBordersColor;
            leftCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            leftCell.BottomBorder.Color = tableBordersColor;
            leftCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
            leftCell.RightBorder.Color = tableBordersColor;
            rightCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
            rightCell.TopBorder.Color = tableBordersColor;
            rightCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
            rightCell.LeftBorder.Color = tableBordersColor;
            rightCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            rightCell.BottomBorder.Color = tableBordersColor;
            rightCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
            rightCell.RightBorder.Color = tableBordersColor;

            leftCell.VerticalAlignment = VerticalAlignmentType.Center;
            rightCell.VerticalAlignment = VerticalAlignmentType.Center;

            row.Add(leftCell);
            row.Add(rightCell);

            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "Description"), 
                HorizontalAlignmentType.Left, true);
            // The text split here comes from LongDesc, although the variable is named shortDesc.
            // TrimEnd drops trailing blank lines, and the split handles both "\n" and "\r\n" line
            // endings. An empty text still yields one empty paragraph, because this section has no
            // placeholder.
            string shortDesc = control.LongDesc.LocalizedText["en-US"];
            string[] shortDescLines = shortDesc.TrimEnd().Split(new[] { "\n", "\r\n" },
                StringSplitOptions.None);
            foreach (var line in shortDescLines)
            {
                // Tabs are turned into single spaces before each line becomes its own paragraph.
                OfficeWordAPIUtil.AddParagraph(doc, line.Replace("\t", " "), HorizontalAlignmentType.Left);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Guidance"), 
                HorizontalAlignmentType.Left, true);
            string longDesc = control.Guidance.LocalizedText["en-US"];
            string[] longDescLines = longDesc.TrimEnd().Split(new[] { "\n", "\r\n" },
                StringSplitOptions.None);
            // Empty or whitespace-only guidance trims to "", and splitting "" gives exactly one
            // empty element. That is the case detected here, which shows the placeholder instead
            // of a blank line.
            if (longDescLines.Length == 1 && string.IsNullOrEmpty(longDescLines[0])){
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "[There is currently no guidance for this control.]"), HorizontalAlignmentType.Left);
            } else {
                foreach (var line in longDescLines)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, line.Replace("\t", " "), HorizontalAlignmentType.Left);
                }
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "Procedure"), 
                HorizontalAlignmentType.Left, true);
            // Each procedure becomes a level-0 list item. A control with no procedures gets a
            // generic procedure sentence instead.
            if (control.Procedures.Any())
            {
                foreach (var item in control.Procedures)
                {
                    OfficeWordAPIUtil.AddListParagraph(doc, item.LocalizedText["en-US"], 0);
                }
            } else {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "Establish, execute, and monitor the operating practices specified in the guidance to implement the described operating control."), 
                HorizontalAlignmentType.Left);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            
            // The Responsibilities and Sanctions/Compliance texts are fixed localized strings and
            // are the same for every control.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "Responsibilities"), 
                HorizontalAlignmentType.Left, true);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "The Security Officer is responsible for ensuring the implementation of this policy."), 
                HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "Sanctions/Compliance"), 
                HorizontalAlignmentType.Left, true);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "Failure to comply with this or any other security policy will result in disciplinary actions as per the Sanction Policy. Legal actions also may be taken for violations of applicable regulations and laws."), 
                HorizontalAlignmentType.Left);
        }

        /// <summary>
        /// Points the paragraph at numbering definition 1, level 0, of the document's numbering, so
        /// the text appears as a bullet inside the table cell. Spacing after is set to 0 so
        /// consecutive bullets stay tight.
        /// </summary>
        private static void AddBulletPointToCell(Independentsoft.Office.Word.Tables.Cell c, string text){
            NumberingReference numNormBulletsLevelsMajor = new NumberingReference();
            numNormBulletsLevelsMajor.NumberingLevelID = 0;
            numNormBulletsLevelsMajor.NumberingID = 1;
            Paragraph p = null;
            Run r = new Run();
            p = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left);
            p.Spacing = new Spacing() { After = 0 };
            p.NumberingReference = numNormBulletsLevelsMajor;                            
            c.Add(p);
        }

    }

}
