/*
 * Holds settings for one change report run: the report style, an optional custom template, and the
 * id of the last section included, which starts empty.
 */
using System;
using System.Windows.Forms;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Drawing;
using Ionic.Zip;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
   public class NetworkFullDetailChangeReportVariables
   {
      public style.IReportStyle _reportStyle;
      public NetworkAssessment.Util.CustomReports.CustomReportTemplate customReportTemplate = null;
      public String lastIncludedSectionId = "";
   }
}
