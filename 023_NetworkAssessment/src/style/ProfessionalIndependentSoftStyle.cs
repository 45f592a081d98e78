/*
 * Builds the Professional theme cover from an embedded landscape or portrait Word template. In a
 * first pass it sets run fonts, fixes and fills text placeholders and recolors table cells shaded
 * with the template's accent color. A second pass zeroes every table's indent. It then replaces
 * the logo and splash pictures and merges the template into the caller's document. Unlike the
 * Modern style, it passes no abstract or fax values to placeholder replacement and recolors table
 * cells rather than VML rectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Properties;

namespace NetworkAssessment.style
{
    public class ProfessionalIndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public override string GetThemeName()
        {
            return "Professional";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.professional_small;
        }

        public override Size GetThemeSplashPreferredSize()
        {
            return new Size(576, 452);
        }


        public override Size GetThemeLogoPreferredSize()
        {
            return new Size(338, 48);
        }

        public override System.Drawing.Color GetThemeDefaultAccentColor()
        {
            return System.Drawing.Color.FromArgb(155, 187, 89);
        }

        /// <summary>
        /// Dispatches on the inherited IsLandscape flag to one of two embedded templates.
        /// </summary>
        public override void AddCoverTable(WordDocument doc)
        {
            if (IsLandscape)
            {
                AddCoverTableLandscape(doc);
            }

            else
            {
                AddCoverTablePortrait(doc);
            }
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            AddCoverTableByTemplate(doc, Resources.Professional);
        }

        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            AddCoverTableByTemplate(mainDoc, Resources.ProfessionalPortrait);
        }

        public void AddCoverTableByTemplate(WordDocument mainDoc, byte[] docTemplate)
        {
            using (MemoryStream stream = new MemoryStream(docTemplate))
            {
                WordDocument doc = new WordDocument(stream);
                // Starts empty and is passed by ref to every ReplacePlaceholderText call, so any
                // value one call leaves in it carries over to later text elements.
                string group = String.Empty;
                foreach (var element in doc.GetContentElements())
                {
                    if (element is Run)
                    {
                        Run run = (Run)element;

                        SetRunFonts(run);

                        foreach (var e in run.GetContentElements())
                        {
                            var type = e.GetType().ToString();

                            List<String> skipTable = new List<string>();
                            if (IsLandscape)
                            {
                                // Only the major name marker is given to FixUnreadableText, in
                                // either orientation.
                                skipTable = new List<string>(new string[] { StyleConstants.MAJORNAME });
                            }
                            else
                            {
                                skipTable = new List<string>(new string[] { StyleConstants.MAJORNAME });
                            }




                            FixUnreadableText(e, skipTable);



                            if (e is Text)
                            {
                                Text text = (Text)e;
                                // Called with all flags false and empty strings in the slots where
                                // the Modern style passes Abstract and Fax.
                                ReplacePlaceholderText(text, false, false, false, "", "", ref group);
                            }



                        }

                    }
                    else if (element is Independentsoft.Office.Word.Tables.Cell)
                    {
                        var cell = (Independentsoft.Office.Word.Tables.Cell)element;
                        if (cell.Shading != null && cell.Shading.BackgroundColor != null)
                        {
                            // Finds template cells shaded with the accent by comparing their
                            // upper-cased color text with 9BBB59, which is the default accent RGB
                            // 155, 187, 89 in hex. Matching cells take the user's AccentColor.
                            if (cell.Shading.BackgroundColor.ToString().ToUpper().Contains("9BBB59"))
                            {
                                cell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(AccentColor);
                                // When report modernization is enabled, the accent color just set
                                // is overwritten with the theme's primary color.
                                if (NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
                                {
                                    cell.Shading.BackgroundColor = Reports.Util.ReportModernUtil.GetThemePrimaryColor();

                                    if (NetworkAssessment.Reports.Util.ReportModernUtil.IsTheme2020ModernBlack())
                                    {
                                    }
                                }
                            }
                        }
                    }
                }

                // A second pass, run after all cells are recolored, sets every table's indent to
                // zero in Twentieth units.
                foreach (var element in doc.GetContentElements())
                {
                    if (element is Table)
                    {
                        Table table = (Table)element;
                        table.Indent = new Width(TableWidthUnit.Twentieth, 0);
                    }
                }

                // Swaps the template's logo and splash pictures through the inherited helper
                // before the content is copied into mainDoc.
                ReplaceLogoAndSplashImages(doc);

                AddContentToMainDocument(mainDoc, doc);
            }

        }
    }



}
