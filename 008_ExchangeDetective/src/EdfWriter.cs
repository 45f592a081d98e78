using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Utility;

namespace ExchangeDetective
{
    /// <summary>
    /// Writes the Exchange Detective Files: CSVs as PowerShell's Export-Csv -NoTypeInformation
    /// lays them out (a header row of property names, every field quoted), the edf.dat XML and
    /// the zip &lt;outbase&gt;.edf whose entries start with "edf/".
    /// </summary>
    public static class EdfWriter
    {
        /// <summary>
        /// The header holds every property name in the order first seen; a row without one of them
        /// gets an empty field. No rows, no file.
        /// </summary>
        public static void WriteCsv(string file, List<List<KeyValuePair<string, string>>> rows)
        {
            if (rows == null || rows.Count == 0) return;
            List<string> header = new List<string>();
            foreach (var row in rows)
                foreach (var kvp in row)
                    if (!header.Contains(kvp.Key)) header.Add(kvp.Key);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(CsvLine(header));
            foreach (var row in rows)
            {
                List<string> fields = new List<string>();
                foreach (string col in header)
                {
                    string value = "";
                    foreach (var kvp in row)
                        if (kvp.Key == col) { value = kvp.Value; break; }
                    fields.Add(value);
                }
                sb.AppendLine(CsvLine(fields));
            }
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        static string CsvLine(List<string> fields)
        {
            List<string> quoted = new List<string>();
            foreach (string f in fields)
                quoted.Add("\"" + (f ?? "").Replace("\"", "\"\"") + "\"");
            return String.Join(",", quoted.ToArray());
        }

        /// <summary>edf.dat: one element under &lt;Root&gt; per value, in order.</summary>
        public static void WriteEdfDat(string file, List<KeyValuePair<string, string>> values)
        {
            XmlWriterSettings xs = new XmlWriterSettings();
            xs.Indent = true;
            xs.Encoding = new UTF8Encoding(false);
            using (XmlWriter w = XmlWriter.Create(file, xs))
            {
                w.WriteStartElement("Root");
                foreach (var kvp in values)
                    w.WriteElementString(kvp.Key, MyUtility.CleanInvalidXmlChars(kvp.Value ?? ""));
                w.WriteEndElement();
            }
        }

        /// <summary>Zips edfDir (a folder of workdir) into edfFile, entries named from that folder: "edf/...".</summary>
        public static void Package(string workdir, string edfDir, string edfFile)
        {
            Zip.CompressFolder(edfFile, workdir, edfDir);
        }
    }
}
