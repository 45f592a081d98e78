/*
 * Holds values shared by the BDR worksheets: the titles the builders assign to Survey.Name, two
 * setting names, two recommended-solution labels, the model choice lists and two small option
 * types. The titles and names are public static fields rather than constants, so other code reads
 * them from this class at run time.
 */
using System;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.BDR {
    public static class BdrConstants {

        public static String TITLE_BDRNEEDS = "BDR Needs Worksheet";
        public static String TITLE_GATE1 = "Scan Completion Confirmation Worksheet";
        public static String TITLE_CRITICALSYSTEMS = "Critical Systems ID Worksheet";
        public static String TITLE_BACKUPVOLUME = "Backup Volume Exclusion Worksheet";
        public static String TITLE_EXISTINGBACKUP = "Existing Backup Solution Backup Set ID Worksheet";
        public static String TITLE_BACKUPSELECTION = "Backup Selection Preference Worksheet";
        public static String TITLE_UNITRENDSBACKUPSELECTION = "Unitrends Backup Selection Preference Worksheet";
        public static String TITLE_UNITRENDSBDRNEEDS = "Unitrends BDR Needs Worksheet";
        public static String TITLE_ZENMERIOBACKUPSELECTION = "Zenmerio Backup Selection Preference Worksheet";
        public static String TITLE_ZENMERIOBDRNEEDS = "Zenmerio BDR Needs Worksheet";

        public static String BDR_SETTING_PNAME = "NDP_BDR_SETTINGS";
        public static String BDR_GENERATION_PNAME = "NEEDS_BDR_GENERATION";

        public static String OBVENIA_RECOMMENDED_SOLUTION = "Use Recommended (Obvenia)";
        public static String UNITRENDS_RECOMMENDED_SOLUTION = "Use Recommended (Unitrends)";

        /// <summary>
        /// Puts "Use suggested model" ahead of the fixed model list. Each call builds a new list,
        /// so a caller may change the result without affecting later calls.
        /// </summary>
        public static List<string> GetObveniaBDRModelChoices() {
            var modelChoices = new List<string>() { "Use suggested model" };
            modelChoices.AddRange(GetObveniaBDRModelChoicesWithoutSuggested());
            return modelChoices;
        }

        /// <summary>
        /// Works the same way for the second vendor: the suggested entry comes first, then the
        /// fixed models in their listed order.
        /// </summary>
        public static List<string> GetUnitrendsBDRModelChoices() {
            var modelChoices = new List<string>() { "Use suggested model" };
            modelChoices.AddRange(GetUnitrendsBDRModelChoicesWithoutSuggested());
            return modelChoices;
        }

        /// <summary>
        /// Returns a new list in the fixed order shown on every call. It is public, so it also
        /// serves on its own wherever no suggested option should appear.
        /// </summary>
        public static List<string> GetObveniaBDRModelChoicesWithoutSuggested() {
            return new List<string>() { "SIRIS 5 X (S5-X)", "SIRIS 5 2TB (S5-2)", "SIRIS 5 3TB (S5-3)", "SIRIS 5 4TB (S5-4)", "SIRIS 5 6TB (S5-6)", "SIRIS 5 8TB (S5-8)", "SIRIS 5 12TB (S5-12)", "SIRIS 5 18TB (S5-18)", "SIRIS 5 24TB (S5-24)", "SIRIS 5 36TB (S5-36)", "SIRIS 5 48TB (S5-48)", "SIRIS 5 60TB (S5-60)", "ALTO 4 (ALTO4)" };
        }

        public static List<string> GetUnitrendsBDRModelChoicesWithoutSuggested() {
            return new List<string>() { "MAX-2", "MAX-4", "MAX-8", "MAX-2-64", "MAX-4-64", "MAX-8-64", "UMSP-1", "UMSP-2", "UMSP-4", "UMSP-6", "UMSP-8", "UMSP-12", "UMSP-16S", "UMSP-24S", "UMSP-32S", "UMSP-40S", "UMSP-60S", "UMSP-80S", "UMSP-100S", "UMSP-120S" };
        }

        /// <summary>
        /// A plain holder for two strings, an assessment type and a selected solution, with public
        /// fields and no checks.
        /// </summary>
        public class BdrPortalOptions {
            public string assessmentType;
            public string selectedSolution;
        }

        /// <summary>
        /// Defines three assessment levels. None is first, so it is the enum's default value.
        /// </summary>
        public enum BDRAssessmentType {
            None,
            Quick,
            Full
        }
    }
}
