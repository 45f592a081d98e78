/*
 * Tech2 report theme. It supplies its name, thumbnail, preferred image sizes and accent color, and
 * builds the cover page from one of four embedded Word templates chosen by orientation and page
 * width. AddCoverTable picks the template. AddCoverTableByTemplate loads the template, restyles
 * its runs and rectangles, fills text placeholders and zeroes table indents. It then swaps the
 * first two pictures for the splash and logo images and passes the result to
 * AddContentToMainDocument. IsLandscape, SplashImage and LogoImage are read from the base style
 * while the cover is built.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using System.Drawing;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Sections;
using System.IO;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.style
{
    public class Tech2IndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public override string GetThemeName() { return "Tech2"; }
        public override Bitmap GetThemeThumbnailImage() { return Theme.tech2_small; }
        public override Size GetThemeSplashPreferredSize() { return new Size(393, 389); }
        public override Size GetThemeLogoPreferredSize() { return new Size(0, 0); }
        public override System.Drawing.Color GetThemeDefaultAccentColor()
        { 
            return System.Drawing.Color.FromArgb(155, 187, 89); 
        }
                


        /// <summary>
        /// Reads the main document's page width to choose a template. An exact match picks the A4
        /// resource. Any other width, or any exception while reading the section, falls back to the
        /// default landscape or portrait resource.
        /// </summary>
        public override void AddCoverTable(WordDocument doc)
        {
            
            if (IsLandscape)
            {
                bool isA4 = false;
                try
                {
                    // The landscape branch compares against 16839 and the portrait branch against
                    // 11907. Only an exact match sets isA4.
                    if (doc.Body.Section.PageSize.Width == 16839)
                    {
                        isA4 = true;
                    }
                }
                catch (Exception)
                {
                }

                if (isA4)
                {
                    this.AddCoverTableLandscapeA4(doc);
                }
                else
                {
                    this.AddCoverTableLandscape(doc);
                }
            }
            else
            {
                bool isA4 = false;
                try
                {
                    if (doc.Body.Section.PageSize.Width == 11907)
                    {
                        isA4 = true;
                    }
                }
                catch (Exception)
                {
                }

                if (isA4)
                {
                    this.AddCoverTablePortraitA4(doc);
                }
                else
                {
                    this.AddCoverTablePortrait(doc);
                }
            }
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            this.AddCoverTableByTemplate(doc, NetworkAssessment.Properties.Resources.Tech2);
        }
        public void AddCoverTableLandscapeA4(WordDocument doc)
        {
            this.AddCoverTableByTemplate(doc, NetworkAssessment.Properties.Resources.Tech2A4Landscape);
        }
        
        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            this.AddCoverTableByTemplate(mainDoc, NetworkAssessment.Properties.Resources.Tech2Portrait);
        }
        public void AddCoverTablePortraitA4(WordDocument mainDoc)
        {
            this.AddCoverTableByTemplate(mainDoc, NetworkAssessment.Properties.Resources.Tech2A4Portrait);
        }
        /// <summary>
        /// The template stream stays open until AddContentToMainDocument returns, because that call
        /// sits inside the using block.
        /// </summary>
        public void AddCoverTableByTemplate(WordDocument mainDoc, byte[] docTemplate)
        {
            using (var templateStream = new MemoryStream(docTemplate))
            {
                var templateDoc = new WordDocument((Stream)templateStream);

                string reportType = string.Empty;
                // First pass over the template: fonts and placeholder text on runs, and colors on
                // VML rectangles. Other elements are left as they are.
                foreach (var element in templateDoc.GetContentElements())
                {
                    if (element is Run run)
                    {
                        this.SetRunFonts(run);
                        foreach (var subContent in run.GetContentElements())
                        {
                            string subContentTypeName = subContent.GetType().ToString();

                            var placeholders = new List<string>();
                            // Both orientations build the same nine placeholder tokens. The list
                            // is rebuilt for every sub-element of every run.
                            if (IsLandscape)
                            {
                                placeholders = new List<string>
                                {
                                    "[MINORNAME]",
                                    "[MAJORNAME]",
                                    "[PREPAREDBY]",
                                    "[PREPAREDFOR]",
                                    "[REPORTDATE]",
                                    "[DISCLAIMER]",
                                    "[SCANDATE]",
                                    "[PBLOCAL]",
                                    "[PFLOCAL]"
                                };
                            }
                            else
                            {
                                placeholders = new List<string>
                                {
                                    "[MINORNAME]",
                                    "[MAJORNAME]",
                                    "[PREPAREDBY]",
                                    "[PREPAREDFOR]",
                                    "[REPORTDATE]",
                                    "[DISCLAIMER]",
                                    "[SCANDATE]",
                                    "[PBLOCAL]",
                                    "[PFLOCAL]"
                                };
                            }
                            // Runs before the Text check, so it sees every sub-element of the run,
                            // not only text.
                            this.FixUnreadableText(subContent, placeholders);

                            if (subContent is Text t)
                            {
                                // reportType is passed by reference and shared across every call
                                // in this loop, so a value set by one placeholder is visible to
                                // later ones.
                                ReplacePlaceholderText(t, true, false, false, "", "", ref reportType);
                            }
                        }
                    }
                    else if (element is Independentsoft.Office.Vml.Rectangle shape)
                    {
                        this.UpdateRectangleColors(shape);
                    }

                }


                // Second pass: every table in the template gets a zero indent.
                foreach (var contentElement in templateDoc.GetContentElements())
                {
                    if (contentElement is Table table)
                    {
                        table.Indent = new Width(TableWidthUnit.Dxa, 0);
                    }
                }

                var imageIndex = 0;
                var splashIndex = 0;
                var logoIndex = 1;
                // Every branch below sets splashIndex to 0 and logoIndex to 1. Whatever the page
                // size, the first template picture gets the splash image and the second gets the
                // logo.
                if (IsLandscape)
                {
                    var isA4 = false;
                    try
                    {
                        if (mainDoc.Body.Section.PageSize.Width == 16839)
                        {
                            isA4 = true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (isA4)
                    {
                        splashIndex = 0;
                        logoIndex = 1;
                    }
                    else
                    {
                        splashIndex = 0;
                        logoIndex = 1;
                    }
                }
                else
                {
                    bool isA4 = false;
                    try
                    {
                        if (mainDoc.Body.Section.PageSize.Width == 11907)
                        {
                            isA4 = true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (isA4)
                    {
                        splashIndex = 0;
                        logoIndex = 1;
                    }
                    else
                    {
                        splashIndex = 0;
                        logoIndex = 1;

                    }
                }

                imageIndex = 0;

                // Pictures are matched by their order in GetPictures. Any picture after the second
                // keeps its template image.
                foreach (var image in templateDoc.GetPictures())
                {
                    if (imageIndex == splashIndex)
                    {
                        if (this.SplashImage != null && this.SplashImage.Length > 0)
                        {
                            image.Buffer = this.SplashImage;
                        }
                        else
                        {
                            // With no splash bytes, or an empty array, the picture becomes a
                            // transparent 1x1 image instead of keeping the template's.
                            image.Buffer = IReportStyle.GetTransparent1x1ImageBytes();
                        }
                    }
                    else if (imageIndex == logoIndex)
                    {
                        if (this.LogoImage != null && this.LogoImage.Length > 0)
                        {
                            image.Buffer = this.LogoImage;
                        }
                        else
                        {
                            image.Buffer = IReportStyle.GetTransparent1x1ImageBytes();
                        }
                    }

                    imageIndex++;
                }

                // Passes the modified template to the base style together with the main document.
                this.AddContentToMainDocument(mainDoc, templateDoc);
            }
        }

    }

}
