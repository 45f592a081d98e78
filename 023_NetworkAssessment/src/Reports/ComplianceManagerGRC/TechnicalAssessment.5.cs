/*
 * Adds table-of-contents entries for the Linux database and Linux mail server sections to a Word
 * document. Each entry is a hyperlink to a bookmark, numbered "count.sub - ", and is added only
 * when the assessment data reports Linux databases. Both methods share the caller's ref
 * sub-section counter, so the order of calls sets the numbering.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using System;
using IL8NHelper = NetworkAssessment.IL8N.IL8NHelper;
using OfficeWordAPIUtil = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        public static void TableOfContentNonModernizedLinuxDatabaseServers(ref WordDocument doc, AssessmentData data, int count, ref int sqlSubSectionCount)
        {
            if (data.HasLinuxDatabases())
            {
                // Localized title looked up by string id, with the English text as fallback.
                string strlinux_db_servers = IL8NHelper._getstring(category, "S638000", "Linux Database Servers");
                // With count 4 and sqlSubSectionCount 2, the prefix is "\t4.2 - " before the link
                // text; the bookmark name must match the one placed on the section heading.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("LinuxDatabaseServers", strlinux_db_servers, "\t" + Convert.ToString(count) + "." + Convert.ToString(sqlSubSectionCount) + " - ", doc);
                // Advanced only when an entry is written, so a skipped section leaves no gap in
                // the numbering.
                sqlSubSectionCount = sqlSubSectionCount + 1;
            }
        }

        public static void TableOfContentNonModernizedLinuxMailServers(ref WordDocument doc, AssessmentData data, int count, ref int sqlSubSectionCount)
        {
            // Same HasLinuxDatabases condition as the database entry, so both entries appear or
            // neither does.
            if (data.HasLinuxDatabases())
            {
                string strlinux_mail_servers = IL8NHelper._getstring(category, "S638006", "Linux Mail Servers");
                OfficeWordAPIUtil.AddHyperlinkToBookmark("LinuxMailServers", strlinux_mail_servers, "\t" + Convert.ToString(count) + "." + Convert.ToString(sqlSubSectionCount) + " - ", doc);
                sqlSubSectionCount = sqlSubSectionCount + 1;
            }
        }
    }
}
