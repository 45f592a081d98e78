/*
 * Decides how each report section is rendered from a user-editable custom report template: whether
 * the section is included, and whether its title and text come from the user's custom values or
 * from the report's own wording. Every lookup walks the template's CustomReportSections list in
 * order and stops at the first entry whose SectionId equals the requested id. With duplicate ids,
 * only the first entry counts. CustomReportSection stores both the original and the custom title
 * and text, and a custom value counts as an override only when it differs from the stored
 * original. CustomReportTemplate groups the sections with naming and audit strings, and
 * CustomReportTemplateCollection holds a list of templates stamped with a UTC modification time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.CustomReports
{
    /// <summary>
    /// Stateless static helpers that are safe to call with a null template. In that case each query
    /// falls back to its default: the section is included, the last included id is an empty string,
    /// the caller's original title or text is used, the Different checks give false, and
    /// GetCustomReportSection gives null.
    /// </summary>
    public class CustomReportHelperNA
    {
        /// <summary>
        /// Each _ID and _TITLE pair below holds an identical string, so a section's id and its
        /// default title read the same. The _ID values fit the sectionId parameters of the lookups
        /// in this class.
        /// </summary>
        public const string CUSTOM_REPORT_TEMPLATES_SCHEDULED_REPORT_WIZARD_DESCRIPTION_ID = "Schedule Report Wizard Description";
        public const string CUSTOM_REPORT_TEMPLATES_SCHEDULED_REPORT_WIZARD_DESCRIPTION_TITLE = "Schedule Report Wizard Description";
        public const string CUSTOM_REPORT_TEMPLATES_COVER_PAGE_TITLE_ID = "Cover Page Title";
        public const string CUSTOM_REPORT_TEMPLATES_COVER_PAGE_TITLE_TITLE = "Cover Page Title";
        public const string CUSTOM_REPORT_TEMPLATES_COVER_PAGE_ASSESSMENT_TEXT_ID = "Cover Page Assessment Text";
        public const string CUSTOM_REPORT_TEMPLATES_COVER_PAGE_ASSESSMENT_TEXT_TITLE = "Cover Page Assessment Text";
        public const string CUSTOM_REPORT_TEMPLATES_HEADER_TITLE_ID = "Header Title";
        public const string CUSTOM_REPORT_TEMPLATES_HEADER_TITLE_TITLE = "Header Title";
        public const string CUSTOM_REPORT_TEMPLATES_HEADER_ASSESSMENT_TEXT_ID = "Header Assessment Text";
        public const string CUSTOM_REPORT_TEMPLATES_HEADER_ASSESSMENT_TEXT_TITLE = "Header Assessment Text";
        public const string CUSTOM_REPORT_TEMPLATES_TITLE_ID = "Title";
        public const string CUSTOM_REPORT_TEMPLATES_TITLE_TITLE = "Title";

        /// <summary>
        /// Returns the SectionInclude flag of the first section whose SectionId equals sectionId.
        /// The comparison is string.Equals, so it is ordinal and case-sensitive: "title" does not
        /// match "Title".
        /// </summary>
        public static bool IncludeSection(CustomReportTemplate crt, string sectionId)
        {
            if (crt != null)
            {
                foreach (CustomReportSection crs in crt.CustomReportSections)
                {
                    // Skipping null or empty ids keeps Equals from being called on null. It also
                    // means an empty sectionId can never match a blank entry.
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (crs.SectionInclude)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;  //include sections we don't find in the template
        }

        /// <summary>
        /// Walks every section in list order and overwrites the result on each included entry. So
        /// it returns the last included entry by list position, which need not be the one with the
        /// highest SectionOrder. Example: A (included), B (included), C (excluded) gives "B".
        /// Unlike the other lookups, this one does not skip empty ids, so a last included entry
        /// with an empty or null id yields that value.
        /// </summary>
        public static string GetLastIncludedSectionId(CustomReportTemplate crt)
        {
            string sectionId = "";
            if (crt != null)
            {
                foreach (CustomReportSection crs in crt.CustomReportSections)
                {
                    if (crs.SectionInclude)
                    {
                        sectionId = crs.SectionId;
                    }
                }
            }
            return sectionId;
        }

        // if the custom section text is different than the original, then use that.
        // otherwise, return the original section text
        // assumes that the sectionId setting is valid
        //
        // crt - Custom Report Template
        public static string GetCustomOrOriginalSectionTitle(CustomReportTemplate crt, string sectionId, string originalSectionTitleFromReport)
        {
            // When the matched section's custom title equals its stored original, the caller's
            // originalSectionTitleFromReport is returned, not SectionOriginalTitle, so the
            // report's current wording is used. Example: original "Title" with custom "Title"
            // returns the caller's argument, while custom "My Title" returns "My Title". A matched
            // section needs a non-null SectionCustomTitle, since Equals is called on it.
            if (crt != null)
            {
                foreach (CustomReportSection crs in crt.CustomReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            // The ordinal comparison means a change in letter case alone already
                            // counts as a custom title.
                            if (!crs.SectionCustomTitle.Equals(crs.SectionOriginalTitle))
                            {
                                return crs.SectionCustomTitle;
                            }
                            else
                            {
                                return originalSectionTitleFromReport;
                            }
                        }
                    }
                }
            }
            return originalSectionTitleFromReport;
        }

        // if the custom section text is different than the original, then use that.
        // otherwise, return the original section text
        // assumes that the sectionId setting is valid
        //
        // crt - Custom Report Template
        public static string GetCustomOrOriginalSectionText(CustomReportTemplate crt, string sectionName, string originalText)
        {
            // Applies the same first-match rule as the title lookup, here to SectionCustomText
            // against SectionOriginalText, with sectionName matched against SectionId. A matched
            // section needs a non-null SectionCustomText.
            if (crt != null)
            {
                foreach (CustomReportSection crs in crt.CustomReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionName))
                        {
                            if (!crs.SectionCustomText.Equals(crs.SectionOriginalText))
                            {
                                return crs.SectionCustomText;
                            }
                            else
                            {
                                return originalText;
                            }
                        }
                    }
                }
            }
            return originalText;
        }

        // if the custom section text is different than the original, then use that.
        // otherwise, return the original section text
        // assumes that the sectionId setting is valid
        //
        // crt - Custom Report Template
        public static void GetSectionTitleAndText(CustomReportTemplate crt, ref string sectionTitle, ref string sectionText, string sectionId, string originalSectionTitleFromReport, string originalSectionTextFromReport = "")
        {
            // Title and text are resolved by two separate scans using the same id. When
            // originalSectionTextFromReport is omitted, sectionText comes back empty unless the
            // template holds custom text that differs from its original.
            sectionTitle = GetCustomOrOriginalSectionTitle(crt, sectionId, originalSectionTitleFromReport);
            sectionText = GetCustomOrOriginalSectionText(crt, sectionId, originalSectionTextFromReport);
        }
        
        // assumes that the sectionId setting is valid
        //
        // crt - Custom Report Template
        public static bool SectionTextCustomDifferent(CustomReportTemplate crt, string sectionId)
        {
            // Uses the same test GetCustomOrOriginalSectionText relies on to pick the custom text.
            // It is true only when the first matching section's custom text differs from its
            // original, and false when the template is null or no id matches.
            if (crt != null)
            {
                foreach (CustomReportSection crs in crt.CustomReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (!crs.SectionCustomText.Equals(crs.SectionOriginalText))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return false;
        }

        // assumes that the sectionId setting is valid
        //
        // crt - Custom Report Template
        public static bool SectionTitleCustomDifferent(CustomReportTemplate crt, ref string sectionId)
        {
            // Same test for the title. sectionId is taken by ref but never assigned here, so the
            // caller's variable is left unchanged.
            if (crt != null)
            {
                foreach (CustomReportSection crs in crt.CustomReportSections)
                {
                    if (!string.IsNullOrEmpty(crs.SectionId))
                    {
                        if (crs.SectionId.Equals(sectionId))
                        {
                            if (!crs.SectionCustomTitle.Equals(crs.SectionOriginalTitle))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return false;
        }

        // assumes that the sectionId setting is valid
        //
        // crt - Custom Report Template
        public static CustomReportSection GetCustomReportSection(CustomReportTemplate crt, string sectionId)
        {
            // Returns the first matching entry itself, which is a reference to a class instance.
            // Any changes made through it alter the section inside the template's list.
            if (crt != null)
            {
                foreach (CustomReportSection crs in crt.CustomReportSections)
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


    // CustomReportSection
    // A section that is included in a report (custom or otherwise)
    // Holds the section id, its order, the original title and text, and the user's
    //      custom title and text, plus whether the section is included
    //
    [Serializable]
    public class CustomReportSection
    {
        /// <summary>
        /// Leaves every field at its initializer default: empty strings, SectionOrder -1,
        /// SectionInclude true and an empty parent-id list.
        /// </summary>
        public CustomReportSection()
        {
        }

        /// <summary>
        /// The custom title and text start equal to the originals, so a new section counts as
        /// unmodified for the Custom-Different checks until a caller changes them.
        /// </summary>
        public CustomReportSection(string sectionId, decimal sectionOrder, string origTitle, string origText)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionOriginalText = origText;
            this.SectionCustomTitle = origTitle;
            this.SectionCustomText = origText;
            this.SectionInclude = true;
            this.ParentSectionId = "";
            this.AtLeastOneOfParentSectionIds = new List<string>();
        }

        /// <summary>
        /// Variant for a section tied to a single parent id; its any-of parent list starts empty.
        /// </summary>
        public CustomReportSection(string sectionId, decimal sectionOrder, string origTitle, string origText, string parentSection)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionOriginalText = origText;
            this.ParentSectionId = parentSection;
            this.AtLeastOneOfParentSectionIds = new List<string>();
            this.SectionCustomTitle = origTitle;
            this.SectionCustomText = origText;
            this.SectionInclude = true;
        }

        /// <summary>
        /// Variant for a section tied to a list of possible parents, with ParentSectionId left
        /// empty. The list is stored as passed, not copied, so later changes to the caller's list
        /// show up here.
        /// </summary>
        public CustomReportSection(string sectionId, decimal sectionOrder, string origTitle, string origText, List<string> atLeastOneOfParentSectionIds)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionOriginalText = origText;
            this.ParentSectionId = "";
            this.AtLeastOneOfParentSectionIds = atLeastOneOfParentSectionIds;
            this.SectionCustomTitle = origTitle;
            this.SectionCustomText = origText;
            this.SectionInclude = true;
        }

        /// <summary>
        /// Sets every field from its arguments, including custom title and text that may differ
        /// from the originals and an explicit include flag.
        /// </summary>
        public CustomReportSection(string sectionId, decimal sectionOrder, string origTitle, string customTitle, string origText, string customText, bool sectionInclude, string parentSection, List<string> atLeastOneOfParentSectionIds)
        {
            this.SectionId = sectionId;
            this.SectionOrder = sectionOrder;
            this.SectionOriginalTitle = origTitle;
            this.SectionCustomTitle = customTitle;
            this.SectionOriginalText = origText;
            this.SectionCustomText = customText;
            this.SectionInclude = sectionInclude;
            this.ParentSectionId = parentSection;
            this.AtLeastOneOfParentSectionIds = atLeastOneOfParentSectionIds;
        }
        public string SectionId = "";
        /// <summary>
        /// Decimal allows orders to fall between existing ones, such as 2.5 between 2 and 3. -1 is
        /// the value left when no constructor sets an order.
        /// </summary>
        public decimal SectionOrder = -1;
        public string SectionOriginalTitle = "";
        public string SectionCustomTitle = "";
        public string SectionOriginalText = "";
        public string SectionCustomText = "";
        public bool SectionInclude = true; //dont write the section out to the report if this is false
        public String ParentSectionId = "";
        public List<string> AtLeastOneOfParentSectionIds = new List<string>(); //one or more section ids can be here
    }

    // CustomReportTemplate
    [Serializable]
    public class CustomReportTemplate
    {
        /// <summary>
        /// A new template gets a freshly generated GUID string, upper-cased so its hex letters are
        /// A to F.
        /// </summary>
        public CustomReportTemplate()
        {
            this.TemplateGuid = Guid.NewGuid().ToString().ToUpper();
        }

        /// <summary>
        /// Uses the given guid instead of generating one, and keeps the passed section list
        /// reference. The dates stay plain strings and are never parsed.
        /// </summary>
        public CustomReportTemplate(string templateName, string derivedFromReportGuid, string createdDate, string createdBy, string lastModified, string lastModifiedBy, string guid, List<CustomReportSection> customReportSections)
        {
            this.TemplateName = templateName;
            this.DerivedFromReportGuid = derivedFromReportGuid;
            this.CreatedDate = createdDate;
            this.CreatedBy = createdBy;
            this.LastModified = lastModified;
            this.LastModifiedBy = lastModifiedBy;
            this.TemplateGuid = guid;
            this.CustomReportSections = customReportSections;
        }
        public string TemplateGuid { get; set; } 
        public string TemplateName = "";
        public string DerivedFromReportGuid = ""; //the report this template is derived from
        public string CreatedDate = "";
        public string CreatedBy = "";
        public string LastModified = "";
        public string LastModifiedBy = "";
        /// <summary>
        /// The order of this list is the order every helper scans, so it decides which duplicate id
        /// wins and which id GetLastIncludedSectionId returns.
        /// </summary>
        public List<CustomReportSection> CustomReportSections = new List<CustomReportSection>();
    }

    [Serializable]
    public class CustomReportTemplateCollection
    {
        public List<CustomReportTemplate> CustomReportTemplates { get; set; }
        public string LastModified { get; set; }
        public CustomReportTemplateCollection()
        {
            this.CustomReportTemplates = new List<CustomReportTemplate>();
            // DateTime.ToString() formats with the current culture, so the text of this stamp
            // depends on the machine's regional settings.
            this.LastModified = System.DateTime.UtcNow.ToString();
        }
    }
}
