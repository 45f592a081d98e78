using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Ionic.Zip;
using System.IO;
using System.Xml;
using LumenWorks.Framework.IO.Csv;
using System.Threading;
using System.Windows.Forms;

namespace NetworkAssessment.Exchange2.Data
{
    /// <summary>
    /// Apart from the shared lookup table below, the class keeps no state between calls; each parse
    /// works on locals of ParseEdf and on the object it returns.
    /// </summary>
    public class ExchangeAssessmentParser2
    {
        /// <summary>
        /// Maps a normalized build string, built from AdminDisplayVersion near the end of ParseEdf,
        /// to a readable release name. Lookups are exact string matches, so a build missing from
        /// the table, or written with different digits such as another leading zero, gets no
        /// Description. The dictionary is public and static, so an entry added at run time affects
        /// every later parse in the process.
        /// </summary>
        public static Dictionary<string, string> exchangeBuildToDescriptionMapping = new Dictionary<string, string>()
        {
            { "6.5.6944233", "Microsoft Exchange Server 2003" },
            { "6.5.7226", "Microsoft Exchange Server 2003 SP1" },
            { "6.5.7638", "Microsoft Exchange Server 2003 SP2" },

            { "8.0.685.24", "Microsoft Exchange Server 2007" },
            { "8.0.685.25", "Microsoft Exchange Server 2007" },
            { "8.1.240.6", "Microsoft Exchange Server Exchange 2007 SP1" },
            { "8.1.263.1", "Update Rollup 1 for Exchange Server 2007 Service Pack 1" },
            { "8.1.278.2", "Update Rollup 2 for Exchange Server 2007 Service Pack 1" },
            { "8.1.291.2", "Update Rollup 3 for Exchange Server 2007 Service Pack 1" },
            { "8.1.311.3", "Update Rollup 4 for Exchange Server 2007 Service Pack 1" },
            { "8.1.336.1", "Update Rollup 5 for Exchange Server 2007 Service Pack 1" },
            { "8.1.340.1", "Update Rollup 6 for Exchange Server 2007 Service Pack 1" },
            { "8.1.359.2", "Update Rollup 7 for Exchange Server 2007 Service Pack 1" },
            { "8.1.375.2", "Update Rollup 8 for Exchange Server 2007 Service Pack 1" },
            { "8.1.393.1", "Update Rollup 9 for Exchange Server 2007 Service Pack 1" },
            { "8.1.436.0", "Update Rollup 10 for Exchange Server 2007 Service Pack 1" },
            { "8.2.176.2", "Microsoft Exchange Server 2007 SP2" },
            { "8.2.217.3", "Update Rollup 1 for Exchange Server 2007 Service Pack 2" },
            { "8.2.234.1", "Update Rollup 2 for Exchange Server 2007 Service Pack 2" },
            { "8.2.247.2", "Update Rollup 3 for Exchange Server 2007 Service Pack 2" },
            { "8.2.254.0", "Update Rollup 4 for Exchange Server 2007 Service Pack 2" },
            { "8.2.305.3", "Update Rollup 5 for Exchange Server 2007 Service Pack 2" },
            { "8.3.083.6", "Microsoft Exchange Server 2007 SP3" },
            { "8.3.106.2", "Update Rollup 1 for Exchange Server 2007 Service Pack 3" },
            { "8.3.137.3", "Update Rollup 2 for Exchange Server 2007 Service Pack 3" },
            { "8.3.159.0", "Update Rollup 3 for Exchange Server 2007 Service Pack 3" },
            { "8.3.159.2", "Update Rollup 3-v2 for Exchange Server 2007 Service Pack 3" },
            { "8.3.192.1", "Update Rollup 4 for Exchange Server 2007 Service Pack 3" },
            { "8.3.213.1", "Update Rollup 5 for Exchange Server 2007 Service Pack 3" },
            { "8.3.245.2", "Update Rollup 6 for Exchange Server 2007 Service Pack 3" },
            { "8.3.264.0", "Update Rollup 7 for Exchange Server 2007 Service Pack 3" },
            { "8.3.279.3", "Update Rollup 8 for Exchange Server 2007 Service Pack 3" },
            { "8.3.279.5", "Update Rollup 8-v2 for Exchange Server 2007 Service Pack 3" },
            { "8.3.279.6", "Update Rollup 8-v3 for Exchange Server 2007 Service Pack 3" },
            { "8.3.297.2", "Update Rollup 9 for Exchange Server 2007 Service Pack 3" },
            { "8.3.298.3", "Update Rollup10 for Exchange Server 2007 Service Pack 3" },
            { "8.3.327.1", "Update Rollup11 for Exchange Server 2007 Service Pack 3" },
            { "8.3.342.4", "Update Rollup 12 for Exchange Server 2007 Service Pack 3" },
            { "8.3.348.1", "Update Rollup 13 for Exchange Server 2007 Service Pack 3" },
            { "8.3.379.2", "Update Rollup 14 for Exchange Server 2007 Service Pack 3" },
            { "8.3.389.2", "Update Rollup 15 for Exchange Server 2007 Service Pack 3" },
            { "8.3.406.0", "Update Rollup 16 for Exchange Server 2007 Service Pack 3" },
		    { "8.3.417.1", "Update Rollup 17 for Exchange Server 2007 Service Pack 3" },
		    { "8.3.445.0", "Update Rollup 18 for Exchange Server 2007 Service Pack 3" },
            { "8.3.459.0", "Update Rollup 19 for Exchange Server 2007 Service Pack 3" },

            { "14.0.639.21", "Microsoft Exchange Server 2010" },
            { "14.1.218.15", "Microsoft Exchange Server 2010 SP1" },
            { "14.1.255.2", "Update Rollup 1 for Exchange Server 2010 SP1" },
            { "14.1.270.1", "Update Rollup 2 for Exchange Server 2010 SP1" },
            { "14.1.289.3", "Update Rollup 3 for Exchange Server 2010 SP1" },
            { "14.1.289.7", "Update Rollup 3-v3 for Exchange Server 2010 SP1" },
            { "14.1.323.1", "Update Rollup 4 for Exchange Server 2010 SP1" },
            { "14.1.323.6", "Update Rollup 4-v2 for Exchange Server 2010 SP1" },
            { "14.1.339.1", "Update Rollup 5 for Exchange Server 2010 SP1" },
            { "14.1.355.2", "Update Rollup 6 for Exchange Server 2010 SP1" },
            { "14.1.421.0", "Update Rollup 7 for Exchange Server 2010 SP1" },
            { "14.1.421.2", "Update Rollup 7-v2 for Exchange Server 2010 SP1" },
            { "14.1.421.3", "Update Rollup 7-v3 for Exchange Server 2010 SP1" },
            { "14.1.438.0", "Update Rollup 8 for Exchange Server 2010 SP1" },
            { "14.2.247.5", "Microsoft Exchange Server 2010 SP2" },
            { "14.2.283.3", "Update Rollup 1 for Exchange Server 2010 SP2" },
            { "14.2.298.4", "Update Rollup 2 for Exchange Server 2010 SP2" },
            { "14.2.309.2", "Update Rollup3 for Exchange Server 2010 SP2" },
            { "14.2.318.2", "Update Rollup 4 for Exchange Server 2010 SP2" },
            { "14.2.318.4", "Update Rollup 4-v2 for Exchange Server 2010 SP2" },
            { "14.2.328.5", "Update Rollup 5 for\u00A0ExchangeServer 2010 SP2" },
            { "14.2.328.10", "Update Rollup 5-v2 for Exchange Server 2010 SP2" },
            { "14.2.342.3", "Update Rollup6 for\u00A0ExchangeServer 2010 SP2" },
            { "14.2.375.0", "Update Rollup 7 for\u00A0ExchangeServer 2010 SP2" },
            { "14.2.390.3", "Update Rollup 8 for\u00A0ExchangeServer 2010 SP2" },
            { "14.3.123.4", "Microsoft Exchange Server 2010 SP3" },
            { "14.3.146.0", "Update Rollup1 for\u00A0ExchangeServer 2010 SP3" },
            { "14.3.158.1", "Update Rollup 2 for\u00A0ExchangeServer 2010 SP3" },
            { "14.3.169.1", "Update Rollup 3 for\u00A0ExchangeServer 2010 SP3" },
            { "14.3.174.1", "Update Rollup 4 for\u00A0ExchangeServer 2010 SP3" },
            { "14.3.181.6", "Update Rollup 5 for Exchange Server 2010 SP3" },
            { "14.3.195.1", "Update Rollup6 for Exchange Server 2010 SP3" },
            { "14.3.210.2", "Update Rollup 7 for Exchange Server 2010 SP3" },
            { "14.3.224.2", "Update Rollup 8-v2 for Exchange Server 2010 SP3" },
            { "14.3.235.1", "Update Rollup 9 for Exchange Server 2010 SP3" },
            { "14.3.248.2", "Update Rollup 10 for Exchange Server 2010 SP3" },
            { "14.3.266.1", "Update Rollup 11 for Exchange Server 2010 SP3" },
            { "14.3.279.2", "Update Rollup 12 for Exchange Server 2010 SP3" },
            { "14.3.294.0", "Update Rollup 13 for Exchange Server 2010 SP3" },
            { "14.3.301.0", "Update Rollup 14 for Exchange Server 2010 SP3" },

            { "15.0.516.32", "Microsoft Exchange Server 2013" },
            { "15.0.620.29", "Exchange Server 2013 Cumulative Update 1 (CU1)" },
            { "15.0.712.24", "Exchange Server 2013 Cumulative Update 2 (CU2)" },
            { "15.0.775.38", "Exchange Server 2013 Cumulative Update 3 (CU3)" },
            { "15.0.847.32", "Exchange Server 2013 Service Pack 1 (SP1 aka CU4)" },
            { "15.0.913.22", "Exchange Server 2013 Cumulative Update 5 (CU5)" },
            { "15.0.995.29", "Exchange Server 2013 Cumulative Update6 (CU6)" },
            { "15.0.1044.25", "Exchange Server 2013 Cumulative Update 7 (CU7)" },
            { "15.0.1076.9", "Exchange Server 2013 Cumulative Update 8 (CU8)" },
            { "15.0.1104.5", "Exchange Server 2013 Cumulative Update9 (CU9)" },
            { "15.0.1130.7", "Exchange Server 2013 Cumulative Update10 (CU10)" },
            { "15.0.1156.6", "Exchange Server 2013 Cumulative Update 11 (CU11)" },
            { "15.0.1178.4", "Exchange Server 2013 Cumulative Update 12 (CU12)" },
            { "15.0.1210.3", "Exchange Server 2013 Cumulative Update 13 (CU13)" },
            { "15.0.1236.3", "Exchange Server 2013 Cumulative Update 14 (CU14)" },

            { "15.1.225.16", "Exchange Server 2016 Preview" },
            { "15.1.225.42", "Exchange Server 2016" },
            { "15.1.396.30", "Exchange Server 2016 Cumulative Update 1" },
            { "15.1.466.34", "Exchange Server 2016 Cumulative Update 2" },
            { "15.1.544.27", "Exchange Server 2016 Cumulative Update 3" },

        };

