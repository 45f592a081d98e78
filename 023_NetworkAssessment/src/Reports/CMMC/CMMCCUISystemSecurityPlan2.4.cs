/*
 * Turns localized checklist answer labels into a result enum for the CUI system security plan, and
 * holds shared Word formatting objects for building report runs. StringToResult looks up five
 * labels from the CMMCAssessorChecklist resources and returns the enum value of the first label
 * that matches; anything else gives None. The static fields are created once and shared by all
 * code in the class.
 */
using System;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using Utility;
using static NetworkAssessment.Reports.CMMC.CMMCCUISystemSecurityPlan2;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCCUISystemSecurityPlan2
    {
        /// <summary>
        /// None is the fallback returned when the input matches no known label.
        /// </summary>
        public enum YesNoPlannedNACuiResult
        {
            None,
            Yes,
            NoUnmitigated,
            NoMitigated,
            Planned,
            NotApplicable
        }

        /// <summary>
        /// theString must not be null, because Equals is called on it. The match is ordinal and
        /// case-sensitive, so with the default labels "Yes" gives Yes while "yes" gives None.
        /// </summary>
        public static YesNoPlannedNACuiResult StringToResult(string theString)
        {
            //S213	Yes	
            //S214	No	
            //S215	N/A	
            //S217	Planned	
            //S216	Yes w/CCW

            string yes = IL8NHelper._getstring("CMMCAssessorChecklist", "S213", "Yes"); //Yes
            string noUnmit = IL8NHelper._getstring("CMMCAssessorChecklist", "S214", "No");  //No
            string na = IL8NHelper._getstring("CMMCAssessorChecklist", "S215", "N/A"); //N/A
            string planned = IL8NHelper._getstring("CMMCAssessorChecklist", "S217", "Planned"); //Planned
            // The S216 label, "Yes w/CCW" by default, is the one that maps to NoMitigated below.
            string noMit = IL8NHelper._getstring("CMMCAssessorChecklist", "S216", "Yes w/CCW"); //Yes w/CCW

            YesNoPlannedNACuiResult ret = YesNoPlannedNACuiResult.None;
            if (theString.Equals(yes))
            {
                ret = YesNoPlannedNACuiResult.Yes;
            }
            else if (theString.Equals(noMit))
            {
                ret = YesNoPlannedNACuiResult.NoMitigated;
            }
            else if (theString.Equals(noUnmit))
            {
                ret = YesNoPlannedNACuiResult.NoUnmitigated;
            }
            else if (theString.Equals(planned))
            {
                ret = YesNoPlannedNACuiResult.Planned;
            }
            else if (theString.Equals(na))
            {
                ret = YesNoPlannedNACuiResult.NotApplicable;
            }
            return ret;
        }

        /// <summary>
        /// These are static, so one instance of each is reused by every report built in this
        /// process.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// The run text is the localized S9999 label, created through CreateRunColor with the color
        /// "red".
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("CUI System Security Plan", "S9999", "RED"), false, false, false, "red");
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static ExtendedBoolean italicOn = ExtendedBoolean.On;

        public CMMCCUISystemSecurityPlan2()
        {
        }
    }
}
