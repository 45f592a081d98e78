/*
 * Holds static Word formatting objects shared by every instance of this partial report class: a
 * report style, a color, an underline and two period runs.
 */
using Independentsoft.Office.Word;
using NetworkDetectiveHelper;
using System;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPRISO27001PoliciesAndProcedures
    {

        /// <summary>
        /// Starts null and is not assigned in this file.
        /// </summary>
        static global::NetworkAssessment.style.IReportStyle _reportStyle = null;
        public static RunContentColor redRunContentColor = new RunContentColor();

        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);

        public static Run periodRun = new Run(".");
        /// <summary>
        /// A separate object from periodRun, though both hold the same "." text.
        /// </summary>
        public static Run periodRedBoldRun = new Run(".");
    }
}
