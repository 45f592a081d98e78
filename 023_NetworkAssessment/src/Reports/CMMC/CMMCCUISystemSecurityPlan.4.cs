/*
 * Holds shared Word formatting objects for the security plan report and turns localized checklist
 * answer strings into a fixed result enum. The static fields are built once, when the class is
 * first used, and are shared by every caller. StringToResult looks up the five answer labels on
 * each call and compares the input against them in order.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System;
using System.Linq;
using System.Windows.Forms.VisualStyles;

namespace NetworkAssessment.Reports.CMMC {
    public partial class CMMCCUISystemSecurityPlan {

        public static Underline singleUnderline = new Underline(Independentsoft.Office.Word.UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// The text is the localized "S9999" string with default "RED", colored red.
        /// </summary>
        public static Independentsoft.Office.Word.Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("CUI System Security Plan", "S9999", "RED"), false, false, false, "red");
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Independentsoft.Office.ExtendedBoolean italicOn = Independentsoft.Office.ExtendedBoolean.On;

            /// <summary>
            /// None is returned for any answer that matches none of the five labels.
            /// </summary>
            public enum YesNoPlannedNACuiResult { None, Yes, NoUnmitigated, NoMitigated, Planned, NotApplicable }

            public static YesNoPlannedNACuiResult StringToResult(string theString) {
            string yesStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S213", "Yes");
            string noStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S214", "No");
            string naStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S215", "N/A");
            string plannedStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S217", "Planned");
            string yesCCWStr = IL8NHelper._getstring("CMMCAssessorChecklist", "S216", "Yes w/CCW");

            YesNoPlannedNACuiResult retVal = YesNoPlannedNACuiResult.None;
            // Matching is exact and case-sensitive, so "yes" gives None; a null input throws here.
            if (theString.Equals(yesStr)) {
                retVal = YesNoPlannedNACuiResult.Yes;
            } else if (theString.Equals(yesCCWStr)) {
                retVal = YesNoPlannedNACuiResult.NoMitigated;
            } else if (theString.Equals(noStr)) {
                retVal = YesNoPlannedNACuiResult.NoUnmitigated;
            } else if (theString.Equals(plannedStr)) {
                retVal = YesNoPlannedNACuiResult.Planned;
            } else if (theString.Equals(naStr)) {
                retVal = YesNoPlannedNACuiResult.NotApplicable;
            }
            return retVal;
        }
    }
}
