/*
 * Writes subsection 2.5.1: a heading, a bordered requirement block, and two legend paragraphs that
 * explain how to read the antivirus table. The table itself is produced by
 * ComplianceHelper.AddSecurityAndBackupSection. Subsections 5.1.1 and 5.1.2 follow, each after a
 * page break. The ref flags are only passed on to those two subsections.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5.Section5Sub._5_1Sub;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5.Section5Sub
{
    class Section5_1
    {
        /// <summary>
        /// Localization key group for this subsection's strings S1 to S22.
        /// </summary>
        static string category = "Section5_1";
        static string Maincategory = "Evidence Report";
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData na, String[] savedServices, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.5.1", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.5.1 - Deploy anti-virus software on all systems affected by malicious software"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            List<Paragraph> paragraphs = new List<Paragraph>();
            Paragraph pciRule = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "5.1"), IL8NHelper._getstring(category, "S3", "Deploy anti-virus software on all systems commonly affected by malicious software (particularly personal computers and servers)."), Maincategory);
            paragraphs.Add(pciRule);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, paragraphs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The legend is built from separate runs so that the source logos sit inline between
            // text fragments.
            Paragraph metrics = new Paragraph();
            metrics.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S4", "This section contains a list of Antivirus and Antispyware as detected through"), false, false, false));
            metrics.Add(OfficeWordAPIUtil.SecurityCenter_Logo());
            // The leading space separates the label from the logo run just before it.
            metrics.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S5", "Security Center"), false, true, true));
            metrics.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S6", "and/or"), false, false, false));
            metrics.Add(OfficeWordAPIUtil.InstalledServices_Logo());
            metrics.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S7", " Installed Services"), false, true, true));
            metrics.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S8", " for major vendors. This list is categorized by domain or workgroup membership."), false, false, false));
            doc.Body.Add(metrics);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph metrics2 = new Paragraph();
            metrics2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", "The \"Name\" column contains either the name of the product, "), false, false, false));
            // The trailing space is needed because the next fragment begins directly with
            // "indicating".
            metrics2.Add(OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S22", "None") +" ", false, false, false, "red"));
            metrics2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S10", "indicating the machine returned information but no product was found, or <empty> indicating information was not obtainable. Further, a status of "), false, false, false));
            // The check and X mark runs here are the same symbols the status column uses, so the
            // reader can match them.
            metrics2.Add(OfficeWordAPIUtil.Check_MarkRun());
            metrics2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S11", " indicates \"yes\", "), false, false, false));
            metrics2.Add(OfficeWordAPIUtil.X_MarkRun());
            metrics2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", " indicates \"no\", or <empty> indicates that a status was not available."), false, false, false));
            doc.Body.Add(metrics2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // savedServices, passed down from Section5, is used only by this helper call. The
            // returned tables are added to doc by the helper.
            List<Table> tables = ComplianceHelper.AddSecurityAndBackupSection(doc, na, Survey.Model.Survey.InFormModule.PCI, savedServices);
            // The page break makes 5.1.1 start on a fresh page after the tables.
            OfficeWordAPIUtil.AddPageBreak(doc);

            Section5_1_1.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);

            OfficeWordAPIUtil.AddPageBreak(doc);
            // A second page break separates 5.1.1 from 5.1.2. Both read the surveys and add to the
            // same hasIssues and areMitigated.
            Section5_1_2.AddReportSection(doc, surveys, ref hasIssues, ref areMitigated);
        }
    }
}
