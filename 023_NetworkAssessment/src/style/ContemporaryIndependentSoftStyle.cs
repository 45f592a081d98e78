/*
 * Contemporary cover style for Word reports, with a large splash size, no logo size and a green
 * default accent. Its AddCoverTableByTemplate loads the landscape or portrait template chosen by
 * IsLandscape. It sets fonts and fills placeholder text in each run, and recolors VML rectangles.
 * It then puts the splash image into the template's first picture and merges the cover into the
 * main document.
 */
using Independentsoft.Office;
using Independentsoft.Office.Vml;
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;

namespace NetworkAssessment.style
{
    public class ContemporaryIndependentSoftStyle : DefaultIndependentSoftStyle
    {
        public override string GetThemeName()
        {
            return "Contemporary";
        }

        public override Bitmap GetThemeThumbnailImage()
        {
            return Theme.contemporary_small;
        }

        public override Size GetThemeSplashPreferredSize()
        {
            return new Size(671, 604);
        }

        public override Size GetThemeLogoPreferredSize()
        {
            // No logo size is given for this theme; only the splash has a preferred size.
            return new Size(0, 0);
        }

        public override Color GetThemeDefaultAccentColor()
        {
            return Color.FromArgb(155, 187, 89);
        }

        public string Phone { get; set; }

        public override void AddCoverTable(WordDocument doc)
        {
            if (IsLandscape)
                AddCoverTableLandscape(doc);
            else
                AddCoverTablePortrait(doc);
        }

        public void AddCoverTableLandscape(WordDocument doc)
        {
            AddCoverTableByTemplate(doc, Resources.Contemporary);
        }

        public void AddCoverTablePortrait(WordDocument mainDoc)
        {
            AddCoverTableByTemplate(mainDoc, Resources.ContemporaryPortrait);
        }

        public void AddCoverTableByTemplate(WordDocument mainDoc, byte[] docTemplate)
        {
            using (MemoryStream templateStream = new MemoryStream(docTemplate))
            {
                WordDocument coverDoc = new WordDocument(templateStream);

                string reportTitle = string.Empty;
                foreach (var coverElement in coverDoc.GetContentElements())
                {
                    if (coverElement is Independentsoft.Office.Word.Run)
                    {
                        Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)coverElement;

                        SetRunFonts(run);
                        foreach (var contentElement in run.GetContentElements())
                        {
                            string ElementType = contentElement.GetType().ToString();

                            if (contentElement is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text text = (Independentsoft.Office.Word.Text)contentElement;
                                // Called with a different flag pattern from the classic style's
                                // call. reportTitle is shared by ref across all text elements of
                                // the template.
                                ReplacePlaceholderText(text, false, true, false, "", "", ref reportTitle);
                            }
                        }
                    }
                    else if (coverElement is Independentsoft.Office.Vml.Rectangle)
                    {
                        Independentsoft.Office.Vml.Rectangle rectangle = (Independentsoft.Office.Vml.Rectangle)coverElement;
                        UpdateRectangleColors(rectangle);
                    }
                }

                // Only the first picture, in GetPictures order, receives SplashImage. The loop
                // exits after one pass, and a template without pictures gets no splash.
                foreach (var pic in coverDoc.GetPictures())
                {
                    pic.Buffer = SplashImage;
                    break;
                }

                // Runs inside the using block, after the picture swap, so the cover is complete
                // and the template stream is still open when it is merged.
                AddContentToMainDocument(mainDoc, coverDoc);
            }
        }
    }
}
