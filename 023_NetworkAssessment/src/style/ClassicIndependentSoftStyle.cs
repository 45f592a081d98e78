/*
 * Classic cover style for Word reports. Besides the theme name, thumbnail, preferred sizes and
 * green accent, it chooses among four embedded cover templates by orientation and by whether the
 * page width marks A4 paper. Its AddCoverTableByTemplate loads the chosen template into a separate
 * document and walks its content elements. On the way it sets run fonts, repairs and fills
 * placeholder text, and recolors rectangles. It then swaps in the logo and splash images and
 * merges the result into the main document.
 */
using Independentsoft.Office;
using Independentsoft.Office.Vml;
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;

namespace NetworkAssessment.style
{
    public class ClassicIndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public override string GetThemeName()
        {
            return "Classic2";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.classic_small;
        }

        public override Size GetThemeSplashPreferredSize()
        {
            return new Size(588, 391);
        }

        public override Size GetThemeLogoPreferredSize()
        {
            return new Size(373, 57);
        }

        public override Color GetThemeDefaultAccentColor()
        {
            return Color.FromArgb(155, 187, 89);
        }

        public override void AddCoverTable(WordDocument doc)
        {
            if (IsLandscape)
            {
                // Landscape A4 is recognized only by an exact page width of 16839. Any other
                // width, or an exception while reading the body, section or page size, selects the
                // plain landscape template.
                bool isA4Paper = false;
                try
                {
                    if (doc.Body.Section.PageSize.Width == 16839)
                        isA4Paper = true;
                }
                catch (Exception)
                { /* Defaults to false is fine if we can't determine */  }

                if (isA4Paper)
                    AddCoverTableLandscapeA4(doc);
                else
                    AddCoverTableLandscape(doc);
            }
            else
            {
                // Portrait checks a different width, 11907, with the same exact match and the same
                // fallback to the plain portrait template.
                bool isA4Paper = false;
                try
                {
                    if (doc.Body.Section.PageSize.Width == 11907)
                        isA4Paper = true;
                }
                catch (Exception)
                { /* Defaults to false is fine if we can't determine */ }

                if (isA4Paper)
                    AddCoverTablePortraitA4(doc);
                else
                    AddCoverTablePortrait(doc);
            }
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            AddCoverTableByTemplate(doc, Resources.Classic);
        }

        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            AddCoverTableByTemplate(mainDoc, Resources.ClassicPortrait);
        }

        public void AddCoverTableLandscapeA4(WordDocument doc)
        {
            AddCoverTableByTemplate(doc, Resources.ClassicA4Landscape);
        }

        public void AddCoverTablePortraitA4(WordDocument mainDoc)
        {
            AddCoverTableByTemplate(mainDoc, Resources.ClassicA4Portrait);
        }

        public void AddCoverTableByTemplate(WordDocument mainDoc, byte[] docTemplate)
        {
            // AddContentToMainDocument runs inside this using block, so the template stream is
            // still open while the cover content is copied.
            using (MemoryStream templateStream = new MemoryStream(docTemplate))
            {
                WordDocument coverDoc = new WordDocument(templateStream);

                // Passed by ref to every ReplacePlaceholderText call, so a value set while
                // handling one text element is visible when the next one is handled.
                string reportTitle = string.Empty;
                foreach (var coverElement in coverDoc.GetContentElements())
                {
                    if (coverElement is Independentsoft.Office.Word.Run)
                    {
                        Independentsoft.Office.Word.Run run = coverElement as Independentsoft.Office.Word.Run;

                        SetRunFonts(run);
                        foreach (var contentElement in run.GetContentElements())
                        {
                            String ElementType = contentElement.GetType().ToString();
                            List<string> replaceText = new List<string>();

                            // Landscape covers only repair the [MAJORNAME] placeholder, while
                            // portrait covers add the other five placeholders listed.
                            if (IsLandscape)
                            {
                                replaceText = new List<string> { "[MAJORNAME]" };
                            }
                            else
                            {
                                replaceText = new List<string> { "[MAJORNAME]", "[PREPAREDBY]", "[PREPAREDFOR]", "[REPORTDATE]", "[PBLOCAL]", "[PFLOCAL]" };
                            }

                            // FixUnreadableText runs before the Text check, so it sees every
                            // content element of the run, using the placeholder list chosen above.
                            FixUnreadableText(contentElement, replaceText);
                            if (contentElement is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text text = (Independentsoft.Office.Word.Text)contentElement;
                                ReplacePlaceholderText(text, false, false, false, "", "", ref reportTitle);
                            }
                        }
                    }
                    else if (coverElement is Independentsoft.Office.Vml.Rectangle)
                    {
                        Independentsoft.Office.Vml.Rectangle rectangle = (Independentsoft.Office.Vml.Rectangle)coverElement;
                        UpdateRectangleColors(rectangle);
                    }
                }

                // Replace the logo image and splash image
                ReplaceLogoAndSplashImages(coverDoc);

                // Merges last, after all placeholder, color and image changes, so the main
                // document receives the finished cover.
                AddContentToMainDocument(mainDoc, coverDoc);
            }
        }
    }
}
