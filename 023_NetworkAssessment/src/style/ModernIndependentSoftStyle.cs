/*
 * Builds the cover page for the Modern theme. It loads a landscape or portrait Word template from
 * embedded resources and walks its content, setting fonts and sizes on runs, filling placeholders
 * and recoloring VML rectangles. It then puts the splash image into one of the template's pictures
 * and copies the processed template into the caller's document. Inherited helpers such as
 * SetRunFonts, FixUnreadableText, ReplacePlaceholderText, UpdateRectangleColors and
 * AddContentToMainDocument do the detailed work, while the overrides at the top supply the theme's
 * name, thumbnail, preferred sizes and accent color.
 */
using System.IO;
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Vml;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.style
{
    public class ModernIndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public override string GetThemeName()
        {
            return "Modern";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.modern_small;
        }

        public override Size GetThemeSplashPreferredSize()
        {
            return new Size(402, 292);
        }


        public override Size GetThemeLogoPreferredSize()
        {
            return new Size(0, 0);
        }

        public override System.Drawing.Color GetThemeDefaultAccentColor()
        {
            return System.Drawing.Color.FromArgb(155, 187, 89);
        }

        public string Phone { get; set; }
        public string Address { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// Abstract and Fax are handed to ReplacePlaceholderText for every text element of the
        /// cover template.
        /// </summary>
        public string Abstract { get; set; }

        /// <summary>
        /// Chooses the landscape or portrait template from the inherited IsLandscape flag.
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
            AddCoverTableByTemplate(doc, Resources.Modern, true);
        }

        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            AddCoverTableByTemplate(mainDoc, Resources.ModernPortrait, false);
        }

        /// <summary>
        /// The isLandscape parameter only decides which picture in the template receives
        /// SplashImage.
        /// </summary>
        public void AddCoverTableByTemplate(WordDocument mainDoc, byte[] docTemplate, bool isLandscape)
        {
            using (MemoryStream stream = new MemoryStream(docTemplate))
            {
                WordDocument doc = new WordDocument(stream);

                // Passed by ref to ReplacePlaceholderText, so that call may change it, and later
                // runs test their text against whatever value it leaves.
                string confidentialityNoteKey = "CONFIDENTIALITY NOTE";

                foreach (var element in doc.GetContentElements())
                {
                    if (element is Run)
                    {
                        Run run = (Run)element;
                        SetRunFonts(run);

                        // Font size is taken from the complex-script size and shrunk by 2 only
                        // above 50. For example, 56 becomes 54 while 50 stays 50.
                        if (run.ComplexScriptFontSize > 50)
                        {
                            run.FontSize = run.ComplexScriptFontSize - 2;
                        }
                        else
                        {
                            run.FontSize = run.ComplexScriptFontSize;
                        }

                        string txt = "";
                        // Concatenates the run's text pieces in order. Once the accumulated text
                        // contains the key, the run's size is forced to 14, overriding the size
                        // set above, and it stays 14 for the rest of the run.
                        foreach (var e in run.Content)
                        {
                            if (e is Text)
                            {
                                Text text = (Text)e;
                                txt += text.Value;
                                //Fix for Title overlapping graphics
                                if (txt.Contains(confidentialityNoteKey))
                                {
                                    run.FontSize = 14;
                                }
                            }
                        }


                        // The size check above reads the template text before the placeholders are
                        // replaced in this loop.
                        foreach (var e in run.GetContentElements())
                        {
                            var type = e.GetType().ToString();

                            List<String> skipTable = new List<string>();
                            if (IsLandscape)
                            {
                                skipTable = new List<string>(new string[] { StyleConstants.MINORNAME, StyleConstants.MAJORNAME });
                            }
                            else
                            {
                                skipTable = new List<string>(new string[] { StyleConstants.MINORNAME, StyleConstants.MAJORNAME });
                            }

                            // The minor and major name markers are passed as the skip list in
                            // either orientation.
                            FixUnreadableText(e, skipTable);

                            if (e is Text)
                            {
                                Text text = (Text)e;
                                ReplacePlaceholderText(text, false, true, true, Abstract, Fax, ref confidentialityNoteKey);
                            }



                        }

                    }
                    else if (element is Independentsoft.Office.Vml.Rectangle)
                    {
                        // VML rectangles in the template are recolored by the inherited
                        // UpdateRectangleColors.
                        Independentsoft.Office.Vml.Rectangle rect = (Independentsoft.Office.Vml.Rectangle)element;
                        UpdateRectangleColors(rect);
                    }
                }


                Independentsoft.Office.IPicture[] p = doc.GetPictures();
                // The splash goes into the first picture of the landscape template and the second
                // picture of the portrait template, so each template must keep its pictures in
                // that order.
                if (isLandscape)
                {
                    p[0].Buffer = SplashImage;
                }
                else
                {
                    p[1].Buffer = SplashImage;
                }

                // Copies the fully processed template content into the caller's document.
                AddContentToMainDocument(mainDoc, doc);
            }
        }
    }

}
