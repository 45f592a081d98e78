/*
 * Holds shared pieces for the large full detail report class: localized label getters for computer
 * groupings, colors, fonts and sizes for Word output, and small holder types plus access-control
 * flag enums. The label getters pick between an "Other" wording and a "No Domain" wording from a
 * caller-supplied flag, so callers should pass the same flag to every getter to keep headings
 * consistent. All settings are static fields, so a change to one affects every report the class
 * builds in the process.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        

        /// <summary>
        /// Each label getter passes the report category, a string key and default English text to
        /// IL8NHelper._getstring; keep each key and its text together when editing.
        /// </summary>
        public static string GetOtherString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S342000", "Other");
        }

        /// <summary>
        /// When renameNoDomainToOther is true the result goes through the localized "Other" lookup;
        /// when false the fixed "No Domain" text is returned with no lookup, so it is not
        /// translated.
        /// </summary>
        public static string GetOtherOrNoDomainString(bool renameNoDomainToOther)
        {
            if (renameNoDomainToOther)
            {
                return GetOtherString();
            }
            else
            {
                return "No Domain";
            }
        }
        /// <summary>
        /// Same choice as GetOtherOrNoDomainString, but the true branch yields the "Other
        /// Computers" label; the false branch returns the same untranslated "No Domain" text.
        /// </summary>
        public static string GetOtherComputersOrNoDomainString(bool renameNoDomainToOther)
        {
            if (renameNoDomainToOther)
            {
                return GetOtherComputersString();
            }
            else
            {
                return "No Domain";
            }
        }

        public static string GetOtherComputersString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S342001", "Other Computers");
        }

        public static string GetOtherComputersByOsString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S342002", "Other Computers by OS");
        }

        public static string GetNoDomainComputersByOsString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S342006", "No Domain Computers by OS");
        }
        
        /// <summary>
        /// Unlike the two getters above, both branches here go through the localized lookup, each
        /// with its own key.
        /// </summary>
        public static string GetOtherOrNoDomainComputersByOsString(bool renameNoDomainToOther)
        {
            if (renameNoDomainToOther)
            {
                return GetOtherComputersByOsString();
            }
            else
            {
                return GetNoDomainComputersByOsString();
            }
        }

        public static string GetOtherEndpointsString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S342003", "Other Endpoints");
        }
        
        public static string GetActiveDirectoryComputersString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers");
        }


        public static string GetActiveDirectoryComputersByOsString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S496", "Active Directory Computers by OS");
        }

        public static string GetWorkgroupComputersString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S613", "Workgroup Computers");
        }
        

        public static string GetWorkgroupComputersByOsString()
        {
            return IL8NHelper._getstring("Full Detail Report", "S614", "Workgroup Computers by OS");
        }


        /// <summary>
        /// WordprocessingML main namespace, used to form XName values for Word XML elements.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Table shading as System.Drawing colors: a light gray for alternate rows, a darker gray
        /// for header rows, and a mid gray named for disabled content.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(242, 242, 242);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _disabledGray = System.Drawing.Color.FromArgb(180, 180, 180);


        /// <summary>
        /// Hex RGB strings with no leading '#', unlike the System.Drawing colors above; this
        /// alternate row color is separate from _colorAlternateRowColor.
        /// </summary>
        public static String alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static String domianHeadingColor = "555555";
        public static Boolean withHyperLinks = true;

        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Per-report state kept in an instance rather than static fields; bookmarkidAndTargetDict
        /// starts empty and customReportTemplate starts null, so code reading the template must
        /// handle null.
        /// </summary>
        public class NetworkLargeFullDetail2Variables
        {
            public IReportStyle _reportStyle;
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
            public string affectedTextCategory = "Full Detail Report";
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// One summary entry: the constructor copies its three arguments straight into the fields,
        /// which otherwise default to empty strings and zero indent.
        /// </summary>
        public class AzureAssessmentSummaryStorage
        {
            public string valueName = "";
            public string value = "";
            public int indent = 0;

            public AzureAssessmentSummaryStorage(string ValueName, string Value, int Indent)
            {
                valueName = ValueName;
                value = Value;
                indent = Indent;
            }
        }

        /// <summary>
        /// Bit values match the Windows ACE header flags, so a flags value can be tested with
        /// bitwise AND against these members.
        /// </summary>
        [Flags]
        private enum AceFlags : int
        {
            ObjectInheritAce = 1,
            ContainerInheritAce = 2,
            NoPropagateInheritAce = 4,
            InheritOnlyAce = 8,
            InheritedAce = 16,
        }

        [Flags]
        private enum AceType : int
        {
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2,
        }

        /// <summary>
        /// Bits of a Windows access mask; the underlying type is uint because GenericRead sets the
        /// top bit, which would not fit as a positive int.
        /// </summary>
        [Flags]
        private enum Mask : uint
        {
            FileReadData = 0x00000001,
            FileWriteData = 0x00000002,
            FileAppendData = 0x00000004,
            FileReadEA = 0x00000008,
            FileWriteEA = 0x00000010,
            FileExecute = 0x00000020,
            FileDeleteChild = 0x00000040,
            FileReadAttributes = 0x00000080,
            FileWriteAttributes = 0x00000100,
            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,
            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000,
        }




        /// <summary>
        /// this are colors used for the document
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Word library colors for text: a dark gray built from RGB, plain black, and blue for
        /// hyperlinks, each created once and shared.
        /// </summary>
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");

        /// <summary>
        /// Bitmaps read from the project resources when the class is first used.
        /// </summary>
        public static System.Drawing.Bitmap imageSc = NetworkAssessment.Properties.Resources.seccenter;
        public static System.Drawing.Bitmap imageSv = NetworkAssessment.Properties.Resources.wservices2;
        public static int tableFontSize = 20;

        /// <summary>
        /// Static, so one profiler is shared by every report run in the process.
        /// </summary>
        public static global::Utility.Profiling.ProfilerLogger Profiler = new global::Utility.Profiling.ProfilerLogger(false, @"C:\temp\NetworkLargeFullDetail2ProfileLog.txt");
    }
}
