/*
 * Writes the 10.2 lead-in under bookmark Section2.10.1: a level-four heading and a bordered box
 * quoting requirement 10.2. The requirement text ends with a colon because the 10.2.x sections
 * written after it list the events. It reads no assessment data and adds no evidence.
 */
using System.Collections.Generic;
using System.Web;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using Utility;
using Ionic.Zip;
using Newtonsoft.Json.Linq;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// 2.10.1 Audit trail for all system components
    /// </summary>
    public class DssSection10_2
    {
        public static string _defaultFontName = "Calibri";

        public static void AddReportSection(WordDocument doc)
        {
            OfficeApiUtil.AddBookmark("Section2.10.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10.1 Automated audit trails for all system components", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("10.2", "Implement automated audit trails for all system components to reconstruct the following events:", _defaultFontName, 22);
            // Empty trailing paragraph inside the box; unlike the sibling sections, no guidance
            // paragraph follows it.
            Paragraph para = new Paragraph();
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, para });
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }
    }
}