        /// <summary>
        /// Opens the named zip entry as a text reader, or returns null when opening fails for any
        /// reason, for example when the archive has no entry of that name. The returned reader
        /// belongs to the caller.
        /// </summary>
        public static System.IO.TextReader GetTextReaderFromZipFile(ZipFile zipfile, string filePath)
        {
            System.IO.TextReader rval = null;
            try
            {
                rval = new StreamReader(zipfile[filePath].OpenReader());
            }
            catch
            {
            }
            return rval;
        }

        /// <summary>
        /// Reads a whole zip entry as text; any failure yields an empty string instead of an
        /// exception, which lets ParseEdf treat a missing header entry the same way as one without
        /// the expected root element.
        /// </summary>
        public static string GetStringFromZipFile(ZipFile zipfile, string filePath)
        {
            string rval = "";
            try
            {
                StreamReader fsr = new System.IO.StreamReader(zipfile[filePath].OpenReader());
                rval = fsr.ReadToEnd();
            }
            catch
            {
            }
            return rval;
        }

        /// <summary>
        /// Parses the archive bytes and returns the filled assessment; bad input does not throw but
        /// gives a partly or entirely empty result. Control runs the header check, the version
        /// branch, the ordered entry passes, then quota post-processing and build descriptions, the
        /// last two sitting outside the main try block so they still run after a failure inside it.
        /// The thread culture captured at the start is put back before the final return.
        /// </summary>
        public static ExchangeAssessment2 ParseEdf(byte[] inBytes)
        {
            // remember the current culture so it can be re-set at the end
            var currentCulture = Thread.CurrentThread.CurrentCulture;

            ExchangeAssessment2 rval = new ExchangeAssessment2();
            // Users keyed by the id taken from each edf/users/ file name; the later per-user pass
            // looks entries up by that same id, so this dictionary must be filled first.
            Dictionary<string, ExchangeUser2> users = new Dictionary<string, ExchangeUser2>();
            // Public folders keyed the same way from edf/publicfolders/ file names; the dictionary
            // is turned into a sorted list on the result once parsing ends.
            Dictionary<string, ExchangePublicFolder2> publicFolders = new Dictionary<string, ExchangePublicFolder2>();


            // Wrap this all in one big try catch in case the file is malformed, i.e. when we are checking the file
            try
            {
                // The archive is read from memory; an unreadable archive throws here, the outer
                // catch absorbs it, and the result keeps only its defaults when post-processing
                // runs.
                using (ZipFile zipfile = ZipFile.Read(new System.IO.MemoryStream(inBytes)))
                {
                    // look for the edf.dat file and use it to determine the exchange version
                    // if that file doesn't exist, return the empty exchange output file
                    string edfDatFileContents = GetStringFromZipFile(zipfile, "edf/edf.dat");
                    // A missing header entry comes back as an empty string, so both a missing and
                    // an unexpected header end parsing with an empty assessment; this early return
                    // also skips all post-processing and the culture reset.
                    if (!edfDatFileContents.Contains("<Root>"))
                        return rval;

                    XmlDocument xdoc = new XmlDocument();
                    // Malformed XML throws here, and the outer catch then skips every pass below.
                    xdoc.LoadXml(edfDatFileContents);

                    // Each field keeps its earlier value when the node is absent, so a header
                    // without runDate leaves rval.runDate as the object initialised it.
                    GetXPathValue(xdoc, "Root/runDate", ref rval.runDate);
                    GetXPathValue(xdoc, "Root/runDateFormattedUtc", ref rval.runDateFormattedUtc);
                    GetXPathValue(xdoc, "Root/guid", ref rval.guid);
                    GetXPathValue(xdoc, "Root/programVersion", ref rval.programVersion);
                    GetXPathValue(xdoc, "Root/exchangeVersion", ref rval.exchangeVersion);
                    GetXPathValue(xdoc, "Root/culture", ref rval.Culture);
                    GetXPathValue(xdoc, "Root/comment", ref rval.comment);

                    // Normalize exchange version string
                    if (!rval.exchangeVersion.StartsWith("exchange"))
                        rval.exchangeVersion = "exchange" + rval.exchangeVersion;

                    // The version text has just been given an exchange prefix when it lacked one,
                    // so a header value of 2010 becomes exchange2010, the form later compared
                    // against values such as exchange2007. The 2003 path receives the result, the
                    // users dictionary and the open archive, and none of the passes in the else
                    // branch run for it.
                    if (rval.exchangeVersion.ToLower() == "exchange2003" || rval.exchangeVersion.ToLower() == "2003")
                    {
                        // Exchange 2003 is special and requires additional processing
                        ExchangeAssessment2003Parser.Parse2003Data(rval, users, zipfile);
                    }
                    else
                    {
                        // First pass: only edf/users/ entries, each able to create one user. It
                        // must finish before the second pass, which attaches data only to ids
                        // already present in users.
                        foreach (ZipEntry zipentry in zipfile)
                        {
                            try
                            {
                                string fileName = zipentry.FileName;

                                // First do the mailboxes, we need to match the "users" to
                                // the mailbox info in each directory
                                if (!fileName.StartsWith("edf/users/"))
                                {
                                    continue;
                                }

                                // With a name such as edf/users/17.csv the id is 17, the text
                                // between the folder prefix and the following dot.
                                string id = Utility.GetStringBetween(fileName, "edf/users/", ".");

                                //Load the file's data into a datatable
                                System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                List<SortedDictionary<string, string>> dt = new List<SortedDictionary<string, string>>();
                                ParseCsvData(ref dt, tr);
                                // A user file must hold exactly one record; files with no record
                                // or several are ignored, so no user exists for that id and the
                                // second pass drops its data.
                                if (dt.Count == 1)
                                {
                                    // Create user
                                    ExchangeUser2 user = new ExchangeUser2();
                                    user.userIndex = id;
                                    // A second file with the same id makes Add throw; the catch
                                    // below logs it and the loop moves on to the next entry.
                                    users.Add(id, user);

                                    foreach (var dr in dt)
                                    {
                                        // Every column of the single record is copied into the
                                        // user's own dictionary, so the user carries the full row
                                        // from the users file.
                                        IDictionaryEnumerator en = (IDictionaryEnumerator)dr.GetEnumerator();
                                        while (en.MoveNext())
                                        {
                                            string key = (string)en.Key;
                                            string value = (string)en.Value;
                                            user.userDictionary.Add(key, value);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex.ToString());
                                // Exceptions here mainly happen if the zip file gets corrupted
                                // Probably can't recover in this case, just return what we have up to this point
                            }
                        }

                        // Now go through the rest
                        foreach (var zipentry in zipfile)
                        {
                            try
                            {
                                // Second pass: per-user tables from the listed folders only;
                                // everything else, including edf/users/ itself, is skipped.
                                string fileName = zipentry.FileName;
                                if (!fileName.StartsWith("edf/activesyncdevicestats/") &&
                                    !fileName.StartsWith("edf/activesyncmailboxpolicies/") &&
                                    !fileName.StartsWith("edf/casmailboxes/") &&
                                    !fileName.StartsWith("edf/logonstatistics/") &&
                                    !fileName.StartsWith("edf/mailboxes/") &&
                                    !fileName.StartsWith("edf/mailboxfolderstats/") &&
                                    !fileName.StartsWith("edf/mailboxperms/") &&
                                    !fileName.StartsWith("edf/msolusers/") &&
                                    !fileName.StartsWith("edf/mailboxstats/")
                                    )
                                {
                                    continue;
                                }

                                //Extract data.  Get the ID and the folder
                                string folder = Utility.GetStringBetween(fileName, "edf/", "/");
                                // For edf/mailboxes/17.csv, folder becomes mailboxes and id
                                // becomes 17; the folder selects which table is filled and the id
                                // selects the user.
                                string id = Utility.GetStringBetween(fileName, "edf/" + folder + "/", ".");

                                //Load the file's data into a datatable
                                System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);

                                // Data whose id has no user from the first pass is dropped
                                // silently inside AddDataToUser.
                                AddDataToUser(users, tr, id, folder);
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex.ToString());
                                // Exceptions here mainly happen if the zip file gets corrupted
                                // Probably can't recover in this case, just return what we have up to this point
                            }
                        }

                        //Now do the organization level files
                        foreach (var zipentry in zipfile)
                        {
                            try
                            {
                                // Third pass: fixed organization-level file names, each parsed
                                // into one table on the result. Distribution groups are created
                                // here, so the member pass below depends on this pass having run.
                                string fileName = zipentry.FileName;
                                if (fileName == "edf/DistributionGroups.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    List<SortedDictionary<string, string>> dt = new List<SortedDictionary<string, string>>();
                                    ParseCsvData(ref dt, tr);
                                    foreach (var dr in dt)
                                    {
                                        try
                                        {
                                            // Rows without a DisplayName are skipped because the
                                            // name is the key under which the group is stored.
                                            string displayName = ExchangeAssessment2.GetDictionaryValue(dr, "DisplayName", "");
                                            if (displayName == "")
                                            {
                                                continue;
                                            }

                                            ExchangeDistributionGroup2 d = new ExchangeDistributionGroup2();
                                            // The parsed row dictionary itself becomes the group's
                                            // dictionary, so later changes to either are the same
                                            // change.
                                            d.groupDictionary = dr;

                                            // A second group with the same display name makes Add
                                            // throw; the inner catch skips only that row and the
                                            // first group stays.
                                            rval.distributionGroups.Add(displayName, d);
                                            // Runs the EDC- unwrapping on the stored dictionary,
                                            // which is the same object now held by the group.
                                            FixArrayValues(d.groupDictionary);
                                        }
                                        catch
                                        {
                                            // Continue parsing
                                        }
                                    }
                                }
                                else if (fileName == "edf/ExchangeServer.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    // Each remaining file name fills one list on the result;
                                    // ParseCsvData replaces the target list, so that list ends up
                                    // with exactly the rows of this file.
                                    ParseCsvData(ref rval.exchangeServer, tr);
                                }
                                else if (fileName == "edf/MailboxDatabase.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.mailboxDatabase, tr);
                                }
                                else if (fileName == "edf/RetentionPolicies.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.retentionPolicies, tr);
                                }
                                else if (fileName == "edf/RetentionPolicyTags.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.retentionPolicyTags, tr);
                                }
                                else if (fileName == "edf/PublicFolderDatabases.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.publicFolderDatabases, tr);
                                }
                                else if (fileName == "edf/MailboxServer.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.mailboxServers, tr);
                                }
                                else if (fileName == "edf/ClientAccessArray.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.casArrays, tr);
                                }
                                else if (fileName == "edf/ClientAccessServer.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.casServers, tr);
                                }
                                else if (fileName == "edf/TransportServer.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.transportServers, tr);
                                }
                                else if (fileName == "edf/TransportConfig.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.transportConfigs, tr);
                                }
                                else if (fileName == "edf/SendConnector.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.sendConnectors, tr);
                                }
                                else if (fileName == "edf/ReceiveConnector.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.receiveConnectors, tr);
                                }
                                else if (fileName == "edf/ExchangeCertificate.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.exchangeCertificates, tr);
                                }
                                else if (fileName == "edf/OWAVirtualDirectory.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.owaVirtualDirectories, tr);
                                }
                                else if (fileName == "edf/OutlookAnywhere.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.outlookAnywheres, tr);
                                }
                                else if (fileName == "edf/ActiveSyncVirtualDirectory.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.activeSyncVirtualDirectories, tr);
                                }
                                else if (fileName == "edf/ActiveSyncOrganizationSettings.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.activeSyncOrganizationSettings, tr);
                                }
                                else if (fileName == "edf/ECPVirtualDirectory.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.ecpVirtualDirectories, tr);
                                }
                                else if (fileName == "edf/RPCClientAccess.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.rpcClientAccess, tr);
                                }
                                else if (fileName == "edf/DatabaseAvailabilityGroup.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.databaseAvailabilityGroups, tr);
                                }
                                else if (fileName == "edf/DatabaseAvailabilityGroupNetwork.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.databaseAvailabilityGroupNetworks, tr);
                                }
                                else if (fileName == "edf/MailboxDatabaseBreakdown.csv")
                                {
                                    System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                    ParseCsvData(ref rval.mailboxDatabaseBreakdowns, tr);
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex.ToString());
                                // Exceptions here mainly happen if the zip file gets corrupted
                                // Probably can't recover in this case, just return what we have up to this point
                            }
                        }

                        //Handle orphaned distribution group members
                        foreach (var zipentry in zipfile)
                        {
                            try
                            {
                                // Fourth pass: each distribution group member file adds one member
                                // to a group created in the third pass.
                                string fileName = zipentry.FileName;
                                if (!fileName.StartsWith("edf/distributiongroupmembers/"))
                                {
                                    continue;
                                }

                                System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                List<SortedDictionary<string, string>> dt = new List<SortedDictionary<string, string>>();
                                ParseCsvData(ref dt, tr);
                                // Only single-record files count; that one record names both the
                                // group and the member.
                                if (dt.Count == 1)
                                {
                                    try
                                    {
                                        string groupDisplayName = ExchangeAssessment2.GetDictionaryValue(dt[0], "DistributionGroup", "");
                                        // A blank group name, or one not among the parsed groups,
                                        // drops the member; the continue inside the inner try
                                        // still moves on to the next zip entry.
                                        if (groupDisplayName == "")
                                        {
                                            continue;
                                        }

                                        if (!rval.distributionGroups.ContainsKey(groupDisplayName))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            ExchangeDistributionGroupMember member = new ExchangeDistributionGroupMember();
                                            member.displayName = ExchangeAssessment2.GetDictionaryValue(dt[0], "MemberDisplayName", "");
                                            member.primarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(dt[0], "MemberPrimarySmtpAddress", "");
                                            // Members are appended in zip order here and sorted by
                                            // the post-processing step further down.
                                            rval.distributionGroups[groupDisplayName].memberList.Add(member);
                                        }
                                    }
                                    catch
                                    {
                                        // Continue parsing
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex.ToString());
                                // Exceptions here mainly happen if the zip file gets corrupted
                                // Probably can't recover in this case, just return what we have up to this point
                            }
                        }

                        // Now process public folders
                        // First process the base files
                        foreach (var zipentry in zipfile)
                        {
                            try
                            {
                                // Fifth pass creates public folders from edf/publicfolders/ files;
                                // the sixth pass attaches their tables, so the order matters just
                                // as it does for users.
                                string fileName = zipentry.FileName;
                                if (!fileName.StartsWith("edf/publicfolders/"))
                                {
                                    continue;
                                }

                                System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);
                                List<SortedDictionary<string, string>> dt = new List<SortedDictionary<string, string>>();
                                ParseCsvData(ref dt, tr);

                                if (dt.Count == 1)
                                {
                                    try
                                    {
                                        // The id comes from the file name, so
                                        // edf/publicfolders/5.csv gives 5, while the Identity
                                        // column supplies the folder path stored as its identity.
                                        string id = Utility.GetStringBetween(fileName, "edf/publicfolders/", ".");
                                        string displayPath = ExchangeAssessment2.GetDictionaryValue(dt[0], "Identity", "");
                                        // A folder without an Identity is skipped and therefore
                                        // also receives no tables in the sixth pass.
                                        if (displayPath == "")
                                        {
                                            continue;
                                        }

                                        ExchangePublicFolder2 pf = new ExchangePublicFolder2();
                                        pf.identity = displayPath;
                                        pf.publicFolderIndex = id;
                                        // All columns of the single record are copied into the
                                        // folder's own dictionary, mirroring what the first pass
                                        // does for users.
                                        foreach (var dr in dt)
                                        {
                                            IDictionaryEnumerator en = (IDictionaryEnumerator)dr.GetEnumerator();
                                            while (en.MoveNext())
                                            {
                                                string col = (string)en.Key;
                                                string value = (string)en.Value;
                                                pf.publicFolderDictionary.Add(col, value);
                                            }
                                        }
                                        // A repeated id makes Add throw after the object was
                                        // built; the inner catch drops the duplicate and the first
                                        // folder stays.
                                        publicFolders.Add(id, pf);
                                    }
                                    catch
                                    {
                                        // Continue parsing
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex.ToString());
                                // Exceptions here mainly happen if the zip file gets corrupted
                                // Probably can't recover in this case, just return what we have up to this point
                            }
                        }

                        // Now go through the rest
                        foreach (var zipentry in zipfile)
                        {
                            try
                            {
                                // Sixth pass: permission and statistics tables for public folders,
                                // routed by folder name and id just like the per-user pass.
                                string fileName = zipentry.FileName;
                                if (!fileName.StartsWith("edf/publicfolderadministrativepermissions/") &&
                                    !fileName.StartsWith("edf/publicfolderclientpermissions/") &&
                                    !fileName.StartsWith("edf/publicfolderitemstatistics/") &&
                                    !fileName.StartsWith("edf/publicfolderstatistics/")
                                    )
                                {
                                    continue;
                                }

                                //Extract data.  Get the ID and the folder
                                string folder = Utility.GetStringBetween(fileName, "edf/", "/");
                                string id = Utility.GetStringBetween(fileName, "edf/" + folder + "/", ".");

                                //Load the file's data into a datatable
                                System.IO.TextReader tr = GetTextReaderFromZipFile(zipfile, fileName);

                                // Ids with no folder from the fifth pass are ignored inside
                                // AddDataPublicFolder.
                                AddDataPublicFolder(publicFolders, tr, id, folder);
                            }
                            catch (Exception ex)
                            {
                                System.Console.WriteLine(ex.ToString());
                                // Exceptions here mainly happen if the zip file gets corrupted
                                // Probably can't recover in this case, just return what we have up to this point
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // Post-processing sits outside the main try, so it runs on whatever the passes
            // collected, even after an early failure inside them.
            try
            {
                // Convert the user and public folder dictionaries into lists
                rval.publicFolders = publicFolders.Values.ToList();
                ExchangePublicFolderComparer pfComp = new ExchangePublicFolderComparer();
                // Dictionary order carries no meaning, so the lists are sorted with the project's
                // comparers before each object's finishing step.
                rval.publicFolders.Sort(pfComp);
                foreach (var pf in rval.publicFolders)
                {
                    // Each folder is finished only after all its tables were attached in the sixth
                    // pass.
                    pf.DoCommonTasks();
                }

                rval.users2 = users.Values.ToList();
                Exchange2007UserComparer userComp = new Exchange2007UserComparer();
                // Users are finished with the prefixed version string, so this step relies on the
                // normalization done right after the header was read.
                rval.users2.Sort(userComp);
                foreach (var user in rval.users2)
                    user.DoCommonTasks(rval.exchangeVersion);

                // Member lists of every group are sorted in place; the groups themselves stay
                // keyed by display name.
                ExchangeDistributionGroupMemberComparer gpComp = new ExchangeDistributionGroupMemberComparer();
                IDictionaryEnumerator distroGroupsEnumerator = (IDictionaryEnumerator)rval.distributionGroups.GetEnumerator();
                while (distroGroupsEnumerator.MoveNext())
                {
                    ExchangeDistributionGroup2 gp = (ExchangeDistributionGroup2)distroGroupsEnumerator.Value;
                    gp.memberList.Sort(gpComp);
                }

                //Calculate the user mailbox quotas for 2007
                // Construct the mailbox quota dictionaries
                Dictionary<string, long> mbQuota = new Dictionary<string, long>();
                // Three tables keyed by mailbox database Name: the send-receive quota in bytes,
                // and the two quota texts for display with a default marker appended.
                Dictionary<string, string> mbSendReceiveQuota = new Dictionary<string, string>();
                Dictionary<string, string> mbSendQuota = new Dictionary<string, string>();

                if (rval.mailboxDatabase.Count > 0)
                {
                    try
                    {
                        // Any exception inside this loop ends it for all remaining databases,
                        // which are then absent from the three tables.
                        foreach (var mbDb in rval.mailboxDatabase)
                        {
                            long mbSizeBytes = -1;
                            string mbSndRcv = "";
                            long mbSndRcvBytes = -1;
                            string mbSnd = "";

                            mbSndRcv = ExchangeAssessment2.GetDictionaryValue(mbDb, "ProhibitSendReceiveQuota", "");
                            mbSnd = ExchangeAssessment2.GetDictionaryValue(mbDb, "ProhibitSendQuota", "");

                            // The raw texts are kept for number parsing, while the originals
                            // receive the marker text used for display.
                            string mbSndRcv2 = mbSndRcv;
                            string mbSnd2 = mbSnd;

                            // For example 2 GB becomes "2 GB  (Default)", the exact form later
                            // written into a user's mailbox row.
                            mbSndRcv = mbSndRcv + "  (Default)";
                            mbSnd = mbSnd + "  (Default)";

                            long multipler = 1;
                            // Exchange 2007 quota texts carry a unit, and the number before it is
                            // scaled: "2 GB" keeps 2 with multiplier 1073741824, giving 2147483648
                            // bytes, and "1,024 MB" keeps 1024 with multiplier 1048576. G is
                            // tested before MB and KB, and text with none of them is cut before B
                            // and left unscaled.
                            if (rval.exchangeVersion == "exchange2007")
                            {
                                if (mbSndRcv2.Contains("G"))
                                {
                                    mbSndRcv2 = Utility.GetStringBefore(mbSndRcv2, "G").Trim().Replace(",", string.Empty);
                                    multipler = 1024 * 1024 * 1024;
                                }
                                else if (mbSndRcv2.Contains("MB"))
                                {
                                    mbSndRcv2 = Utility.GetStringBefore(mbSndRcv2, "MB").Trim().Replace(",", string.Empty);
                                    multipler = 1024 * 1024;
                                }
                                else if (mbSndRcv2.Contains("KB"))
                                {
                                    mbSndRcv2 = Utility.GetStringBefore(mbSndRcv2, "KB").Trim().Replace(",", string.Empty);
                                    multipler = 1024;
                                }
                                else
                                    mbSndRcv2 = Utility.GetStringBefore(mbSndRcv2, "B").Trim().Replace(",", string.Empty);
                            }
                            else
                                mbSndRcv2 = Utility.GetStringBetween(mbSndRcv2, "(", " byte").Trim().Replace(",", string.Empty);

                            // Other versions are read from the byte count in parentheses: "2 GB
                            // (2,147,483,648 bytes)" gives 2,147,483,648, then 2147483648 once
                            // commas are removed, with multiplier 1. Text that does not parse as a
                            // number becomes -1.
                            if (!Int64.TryParse(mbSndRcv2, out mbSizeBytes))
                                mbSizeBytes = -1;

                            mbSizeBytes = mbSizeBytes * multipler;

                            // do the same thing for sendQuota
                            multipler = 1;
                            // The send quota is parsed the same way, with the multiplier reset
                            // first so the send-receive unit does not carry over.
                            if (rval.exchangeVersion == "exchange2007")
                            {
                                if (mbSnd2.Contains("G"))
                                {
                                    mbSnd2 = Utility.GetStringBefore(mbSnd2, "G").Trim().Replace(",", string.Empty);
                                    multipler = 1024 * 1024 * 1024;
                                }
                                else if (mbSnd2.Contains("MB"))
                                {
                                    mbSnd2 = Utility.GetStringBefore(mbSnd2, "MB").Trim().Replace(",", string.Empty);
                                    multipler = 1024 * 1024;
                                }
                                else if (mbSnd2.Contains("KB"))
                                {
                                    mbSnd2 = Utility.GetStringBefore(mbSnd2, "KB").Trim().Replace(",", string.Empty);
                                    multipler = 1024;
                                }
                                else
                                    mbSnd2 = Utility.GetStringBefore(mbSnd2, "B").Trim().Replace(",", string.Empty);
                            }
                            else
                                mbSnd2 = Utility.GetStringBetween(mbSnd2, "(", " byte").Trim().Replace(",", string.Empty);

                            // The parsed send quota is held in mbSndRcvBytes; only the
                            // send-receive value from above is stored in mbQuota.
                            if (!Int64.TryParse(mbSnd2, out mbSndRcvBytes))
                                mbSndRcvBytes = -1;

                            mbSndRcvBytes = mbSndRcvBytes * multipler;

                            // A row without Name, or with a Name already seen, throws here, and
                            // the catch below ends the loop.
                            string mbName = mbDb["Name"];
                            mbQuota.Add(mbName, mbSizeBytes);
                            mbSendReceiveQuota.Add(mbName, mbSndRcv);
                            mbSendQuota.Add(mbName, mbSnd);
                        }
                    }
                    catch { } // Continue
                }


                // Next see if the user doesn't have a mailbox quota, but the mailbox database does have one
                foreach (var u in rval.users2)
                {
                    // Only a user's first mailbox row is considered, and its Database value is
                    // looked up among the database Names gathered above.
                    if (u.mailboxes.Count > 0)
                    {
                        // The three lookups use the indexer, so a database name missing from the
                        // tables throws and the outer catch stops the quota updates for the
                        // remaining users.
                        string mbDbName = u.mailboxes[0]["Database"];
                        string mbSndRcv = mbSendReceiveQuota[mbDbName];
                        string mbSnd = mbSendQuota[mbDbName];
                        long mbSizeBytes = mbQuota[mbDbName];

                        string mbStatus = ExchangeAssessment2.GetDictionaryValue(u.mailboxes[0], "UseDatabaseQuotaDefaults", "").ToLower();

                        // Only mailboxes flagged to use database defaults, compared
                        // case-insensitively with true, take the database values; others keep
                        // their own quota.
                        if (mbStatus == "true")
                        {
                            // Update the user
                            if (!mbSndRcv.Contains("unlimited"))
                            {
                                // The size fields change only when the send-receive text does not
                                // contain the lower-case word unlimited.
                                u.mailboxSizeIsUnlimited = false;
                                u.mailboxSizeBytesQuota = mbSizeBytes;
                                // Free space is quota minus space used: a 2147483648-byte quota
                                // with 536870912 bytes used leaves 1610612736.
                                u.mailboxSizeBytesFree = u.mailboxSizeBytesQuota - u.mailboxSizeBytesUsedTotal;
                            }

                            // The mailbox row's quota texts are replaced by the database values
                            // with their default marker, whether or not the size fields were
                            // changed above.
                            u.mailboxes[0]["ProhibitSendQuota"] = mbSnd;
                            u.mailboxes[0]["ProhibitSendReceiveQuota"] = mbSndRcv;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                // Continue, Exceptions here mainly happen if the zip file gets corrupted
                // Probably can't recover in this case, just return what we have up to this point
            }

            try
            {
                // Add some info that will help identify the update rollup
                // Make sure this is last as we could special case version number zero
                Dictionary<string, string> sd = new Dictionary<string, string>();
                // Each mailbox server row gets a Description when its version text maps to a known
                // build; sd is cleared per server so entries never carry over.
                foreach (var mbserver in rval.mailboxServers)
                {
                    try
                    {
                        sd.Clear();
                        string buildNbr = ExchangeAssessment2.GetDictionaryValue(mbserver, "AdminDisplayVersion", "").ToLower();
                        buildNbr = buildNbr.Replace("version", "").Replace("build", "").Replace("(", ".").Replace(")", "").Replace(" ", "").Trim();
                        if (exchangeBuildToDescriptionMapping.ContainsKey(buildNbr))
                        {
                            sd.Add("Description", exchangeBuildToDescriptionMapping[buildNbr]);
                        }
                        // Now add all the entries in sd to the server
                        if (sd.Count > 0)
                        {
                            foreach (var entry in sd)
                            {
                                // Adding to the row throws when it already has a Description; the
                                // inner catch skips that server.
                                mbserver.Add(entry.Key, entry.Value);
                            }
                        }
                    }
                    catch
                    {
                        // Continue parsing
                    }
                }

                // The same normalization and lookup run over the general Exchange server rows.
                foreach (var exchsvr in rval.exchangeServer)
                {
                    try
                    {
                        sd.Clear();
                        string buildNbr = ExchangeAssessment2.GetDictionaryValue(exchsvr, "AdminDisplayVersion", "").ToLower();
                        buildNbr = buildNbr.Replace("version", "").Replace("build", "").Replace("(", ".").Replace(")", "").Replace(" ", "").Trim();
                        if (exchangeBuildToDescriptionMapping.ContainsKey(buildNbr))
                        {
                            sd.Add("Description", exchangeBuildToDescriptionMapping[buildNbr]);
                        }
                        // Now add all the entries in sd to the server
                        if (sd.Count > 0)
                        {
                            foreach (var entry in sd)
                            {
                                exchsvr.Add(entry.Key, entry.Value);
                            }
                        }
                    }
                    catch
                    {
                        // Continue parsing
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                // Continue
            }


            // re-set the culture
            Thread.CurrentThread.CurrentCulture = currentCulture;

            // Reached after both post-processing steps, with the culture already restored just
            // above.
            return rval;
        }

        /// <summary>
        /// Writes the inner text of the first node matching the XPath into rval; when nothing
        /// matches or the query throws, rval keeps the value it came in with, which is why callers
        /// pass fields by ref.
        /// </summary>
        private static void GetXPathValue(XmlDocument xdoc, string xpath, ref string rval)
        {
            try
            {
                XmlNode node = xdoc.SelectSingleNode(xpath);
                if (node != null)
                {
                    rval = node.InnerText;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Routes one per-user CSV to the table named by folder and replaces that table with the
        /// parsed rows. An unknown id or folder name does nothing, and parse errors are swallowed
        /// so one bad file does not stop the pass.
        /// </summary>
        private static void AddDataToUser(Dictionary<string, ExchangeUser2> users, System.IO.TextReader tr, string id, string folder)
        {
            try
            {
                // Ids that never got a user in the first pass are ignored here.
                if (!users.ContainsKey(id))
                    return;

                ExchangeUser2 user = users[id];

                if (folder == "activesyncdevicestats")
                {
                    ParseCsvData(ref user.activeSyncDeviceStats, tr);
                }
                else if (folder == "activesyncmailboxpolicies")
                {
                    ParseCsvData(ref user.activeSyncMailboxPolicies, tr);
                }
                else if (folder == "casmailboxes")
                {
                    ParseCsvData(ref user.casMailboxes, tr);
                }
                else if (folder == "logonstatistics")
                {
                    ParseCsvData(ref user.logonStats, tr);
                }
                else if (folder == "mailboxes")
                {
                    ParseCsvData(ref user.mailboxes, tr);
                }
                else if (folder == "mailboxfolderstats")
                {
                    ParseCsvData(ref user.mailboxFolderStats, tr);
                }
                else if (folder == "mailboxperms")
                {
                    ParseCsvData(ref user.mailboxPerms, tr);
                }
                else if (folder == "mailboxstats")
                {
                    ParseCsvData(ref user.mailboxStats, tr);
                }
                else if (folder == "msolusers")
                {
                    ParseCsvData(ref user.msolUser, tr);
                }
            }
            catch
            {
                // Continue parsing
            }
        }

        /// <summary>
        /// Reads a CSV with a header row into one sorted dictionary per record, keyed by cleaned
        /// header text. The caller's list is replaced by a new one before reading, so the target is
        /// left empty rather than holding old rows when reading fails early. Field-level errors are
        /// logged and skip only that field; an error from the reader itself reaches the caller.
        /// </summary>
        private static void ParseCsvData(ref List<SortedDictionary<string, string>> data, System.IO.TextReader textReader)
        {
            data = new List<SortedDictionary<string, string>>();

            // The true argument tells the reader the first line holds headers; the field count
            // taken from them is used for every record.
            CsvReader csv = new CsvReader(textReader, true);
            int fieldCount = csv.FieldCount;
            string[] headers = csv.GetFieldHeaders();
            while (csv.ReadNextRecord())
            {
                SortedDictionary<string, string> d = new SortedDictionary<string, string>();
                for (int i = 0; i < fieldCount; i++)
                {
                    try
                    {
                        // Header and value both pass through CleanUpString, so keys looked up
                        // elsewhere, such as Name or Database, are compared against the cleaned
                        // form.
                        string key = OfficeApiUtil.CleanUpString(headers[i]);
                        string value = OfficeApiUtil.CleanUpString(csv[i]);

                        // if value contains Microsoft.Exchange
                        // then something bad happened during exporting EDF (PowerShell output may contain error message)
                        // this is rare, but we need to handle it
                        if (value.Contains("Microsoft.Exchange"))
                            value = "";

                        // When two headers clean to the same key, the first column wins and later
                        // ones are ignored.
                        if (!d.ContainsKey(key))
                            d.Add(key, value);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.ToString());
                        // Continue parsing
                    }
                }

                // Each record is unwrapped before it is stored, so callers receive rows in which
                // FixArrayValues has already handled EDC- columns.
                FixArrayValues(d);
                data.Add(d);
            }
        }

        /// <summary>
        /// Routes one public folder CSV to the folder's matching table, replacing it with the
        /// parsed rows; unknown ids and folder names do nothing and errors are swallowed.
        /// </summary>
        private static void AddDataPublicFolder(Dictionary<string, ExchangePublicFolder2> publicFolders, System.IO.TextReader tr, string id, string folder)
        {
            try
            {
                if (!publicFolders.ContainsKey(id))
                    return;

                ExchangePublicFolder2 pf = publicFolders[id];

                if (folder == "publicfolderadministrativepermissions")
                {
                    ParseCsvData(ref pf.adminPerms, tr);
                }
                else if (folder == "publicfolderclientpermissions")
                {
                    ParseCsvData(ref pf.clientPerms, tr);
                }
                else if (folder == "publicfolderitemstatistics")
                {
                    ParseCsvData(ref pf.itemStats, tr);
                }
                else if (folder == "publicfolderstatistics")
                {
                    ParseCsvData(ref pf.stats, tr);
                }
            }
            catch
            {
                // Continue parsing
            }
        }

        /// <summary>
        /// Replaces each column named EDC- plus a name with a column under that bare name holding
        /// the unwrapped value; a column under the bare name that already exists is overwritten by
        /// the add-or-update call.
        /// </summary>
        public static void FixArrayValues(SortedDictionary<string, string> sd)
        {
            Dictionary<string, string> toAdd = new Dictionary<string, string>();

            // Changes are gathered in toAdd first because altering a SortedDictionary while
            // enumerating it throws InvalidOperationException.
            IDictionaryEnumerator en = (IDictionaryEnumerator)sd.GetEnumerator();
            while (en.MoveNext())
            {
                string key = (string)en.Key;
                if (!key.StartsWith("EDC-"))
                {
                    continue;
                }
                // For key EDC-Members with value @{Members=x;y}, the key becomes Members and the
                // value x;y} after the prefix is removed, then x;y below.
                key = key.Substring(4);
                string value = (string)en.Value;
                value = value.Replace("@{" + key + "=", "");
                // An empty value stays empty; otherwise the final character, the closing brace in
                // the expected form, is dropped and the rest trimmed.
                if (value.Length > 0)
                    value = value.Substring(0, value.Length - 1).Trim();
                toAdd.Add(key, value);
            }

            en = (IDictionaryEnumerator)toAdd.GetEnumerator();
            while (en.MoveNext())
            {
                string key = (string)en.Key;
                string value = (string)en.Value;

                // The bare key is written first and the EDC- key removed afterwards, leaving one
                // column per name.
                ExchangeAssessment2.SortedDictionaryAddOrUpdate(sd, key, value);
                ExchangeAssessment2.UpdateSortedDictionaryRemove(sd, "EDC-" + key);
            }
        }

        /// <summary>
        /// Opens the archive from a file path and counts entries whose names start with the prefix,
        /// directory entries included; the prefix has no trailing slash, so any name merely
        /// beginning with it counts, and the file is read again on every call.
        /// </summary>
        private static int GetFileCountInDirectory(string edfFile, string directoryPath)
        {
            int rval = 0;
            using (ZipFile zip = Ionic.Zip.ZipFile.Read(edfFile))
            {
                foreach (var dir in zip.Entries)
                {
                    if (dir.FileName.StartsWith(directoryPath))
                    {
                        rval++;
                    }
                }
            }
            return rval;
        }


        /// <summary>
        /// Counts entries under edf/users in the archive at the given path.
        /// </summary>
        public static int GetMailboxDirectoryCount(string edfFile)
        {
            return GetFileCountInDirectory(edfFile, "edf/users");
        }


        /// <summary>
        /// Counts entries under edf/mailboxes in the archive at the given path.
        /// </summary>
        public static int GetUserDirectoryCount(string edfFile)
        {
            return GetFileCountInDirectory(edfFile, "edf/mailboxes");
        }




    }
}
