/*
 * Produces System Security Plan output for selected compliance standards. Serialized assessment
 * strings are first deserialized into shared standard, control, requirement, framework-control and
 * POAM objects. Each standard that passes the CMMC or NIST 800-171 checks then gets its own
 * assessment object, which is populated and handed to GenerateAssessmentDocument.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using MindFusion.Charting;

using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

using NetworkDetectiveHelper;

using System.Collections.Generic;


using A = DocumentFormat.OpenXml.Drawing;
using Hyperlink = DocumentFormat.OpenXml.Wordprocessing.Hyperlink;
using PageOrientationValues = DocumentFormat.OpenXml.Wordprocessing.PageOrientationValues;
using PageSize = DocumentFormat.OpenXml.Wordprocessing.PageSize;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Run = DocumentFormat.OpenXml.Wordprocessing.Run;
using Text = DocumentFormat.OpenXml.Wordprocessing.Text;
using Control = NetworkAssessment.Reports.ComplianceManagerGRC.Util.Control;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    public partial class CM2SystemSecurityPlan {
        public const string category = "CM2 System Security Plan";
        /// <summary>
        /// Returns nothing: output comes only from the GenerateAssessmentDocument calls, one per
        /// qualifying standard, so an empty or non-matching standards list produces no output.
        /// </summary>
        public void GenerateAssessmentDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, AssessmentData ad, string serializedRequirementsAssessment, string serializedControlsAssessment, string selectedStandards, string selectedControls, string poam, string iso, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb) {
            List<Standard> standards = new List<Standard>();
            List<AssessmentControlItem> controls = new List<AssessmentControlItem>();
            List<AssessmentRequirementsItem> requirements = new List<AssessmentRequirementsItem>();
            // get all of the framework controls
            List<Control> allFrameworkControls = new List<Control>();
            // Starts empty and is filled by the deserialization call through its ref parameter.
            POAM poamreco = new POAM();

            // Must run before the loop, because it fills every list and the POAM that the loop
            // reads through ref parameters.
            CMGRCUtil.DeserializeCommonStandardsAssessmentControlsAssessmentRequirementsSelectedControlsPOAMs(
                ref standards, ref controls,
                ref requirements, ref allFrameworkControls, ref poamreco, selectedStandards, serializedControlsAssessment,
                serializedRequirementsAssessment, selectedControls, poam
            );
            foreach (Standard standard in standards) {
                SSPAssessmentVariables assessment = new SSPAssessmentVariables(standard, iso);
                // Only the five listed standard checks lead to a plan; any other standard is
                // skipped silently.
                if (assessment.standard.IsCmmc20Level1() ||
                assessment.standard.IsCmmc20Level2() ||
                assessment.standard.IsCmmc213Level2() ||
                assessment.standard.IsNist800171() ||
                assessment.standard.IsNist800171A()) {
                    // These assignments copy references, so every qualifying standard starts from
                    // the same list objects rather than fresh copies.
                    assessment.controls = controls;
                    assessment.requirements = requirements;
                    // Takes the assessment's own fields by ref, so this call can replace or change
                    // them for this standard.
                    CMGRCUtil.PopulateStandardAssessment(standard, allFrameworkControls, ref assessment.requirements, ref assessment.controls);
                    assessment.poam = poamreco;
                    // Passes the original serialized strings along with the prepared assessment
                    // object.
                    GenerateAssessmentDocument(pcm, theme, reportStyle, ad, serializedRequirementsAssessment, serializedControlsAssessment, selectedStandards, selectedControls, poam, iso, surveys, ovb, assessment);
                }

            }
        }
    }
}
