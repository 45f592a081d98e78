/*
 * Supplies the security plan report with shared static formatting values: an underline style,
 * period runs, a red colored run and an italic flag. It also holds a nested container for one
 * assessment's inputs and an enum of the answer states a requirement can take.
 * GetReportFilenameNoExtension builds the report file name from the localized base title and the
 * standard's identity.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Ionic.Zip;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class CM2SystemSecurityPlan
    {
        static bool level1 = false;
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// The run's text comes from the localized "RED" string, and CreateRunColor is given the
        /// color name "red".
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("CM2 System Security Plan", "S9999", "RED") /* RED */, false, false, false, "red");
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static ExtendedBoolean italicOn = ExtendedBoolean.True;

        /// <summary>
        /// The constructor sets only standard and iso, so controls, requirements and poam start as
        /// null.
        /// </summary>
        public class SSPAssessmentVariables
        {
            public Standard standard;
            public string iso;
            public List<AssessmentControlItem> controls;
            public List<AssessmentRequirementsItem> requirements;
            public POAM poam;
            public SSPAssessmentVariables(Standard standard, string iso)
            {
                this.standard = standard;
                this.iso = iso;
            }
            /// <summary>
            /// CMMC standards get name and variant, NIST 800-171 and 800-171A standards get the
            /// name only, and any other standard gets the plain localized title. For example, a
            /// CMMC standard named N with variant V gives "N - V - System Security Plan" when the
            /// title is not localized.
            /// </summary>
            public string GetReportFilenameNoExtension()
            {
                var filenameNoExtension = IL8NHelper._getstring(category, "S1", "System Security Plan");
                var reportFileName = filenameNoExtension;
                if (standard.IsCmmc20Level1() || standard.IsCmmc20Level2() || standard.IsCmmc213Level2())
                {
                    reportFileName = standard.Name + " - " + standard.Variant + " - " + filenameNoExtension;
                }
                else if (standard.IsNist800171() || standard.IsNist800171A())
                {
                    reportFileName = standard.Name + " - " + filenameNoExtension;
                }
                return reportFileName;
            }
        }

        /// <summary>
        /// None is the first member, so a field of this type that is never assigned reads as None.
        /// </summary>
        public enum YesNoPlannedNAResult
        {
            None, Yes, YesPoam, Planned, NoUnmitigated, NotApplicable, NotRequired, Partially
        }
    }
}
