/*
 * Uploads one finished scan file for a command. Run opens a log per thread and checks the
 * scanfolder parameter. It then matches the folder's exact value and hands it to one of three
 * finders; each finder picks a file in that folder and passes it to UploadFile. UploadFile sends
 * the bytes through ScanTransferClient.PutScan, keyed by the command id. Failures inside the
 * finders and UploadFile are only logged, so Run still sets "Success" when nothing was sent.
 */
using System;
using System.IO;

using NetworkDetectiveInspector;
using NetworkDetectiveInspector.com.evlatro.go;

using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class GetFinishedScan
    {
        public static void Run(Cmd cmd, string threadId)
        {
            Log log = null;

            try
            {
                // threadId is part of the file name, so runs on different threads write separate
                // logs; PreviousDirectory and LogsToKeep are set before Open, which is where they
                // take effect.
                log = new Log("log", "GetFinishedScan-" + threadId + ".txt");
                log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
                log.LogsToKeep = 1;
                log.Open();

                log.Write("Start of log.");

                string scanFolder = "";
                // A missing key and a value that is only whitespace both leave scanFolder as "",
                // and both are rejected below.
                if (cmd.parameters.ContainsKey("scanfolder")) { scanFolder = cmd.parameters["scanfolder"].Trim(); }

                if (scanFolder == "")
                {
                    log.Write("ScanFolder not specified.");
                    cmd.errorList.Add("ScanFolder not specified.");
                    return;
                }

                log.Write("ScanFolder: " + scanFolder);

                // The existence check resolves the folder against the current directory, but the
                // branches below compare the original string as given.
                if (!Directory.Exists(Path.GetFullPath(scanFolder)))
                {
                    log.Write("ScanFolder does not exist: " + scanFolder);
                    cmd.errorList.Add("ScanFolder does not exist: " + scanFolder);
                    return;
                }

                // Matching is exact and case-sensitive, so a folder that exists but is spelled
                // another way (for example "tmp/ndc") matches no branch, uploads nothing and still
                // ends with "Success".
                if (scanFolder == "tmp\\ndc")
                {
                    UploadNetworkScan("tmp\\ndc", "ndscan", ".ndf", cmd, log);
                }
                else if (scanFolder == "tmp\\hdc")
                {
                    UploadNetworkScan("tmp\\hdc", "hdscan", ".hdf", cmd, log);
                }
                else if (scanFolder == "tmp\\openvas")
                {
                    UploadOpenvasScan("tmp\\openvas", cmd, log);
                }
                else if (scanFolder == "tmp\\pushcdf")
                {
                    // Each call passes a folder, a file prefix and a log label; for example, the
                    // sqldc branch searches tmp\sqldc for sqlscan-*.zip.
                    UploadFormattedScan("tmp\\pushcdf", "pushcdf", "cdf push", cmd, log);
                }
                else if (scanFolder == "tmp\\pushsdf")
                {
                    UploadFormattedScan("tmp\\pushsdf", "pushsdf", "sdf push", cmd, log);
                }
                else if (scanFolder == "tmp\\pushhdf")
                {
                    UploadFormattedScan("tmp\\pushhdf", "pushhdf", "hdf push", cmd, log);
                }
                else if (scanFolder == "tmp\\pushpciquick")
                {
                    UploadFormattedScan("tmp\\pushpciquick", "pushpciquick", "pci quick push", cmd, log);
                }
                else if (scanFolder == "tmp\\pushpcideep")
                {
                    UploadFormattedScan("tmp\\pushpcideep", "pushpcideep", "pci deep push", cmd, log);
                }
                else if (scanFolder == "tmp\\sqldc")
                {
                    UploadFormattedScan("tmp\\sqldc", "sqlscan", "sql", cmd, log);
                }
                else if (scanFolder == "tmp\\edc")
                {
                    UploadFormattedScan("tmp\\edc", "exchangescan", "edc", cmd, log);
                }
                else if (scanFolder == "tmp\\pushscan")
                {
                    UploadFormattedScan("tmp\\pushscan", "pushscan", "pushscan", cmd, log);
                }

                log.Write("End of log.");
                // This line is also reached when no file matched or the upload threw, because
                // those paths only write to the log.
                cmd.result = "Success";
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
            finally
            {
                log.Close();
            }
        }

        /// <summary>
        /// The command id, not the dbid from the file name, is sent with the bytes; dbid is only
        /// written to the log. The whole file is read into memory, and skipSendingResults is set
        /// only if PutScan returns without throwing.
        /// </summary>
        private static void UploadFile(string path, string dbid, Cmd cmd, Log log)
        {
            try
            {
                string reqDbid = cmd.id.ToString() ?? "";

                log.Write("Uploading file: " + path);
                log.Write("ORG DBID: " + dbid);
                log.Write("REQ DBID: " + cmd.id.ToString());

                byte[] bytes = null;
                ScanTransferService.ScanTransferClient client = new ScanTransferService.ScanTransferClient();
                bytes = File.ReadAllBytes(path);
                log.Write("Bytes to upload: " + bytes.Length.ToString());

                client.PutScan(ref reqDbid, ref bytes);
                log.Write("Success");
                cmd.skipSendingResults = true;
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
        }

        private static void UploadNetworkScan(string folder, string baseName, string ext, Cmd cmd, Log log)
        {
            log.Write("");
            try
            {
                log.Write("Found folder for network scan: " + folder);
                log.Write("Looking for file: " + baseName + "-*" + ext);

                // The hard-coded backslashes are swapped for the platform separator so the search
                // works where the separator is '/'.
                string[] files = Directory.GetFiles(folder.Replace('\\', Path.DirectorySeparatorChar), baseName + "-*" + ext);
                foreach (string file in files)
                {
                    // A file that yields an empty dbid is skipped, and the loop stops at the first
                    // upload attempt, so at most one file is sent per call; which file depends on
                    // the order GetFiles returns them.
                    string dbid = Utility.MyUtility.GetStringBetween(file, "-", ".");

                    if (dbid != "")
                    {
                        UploadFile(file, dbid, cmd, log);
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

        private static void UploadOpenvasScan(string folder, Cmd cmd, Log log)
        {
            log.Write("");
            try
            {
                log.Write("Found folder for openvas scan: " + folder);
                log.Write("Looking for file: scanresults.zip");

                // Unlike the searches, this path keeps its backslash and is not converted to the
                // platform separator.
                string path = folder + "\\scanresults.zip";
                if (File.Exists(Path.GetFullPath(path)))
                {
                    log.Write("Found, getting dbid.");
                    string dbid = "";
                    // dbid is filled through ref from the id.txt entry inside the zip and trimmed
                    // before use; if the entry yields nothing, dbid stays "" and the zip is still
                    // uploaded.
                    Utility.Zip.GetFileContentsFromZip(path, "id.txt", ref dbid);
                    UploadFile(path, dbid.Trim(), cmd, log);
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

        private static void UploadFormattedScan(string folder, string baseName, string scanType, Cmd cmd, Log log)
        {
            log.Write("");
            try
            {
                log.Write("Found folder for " + scanType + " scan: " + folder);
                // The logged pattern has no dot, but the search itself uses "-*.zip".
                log.Write("Looking for file: " + baseName + "-*zip");

                string[] files = Directory.GetFiles(folder.Replace('\\', Path.DirectorySeparatorChar), baseName + "-*.zip");
                foreach (string file in files)
                {
                    string dbid = Utility.MyUtility.GetStringBetween(file, "-", ".");

                    if (dbid != "")
                    {
                        UploadFile(file, dbid, cmd, log);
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
