/*
 * Static formatting objects shared by this partial report class: a report style that starts null,
 * a colour object, a single underline, and two runs each holding a period.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.style;
using System;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPRISO27001PoliciesAndProcedures2
    {
        private static IReportStyle _reportStyle = null;

        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        /// <summary>
        /// Only the period text is set when this is created; no colour or bold formatting is
        /// applied.
        /// </summary>
        public static Run periodRedBoldRun = new Run(".");
    }
}
