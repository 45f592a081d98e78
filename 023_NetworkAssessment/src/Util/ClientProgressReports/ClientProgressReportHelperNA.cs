/*
 * Answers questions about a report template's sections: whether a section is included, which
 * included section comes last, and whether a custom title or text should replace the one the
 * report supplies. The lookups by section id walk ClientProgressReportSections in list order, skip
 * sections with a null or empty SectionId, and stop at the first section whose id matches by
 * case-sensitive Equals. When the template is null or no section matches, those methods fall back
 * to a fixed answer: included, the caller's original title or text, not customised, or null.
 */
using System;
using System.Windows.Forms;

namespace NetworkAssessment.Util.ClientProgressReports
{
    public class ClientProgressReportHelperNA
    {
        /// <summary>
        /// Each ID and TITLE pair holds the same text.
        /// </summary>
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_SCHEDULED_REPORT_WIZARD_DESCRIPTION_ID = "Schedule Report Wizard Description";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_SCHEDULED_REPORT_WIZARD_DESCRIPTION_TITLE = "Schedule Report Wizard Description";

        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_COVER_PAGE_TITLE_ID = "Cover Page Title";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_COVER_PAGE_TITLE_TITLE = "Cover Page Title";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_COVER_PAGE_ASSESSMENT_TEXT_ID = "Cover Page Assessment Text";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_COVER_PAGE_ASSESSMENT_TEXT_TITLE = "Cover Page Assessment Text";

        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_HEADER_TITLE_ID = "Header Title";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_HEADER_TITLE_TITLE = "Header Title";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_HEADER_ASSESSMENT_TEXT_ID = "Header Assessment Text";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_HEADER_ASSESSMENT_TEXT_TITLE = "Header Assessment Text";

        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_TITLE_ID = "Title";
        public const string CLIENT_PROGRESS_REPORT_TEMPLATES_TITLE_TITLE = "Title";

        public static bool IncludeSection(ClientProgressReportTemplate crt, string sectionId)
        {
            if (crt != null)
            {
                foreach (ClientProgressReportSection crs in crt.ClientProgressReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        // Only the first section with this id counts; later sections with the same
                        // id are ignored.
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (crs.SectionInclude)
                            {
                                return true;
                            }

                            return false;
                        }
                    }
                }
            }

            // Defaults to true: templates don't always come with sections.
            return (true);
        }

        /// <summary>
        /// Returns the id of the last section with SectionInclude set, by list position rather than
        /// SectionOrder; for sections A (included), B (excluded), C (included) the result is "C".
        /// Gives an empty string when the template is null or nothing is included; unlike the id
        /// lookups, sections with empty ids are not skipped here.
        /// </summary>
        public static string GetLastIncludedSectionId(ClientProgressReportTemplate crt)
        {
            string lastSectionId = "";

            if (crt != null)
            {
                foreach (ClientProgressReportSection crs in crt.ClientProgressReportSections)
                {
                    if (crs.SectionInclude)
                    {
                        lastSectionId = crs.SectionId;
                    }
                }
            }

            return lastSectionId;
        }

        /// <summary>
        /// Returns the matching section's SectionCustomTitle only when it differs from its stored
        /// SectionOriginalTitle; otherwise, or with no match, it returns the caller's
        /// originalSectionTitleFromReport, not the stored original. For example stored original
        /// "Summary" with custom "Overview" gives "Overview", while custom "Summary" gives whatever
        /// the caller passed.
        /// </summary>
        public static string GetCustomOrOriginalSectionTitle(ClientProgressReportTemplate crt, string sectionId, string originalSectionTitleFromReport)
        {
            if (crt != null)
            {
                foreach (ClientProgressReportSection crs in crt.ClientProgressReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (!crs.SectionCustomTitle.Equals(crs.SectionOriginalTitle))
                            {
                                return crs.SectionCustomTitle;
                            }
                            return originalSectionTitleFromReport;
                        }
                    }
                }
            }
            return originalSectionTitleFromReport;
        }

        /// <summary>
        /// Same rule as the title method, applied to SectionCustomText and SectionOriginalText.
        /// </summary>
        public static string GetCustomOrOriginalSectionText(ClientProgressReportTemplate crt, string sectionId, string originalSectionTextFromReport)
        {
            if (crt != null)
            {
                foreach (ClientProgressReportSection crs in crt.ClientProgressReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (!crs.SectionCustomText.Equals(crs.SectionOriginalText))
                            {
                                return crs.SectionCustomText;
                            }
                            return originalSectionTextFromReport;
                        }
                    }
                }
            }
            return originalSectionTextFromReport;
        }

        /// <summary>
        /// Runs the title and text lookups separately, each scanning the sections on its own; both
        /// ref arguments are overwritten and their incoming values are not read.
        /// </summary>
        public static void GetSectionTitleAndText(ClientProgressReportTemplate crt, ref string sectionTitle, ref string sectionText, string sectionId, string originalSectionTitleFromReport, string originalSectionTextFromReport)
        {
            sectionTitle = GetCustomOrOriginalSectionTitle(crt, sectionId, originalSectionTitleFromReport);
            sectionText = GetCustomOrOriginalSectionText(crt, sectionId, originalSectionTextFromReport);
        }

        /// <summary>
        /// True only when a matching section's custom text differs from its stored original; a null
        /// template or missing section gives false.
        /// </summary>
        public static bool SectionTextCustomDifferent(ClientProgressReportTemplate crt, string sectionId)
        {
            if (crt != null)
            {
                foreach (ClientProgressReportSection crs in crt.ClientProgressReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (!crs.SectionCustomText.Equals(crs.SectionOriginalText))
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as SectionTextCustomDifferent, applied to the title; sectionId is taken by
        /// ref, so callers must pass a variable, but the method only reads it.
        /// </summary>
        public static bool SectionTitleCustomDifferent(ClientProgressReportTemplate crt, ref string sectionId)
        {
            if (crt != null)
            {
                foreach (ClientProgressReportSection crs in crt.ClientProgressReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (!crs.SectionCustomTitle.Equals(crs.SectionOriginalTitle))
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first section whose id matches, or null when the template is null or nothing
        /// matches, so callers must check for null.
        /// </summary>
        public static ClientProgressReportSection GetClientProgressReportSection(ClientProgressReportTemplate crt, string sectionId)
        {
            if (crt != null)
            {
                foreach (ClientProgressReportSection crs in crt.ClientProgressReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            return crs;
                        }
                    }
                }
            }
            return null;
        }
    }
}
