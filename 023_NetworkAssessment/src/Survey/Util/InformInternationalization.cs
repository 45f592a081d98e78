/*
 * Looks up survey text in several languages at once: each locale code is mapped to a resource, a
 * fresh IL8NHelper is loaded with that resource, and the requested string is read from it. Results
 * come back as dictionaries keyed by locale code, in the order LocaleList gives. The second
 * NationalizationString overload first finds a string's code by matching its English text in the
 * en-US category, so it depends on GetUS reading the same category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetworkAssessment.IL8N;
using System.Windows.Forms;

namespace NetworkAssessment.Survey.Util
{
    public class InformInternationalization
    {
        #region Default Locale
        /// <summary>
        /// Returns null for any locale not listed here, so callers get no resource rather than an
        /// error; fr-CA and pt-BR are mapped even though LocaleList does not return them.
        /// </summary>
        public static string GetDefaultResource(string locale)
        {
            #region English
            if (locale == "en-US")
                return IL8NResource.en_US.ToString();
            #endregion English
            #region German
            else if (locale == "de-DE")
                return IL8NResource.de_DE.ToString();
            #endregion German
            #region Spanish
            else if (locale == "es-ES")
                return IL8NResource.es_ES;
            #endregion Spanish
            #region French
            else if (locale == "fr-FR")
                return IL8NResource.fr_FR;
            else if (locale == "fr-CA")
                return IL8NResource.fr_CA;
            #endregion French
            #region Italian
            else if (locale == "it-IT")
                return IL8NResource.it_IT;
            #endregion Italian
            #region Dutch
            else if (locale == "nl-NL")
                return IL8NResource.nl_NL;
            #endregion Dutch
            #region Brazilian Portuguese
            else if (locale == "pt-BR")
                return IL8NResource.pt_BR;
            #endregion Brazilian Portuguese
            #region Base
            else
                return null;
            #endregion Base
        }
        #endregion Default Locale

        #region Locale List
        public static List<string> LocaleList()
        {
            // A new list is built on every call, so changes a caller makes do not carry into later
            // calls; these six codes are the only locales the Nationalization methods fill, each
            // once, so Dictionary.Add never meets a duplicate key.
            List<string> returnLocale = new List<string>() {
                "en-US",
                "de-DE",
                "fr-FR",
                "it-IT",
                "nl-NL",
                "es-ES"};
            return returnLocale;
        }
        #endregion Locale List

        #region Nationalization String
        public static Dictionary<string, string> NationalizationString(string category, string stringCode, string defaultString)
        {
            Dictionary<string, string> localeText = new Dictionary<string, string>();

            foreach (string locale in LocaleList())
            {
                // A new helper is loaded per locale so each lookup reads only that locale's
                // resource.
                IL8NHelper helper = new IL8NHelper();
                helper.SetIL8NIniFile(GetDefaultResource(locale), null, null);

                string returnString = helper.GetString(category, stringCode, defaultString);
                localeText.Add(locale, returnString);
            }

            return localeText;
        }
        #endregion Nationalization String
        #region Nationalization String (using categories and defaultString)
        public static Dictionary<string, string> NationalizationString(string category, string defaultString)
        {
            Dictionary<string, string> localeText = new Dictionary<string, string>();

            Dictionary<string, string> usStrings = GetUS(category);

            foreach (string locale in LocaleList())
            {
                try
                {
                    // Matches the English text case-insensitively, e.g. defaultString "Yes" finds
                    // the entry whose value is "yes" and uses its key; First throws when nothing
                    // matches, and the catch below then stores defaultString for that locale.
                    string stringCode = usStrings.First(x => x.Value.ToLower() == defaultString.ToLower()).Key;

                    IL8NHelper helper = new IL8NHelper();
                    helper.SetIL8NIniFile(GetDefaultResource(locale), null, null);

                    string returnString = helper.GetString(category, stringCode, defaultString);
                    localeText.Add(locale, returnString);
                }
                catch
                {
                    // Any failure for this locale, including no match or a null defaultString,
                    // leaves defaultString as the value.
                    localeText.Add(locale, defaultString);
                }
            }

            return localeText;
        }
        #endregion Nationalization String (using categories and defaultString)

        #region Nationalization List
        public static Dictionary<string, List<string>> NationalizationList(string category, List<string> stringCodes, List<string> defaultStrings)
        {
            Dictionary<string, List<string>> localeText = new Dictionary<string, List<string>>();

            foreach (string locale in LocaleList())
            {
                IL8NHelper helper = new IL8NHelper();
                helper.SetIL8NIniFile(GetDefaultResource(locale), null, null);
                // i pairs each code with the default at the same position, so defaultStrings needs
                // at least as many items as stringCodes or ElementAt throws; with codes [A, B]
                // every locale gets a two-item list in that order.
                int i = 0;
                List<string> returnValues = new List<string>();
                foreach (string stringCode in stringCodes)
                {
                    string returnString = helper.GetString(category, stringCodes.ElementAt(i), defaultStrings.ElementAt(i));
                    returnValues.Add(returnString);
                    i++;
                }
                localeText.Add(locale, returnValues);
            }

            return localeText;
        }
        #endregion Nationalization List

        /// <summary>
        /// Loads the en-US resource and returns its entries for one category; the second
        /// NationalizationString overload treats the keys as string codes and the values as English
        /// text.
        /// </summary>
        public static Dictionary<string, string> GetUS(string category)
        {
            IL8NHelper helper = new IL8NHelper();
            helper.SetIL8NIniFile(GetDefaultResource("en-US"), null, null);

            Dictionary<string, string> categoryStrings = helper.GetCategories(category);

            return categoryStrings;
        }
    }
}
