/*
 * Holds the styling settings used to render a report: fonts, heading sizes, table, risk and chart
 * colors, currency display, and flags for the newer layout. Colors are stored as packed ARGB
 * integers so the XML and JSON serializers can write them. Each Get...Color method or palette
 * property turns those integers back into Word or System.Drawing colors on demand. The constructor
 * seeds currency, chart quality and transparency defaults, and subclasses or FromJson then fill in
 * the rest. Clone makes an independent copy of the settings it lists, and PreviewTheme renders a
 * sample document with the current values.
 */
using Independentsoft.Office.Word; 
using Newtonsoft.Json.Linq;
using NetworkAssessment.Reports.Customization.Example;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using IColor = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.Customization {
    [Serializable]
    public class ReportTheme {
        /// <summary>
        /// Fallback returned by CurrencySymbol whenever nothing, or an empty string, has been
        /// assigned.
        /// </summary>
        internal const string DEFAULT_CURRENCY = "$";
        public string ThemeName { get; set; }
        public string DefaultFontName { get; set; }
        public int DefaultFontSize { get; set; }
        /// <summary>
        /// Packed ARGB value as produced by Color.ToArgb, which GetDefaultTextColor unpacks. An int
        /// left unset stays 0, and FromArgb reads 0 as fully transparent black.
        /// </summary>
        public int DefaultTextColor { get; set; }
        /// <summary>
        /// Builds a new Word color from the stored integer on every call, so a later change to
        /// DefaultTextColor shows up on the next call.
        /// </summary>
        public IColor GetDefaultTextColor() {
            return new IColor(System.Drawing.Color.FromArgb(DefaultTextColor));
        }
        /// <summary>
        /// Heading sizes for levels one to four; every shipped preset gives each level a smaller
        /// value than the level above it.
        /// </summary>
        public int Header1Size { get; set; }
        public int Header2Size { get; set; }
        public int Header3Size { get; set; }
        public int Header4Size { get; set; }
        public bool HasBottomBorder { get; set; }
        public bool LineBottomBorder { get; set; }
        public int DefaultTableFontSize { get; set; }
        public int TableHeaderBackgroundColor { get; set; }
        public IColor GetTableHeaderBackgroundColor() {
            return new IColor(System.Drawing.Color.FromArgb(TableHeaderBackgroundColor));
        }
        public int TableHeaderTextColor { get; set; }
        public IColor GetTableHeaderTextColor() {
            return new IColor(System.Drawing.Color.FromArgb(TableHeaderTextColor));
        }
        public int TableRowColor { get; set; }
        public IColor GetTableRowColor() {
            return new IColor(System.Drawing.Color.FromArgb(TableRowColor));
        }
        public int TableAtlRowColor { get; set; }
        public IColor GetTableAtlRowColor() {
            return new IColor(System.Drawing.Color.FromArgb(TableAtlRowColor));
        }
        public int TableRowTextColor { get; set; }
        public IColor GetTableRowTextColor() {
            return new IColor(System.Drawing.Color.FromArgb(TableRowTextColor));
        }
        public int CriticalRiskColor { get; set; }
        public IColor GetCriticalRiskColor() {
            return new IColor(System.Drawing.Color.FromArgb(CriticalRiskColor));
        }
        public int HighRiskColor { get; set; }
        public IColor GetHighRiskColor() {
            return new IColor(System.Drawing.Color.FromArgb(HighRiskColor));
        }
        public int MediumRiskColor { get; set; }
        public IColor GetMediumRiskColor() {
            return new IColor(System.Drawing.Color.FromArgb(MediumRiskColor));
        }
        public int LowRiskColor { get; set; }
        public IColor GetLowRiskColor() {
            return new IColor(System.Drawing.Color.FromArgb(LowRiskColor));
        }
        public int StopColor { get; set; }
        public IColor GetStopColor() {
            return new IColor(System.Drawing.Color.FromArgb(StopColor));
        }
        public int GoColor { get; set; }
        public IColor GetGoColor() {
            return new IColor(System.Drawing.Color.FromArgb(GoColor));
        }
        public int DisabledColor { get; set; }
        public IColor GetDisabledColor() {
            return new IColor(System.Drawing.Color.FromArgb(DisabledColor));
        }
        public int GraphTitleColor { get; set; }
        public IColor GetGraphTitleColor() {
            return new IColor(System.Drawing.Color.FromArgb(GraphTitleColor));
        }
        public int GraphSubTitleColor { get; set; }
        public IColor GetGraphSubTitleColor() {
            return new IColor(System.Drawing.Color.FromArgb(GraphSubTitleColor));
        }
        public int XColor { get; set; }
        public IColor GetXColor() {
            return new IColor(System.Drawing.Color.FromArgb(XColor));
        }
        public int YColor { get; set; }
        public IColor GetYColor() {
            return new IColor(System.Drawing.Color.FromArgb(YColor));
        }
        public int GraphOutlineColor { get; set; }
        public IColor GetGraphOutlineColor() {
            return new IColor(System.Drawing.Color.FromArgb(GraphOutlineColor));
        }

        /// <summary>
        /// Compares codes case-insensitively, so "usd" and "USD" both give "$"; CurrencySymbol
        /// passes keys not listed here through unchanged.
        /// </summary>
        private static readonly Dictionary<string, string>
            CurrencySymbolMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "USD", "$"   },
            { "EUR", "€"   },
            { "GBP", "£"   },
            { "MYR", "RM"   },
            { "y", "¥"   },
            { "JPY", "¥"   },
            { "INR", "र"   },
            { "ZAR", "R"   },
            { "DKK", "kr."  }
        };
        /// <summary>
        /// Holds the raw value last assigned, which may be a code such as "EUR" or an already
        /// resolved symbol.
        /// </summary>
        private string _currencySymbol;
        /// <summary>
        /// Reads resolve the stored value: null or empty gives "$", a known code gives its symbol
        /// ("eur" gives "€"), and anything else comes back as stored ("CHF" stays "CHF").
        /// Serializers read through this getter, so a saved theme holds the symbol rather than the
        /// code. Reading "€" back still works, because an unknown key is returned as it is.
        /// </summary>
        public string CurrencySymbol {
            get {
                if (string.IsNullOrEmpty(_currencySymbol))
                    return DEFAULT_CURRENCY;

                return CurrencySymbolMap.TryGetValue(_currencySymbol, out var symbol) ? symbol : _currencySymbol;
            }
            set {
                _currencySymbol = value;
            }
        }
        /// <summary>
        /// Factor applied by GetConvertedCurrencyAmount. The constructor sets it to 1, so amounts
        /// pass through unchanged until a theme sets another rate.
        /// </summary>
        public decimal CurrencyMultiplier { get; set; }
        /// <summary>
        /// Stores the name of an IReportStyle.ChartQuality value as text; it is Standard2D by
        /// default.
        /// </summary>
        public string ChartQuality { get; set; }
        public int ChartTransparencyPercent { get; set; }

        /// <summary>
        /// Serialized form of ChartColorsPalette; change colors by assigning the property or
        /// replacing this list.
        /// </summary>
        public List<int> ChartColorsPaletteIntList { get; set; }

        /// <summary>
        /// Excluded from XML, so only ChartColorsPaletteIntList is written.
        /// </summary>
        [XmlIgnore]
        public List<System.Drawing.Color> ChartColorsPalette {
            // Returns a fresh list on each read, so adding to or editing the returned list does
            // not alter the theme; assign a whole list to make a change stick. A null int list
            // reads as an empty palette.
            get {
                List<System.Drawing.Color> list = new List<System.Drawing.Color>();
                if (ChartColorsPaletteIntList != null) {
                    foreach (int intcolor in ChartColorsPaletteIntList) {
                        list.Add(System.Drawing.Color.FromArgb(intcolor));
                    }
                }
                return list;
            }
            // Always replaces the int list, so assigning null leaves an empty list rather than
            // null. Each color is packed with ToArgb, keeping its alpha.
            set {
                ChartColorsPaletteIntList = new List<int>();
                if (value != null) {
                    foreach (System.Drawing.Color color in value) {
                        ChartColorsPaletteIntList.Add(color.ToArgb());
                    }
                }
            }
        }

        /// <summary>
        /// Static, so every theme shares it, and not readonly, so an assignment anywhere changes it
        /// for all themes. It is parsed once from an HTML hex string when the class is first used.
        /// </summary>
        public static System.Drawing.Color DEFAULT_TABLE_AND_HEADING_IMAGE_COLOR = ColorTranslator.FromHtml("#FF8000");

        /// <summary>
        /// Json.NET passes each item of this list through PaletteJsonConverter when it reads or
        /// writes JSON; XML serialization ignores the attribute.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(
        ItemConverterType = typeof(PaletteJsonConverter)
            )]
        public List<int> ChartTopFivePaletteIntList { get; set; }

        /// <summary>
        /// Converts to and from ChartTopFivePaletteIntList like ChartColorsPalette does: each read
        /// gives a fresh list, and assigning null leaves an empty list.
        /// </summary>
        [XmlIgnore]
        public List<System.Drawing.Color> ChartTopFivePalette {
            get {
                List<System.Drawing.Color> list = new List<System.Drawing.Color>();
                if (ChartTopFivePaletteIntList != null) {
                    foreach (int intcolor in ChartTopFivePaletteIntList) {
                        list.Add(System.Drawing.Color.FromArgb(intcolor));
                    }
                }
                return list;
            }
            set {
                ChartTopFivePaletteIntList = new List<int>();
                if (value != null) {
                    foreach (System.Drawing.Color color in value) {
                        ChartTopFivePaletteIntList.Add(color.ToArgb());
                    }
                }
            }
        }

        public List<int> ChartTwoColorPaletteIntList { get; set; }

        /// <summary>
        /// Backed by ChartTwoColorPaletteIntList with the same fresh-list and null-to-empty rules.
        /// </summary>
        [XmlIgnore]
        public List<System.Drawing.Color> ChartTwoColorPalette {
            get {
                List<System.Drawing.Color> list = new List<System.Drawing.Color>();
                if (ChartTwoColorPaletteIntList != null) {
                    foreach (int intcolor in ChartTwoColorPaletteIntList) {
                        list.Add(System.Drawing.Color.FromArgb(intcolor));
                    }
                }
                return list;
            }
            set {
                ChartTwoColorPaletteIntList = new List<int>();
                if (value != null) {
                    foreach (System.Drawing.Color color in value) {
                        ChartTwoColorPaletteIntList.Add(color.ToArgb());
                    }
                }
            }
        }
        /// <summary>
        /// A property, whereas UseNewRiskMeter2020 and the ReportModernization settings below are
        /// public fields; XmlSerializer and Json.NET write both kinds.
        /// </summary>
        public bool UseNewRiskMeter { get; set; }

        public bool UseNewRiskMeter2020 = false;

        /// <summary>
        /// Defaults for themes that leave the newer layout options alone, such as TahomaBlack: the
        /// newer layout is off, and the colors are HTML hex strings.
        /// </summary>
        public bool ReportModernizationEnabled = false;
        public string ReportModernizationTableType = "";
        public string ReportModernizationPrimaryColor = "#FFC40C";
        public string ReportModernizationSecondaryColor = "#F37321";
        public string ReportModernizationSecondaryColorLighter = "#FAB787";
        public string ReportModernizationTertiaryColor = "#BCBEC0";
        public string ReportModernizationHighlightColor = "#FFF200";

        /// <summary>
        /// The built-in presets set this to the same text as ThemeName when they are created, and
        /// Clone carries it along.
        /// </summary>
        public string ReportModernizationThemeOriginalName = "";

        /// <summary>
        /// Runs before every subclass constructor, so the presets start from these values and their
        /// Create methods then override them. Colors not set here stay 0.
        /// </summary>
        public ReportTheme() {
            // set the default currency to USD
            CurrencySymbol = DEFAULT_CURRENCY;
            CurrencyMultiplier = 1;
            CriticalRiskColor = System.Drawing.Color.FromArgb(145, 36, 62).ToArgb();
            ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString();
            ChartTransparencyPercent = 20;
        }

        /// <summary>
        /// Scales an amount by CurrencyMultiplier using decimal arithmetic; for example, 250 with a
        /// multiplier of 0.9 returns 225.0.
        /// </summary>
        public decimal GetConvertedCurrencyAmount(decimal dollarValue) {
            return dollarValue * CurrencyMultiplier;
        }

        /// <summary>
        /// Renders a sample document with this theme and returns the path of the saved .docx. It
        /// returns an empty string if building or saving fails, so callers must check for "". The
        /// file stays in the temp folder for the caller to open or remove.
        /// </summary>
        public string PreviewTheme() {
            try {
                WordDocument doc = ThemeExample.GenerateThemeExample(this);
                // GetRandomFileName already includes a random extension, so the result looks like
                // name.ext.docx; the random part makes collisions between previews unlikely.
                string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + ".docx";

                // The using block closes the stream before the path is returned, so another
                // program can open the file at once.
                using (FileStream fs = new FileStream(file, FileMode.Create)) {
                    doc.Save(fs);
                }

                return file;
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                return "";
            }
        }

        /// <summary>
        /// Copies each listed setting into a new base ReportTheme, so a clone of a subclass such as
        /// TahomaBlack is a plain ReportTheme. The new instance starts with constructor defaults,
        /// so any member that should be copied has to be assigned here explicitly.
        /// </summary>
        public ReportTheme Clone() {
            ReportTheme theme = new ReportTheme();
            theme.ThemeName = this.ThemeName;
            theme.ReportModernizationThemeOriginalName = this.ReportModernizationThemeOriginalName;
            theme.DefaultFontName = this.DefaultFontName;
            theme.DefaultFontSize = this.DefaultFontSize;
            theme.DefaultTextColor = this.DefaultTextColor;
            theme.Header1Size = this.Header1Size;
            theme.Header2Size = this.Header2Size;
            theme.Header3Size = this.Header3Size;
            theme.Header4Size = this.Header4Size;
            theme.HasBottomBorder = this.HasBottomBorder;
            theme.LineBottomBorder = this.LineBottomBorder;
            theme.DefaultTableFontSize = this.DefaultTableFontSize;
            theme.TableHeaderBackgroundColor = this.TableHeaderBackgroundColor;
            theme.TableHeaderTextColor = this.TableHeaderTextColor;
            theme.TableRowColor = this.TableRowColor;
            theme.TableAtlRowColor = this.TableAtlRowColor;
            theme.TableRowTextColor = this.TableRowTextColor;
            theme.HighRiskColor = this.HighRiskColor;
            theme.MediumRiskColor = this.MediumRiskColor;
            theme.LowRiskColor = this.LowRiskColor;
            theme.GoColor = this.GoColor;
            theme.StopColor = this.StopColor;
            theme.DisabledColor = this.DisabledColor;
            theme.GraphTitleColor = this.GraphTitleColor;
            theme.GraphSubTitleColor = this.GraphSubTitleColor;
            theme.XColor = this.XColor;
            theme.YColor = this.YColor;
            theme.GraphOutlineColor = this.GraphOutlineColor;
            theme.UseNewRiskMeter = this.UseNewRiskMeter;

            // The palette setters build new int lists, so the clone's palettes do not share
            // storage with this theme's.
            theme.ChartColorsPalette = this.ChartColorsPalette.ToList();
            theme.ChartTopFivePalette = this.ChartTopFivePalette.ToList();
            theme.ChartTwoColorPalette = this.ChartTwoColorPalette.ToList();


            theme.ChartQuality = this.ChartQuality;
            theme.ChartTransparencyPercent = this.ChartTransparencyPercent;

            theme.UseNewRiskMeter2020 = this.UseNewRiskMeter2020;
            theme.ReportModernizationEnabled = this.ReportModernizationEnabled;
            theme.ReportModernizationTableType = this.ReportModernizationTableType;
            theme.ReportModernizationPrimaryColor = this.ReportModernizationPrimaryColor;
            theme.ReportModernizationSecondaryColor = this.ReportModernizationSecondaryColor;
            theme.ReportModernizationSecondaryColorLighter = this.ReportModernizationSecondaryColorLighter;
            theme.ReportModernizationTertiaryColor = this.ReportModernizationTertiaryColor;
            theme.ReportModernizationHighlightColor = this.ReportModernizationHighlightColor;

            return theme;
        }

        /// <summary>
        /// Rewrites entries of ChartTopFivePaletteIntList written as "#RRGGBB" into integers, then
        /// lets Json.NET map the object onto ReportTheme. The JObject passed in is changed in
        /// place.
        /// </summary>
        public static ReportTheme FromJson(JObject themeObj) {
            JArray palette = themeObj["ChartTopFivePaletteIntList"] as JArray;

            // If the palette is missing or is not an array, the as-cast gives null and the loop is
            // skipped.
            for (var i = 0; palette != null && i < palette.Count; i++) {
                var item = palette[i].ToString();
                // Entries that do not start with "#" are left for the deserializer and its item
                // converter.
                if (item.StartsWith("#")) {

                    var hex = item.Substring(1);
                    // Parses the digits after "#" as base 16, so "#FF8000" becomes 16744448. Text
                    // that is not valid hex throws, and the exception propagates out of FromJson.
                    int rgbInt = Convert.ToInt32(hex, 16);
                    palette[i] = rgbInt;
                }
            }
            // Properties missing from the JSON keep the values set by the constructor and the
            // field initializers.
            ReportTheme theme = themeObj.ToObject<ReportTheme>();
            return theme;
        }
    }
}
