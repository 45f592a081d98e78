/*
 * Builds the BDR worksheet where the user marks disk volumes to leave out of the backup analysis.
 * Generate loads the active computers with their disks, and AddComputerCategory gives each
 * computer that has disks its own category. That category holds one yes/no topic per volume,
 * pre-answered "No".
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.BDR {
    public static class BackupVolumeExclusionWorksheetBuilder {

        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad) {
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();

            survey.Module = Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_BACKUPVOLUME;
            survey.Instructions = "Use this worksheet to indicate any volumes that you wish to not include in the analysis of backup needs. These can be volumes or systems that you intentionally wish to leave out of the analysis.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;

            // These flags request disks, macOS mount points and base data; the category code reads
            // only the disks, name and Id.
            List<Computer> computers = ad.GetActiveComputers(AssessmentData.ComputerParts.Disks | AssessmentData.ComputerParts.MacOSMountPoints | AssessmentData.ComputerParts.Base);
            foreach (Computer computer in computers) {
                AddComputerCategory(survey, ad, computer);
            }

            // Runs after the loop, so it also covers the case where every computer was skipped for
            // having no disks.
            SurveyHelper.EnsureSurveyNotEmpty(survey);
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }


        private static void AddComputerCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad, Computer computer) {
            // A computer with a null or empty disk list gets no category at all.
            if (computer.Disks == null || computer.Disks.Count == 0) {
                return;
            }
            Model.Category category = new Model.Category() { Name = computer.Name, Id = computer.Id + "", Enabled = true };
            category.Instructions = "";

            foreach (Disk disk in computer.Disks) {
                // The label is the drive plus the volume name when one exists, so drive "C:" with
                // volume "System" gives "C: (System)". The topic key is the computer Id and the
                // bare drive.
                String label = disk.Drive;
                if (!String.IsNullOrEmpty(disk.VolumeName)) {
                    label += " (" + disk.VolumeName + ")";
                }
                Topic t = SurveyHelper.AddYesNoTopic(category, label, "DRIVE", "Exclude this volume from the backup analysis?", new List<String> { computer.Id + "", disk.Drive });
                // Defaults to "No", so every volume stays in the analysis unless the user opts it
                // out.
                t.Response = "No";
            }

            survey.Categories.Add(category);
        }
    }
}
