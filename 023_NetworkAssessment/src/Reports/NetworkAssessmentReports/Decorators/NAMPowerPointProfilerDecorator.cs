/*
 * Adds trace entries around the PowerPoint assessment report build by subclassing NAMPowerPoint
 * and overriding its generation steps, from the whole-document entry points through cache
 * preloading, layout, individual slides and chart images. Each override writes "Start" to the
 * inherited _profiler, forwards every argument unchanged to the base implementation, and writes
 * "End" in a finally block. The end trace is therefore recorded whether the base step returns or
 * throws. If base code calls one of these virtual members on this instance, virtual dispatch
 * routes the call through the override here, so the traces of inner steps fall between the Start
 * and End of the outer one.
 */
using System;
using NetworkAssessment.Reports.Customization;
using Independentsoft.Office.Presentation;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using System.IO;
using Utility.Profiling.Interfaces;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System.Drawing;
using NetworkAssessment.Survey.Model;
using static NetworkAssessment.Issue;
using Independentsoft.Office.Drawing;
using Independentsoft.Office;
#pragma warning disable IDE0011 // Add braces
#pragma warning disable IDE0018 // Inline variable declaration
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1570 // XML comment has badly formed XML
#pragma warning disable CS1572 // XML comment has a param tag, but there is no parameter by that name
#pragma warning disable CS1573 // Parameter has no matching param tag in the XML comment (but other parameters do)
#pragma warning disable CS1587 // XML comment is not placed on a valid language element
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS1712 // Type parameter has no matching typeparam tag in the XML comment on type
namespace NetworkAssessment.Reports.NetworkAssessmentReports.Decorators
{
    /// <summary>
    /// Forwards every call to the base and adds only trace entries, so it produces whatever the
    /// base produces wherever a NAMPowerPoint is expected.
    /// </summary>
    public class NAMPowerPointProfilerDecorator : NAMPowerPoint
    {
        /// <summary>
        /// The logger is only handed to the base constructor; this class declares no state of its
        /// own and writes through the inherited _profiler.
        /// </summary>
        public NAMPowerPointProfilerDecorator(IProfilerLogger profiler) : base(profiler)
        {
        }

