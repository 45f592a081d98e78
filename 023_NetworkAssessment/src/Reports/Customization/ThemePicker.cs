/*
 * Keeps one process-wide list of report themes and lets callers look themes up by name, add or
 * replace them, and read or persist the chosen one. Built-in themes are created once when the
 * class loads, and custom themes are appended later from the *.xml files in a theme folder. That
 * folder also holds a plain-text marker file naming the selected theme. GetGlobalReportTheme loads
 * the folder's custom themes on its first call only, so themes saved afterwards are not picked up
 * until AddTheme or UpdateTheme is called. Every public method catches its own exceptions, writes
 * the message to the console and then returns a fallback or does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using static NetworkAssessment.style.IReportStyle;

namespace NetworkAssessment.Reports.Customization
{

    public class ThemePicker
    {
        /// <summary>
        /// Name of the marker file, with no extension, so the "*.xml" scan in LoadCustomThemes
        /// never reads it as a theme.
        /// </summary>
        public const string SELECTED_THEME_FILENAME = "selected_theme";
        public const string DEFAULT_THEME = "Default Style";
        public const string DEFAULT_THEME_NDPRO = "Modern Graphite";
        /// <summary>
        /// Set once GetGlobalReportTheme has run LoadCustomThemes, and never reset.
        /// </summary>
        private static bool _customThemesInitialized = false;

        /// <summary>
        /// Shared by every caller. Names are matched with case-sensitive string equality, and
        /// lookups return the first match in list order.
        /// </summary>
        private static List<ReportTheme> _themeList = new List<ReportTheme>
        {
           DefaultTheme.Create(),
           Helvetica.Create(),
           HelveticaEarth.Create(),
           TimesNewRoman.Create(),
           OptimaBlue.Create(),
           TahomaBlack.Create(),
           Theme2020ModernBlueAndGreen.Create(),
           Theme2020ModernBlueAndRed.Create(),
           Theme2020ModernGreen.Create(),
           Theme2020ModernPurple.Create(),
           Theme2020ModernOrange.Create(),
           Theme2020ModernRed.Create(),
           Theme2020ModernBlack.Create()
        };

        /// <summary>
        /// Add theme to the internal list of themes
        /// </summary>
        /// <param name="theme"></param>
        public static void AddTheme(ReportTheme theme)
        {
            try
            {
                // A null theme is ignored silently, while a duplicate name is reported through the
                // catch below. Neither case changes the list.
                if (theme == null)
                {
                    return;
                }
                else if (_themeList.Any(t => t.ThemeName == theme.ThemeName))
                {
                    throw (new Exception("Theme with same name already exists"));
                }
                else
                {
                    _themeList.Add(theme);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Updates theme to the list of themes
        /// </summary>
        /// <param name="theme"></param>
        public static void UpdateTheme(ReportTheme theme)
        {
            try
            {
                if (theme == null)
                {
                    return;
                }
                // Only an entry that is a CustomTheme can be replaced, so a custom theme cannot
                // overwrite a built-in one with the same name. If no entry matches, nothing is
                // added.
                var oldTheme = _themeList.FirstOrDefault(t => t.ThemeName == theme.ThemeName && t is CustomTheme);
                if (oldTheme != null)
                {
                    // Reinserting at the same index keeps the theme's position in GetAllThemes and
                    // GetAllThemeNames.
                    var index = _themeList.IndexOf(oldTheme);
                    _themeList.RemoveAt(index);
                    _themeList.Insert(index, theme);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Gets the specified theme.
        /// </summary>
        /// <param name="themeName">Name of the theme.</param>
        /// <returns></returns>
        public static ReportTheme GetTheme(string themeName)
        {
            try
            {
                var theme = _themeList.FirstOrDefault(t => t.ThemeName == themeName);

                // An unknown or null name yields a new DefaultTheme instance, not an entry from
                // the list.
                return theme ?? DefaultTheme.Create();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                return DefaultTheme.Create();
            }
        }

        /// <summary>
        /// Gets the all themes.
        /// </summary>
        /// <returns></returns>
        public static List<ReportTheme> GetAllThemes()
        {
            // Callers get a new list, so adding or removing items in it leaves the shared list
            // unchanged. The theme objects themselves are still shared.
            return new List<ReportTheme>(_themeList);
        }

        /// <summary>
        /// Gets the names off all themes in the list
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllThemeNames()
        {
            var names = new List<string>();
            foreach (var theme in _themeList)
            {
                names.Add(theme.ThemeName);
            }

            return names;
        }

        /// <summary>
        /// Creates CustomTheme objects from Xml files stored on the theme path and saves those in collection holder
        /// </summary>
        /// <param name="themePath"></param>
        public static void LoadCustomThemes(string themePath)
        {
            try
            {
                if (!Directory.Exists(themePath))
                {
                    return;
                }

                var serializer = new XmlSerializer(typeof(CustomTheme));
                // DTDs are skipped and no external resources are resolved while the theme files
                // are parsed.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

                var xmlThemes = Directory.GetFiles(themePath, "*.xml");
                foreach (var xmlThemesFile in xmlThemes)
                {
                    using (var sr = new StreamReader(xmlThemesFile))
                    using (var xmlReader = XmlReader.Create(sr, readerSettings))
                    {
                        // The catch is outside the loop, so an exception from one file stops the
                        // remaining files from being read.
                        var globalTheme = serializer.Deserialize(xmlReader) as ReportTheme;
                        if (globalTheme != null)
                        {
                            // A file whose name matches an existing theme, whether built-in or
                            // loaded earlier, is skipped.
                            if (!_themeList.Any(t => t.ThemeName == globalTheme.ThemeName))
                            {
                                _themeList.Add(globalTheme);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Returns the instance of the selected theme to be used by report
        /// </summary>
        /// <param name="themePath"></param>
        /// <returns></returns>
        public static ReportTheme GetGlobalReportTheme(string themePath, bool isNdPro)
        {
            try
            {
                if (!Directory.Exists(themePath))
                {
                    // A missing folder returns a fresh fallback before the one-time load is tried,
                    // so the load can still run on a later call.
                    return isNdPro ? Theme2020ModernBlack.Create() : DefaultTheme.Create();
                }
                if (!_customThemesInitialized)
                {
                    LoadCustomThemes(themePath);
                    // The flag is set even if loading failed, because LoadCustomThemes swallows
                    // its own exceptions.
                    _customThemesInitialized = true;
                }

                var selectedThemeName = DEFAULT_THEME;
                if (isNdPro)
                    selectedThemeName = DEFAULT_THEME_NDPRO;

                var selectedThemeFilePath = Path.Combine(themePath, SELECTED_THEME_FILENAME);

                // update selected flag if selected theme value is overwritten
                if (File.Exists(selectedThemeFilePath))
                    selectedThemeName = File.ReadAllText(selectedThemeFilePath);

                var selectedTheme = _themeList.FirstOrDefault(t => t.ThemeName == selectedThemeName);
                // An unmatched name falls back by product flag. For example, with isNdPro false
                // and a marker naming a deleted theme, the result is DefaultTheme.Create().
                return isNdPro ? selectedTheme ?? Theme2020ModernBlack.Create() : selectedTheme ?? DefaultTheme.Create();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                return isNdPro ? Theme2020ModernBlack.Create() : DefaultTheme.Create();
            }
        }

        /// <summary>
        /// Writes this theme to the xml file at the selected location
        /// </summary>
        /// <param name="themePath"></param>
        public static void SetGlobalReportTheme(string themePath, string themeName)
        {
            try
            {
                // Nothing is written unless both strings are non-blank, the folder exists and the
                // name is already in the list.
                if (!(!string.IsNullOrWhiteSpace(themePath) && !string.IsNullOrWhiteSpace(themeName) && Directory.Exists(themePath) && _themeList.Any(t => t.ThemeName == themeName)))
                {
                    return;
                }

                var fileName = Path.Combine(themePath, SELECTED_THEME_FILENAME);
                // Overwrites any earlier selection. It is read back by GetGlobalReportTheme.
                File.WriteAllText(fileName, themeName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes this theme to the xml file at the selected location
        /// </summary>
        /// <param name="themePath"></param>
        public static void SaveCustomTheme(CustomTheme reportTheme, string themePath)
        {
            try
            {
                if (!Directory.Exists(themePath) || reportTheme == null)
                {
                    return;
                }

                // The theme name becomes the file name, so saving again under the same name
                // overwrites the file. The list itself is not updated here.
                var fileName = Path.Combine(themePath, reportTheme.ThemeName + ".xml");
                var serializer = new XmlSerializer(typeof(CustomTheme));
                using (var sw = new StreamWriter(fileName))
                {
                    serializer.Serialize(sw, reportTheme);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Deletes custom theme from the system
        /// </summary>
        /// <param name="themePath"></param>
        /// <param name="reportTheme"></param>
        public static void DeleteCustomTheme(CustomTheme reportTheme, string themePath)
        {
            try
            {
                if (!Directory.Exists(themePath) || reportTheme == null)
                {
                    return;
                }

                ReportTheme deleteElement= null;
                foreach (var theme in _themeList)
                {
                    // The loop does not stop, so the last entry with a matching name is the one
                    // removed. That entry need not be a custom theme.
                    if (theme.ThemeName.Equals(reportTheme.ThemeName))
                    {
                        deleteElement = theme;
                    }
                }

                if (deleteElement != null)
                {
                    _themeList.Remove(deleteElement);
                }

                var fileName = Path.Combine(themePath, reportTheme.ThemeName + ".xml");
                // File.Delete does not throw when the file is absent, so a theme that was never
                // saved is still removed from the list.
                File.Delete(fileName);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

    }
}
