using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace NetworkDetectiveHelper
{
    public static partial class NdHelper
    {
        // The database's Active Directory tables (rows with a domainId) and the element of the
        // domain that holds their rows in the NDF XML.
        private static readonly string[][] ndfDomainTables = new string[][]
        {
            new string[] { "users", "users" }, new string[] { "groups", "groups" },
            new string[] { "serviceAccounts", "serviceaccounts" }, new string[] { "ous", "ous" },
            new string[] { "dnsArecords", "dnsArecords" }, new string[] { "dnsCrecords", "dnsCrecords" },
            new string[] { "dnsNSrecords", "dnsNSrecords" }, new string[] { "domainControllers", "dcs" },
            new string[] { "printers", "printers" }, new string[] { "exchangeServers", "exchangeservers" },
            new string[] { "timeServers", "timeservers" }, new string[] { "groupPolicies", "grouppolicies" },
        };

        /// <summary>
        /// Reads a network collector bundle (a zip holding &lt;outbase&gt;.s3db and ndc.log) into the
        /// NDF XML: Root/domains/domain (name, computers, the AD tables, services), one element per
        /// row and one child per column. The computers' domains come from a domains table with
        /// computers.domainId (-1: no domain), else from the computers' domain column. Null when the file is not
        /// such a bundle (file is an .ndf, or the .ndf inside the .zip of the same name).
        /// </summary>
        public static XmlDocument BuildNdfXmlDocFromFile(string file)
        {
            string tempDb = null;
            try
            {
                Stream ndf = OpenNdf(file);
                if (ndf == null) return null;
                using (ZipArchive zip = new ZipArchive(ndf, ZipArchiveMode.Read))
                {
                    ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.Name.EndsWith(".s3db", StringComparison.OrdinalIgnoreCase));
                    if (entry == null) return null;
                    tempDb = Path.Combine(Path.GetTempPath(), "ndf-" + Guid.NewGuid().ToString("N") + ".s3db");
                    entry.ExtractToFile(tempDb);
                }
                SQLiteHelper.SQLiteDatabase db = new SQLiteHelper.SQLiteDatabase("Data Source=" + tempDb + ";Pooling=False;");
                if (db.Open() != "") return null;
                try
                {
                    return BuildNdfXmlDoc(db);
                }
                finally
                {
                    db.Close();
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            finally
            {
                if (tempDb != null)
                {
                    try { File.Delete(tempDb); } catch { }
                }
            }
        }

        // The .ndf itself, else the .ndf inside the wizard's &lt;outbase&gt;.zip of the same name.
        private static Stream OpenNdf(string file)
        {
            if (File.Exists(file)) return File.OpenRead(file);
            string bundle = Path.ChangeExtension(file, ".zip");
            if (!File.Exists(bundle)) return null;
            using (ZipArchive zip = ZipFile.OpenRead(bundle))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => string.Equals(e.Name, Path.GetFileName(file), StringComparison.OrdinalIgnoreCase));
                if (entry == null) return null;
                MemoryStream ms = new MemoryStream();
                using (Stream s = entry.Open()) s.CopyTo(ms);
                ms.Position = 0;
                return ms;
            }
        }

        private static XmlDocument BuildNdfXmlDoc(SQLiteHelper.SQLiteDatabase db)
        {
            XmlDocument xdoc = new XmlDocument();
            XmlElement root = xdoc.CreateElement("Root");
            xdoc.AppendChild(root);
            XmlElement domains = xdoc.CreateElement("domains");
            root.AppendChild(domains);

            HashSet<string> tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DataTable dt = new DataTable();
            db.GetDataTable("select name from sqlite_master where type = 'table'", ref dt);
            foreach (DataRow row in dt.Rows) tables.Add(SqliteHelper.GetStringFromDataRow(row, 0));
            if (!tables.Contains("computers")) return xdoc;

            // (domain id or name, domain name); the id form filters every table on domainId.
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            // Computers in no domain (domainId -1) stand in a domain with no name.
            bool byId = tables.Contains("domains") && HasColumn(db, "computers", "domainId");
            dt = new DataTable();
            if (byId)
                db.GetDataTable("select id, name from domains union all select -1, '' where exists (select 1 from computers where domainId = -1) " +
                    "order by name COLLATE NOCASE", ref dt);
            if (dt.Rows.Count == 0)
            {
                byId = false;
                dt = new DataTable();
                if (HasColumn(db, "computers", "domain"))
                    db.GetDataTable("select distinct ifnull(domain, '') as d, ifnull(domain, '') from computers order by d COLLATE NOCASE", ref dt);
                else
                    db.GetDataTable("select '', ''", ref dt);
            }
            foreach (DataRow row in dt.Rows)
                list.Add(new KeyValuePair<string, string>(SqliteHelper.GetStringFromDataRow(row, 0), SqliteHelper.GetStringFromDataRow(row, 1)));

            foreach (KeyValuePair<string, string> d in list)
            {
                XmlElement domain = xdoc.CreateElement("domain");
                domains.AppendChild(domain);
                AddText(domain, "name", d.Value);

                string where = byId ? "b.domainId = @d" : (HasColumn(db, "computers", "domain") ? "ifnull(b.domain, '') = @d" : "1 = 1");
                AddRows(db, domain, "computers", "computer", "select * from computers as b where " + where, d.Key);
                if (tables.Contains("services") && HasColumn(db, "services", "computerId"))
                    AddRows(db, domain, "services", "service", "select a.* from services as a join computers as b on (b.id = a.computerId and " + where + ")", d.Key);
                if (!byId) continue;
                foreach (string[] t in ndfDomainTables)
                {
                    if (tables.Contains(t[0]) && HasColumn(db, t[0], "domainId"))
                        AddRows(db, domain, t[1], "row", "select * from \"" + t[0] + "\" where domainId = @d", d.Key);
                }
            }
            return xdoc;
        }

        private static bool HasColumn(SQLiteHelper.SQLiteDatabase db, string table, string column)
        {
            DataTable dt = new DataTable();
            db.GetDataTable("PRAGMA table_info(\"" + table + "\")", ref dt);
            return dt.Rows.Cast<DataRow>().Any(r => string.Equals(Convert.ToString(r["name"]), column, StringComparison.OrdinalIgnoreCase));
        }

        private static void AddRows(SQLiteHelper.SQLiteDatabase db, XmlElement parent, string listName, string rowName, string sql, string domainKey)
        {
            XmlElement listNode = parent.OwnerDocument.CreateElement(listName);
            parent.AppendChild(listNode);
            DataTable dt = new DataTable();
            using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(sql, db.Connection))
            {
                cmd.Parameters.AddWithValue("@d", domainKey);
                using (System.Data.SQLite.SQLiteDataReader reader = cmd.ExecuteReader())
                    dt.Load(reader);
            }
            foreach (DataRow row in dt.Rows)
            {
                XmlElement rowNode = parent.OwnerDocument.CreateElement(rowName);
                listNode.AppendChild(rowNode);
                for (int i = 0; i < dt.Columns.Count; i++)
                    AddText(rowNode, XmlConvert.EncodeLocalName(dt.Columns[i].ColumnName), SqliteHelper.GetStringFromDataRow(row, i));
            }
        }

        private static void AddText(XmlElement parent, string name, string text)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            e.InnerText = text;
            parent.AppendChild(e);
        }
    }
}
