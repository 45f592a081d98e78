/*
 * Acts as the central registry of report themes, cover images, color palettes and infographic
 * styles, with WinForms ImageLists that show them as thumbnails. Each registry is a public static
 * list. Each Get...ImageList method builds its list on the first call, stores it in a private
 * static field and returns that same instance afterwards, so later changes to the source lists do
 * not reach an ImageList that is already built. Images are keyed by the theme, industry or palette
 * name, so callers can look up a thumbnail by the string its registry entry carries.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace NetworkAssessment.style
{
    public class StyleMgr
    {
        /// <summary>
        /// Shared instances of the ten themes. GetStylesImageList reads these, while GetStyles
        /// builds a fresh list of the same ten types in the same order.
        /// </summary>
        public static List<IReportStyle> Styles = new List<IReportStyle>() {
            new Basic1IndependentSoftStyle(),
            new Basic2IndependentSoftStyle(),
            new DefaultIndependentSoftStyle(),
            new ClassicIndependentSoftStyle(),
            new ContemporaryIndependentSoftStyle(),
            new ModernIndependentSoftStyle(),
            new ProfessionalIndependentSoftStyle(),
            new TechIndependentSoftStyle(),
            new Tech2IndependentSoftStyle(),
            new Modern2IndependentSoftStyle()
            };

        /// <summary>
        /// A separate DefaultIndependentSoftStyle instance, not the one held in Styles.
        /// </summary>
        public static IReportStyle DefaultStyle = new DefaultIndependentSoftStyle();


        /// <summary>
        /// Each name is the key GetIndustryImageList stores the image under, and the module image
        /// name fields below refer to these names.
        /// </summary>
        public static List<IndustryImage> IndustryImages = new List<IndustryImage>() {
            new BasicIndustryImage("HIPAA1", StyleResource.hipaa_cover_1),
            new BasicIndustryImage("HIPAA2", StyleResource.hipaa_cover_2),
            new BasicIndustryImage("HIPAA3", StyleResource.hipaa_cover_3),
            new BasicIndustryImage("HIPAA4", StyleResource.hipaa_cover_4),
            new BasicIndustryImage("HIPAA5", StyleResource.hipaa_cover_5),
            new BasicIndustryImage("HIPAA6", StyleResource.hipaa_cover_7),
            new BasicIndustryImage("HIPAA7", StyleResource.hipaa_cover_8),
            new BasicIndustryImage("Network1", StyleResource.mod_network1),
            new BasicIndustryImage("Security1", StyleResource.mod_security1),
            new BasicIndustryImage("Exchange1", StyleResource.mod_exchange1),
            new BasicIndustryImage("Network2", StyleResource.mod_network4),
            new BasicIndustryImage("Security2", StyleResource.mod_security2),
            new BasicIndustryImage("Exchange2", StyleResource.mod_exchange2),
            new BasicIndustryImage("Network3", StyleResource.mod_network3),
            new BasicIndustryImage("Security3", StyleResource.mod_security3),
            new BasicIndustryImage("Exchange3", StyleResource.mod_exchange3),
            new BasicIndustryImage("Automotive", StyleResource.automotive),
            new BasicIndustryImage("Hospitality", StyleResource.hospitality),
            new BasicIndustryImage("Legal", StyleResource.legal),
            new BasicIndustryImage("Manufacturing", StyleResource.manufacturing),
            new BasicIndustryImage("Medical", StyleResource.medical),
            new BasicIndustryImage("Retail", StyleResource.retail),
            new BasicIndustryImage("SQLServer1", StyleResource.mod_sqlserver1),
            new BasicIndustryImage("SQLServer2", StyleResource.mod_sqlserver2),
            new BasicIndustryImage("SQLServer3", StyleResource.mod_sqlserver3),
            new BasicIndustryImage("Cyberattack", StyleResource.mod_telbevan),
            new BasicIndustryImage("Cover1", StyleResource.coverimg1)
            };

        /// <summary>
        /// Each palette carries three colors, read back as the network, security and exchange
        /// assessment colors when its swatch is drawn.
        /// </summary>
        public static List<ColorPalette> ColorPalettes = new List<ColorPalette>
        {
            new BasicColorPalette("Standard", Color.FromArgb(20, 76, 204), Color.FromArgb(255, 44, 0), Color.FromArgb(172, 255, 25)),
            new BasicColorPalette("Standard2", Color.FromArgb(0, 71, 153), Color.FromArgb(130, 4, 0), Color.FromArgb(0, 140, 15)),
            new BasicColorPalette("Blue", Color.Blue, Color.LightBlue, Color.SlateBlue),
            new BasicColorPalette("Red", Color.Red, Color.Pink, Color.Salmon),
            new BasicColorPalette("Green", Color.FromArgb(50, 127, 60), Color.FromArgb(99, 255, 119), Color.FromArgb(79, 204, 95)),
            new BasicColorPalette("Neutral", Color.FromArgb(199, 183, 115), Color.FromArgb(227, 219, 154), Color.FromArgb(245, 252, 208)),
            new BasicColorPalette("Violet", Color.FromArgb(76, 62, 110), Color.FromArgb(120, 97, 173), Color.FromArgb(173, 140, 250)),
            new BasicColorPalette("Purple", Color.FromArgb(92, 11, 127), Color.FromArgb(121, 57, 149), Color.FromArgb(166, 78, 204)),
            new BasicColorPalette("Fruity", Color.FromArgb(159, 220, 204), Color.FromArgb(255, 94, 162), Color.FromArgb(255, 243, 189)),
            new BasicColorPalette("Sunny", Color.FromArgb(255, 33, 81), Color.FromArgb(255, 123, 41), Color.FromArgb(255, 198, 41)),
            new BasicColorPalette("Camo", Color.FromArgb(94, 127, 25), Color.FromArgb(63, 150, 22), Color.FromArgb(150, 150, 22)),
            new BasicColorPalette("Triad", Color.FromArgb(62, 28, 212), Color.FromArgb(17, 127, 17), Color.FromArgb(127, 62, 10)),
            new BasicColorPalette("Triad2", Color.FromArgb(9, 77, 127), Color.FromArgb(204, 9, 5), Color.FromArgb(212, 212, 33)),
            new BasicColorPalette("Triad3", Color.FromArgb(89, 0, 204), Color.FromArgb(212, 134, 28), Color.FromArgb(6, 127, 38)),
            new BasicColorPalette("Triad4", Color.FromArgb(27, 73, 176), Color.FromArgb(227, 49, 13), Color.FromArgb(161, 232, 36)),
        };

        /// <summary>
        /// Maps an infographic style number to its name. GetInfographicThumbnail recognizes only
        /// the numbers 0 and 1.
        /// </summary>
        public static List<KeyValuePair<int, string>> InfographicStyles = new List<KeyValuePair<int, string>>
        {
              new KeyValuePair<int, string>(0, "Classic"),
              new KeyValuePair<int, string>(1, "Professional")
        };

        /// <summary>
        /// Default cover image per assessment module, each paired with the IndustryImages name that
        /// uses the same resource, e.g. Network1 with mod_network1. HIPAA defaults to the Medical
        /// image.
        /// </summary>
        public static Image NetworkAssessmentModuleImage = StyleResource.mod_network1;
        public static string NetworkAssessmentModuleImageName = "Network1";
        public static Image SecurityAssessmentModuleImage = StyleResource.mod_security1;
        public static string SecurityAssessmentModuleImageName = "Security1";
        public static Image ExchangeAssessmentModuleImage = StyleResource.mod_exchange1;
        public static string ExchangeAssessmentModuleImageName = "Exchange1";
        public static Image SQLServerAssessmentModuleImage = StyleResource.mod_sqlserver1;
        public static string SQLServerAssessmentModuleImageName = "SQLServer1";
        public static Image HIPAAAssessmentModuleImage = StyleResource.medical;
        public static string HIPAAAssessmentModuleImageName = "Medical";

        /// <summary>
        /// Thumbnail sizes in pixels are 80 by 100 for themes and infographics, 60 by 45 for
        /// industry images and 40 by 40 for palette swatches.
        /// </summary>
        private static int SIZEW = 80;
        private static int SIZEH = 100;

        private static int SIZEW_INDUSTRY = 60;
        private static int SIZEH_INDUSTRY = 45;

        private static int SIZEW_COLOR = 40;
        private static int SIZEH_COLOR = 40;

        /// <summary>
        /// Lazily built caches, where null means the list has not been built yet.
        /// </summary>
        private static ImageList _styleImageList = null;
        private static ImageList _industryImageList = null;
        private static ImageList _paletteImageList = null;
        private static ImageList _infographicStyleImageList = null;

        public static ImageList GetStylesImageList()
        {
            // After the first call the cached list is returned as it is, even if Styles has
            // changed since.
            if (_styleImageList != null)
                return _styleImageList;

            _styleImageList = new ImageList
            {
                ImageSize = new Size(SIZEW, SIZEH)
            };

            foreach (var style in Styles)
            {
                // A style whose thumbnail or name throws is written to the console and left out,
                // so the ImageList can hold fewer images than Styles has entries.
                try
                {
                    if (style != null && style.GetThemeThumbnailImage() != null)
                    {
                        // Copies the thumbnail into a new Bitmap before adding it under the theme
                        // name, and the ImageList shows it at 80 by 100.
                        Bitmap image = new Bitmap(style.GetThemeThumbnailImage());
                        _styleImageList.Images.Add(style.GetThemeName(), image);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            return _styleImageList;
        }

        public static List<IReportStyle> GetStyles()
        {
            // Returns new instances on each call, so changing a returned style does not affect the
            // shared Styles entries or the results of earlier calls.
            return new List<IReportStyle>() {
                new Basic1IndependentSoftStyle(),
                new Basic2IndependentSoftStyle(),
                new DefaultIndependentSoftStyle(),
                new ClassicIndependentSoftStyle(),
                new ContemporaryIndependentSoftStyle(),
                new ModernIndependentSoftStyle(),
                new ProfessionalIndependentSoftStyle(),
                new TechIndependentSoftStyle(),
                new Tech2IndependentSoftStyle(),
                new Modern2IndependentSoftStyle()
            };
        }

        public static ImageList GetIndustryImageList()
        {
            if (_industryImageList != null)
                return _industryImageList;

            _industryImageList = new ImageList
            {
                ImageSize = new Size(SIZEW_INDUSTRY, SIZEH_INDUSTRY)
            };

            foreach (var industry in IndustryImages)
            {
                // Each industry name becomes the image key, so a selected thumbnail can be mapped
                // back to its entry by name.
                _industryImageList.Images.Add(industry.IndustryName, industry.Image);
            }

            return _industryImageList;
        }

        public static ImageList GetColorPaletteImageList()
        {
            if (_paletteImageList != null)
                return _paletteImageList;

            _paletteImageList = new ImageList
            {
                ImageSize = new Size(SIZEW_COLOR, SIZEH_COLOR)
            };

            foreach (var palette in ColorPalettes)
            {
                // Paints a 40 by 40 swatch in three bands using integer thirds. SIZEH_COLOR / 3 is
                // 13, so the network fill covers rows 0 to 12, the security rectangle starts at
                // row 13 with height 26, and the exchange rectangle starts at row 26 with height
                // 39, clipped at the bitmap edge. Because the exchange fill is drawn last it
                // covers the lower part of the security fill, leaving visible bands of 13, 13 and
                // 14 rows.
                Bitmap thumbImg = new Bitmap(SIZEW_COLOR, SIZEH_COLOR);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(thumbImg);
                g.FillRectangle(new SolidBrush(palette.NetworkAssessmentColor), 0, 0, SIZEW_COLOR, SIZEH_COLOR / 3);
                g.FillRectangle(new SolidBrush(palette.SecurityAssessmentColor), 0, SIZEH_COLOR / 3, SIZEW_COLOR, 2 * (SIZEH_COLOR / 3));
                g.FillRectangle(new SolidBrush(palette.ExchangeAssessmentColor), 0, 2 * (SIZEH_COLOR / 3), SIZEW_COLOR, 3 * (SIZEH_COLOR / 3));
                _paletteImageList.Images.Add(palette.PaletteName, thumbImg);
            }

            return _paletteImageList;
        }

        public static ImageList GetInfographicStyleImageList()
        {
            if (_infographicStyleImageList != null)
                return _infographicStyleImageList;

            _infographicStyleImageList = new ImageList()
            {
                ImageSize = new Size(SIZEW, SIZEH)
            };

            foreach (KeyValuePair<int, string> kvp in InfographicStyles)
            {
                // Each infographic name is stored under the thumbnail GetInfographicThumbnail
                // returns for its number.
                _infographicStyleImageList.Images.Add(kvp.Value, GetInfographicThumbnail(kvp.Key));
            }

            return _infographicStyleImageList;
        }

        public static Image GetInfographicThumbnail(int style)
        {
            // Numbers 0 and 1 map to the Classic and Professional thumbnails. Any other number
            // yields a blank 80 by 100 bitmap rather than null.
            if (style == 0)
            {
                return InfographicThumbnails.infographicThumbnailClassic;
            }
            else if (style == 1)
            {
                return InfographicThumbnails.infographicThumbnailProfessional;
            }

            return new Bitmap(SIZEW, SIZEH);
        }
    }
}
