/*
 * Builds a newline-separated list of finished scans found in a fixed set of subfolders of "tmp",
 * which resolve against the current working directory. Run checks each known folder in turn and
 * passes any that exists to one of three checkers: one for numbered network scan files, one for an
 * OpenVAS results zip, and one for numbered zips from pushes and collections. Each checker hands a
 * matching file to AddFile, which appends one " | "-delimited line to the list they all share. The
 * joined list becomes cmd.result, and a per-thread log file records each step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class ListFinishedScans
    {
        /// <summary>
        /// This program detects completed scans and returns a list of them to the caller.
        /// </summary>
        public static void Run(Cmd cmd, string threadId)
        {
            // Declared outside the try so the finally block can reach it.
            Utility.Log log = null;

            try
            {
                //set up log
                log = new Utility.Log("log", "ListFinishedScans-" + threadId + ".txt");
                //keep a previous log (this is a function called constantly)
                log.PreviousDirectory = Program.applicationPath + @"\log\previous";
                log.LogsToKeep = 1;

                log.Open();
                log.Write("Start of log.");

                // Shared by ref with every checker, so entries appear in the order of the folder
                // checks below: network, HIPAA, OpenVAS, then pushes and collections.
                List<string> data = new List<string>();

                //check for normal scan
                if(System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\ndc")))
                    CheckForNetworkScan("tmp" + @"\ndc", "ndscan", ".ndf", ref data, log);
                //HIPAA net scan
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\hdc")))
                    CheckForNetworkScan("tmp" + @"\hdc", "hdscan", ".hdf", ref data, log);
                //check for internal vulnerability scan
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\openvas")))
                    CheckForOpenvasScan("tmp" + @"\openvas", ref data, log);
                //check for core push
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\pushcdf")))
                    CheckForFormattedScan("tmp" + @"\pushcdf", "pushcdf", ref data, log);
                //check for security push
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\pushsdf")))
                    CheckForFormattedScan("tmp" + @"\pushsdf", "pushsdf", ref data, log);
                //check for HIPAA push
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\pushhdf")))
                    CheckForFormattedScan("tmp" + @"\pushhdf", "pushhdf", ref data, log);
                //check for PCI quick push
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\pushpciquick")))
                    CheckForFormattedScan("tmp" + @"\pushpciquick", "pushpciquick", ref data, log);
                //check for PCI deep push
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\pushpcideep")))
                    CheckForFormattedScan("tmp" + @"\pushpcideep", "pushpcideep", ref data, log);
                //check for db scan
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\sqldc")))
                    CheckForFormattedScan("tmp" + @"\sqldc", "sqlscan", ref data, log);
                //check for exchange scan
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\edc")))
                    CheckForFormattedScan("tmp" + @"\edc", "exchangescan", ref data, log);
                //check for generic push scan
                if (System.IO.Directory.Exists(Path.GetFullPath("tmp" + @"\pushscan")))
                    CheckForFormattedScan("tmp" + @"\pushscan", "pushscan", ref data, log);


                log.Write("End of log.");

                // With no scans found this sets an empty string.
                cmd.result = String.Join(Environment.NewLine, data.ToArray());
            }
            catch (Exception ex)
            {
                // Errors are reported through errorList rather than thrown, and cmd.result keeps
                // whatever value it had before.
                cmd.errorList.Add(ex.Message);
            }
            finally
            {
                log.Close();
            }
        }

        /// <summary>
        /// Formats one result line from the file's size and last access time. Any exception is
        /// swallowed, so that file is left out and nothing is logged.
        /// </summary>
        private static void AddFile(string path, string dbid, string scanType, string folder, ref List<string>data, Utility.Log log)
        {
            try
            {
                string delimiter = " | ";
                FileInfo fi = new FileInfo(path);
                // Example: dbid "42", type "Network Scan" and a 2048-byte file give "42 | Network
                // Scan | 2048 | <last access UTC> | tmp\ndc". The time is formatted with the
                // current culture.
                string entry = dbid + delimiter + scanType + delimiter + fi.Length.ToString() + delimiter + fi.LastAccessTimeUtc.ToString() + delimiter + folder;
                log.Write("Adding scan: " + entry);
                data.Add(entry);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks for baseName-*ext, such as ndscan-*.ndf, and reports the first match with a
        /// non-empty dbid. The scan type comes from baseName, and run.ndp in the same folder can
        /// raise it to a Layer 2/3 type.
        /// </summary>
        private static void CheckForNetworkScan(string folder, string baseName, string ext, ref List<string>data, Utility.Log log)
        {
                log.Write("");
                try
                {
                    log.Write("Found folder for a network scan: " + folder);
                    log.Write("Looking for file: " + baseName + "-*" + ext);
                    // Backslashes become the platform separator here so the search works where
                    // that separator differs.
                    foreach (string file in System.IO.Directory.GetFiles(folder.Replace('\\', Path.DirectorySeparatorChar), baseName + "-*" + ext))
                    {
                        // The dbid is what GetStringBetween returns for the full path with "-" and
                        // "."; files where it comes back empty are skipped.
                        string dbid = Utility.MyUtility.GetStringBetween(file, "-", ".");
                        if (dbid != "")
                        {
                            //determine if this is just a regular scan or a layer2 discovery
                            string scanType = "Network Scan";
                            if (baseName == "hdscan")
                                scanType = "HIPAA Network Scan";
                            // If reading run.ndp fails, the plain scan type set above is kept and
                            // the file is still added.
                            try
                            {
                                // Unlike the search path, this one keeps its backslashes and
                                // resolves against the current directory.
                                string fileName = folder + @"\" + "run.ndp";
                                if (System.IO.File.Exists(Path.GetFullPath(fileName)))
                                {
                                    string[] lines = System.IO.File.ReadAllLines(fileName);
                                    foreach (string line in lines)
                                    {
                                        // The first line beginning with "-level2" decides the
                                        // type, and the rest of the file is not read.
                                        if (line.StartsWith("-level2"))
                                        {
                                            scanType = "Layer 2/3 Discovery with Network Scan";
                                            if (baseName == "hdscan")
                                                scanType = "Layer 2/3 Discovery with HIPAA Scan";
                                            break;
                                        }
                                    }
                                }
                            }
                            catch { } //eat it
                            AddFile(file, dbid, scanType, folder, ref data, log);
                            // Stops after the first reported file, so each folder yields at most
                            // one entry.
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            log.Write("");
        }
        /// <summary>
        /// Reports scanresults.zip, if it exists, as an Internal Vulnerability Scan. Its dbid is
        /// taken from the id.txt entry inside the zip.
        /// </summary>
        private static void CheckForOpenvasScan(string folder, ref List<string>data, Utility.Log log)
        {
            log.Write("");
            try
            {
                log.Write("Found folder for openvas scan: " + folder);
                log.Write("Looking for file: " + "scanresults.zip");
                string filename = folder + @"\" + "scanresults.zip";
                if (System.IO.File.Exists(Path.GetFullPath(filename)))
                {
                    log.Write("Found, getting dbid.");
                    string dbid = "";
                    // dbid starts empty and is filled by ref. The value is then trimmed, which
                    // removes any trailing newline from id.txt.
                    Utility.Zip.GetFileContentsFromZip(filename, "id.txt", ref dbid);
                    AddFile(filename, dbid.Trim(), "Internal Vulnerability Scan", folder, ref data, log);
                }
                else
                {
                    log.Write("Not found.");
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            log.Write("");
        }
        /// <summary>
        /// Maps baseName to a readable scan type; a name not in the switch stays "unknown". Then it
        /// searches for baseName-*.zip and reports the first match with a non-empty dbid.
        /// </summary>
        private static void CheckForFormattedScan(string folder, string baseName, ref List<string>data, Utility.Log log)
        {
            log.Write("");
            try
            {
                string scanType = "unknown";
                switch (baseName)
                {
                    case "sqlscan": scanType = "SQL Server Collection (DDF)"; break;
                    case "pushcdf": scanType = "Network Local Collector Push (CDF)"; break;
                    case "pushsdf": scanType = "Security Local Collector Push (SDF)"; break;
                    case "pushhdf": scanType = "HIPAA Local Collector Push (HDF)"; break;
                    case "pushpciquick": scanType = "PCI Quick Local Collector Push (PCI)"; break;
                    case "pushpcideep": scanType = "PCI Deep Local Collector Push (PCD)"; break;
                    case "exchangescan": scanType = "Exchange Server Collection (EDF)"; break;
                    case "pushscan": scanType = "Push Scan (ZIP)"; break;
                }
                log.Write("Found folder for " + scanType + " scan: " + folder);
                log.Write("Looking for file: " + baseName + "-*zip");
                foreach (string file in System.IO.Directory.GetFiles(folder.Replace('\\', Path.DirectorySeparatorChar), baseName + "-*.zip"))
                {
                    string dbid = Utility.MyUtility.GetStringBetween(file, "-", ".");
                    if (dbid != "")
                    {
                        AddFile(file, dbid, scanType, folder, ref data, log);
                        // Only the first usable zip in the folder is reported.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            log.Write("");
        }

    }
}
