/*
 * Reads an assessment package supplied as zip bytes. The XML header in ddf/ddf.dat fills the
 * string fields of a SqlServerAssessment, and ddf/results.dat is decrypted and deserialized into
 * the SqlServer object stored in Data. ParseDdf runs the whole process, using the zip helpers to
 * read each entry and GetXPathValue to copy single nodes. Every failure is swallowed, so the
 * caller always gets an assessment back, even if it holds only defaults.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using Utility;
using NLog;
using Ionic.Zip;
using Autofac;

namespace NetworkAssessment.MsSqlServer.Data
{
    [Serializable]
    public class SqlServerAssessment
    {
        public string sqlServerVersion = "";
        public string programVersion = "";
        public string comment = "";
        public string runDate = "";
        public string runDateFormattedUtc = "";
        public string culture = "en-US";
        public string guid = "";
        public SqlServer Data { get; set; }
    }

    public class SqlServerAssessmentParser
    {
        /// <summary>
        /// Returns the whole text of the named entry, or an empty string when the entry is absent
        /// or cannot be read, since any exception is discarded.
        /// </summary>
        public static string GetStringFromZipFile(ZipFile zipfile, string filePath)
        {
            string retVal = "";

            try
            {
                StreamReader reader = new StreamReader(zipfile[filePath].OpenReader());
                retVal = reader.ReadToEnd();
            }
            catch { }

            return retVal;
        }

        public static SqlServerAssessment ParseDdf(byte[] inBytes)
        {
            // The thread culture is captured here and put back just before returning, whether or
            // not parsing failed, because both catch blocks fall through to the restore.
            CultureInfo startCulture = Thread.CurrentThread.CurrentCulture;
            SqlServerAssessment assessment = new SqlServerAssessment();

            try
            {
                using (ZipFile z = ZipFile.Read(new System.IO.MemoryStream(inBytes)))
                {
                    string ddfDat = GetStringFromZipFile(z, "ddf/ddf.dat");
                    // Without a <Root> element the assessment is returned with its defaults and no
                    // Data, and results.dat is never read.
                    if (ddfDat.Contains("<Root>") == false) return assessment;
                    XmlDocument x = new XmlDocument();
                    x.LoadXml(ddfDat);
                    // Each lookup overwrites its field only if the node exists; a missing node
                    // leaves the default set in the class, such as en-US for culture.
                    GetXPathValue(x, "Root/runDate", ref assessment.runDate);
                    GetXPathValue(x, "Root/runDateFormattedUtc", ref assessment.runDateFormattedUtc);
                    GetXPathValue(x, "Root/guid", ref assessment.guid);
                    GetXPathValue(x, "Root/programVersion", ref assessment.programVersion);
                    GetXPathValue(x, "Root/sqlVersion", ref assessment.sqlServerVersion);
                    GetXPathValue(x, "Root/culture", ref assessment.culture);
                    GetXPathValue(x, "Root/comment", ref assessment.comment);
                    try
                    {
                        // The results entry is read as raw bytes, decrypted, then deserialized as
                        // a SqlServer; any failure here is caught below, leaving Data null while
                        // the header fields already read are kept.
                        byte[] inBytesResult = GetBytesFromZipFile(z, "ddf/results.dat");
                        byte[] decrypted = EncryptionUtil.Decrypt(inBytesResult);
                        SqlServer sqlserver = (SqlServer)Utility.LoadSerializableObject(decrypted, typeof(SqlServer));
                        // These null checks give consumers a SqlServer with a HostComputer, a
                        // Domain whose Name is an empty string, and non-null Jobs and
                        // MaintenancePlans lists.
                        if (sqlserver == null)
                        {
                            sqlserver = new SqlServer();
                        }
                        if (sqlserver.HostComputer == null)
                        {
                            sqlserver.HostComputer = new Computer();
                        }
                        if (sqlserver.HostComputer.Domain == null)
                        {
                            sqlserver.HostComputer.Domain = new Domain();
                            sqlserver.HostComputer.Domain.Name = string.Empty;
                        }
                        if (sqlserver.Jobs == null)
                        {
                            sqlserver.Jobs = new List<DatabaseJob>();
                        }
                        if (sqlserver.MaintenancePlans == null)
                        {
                            sqlserver.MaintenancePlans = new List<DatabaseMaintenancePlan>();
                        }
                        assessment.Data = sqlserver;
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }

            Thread.CurrentThread.CurrentCulture = startCulture;
            return assessment;
        }
                
        private static void GetXPathValue(XmlDocument xdoc, string xpath, ref string rval)
        {
            XmlNode n = xdoc.SelectSingleNode(xpath);
            if (n != null) rval = n.InnerText;
        }

        /// <summary>
        /// Returns the entry's content in a buffer sized by the stream's reported length, or null
        /// if the entry is missing or reading throws.
        /// </summary>
        public static byte[] GetBytesFromZipFile(ZipFile zipfile, string filePath)
        {
            try
            {
                Ionic.Crc.CrcCalculatorStream ccs = zipfile[filePath].OpenReader();
                int inBytesResultLength = (int)ccs.Length;
                byte[] inBytes = new byte[inBytesResultLength];
                ccs.Read(inBytes, 0, inBytesResultLength);
                return inBytes;
            }
            catch { }
            return null;
        }
        
    }
}
