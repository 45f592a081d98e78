/*
 * Builds the GDPR site walkthrough checklist: a survey with one category holding a single table
 * topic of fixed issues. Each row pairs a checkbox with a read-only description that ends in an
 * ISO 27001 section reference. Generate sets the survey's title and module, delegates the table to
 * AddSiteWalkthroughCategory, then marks topics optional and fills in section numbers. The helper
 * adds the twenty-two rows through SurveyHelper first, and only afterwards attaches localized text
 * to each row by index, so the two blocks must stay in step. No assessment data is read, so each
 * call yields the same content.
 */
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    public class SiteWalkthroughChecklistBuilder
    {
        /// <summary>
        /// Localization category for this class; keys S1 through S25 are looked up within it and
        /// are separate from the same key names used under other builders' category names.
        /// </summary>
        private const string category = "GDPR Site Walkthrough Checklist";

        /// <summary>
        /// Takes no input, so the checklist content is identical for every assessment.
        /// </summary>
        public static Model.Survey Generate()
        {
            Model.Survey survey = new Model.Survey();
            // The title comes from a shared constant, while the localized name uses key S1 with
            // the English text passed as the third argument.
            survey.Name = GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST;
            survey.NameLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S1", "Site Walkthrough Checklist");
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.GDPR;

            SiteWalkthroughChecklistBuilder.AddSiteWalkthroughCategory(survey);

            // Passes false, leaving every checklist topic optional, in contrast with the scan
            // selection worksheet, which passes true.
            SurveyHelper.SetAllTopicsMandatory(survey, false);
            // Numbering runs after the category is added so it covers the single topic created
            // below.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Builds the single category and table. Row text is added in English first and is
        /// localized afterwards by row position.
        /// </summary>
        private static void AddSiteWalkthroughCategory(Model.Survey survey)
        {
            // The category id SITE_WALKTHROUGH_ISSUES and the topic id
            // SITE_WALKTHROUGH_ISSUES_TABLE are fixed strings, so every generated checklist
            // carries the same ids.
            Model.Category category = new Model.Category();
            category.Name = "Issue Checklist";
            category.Id = "SITE_WALKTHROUGH_ISSUES";
            category.Enabled = true;

            Model.Topic topic = new Model.Topic();
            topic.Name = "Issue Checklist";
            topic.Id = "SITE_WALKTHROUGH_ISSUES_TABLE";
            // Uses the table style; the instructions ask the user to tick a box for each issue
            // found, which matches the checkbox column defined below.
            topic.Style = SurveyHelper.TopicStyle.Table;
            topic.NameLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S2", "Issue Checklist");
            topic.Instructions = "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find.  Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.";
            topic.InstructionsLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S3", "As you walk through the site environment, check to see if any of the following security issues are present. Check the box next to any issues that you find. Note: The end of each checklist item includes the associated section in ISO 27001, which details the information security controls necessary to achieve the ISO 27001 standard.");
            topic.Table = new Model.InformTable();
            topic.Table.Permissions = SurveyHelper.TablePermissions.None;
            topic.Table.Columns = new List<Model.InformTableColumn>();
            // Column 0 is the checkbox and column 1 holds the read-only issue text; both headers
            // are a single space rather than a title.
            topic.Table.Columns.Add(new Model.InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " " });
            topic.Table.Columns.Add(new Model.InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " " });
            // The rows list must exist before the helper calls below, which fill it; rows 0
            // through 21 are then read back by index in the localization block.
            topic.Table.Rows = new List<Model.InformTableRow>();

            // Twenty-two rows in fixed order; the number in parentheses at each end is the ISO
            // 27001 section named in the instructions. Adding, removing or reordering a line here
            // shifts every index used in the localization block below.
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Removable media not secure. Left on desks in unsecured office or cubicles or in public areas. (8.3.1)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas.  (8.3.2)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Servers or devices containing sensitive information reside in an insecure area (11.1.1a)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Perimeter of building or site is not physically sound allowing easy break-in (11.1.1b)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Lack of physical access control either manned or unmanned (11.1.1c)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Fire doors on security perimeter found that are not alarmed or monitored (11.1.1e)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Lack of physical intrusion detection system (11.1.1f)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Processing facilities maintained by external parties co-located with the organisation's information processing facilities (11.1.1g)");
            // This row and the next share section 11.1.2a, so the section number alone does not
            // identify a row; only its position does.
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Visitors allowed entry to secured areas without recording date and time (11.1.2a)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Visitors allowed to move unsupervised through secured areas (11.1.2a)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Lack of authentication mechanism to secure areas (11.1.2b)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Lack of physical or electronic audit trail for all access to secure areas (11.1.2c)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Employees, contractors, or external parties in secure area without visible identification (11.1.2d)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Un-monitored third-parties in secure areas (11.1.2e)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Direct access by public to key facilities (11.1.3a)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Obvious signage indicating the presence of information processing activities (11.1.3b)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Computer monitors positioned such that they are visible from outside the facility (11.1.3c)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Directories or internal telephone books identify locations of confidential information processing facilities readily accessible to unauthorised personnel (11.1.3d)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Computer monitors are positioned such they are visible from unauthorised persons during their use (11.2.1b)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Storage facilities are not secured to prevent unauthorised access (11.2.1c)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Lack of cabling security could allow unauthorised access (11.2.3)");
            SurveyHelper.AddInformTableChecklistRow(topic.Table, "Sensitive information on paper found in unlocked areas (11.2.9a)");

            // Each assignment sets Cells[1], the read-only text column, of the row at the same
            // position as its English line above. Row 0 gets S4 and row 21 gets S25, so each key
            // number is the row index plus four.
            topic.Table.Rows[0].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S4", "Removable media not secure. Left on desks in unsecured office or cubicles or in public areas. (8.3.1)");
            topic.Table.Rows[1].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S5", "Hard drives or defunct systems with media left in unsecured offices or cubicles or in public areas. (8.3.2)");
            topic.Table.Rows[2].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S6", "Servers or devices containing sensitive information reside in an insecure area (11.1.1a)");
            topic.Table.Rows[3].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S7", "Perimeter of building or site is not physically sound allowing easy break-in (11.1.1b)");
            topic.Table.Rows[4].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S8", "Lack of physical access control either manned or unmanned (11.1.1c)");
            topic.Table.Rows[5].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S9", "Fire doors on security perimeter found that are not alarmed or monitored (11.1.1e)");
            topic.Table.Rows[6].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S10", "Lack of physical intrusion detection system (11.1.1f)");
            topic.Table.Rows[7].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S11", "Processing facilities maintained by external parties co-located with the organisation's information processing facilities (11.1.1g)");
            topic.Table.Rows[8].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S12", "Visitors allowed entry to secured areas without recording date and time (11.1.2a)");
            topic.Table.Rows[9].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S13", "Visitors allowed to move unsupervised through secured areas (11.1.2a)");
            // Row 10 takes S14. A row inserted above it would need its own key, and every later
            // index here would have to move by one to keep text and translation matched.
            topic.Table.Rows[10].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S14", "Lack of authentication mechanism to secure areas (11.1.2b)");
            topic.Table.Rows[11].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S15", "Lack of physical or electronic audit trail for all access to secure areas (11.1.2c)");
            topic.Table.Rows[12].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S16", "Employees, contractors, or external parties in secure area without visible identification (11.1.2d)");
            topic.Table.Rows[13].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S17", "Un-monitored third-parties in secure areas (11.1.2e)");
            topic.Table.Rows[14].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S18", "Direct access by public to key facilities (11.1.3a)");
            topic.Table.Rows[15].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S19", "Obvious signage indicating the presence of information processing activities (11.1.3b)");
            topic.Table.Rows[16].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S20", "Computer monitors positioned such that they are visible from outside the facility (11.1.3c)");
            topic.Table.Rows[17].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S21", "Directories or internal telephone books identify locations of confidential information processing facilities readily accessible to unauthorised personnel (11.1.3d)");
            topic.Table.Rows[18].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S22", "Computer monitors are positioned such they are visible from unauthorised persons during their use (11.2.1b)");
            topic.Table.Rows[19].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S23", "Storage facilities are not secured to prevent unauthorised access (11.2.1c)");
            topic.Table.Rows[20].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S24", "Lack of cabling security could allow unauthorised access (11.2.3)");
            // The last row, index 21, takes S25. A row added after it would be index 22, and S26
            // is the next key not yet used in this category.
            topic.Table.Rows[21].Cells[1].ValueLocalized = InformInternationalization.NationalizationString(SiteWalkthroughChecklistBuilder.category, "S25", "Sensitive information on paper found in unlocked areas (11.2.9a)");

            // The topic is attached after all localized text is set, and this category becomes the
            // only category in the survey.
            category.Topics.Add(topic);
            survey.Categories.Add(category);
        }

    }
}