        /// <summary>
        /// Returning from inside try still runs the finally first, so "End" is logged after the
        /// base call has produced the byte array but before the caller receives it.
        /// </summary>
        public override byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, ReportParameterCollection reportParameterCollection)
        {
            // Logged before any argument is used, so a Start entry appears even if the base call
            // fails at once on bad input.
            _profiler.Trace("Start");

            try
            {
                return base.GenerateAssessmentDocumentBytes(theme, reportStyle, newData, oldData, newSurveyIssues, oldSurveyIssues, newIssueExceptionWorksheet, oldIssueExceptionWorksheet, savedServices, reportParameterCollection);
            }
            finally
            {
                // Because this sits in finally, an exception from the base call still reaches the
                // caller after End is logged; nothing is caught or swallowed.
                _profiler.Trace("End");
            }
        }
        /// <summary>
        /// Stream-writing counterpart of the byte-array entry point; outStream is passed through
        /// and is neither opened nor closed at this layer.
        /// </summary>
        public override void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, ReportParameterCollection reportParameterCollection)
        {
            _profiler.Trace("Start");
            try
            {
                base.GenerateAssessmentDocument(theme, reportStyle, outStream, newData, oldData, newSurveyIssues, oldSurveyIssues, newIssueExceptionWorksheet, oldIssueExceptionWorksheet, savedServices, reportParameterCollection);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        protected override void PreloadCaches(AssessmentData newData, AssessmentData oldData)
        {
            // Every override logs the same fixed "Start" and "End" strings; nothing in this class
            // adds the method name or the arguments to the trace.
            _profiler.Trace("Start");

            try
            {
                base.PreloadCaches(newData, oldData);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }

        /// <summary>
        /// The base result is returned as is; the finally block cannot change it, only hold back
        /// its return until End is logged.
        /// </summary>
        protected override CommonSlideData GetLayoutCommonSlideData()
        {
            _profiler.Trace("Start");

            try
            {
                return base.GetLayoutCommonSlideData();
            }
            finally
            {
                _profiler.Trace("End");
            }
        }

        /// <summary>
        /// preparedFor and preparedBy are forwarded untouched; no argument is checked or altered
        /// here, so null handling is left to the base.
        /// </summary>
        protected override void TitleSlide(Presentation presentation, SlideLayout layout1, String preparedFor, String preparedBy)
        {
            _profiler.Trace("Start");

            try
            {
                base.TitleSlide(presentation, layout1, preparedFor, preparedBy);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        protected override void AgendaSlide(Presentation presentation, SlideLayout layout1)
        {
            _profiler.Trace("Start");

            try
            {
                base.AgendaSlide(presentation, layout1);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        /// <summary>
        /// shapeTree and tableOffsetY are passed by ref, so whatever the base assigns to them
        /// reaches the caller directly, and the End trace is written after those assignments.
        /// </summary>
        public override void SetEnvironmentOverviewTableOffsetY(NewSummaryInformation si, ref Independentsoft.Office.Presentation.Drawing.GroupShape shapeTree, ref Unit tableOffsetY)
        {
            _profiler.Trace("Start");

            try
            {
                base.SetEnvironmentOverviewTableOffsetY(si, ref shapeTree, ref tableOffsetY);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }

        /// <summary>
        /// Public like the offset method above, so callers outside the class hierarchy also produce
        /// this trace pair.
        /// </summary>
        public override void EnvironmentSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, IReportStyle reportStyle)
        {
            _profiler.Trace("Start");

            try
            {
                base.EnvironmentSlide(presentation, layout1, data, reportStyle);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        protected override void PatchingSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, IReportStyle reportStyle)
        {
            _profiler.Trace("Start");

            try
            {
                base.PatchingSlide(presentation, layout1, data, reportStyle);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        /// <summary>
        /// Chart overrides return the base Image object itself; the decorator neither copies nor
        /// disposes it, so the caller receives and owns the same instance.
        /// </summary>
        protected override Image GetBarChart(Dictionary<string, int> items, int w, int h, string title)
        {
            _profiler.Trace("Start");

            try
            {
                return base.GetBarChart(items, w, h, title);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }

        protected override Image Get3dBarChart(Dictionary<string, int> items, int w, int h, string title, List<Color> customColors)
        {
            _profiler.Trace("Start");

            try
            {
                return base.Get3dBarChart(items, w, h, title, customColors);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }

        protected override void BuildOsColorMapping(SortedDictionary<string, int> osCounts)
        {
            _profiler.Trace("Start");

            try
            {
                base.BuildOsColorMapping(osCounts);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        protected override Image GetComputersPieChart(SortedDictionary<string, int> items, int w, int h, string title)
        {
            _profiler.Trace("Start");

            try
            {
                return base.GetComputersPieChart(items, w, h, title);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        protected override Image GetOperatingSystemSupportChart(Dictionary<string, int> items, int w, int h, string title)
        {
            _profiler.Trace("Start");

            try
            {
                return base.GetOperatingSystemSupportChart(items, w, h, title);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        /// <summary>
        /// is3D and reportStyle are forwarded as given; this variant and the shorter-signature
        /// RiskAndIssueScoreSlide below are traced independently, so each leaves entries only when
        /// that variant is called.
        /// </summary>
        protected override void RiskAndIssueScoreSlideNew(Presentation presentation, SlideLayout layout1, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newIssueList, List<IssueDetail> oldIssueList, Boolean is3D, IReportStyle reportStyle)
        {
            _profiler.Trace("Start");

            try
            {
                base.RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, newIssueList, oldIssueList, is3D, reportStyle);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        protected override void RiskAndIssueScoreSlide(Presentation presentation, SlideLayout layout1, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newIssueList, List<IssueDetail> oldIssueList)
        {
            _profiler.Trace("Start");

            try
            {
                base.RiskAndIssueScoreSlide(presentation, layout1, newData, oldData, newIssueList, oldIssueList);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        /// <summary>
        /// Each call produces its own Start/End pair, so building several issue slides yields one
        /// pair per invocation.
        /// </summary>
        protected override void IssueSlide(Presentation presentation, SlideLayout layout1, IssueDetail issueDetail)
        {
            _profiler.Trace("Start");

            try
            {
                base.IssueSlide(presentation, layout1, issueDetail);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
        protected override void NextStepsSlide(Presentation presentation, SlideLayout layout1)
        {
            _profiler.Trace("Start");

            try
            {
                base.NextStepsSlide(presentation, layout1);
            }
            finally
            {
                _profiler.Trace("End");
            }
        }
    }
}
