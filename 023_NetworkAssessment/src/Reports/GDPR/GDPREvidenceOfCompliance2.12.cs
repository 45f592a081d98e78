using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Loio;
using NetworkAssessment.DataSource;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        private static IReportStyle _reportStyle;

        public static RunContentColor redRunContentColor = new RunContentColor();

        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);

        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("GDPR Evidence Of Compliance", "S190", "RED"), false, false, false, "red");
    }
}
