/*
 * Builds the PCI antivirus capability worksheet: one category for each antivirus product name that
 * the assessment data reports for the saved services. Each category holds eight Yes/No/Unknown
 * topics about which malware types the product detects, whether it removes them and whether it
 * protects in real time. Categories are sorted by product name, and only then are the shared
 * helpers run and section numbers filled in, so numbering follows alphabetical order.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.PCI
{
    public static class AntivirusCapabilityWorksheetBuilder
    {
        public static Model.Survey Generate(List<Model.Survey> surveys, AssessmentData ad, string[] savedServices)
        {
            Model.Survey s = new Model.Survey
            {
                Name = PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET,
                Instructions = "",
                FormType = Model.Survey.InFormType.Mixed,
                Module = Model.Survey.InFormModule.PCI
            };

            List<string> names = ad.GetAllAntivirusProductNames(savedServices);

            foreach (string name in names)
            {
                // The product name serves as both the category name and its Id, so a product's
                // category is keyed by its own name.
                Category c = new Category() { Enabled = true, Name = name, Id = name };
                AddAntivirusTopicsToCategory(ref c, name);
                s.Categories.Add(c);
            }

            // This must come before PopulateCategoryTopicSectionNumbersIfNotFilled, or section
            // numbers would follow the order returned by the data layer instead of the name order.
            s.Categories = s.Categories.OrderBy(o => o.Name).ToList();
            s.SortOrder = 5008;
            EnsureSurveyNotEmpty(s);
            SetAllTopicsMandatory(s, true);
            s.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return s;
        }

        /// <summary>
        /// Every topic gets a one-element tag list holding the product name, which ties each answer
        /// back to its product.
        /// </summary>
        static void AddAntivirusTopicsToCategory(ref Category c, string name)
        {
            AddYesNoUnknownTopic(c, "Adware", "Adware", "Does the antivirus detect adware?", new List<string>() { name });
            AddYesNoUnknownTopic(c, "Rootkits", "Rootkits", "Does the antivirus detect rootkits?", new List<string>() { name });
            AddYesNoUnknownTopic(c, "Spyware", "Spyware", "Does the antivirus detect spyware?", new List<string>() { name });
            AddYesNoUnknownTopic(c, "Trojans", "Trojans", "Does the antivirus detect trojans?", new List<string>() { name });
            AddYesNoUnknownTopic(c, "Viruses", "Viruses", "Does the antivirus detect viruses?", new List<string>() { name });
            AddYesNoUnknownTopic(c, "Worms", "Worms", "Does the antivirus detect worms?", new List<string>() { name });
            AddYesNoUnknownTopic(c, "Removal", "Removal", "Beyond detection, does the antivirus support removal?", new List<string>() { name });
            AddYesNoUnknownTopic(c, "Real-time Protection", "Real-timeProtection", "Is the antivirus capable of real-time protection?", new List<string>() { name });
        }
    }
}
