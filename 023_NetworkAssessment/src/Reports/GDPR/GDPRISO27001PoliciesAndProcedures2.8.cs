/*
 * Static fields shared across the GDPRISO27001PoliciesAndProcedures2 partial class: a category
 * label, a report style slot that starts null, and reusable Word formatting objects.
 */
namespace NetworkAssessment.Reports.GDPR
{
    using Independentsoft.Office.Word;
    using NetworkAssessment.Reports.Customization;
    using NetworkAssessment.Reports.Util;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.style;

    public partial class GDPRISO27001PoliciesAndProcedures2
    {
        private static string category = "GDPR ISO 27001 Policies And Procedures";
        private static IReportStyle _reportStyle = null;

        /// <summary>
        /// Public and static, so every caller shares these instances and any change to one shows up
        /// in all later uses.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
    }
}
