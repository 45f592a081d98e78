/*
 * Adds the Linux database server and Linux mail server subsections to the technical assessment
 * Word document. Each method runs only when the assessment data check passes. It then sets the
 * caller's flag and writes two empty paragraphs, a bookmark registered in the shared bookmark
 * dictionary, and a numbered Heading 2. Next it advances the caller's subsection counter and hands
 * off to a body builder.
 */
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Data.SQLite;
using System.IO;
using ComplianceMonitor.Core.Services;
using Path = System.IO.Path;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        public static void GenerateSectionLinuxDatabaseServers(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, ref Boolean serverSectionAdded, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, int count, ref int sqlSubSectionCount)
        {
            Profiler.Trace("Start");
            if (data.HasLinuxDatabases())
            {                
                // Passed back by ref so the caller can tell that at least one server subsection
                // was written.
                serverSectionAdded = true;
                String header = IL8NHelper._getstring(category, "S638000", "Linux Database Servers");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddBookmark("LinuxDatabaseServers", doc, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                // With count 4 and sqlSubSectionCount 2, and the lookup falling back to its
                // default text, this reads "4.2 - Linux Database Servers".
                OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + sqlSubSectionCount + " - " + header, "Heading 2");
                // Incremented only after the heading uses it, so the next subsection gets the
                // following number.
                sqlSubSectionCount = sqlSubSectionCount + 1;
                AddLinuxDatabaseServerSection(ref doc, data, pcm);
            }
            Profiler.Trace("End");
        }

        public static void GenerateSectionLinuxMailServers(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, ref Boolean serverSectionAdded, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, int count, ref int sqlSubSectionCount)
        {
            Profiler.Trace("Start");
            if (data.HasLinuxDatabases())
            {
                serverSectionAdded = true;
                String header = IL8NHelper._getstring(category, "S638006", "Linux Mail Servers");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddBookmark("LinuxMailServers", doc, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                // Uses the same shared counter as the database section, so it numbers after it
                // when both are written.
                OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + sqlSubSectionCount + " - " + header, "Heading 2");
                sqlSubSectionCount = sqlSubSectionCount + 1;
                AddLinuxMailServerSection(ref doc, data, pcm);
            }
            Profiler.Trace("End");
        }
    }
}
