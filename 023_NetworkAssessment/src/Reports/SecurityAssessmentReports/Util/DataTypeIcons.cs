/*
 * Supplies the icon for a sensitive data type, either as a Word Run for document output or as a
 * plain Image. Two static caches, keyed without regard to case, hold Runs at 24 and 48 pixels. The
 * Init methods fill them from embedded resources, and the Run getters read them, falling back to
 * the othercc icon for unknown types. Because the caches are shared process-wide, an Init method
 * must run before its matching getter. GetDataTypeIcon needs no cache and maps the same names
 * straight to resource images.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.SecurityAssessmentReports.Util
{
    public static class DataTypeIcons
    {
        /// <summary>
        /// Both caches compare keys with OrdinalIgnoreCase, so "Visa" and "VISA" find the same Run.
        /// They stay empty until the matching Init method runs.
        /// </summary>
        public static Dictionary<string, Run> dataRunDict24x24 = new Dictionary<string, Run>(System.StringComparer.OrdinalIgnoreCase);
        public static Dictionary<string, Run> dataRunDict48x48 = new Dictionary<string, Run>(System.StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Each Run is added only if its key is missing, so repeated calls keep existing entries
        /// and never throw on duplicate keys. Every Run is built by OfficeApiUtil.GetRunFromImage
        /// with the image, a 48 by 48 size, centred alignment and PNG format.
        /// </summary>
        public static void DataRunDict48x48Init()
        {
            if (!dataRunDict48x48.ContainsKey("visa"))
            {
                dataRunDict48x48.Add("visa", OfficeApiUtil.GetRunFromImage(Properties.Resources.visa, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("visa electron"))
            {
                dataRunDict48x48.Add("visa electron", OfficeApiUtil.GetRunFromImage(Properties.Resources.visaelectron, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("mastercard"))
            {
                dataRunDict48x48.Add("mastercard", OfficeApiUtil.GetRunFromImage(Properties.Resources.mastercard, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("discover card"))
            {
                dataRunDict48x48.Add("discover card", OfficeApiUtil.GetRunFromImage(Properties.Resources.discover, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("diners club united states & canada"))
            {
                dataRunDict48x48.Add("diners club united states & canada", OfficeApiUtil.GetRunFromImage(Properties.Resources.dinersclub, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            // This key reuses the plain mastercard image rather than having its own resource.
            if (!dataRunDict48x48.ContainsKey("mastercard diners club alliance"))
            {
                dataRunDict48x48.Add("mastercard diners club alliance", OfficeApiUtil.GetRunFromImage(Properties.Resources.mastercard, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("american express"))
            {
                dataRunDict48x48.Add("american express", OfficeApiUtil.GetRunFromImage(Properties.Resources.amex, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("ssn"))
            {
                dataRunDict48x48.Add("ssn", OfficeApiUtil.GetRunFromImage(Properties.Resources.ssn, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("dl"))
            {
                dataRunDict48x48.Add("dl", OfficeApiUtil.GetRunFromImage(Properties.Resources.drivers, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict48x48.ContainsKey("ach"))
            {
                dataRunDict48x48.Add("ach", OfficeApiUtil.GetRunFromImage(Properties.Resources.ach, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            // The othercc entry must be present, because GetDataTypeIcon48x48Run falls back to it
            // for every unknown type.
            if (!dataRunDict48x48.ContainsKey("othercc"))
            {
                dataRunDict48x48.Add("othercc", OfficeApiUtil.GetRunFromImage(Properties.Resources.othercc, 48, 48, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
        }
        /// <summary>
        /// Uses the same keys and images as DataRunDict48x48Init, built at 24 by 24. Keep the two
        /// lists in step, since each getter only consults its own dictionary.
        /// </summary>
        public static void DataRunDict24x24Init()
        {
            if (!dataRunDict24x24.ContainsKey("visa"))
            {
                dataRunDict24x24.Add("visa", OfficeApiUtil.GetRunFromImage(Properties.Resources.visa, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("visa electron"))
            {
                dataRunDict24x24.Add("visa electron", OfficeApiUtil.GetRunFromImage(Properties.Resources.visaelectron, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("mastercard"))
            {
                dataRunDict24x24.Add("mastercard", OfficeApiUtil.GetRunFromImage(Properties.Resources.mastercard, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("discover card"))
            {
                dataRunDict24x24.Add("discover card", OfficeApiUtil.GetRunFromImage(Properties.Resources.discover, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("diners club united states & canada"))
            {
                dataRunDict24x24.Add("diners club united states & canada", OfficeApiUtil.GetRunFromImage(Properties.Resources.dinersclub, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("mastercard diners club alliance"))
            {
                dataRunDict24x24.Add("mastercard diners club alliance", OfficeApiUtil.GetRunFromImage(Properties.Resources.mastercard, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("american express"))
            {
                dataRunDict24x24.Add("american express", OfficeApiUtil.GetRunFromImage(Properties.Resources.amex, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("ssn"))
            {
                dataRunDict24x24.Add("ssn", OfficeApiUtil.GetRunFromImage(Properties.Resources.ssn, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("dl"))
            {
                dataRunDict24x24.Add("dl", OfficeApiUtil.GetRunFromImage(Properties.Resources.drivers, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("ach"))
            {
                dataRunDict24x24.Add("ach", OfficeApiUtil.GetRunFromImage(Properties.Resources.ach, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
            if (!dataRunDict24x24.ContainsKey("othercc"))
            {
                dataRunDict24x24.Add("othercc", OfficeApiUtil.GetRunFromImage(Properties.Resources.othercc, 24, 24, HorizontalAlignmentType.Center, ImageFormat.Png));
            }
        }
        /// <summary>
        /// Returns the cached Run for dataType, or the othercc Run when the key is absent; the new
        /// Run assigned first is always replaced. If DataRunDict24x24Init has not run, the fallback
        /// lookup throws KeyNotFoundException, and a null dataType makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static Run GetDataTypeIcon24x24Run(string dataType)
        {
            Run run = new Run();
            if (dataRunDict24x24.ContainsKey(dataType))
            {
                run = dataRunDict24x24[dataType];
            }
            else
            {
                run = dataRunDict24x24["othercc"];
            }
            return run;
        }

        /// <summary>
        /// This is the 48-pixel counterpart of the 24-pixel getter, with the same fallback, and it
        /// needs DataRunDict48x48Init to have run first.
        /// </summary>
        public static Run GetDataTypeIcon48x48Run(string dataType)
        {
            Run run = new Run();
            if (dataRunDict48x48.ContainsKey(dataType))
            {
                run = dataRunDict48x48[dataType];
            }
            else
            {
                run = dataRunDict48x48["othercc"];
            }
            return run;
        }

        /// <summary>
        /// Maps a whole data type name, ignoring case, to its resource image; null, empty or
        /// unlisted names return othercc. Matching is exact rather than by substring, so "VISA"
        /// gets the visa image while a longer name that merely contains visa gets othercc.
        /// </summary>
        public static Image GetDataTypeIcon(string _sData)
        {
            if (string.IsNullOrEmpty(_sData))
            {
                return Properties.Resources.othercc;
            }
            else if (string.Equals(_sData, "visa", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.visa;
            }
            else if (string.Equals(_sData, "visa electron", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.visaelectron;
            }
            else if (string.Equals(_sData, "mastercard", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.mastercard;
            }
            else if (string.Equals(_sData, "discover card", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.discover;
            }
            else if (string.Equals(_sData, "diners club united states & canada", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.dinersclub;
            }
            else if (string.Equals(_sData, "mastercard diners club alliance", System.StringComparison.OrdinalIgnoreCase))
            {
                // Returns the same image as plain mastercard, matching what both Run caches store
                // for this key.
                return Properties.Resources.mastercard;
            }
            else if (string.Equals(_sData, "american express", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.amex;
            }
            else if (string.Equals(_sData, "ssn", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.ssn;
            }
            else if (string.Equals(_sData, "dl", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.drivers;
            }
            else if (string.Equals(_sData, "ach", System.StringComparison.OrdinalIgnoreCase))
            {
                return Properties.Resources.ach;
            }
            return Properties.Resources.othercc;
        }
    }
}
