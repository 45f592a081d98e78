/*
 * Tech report theme. It supplies its name, thumbnail, preferred image sizes and accent color, and
 * builds the cover page from one of four embedded Word templates chosen by orientation and page
 * width. AddCoverTable picks the template. AddCoverTableByTemplate restyles runs and rectangles,
 * fills text placeholders, zeroes table indents and replaces only the first picture with the
 * splash image. It then hands the template to AddContentToMainDocument.
 */
using System;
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
    public class TechIndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public override string GetThemeName() { return "Tech"; }
        public override Bitmap GetThemeThumbnailImage() { return Theme.tech_small; }
        public override Size GetThemeSplashPreferredSize() { return new Size(393, 389); }
        public override Size GetThemeLogoPreferredSize() { return new Size(0, 0); }
        public override System.Drawing.Color GetThemeDefaultAccentColor()
        { 
            return System.Drawing.Color.FromArgb(155, 187, 89); 
        }


        /// <summary>
        /// An exact page width of 16839 in landscape, or 11907 in portrait, selects the A4
        /// resource. Any other width, or an exception while reading the section, uses the default
        /// resource for that orientation.
        /// </summary>
        public override void AddCoverTable(WordDocument doc)
        {
            
            if (IsLandscape)
            {
                bool isA4 = false;
                try
                {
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
            this.AddCoverTableByTemplate(doc, NetworkAssessment.Properties.Resources.Tech);
        }
        public void AddCoverTableLandscapeA4(WordDocument doc)
        {
            this.AddCoverTableByTemplate(doc, NetworkAssessment.Properties.Resources.TechA4Landscape);
        }

        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            this.AddCoverTableByTemplate(mainDoc, NetworkAssessment.Properties.Resources.TechPortrait);
        }
        public void AddCoverTablePortraitA4(WordDocument mainDoc)
        {
            this.AddCoverTableByTemplate(mainDoc, NetworkAssessment.Properties.Resources.TechA4Portrait);

        }
        /// <summary>
        /// The template stream stays open through AddContentToMainDocument because that call is
        /// inside the using block.
        /// </summary>
        public void AddCoverTableByTemplate(WordDocument mainDoc, byte[] docTemplate)
        {
            using (var templateStream = new MemoryStream(docTemplate))
            {
                var templateDoc = new WordDocument((Stream)templateStream);

                string reportType = string.Empty;
                foreach (var element in templateDoc.GetContentElements())
                {
                    if (element is Run run)
                    {
                        // Fonts are set on each run before its text is scanned for placeholders.
                        this.SetRunFonts(run);
                        foreach (var subContent in run.GetContentElements())
                        {
                            string subContentTypeName = subContent.GetType().ToString();

                            if (subContent is Text t)
                            {
                                // reportType is shared by reference across every text element, so
                                // a value set by one replacement is seen by later ones.
                                ReplacePlaceholderText(t, true, false, false, "", "", ref reportType);
                            }
                        }
                    }
                    else if (element is Independentsoft.Office.Vml.Rectangle shape)
                    {
                        this.UpdateRectangleColors(shape);
                    }

                }


                // Every table taken from the template gets a zero indent.
                foreach (var contentElement in templateDoc.GetContentElements())
                {
                    if (contentElement is Table table)
                    {
                        table.Indent = new Width(TableWidthUnit.Dxa, 0);
                    }
                }

                var imageIndex = 0;


                imageIndex = 0;

                foreach (var image in templateDoc.GetPictures())
                {
                    // Only the first picture, in GetPictures order, is replaced. With no splash
                    // bytes it becomes a transparent 1x1 image, and later pictures keep their
                    // template images.
                    if (imageIndex == 0)
                    {
                        if (this.SplashImage != null && this.SplashImage.Length > 0)
                        {
                            image.Buffer = this.SplashImage;
                        }
                        else
                        {
                            image.Buffer = IReportStyle.GetTransparent1x1ImageBytes();
                        }
                    }

                    imageIndex++;
                }

                // Passes the modified template to the base style along with the main document.
                this.AddContentToMainDocument(mainDoc, templateDoc);
            }
        }

    }

}
