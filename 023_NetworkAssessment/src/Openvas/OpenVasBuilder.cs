/*
 * Abstract builder that a version-specific OpenVAS implementation fills in to turn scans into
 * report content. That content covers counts and dates, Word detail tables, Excel summary and
 * detail sheets, a PowerPoint results table and survey exception categories. Callers get an
 * instance from OpenVasDirector and use only this interface, so report code never depends on the
 * scanner version.
 */
using System;
using System.Collections.Generic;

using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.SQLite.Data;

using Independentsoft.Office.Word;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Presentation.Drawing;

namespace NetworkAssessment.Openvas
{
    public abstract class OpenVasBuilder
    {
        public abstract bool HasScans();

        public abstract int GetScanCount();

        public abstract int GetTotalHighCount();

        public abstract int GetTotalMediumCount();

        /// <summary>
        /// The isHipaa flag is passed to the implementation, which decides how it changes the
        /// table.
        /// </summary>
        public abstract void AddFullDetailTable(WordDocument assessmentDoc, AssessmentData data,
            bool isHipaa);

        public abstract void AddFullDetailTableReportModernization(WordDocument assessmentDoc, AssessmentData data,
            bool isHipaa);

        public abstract int AddSecurityExceptionWorksheetCategories(Survey.Model.Survey survey);

        public abstract void AddFullDetailExcelVulnerabilitySummary(Workbook book, AssessmentData data);
        
        public abstract void AddFullDetailExcelVulnerabilityDetails(Workbook book, AssessmentData data);

        /// <summary>
        /// The resource count and x, y position go to the implementation for placing the table in
        /// the shape tree.
        /// </summary>
        public abstract void AddSecurityAssessmentPptExternalScanResultsTable(GroupShape shapeTree, int resourceCount, double x, double y);
        
        public abstract void AddHipaaEvidenceVulnerabilityTable(WordDocument doc, List<HIPAAIssueUtil.HIPAACCW> ccwIssue);

        /// <summary>
        /// Gets the date of the oldest scan.
        /// </summary>
        /// <returns>Date.</returns>
        public abstract DateTime GetOldestScanDate();

        /// <summary>
        /// Counterpart of GetOldestScanDate, for the most recent scan.
        /// </summary>
        public abstract DateTime GetNewestScanDate();
    }

}
