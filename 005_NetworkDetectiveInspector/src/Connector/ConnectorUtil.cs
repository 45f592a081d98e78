/*
 * Uploads one local file to the backend ConnectorTransfer WCF service and tags it with metadata
 * about this device and, for zip files, the scan inside. ConenctorUploadForAgent reads the file
 * and builds the request once, then reuses both on every retry. SetMetaData fills the request's
 * Metadata list through AddMeta, using GetScanType and GetScanContents to look inside the zip.
 * Each metadata probe catches its own exceptions, so a failed probe only leaves its key out and
 * does not stop the upload.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.IO;
using Utility;
using NetworkDetectiveInspector.InDocService;
using Newtonsoft.Json.Linq;
using Ionic.Zip;
using NetworkDetectiveInspector.Threads.CommandRunner.Commands;

namespace NetworkDetectiveInspector.Connector
{
    public static class ConnectorUtil
    {
        /// <summary>
        /// Total attempts, counting the first; with 5, a file is sent at most five times.
        /// </summary>
        public static int uploadTries = 5;
        public static int timeBetweenRetries = 10;  // seconds
        /// <summary>
        /// Lower-case extensions that GetScanContents reports; entry extensions are lowercased
        /// before the lookup, so .CDF and .cdf both match.
        /// </summary>
        static List<string> localExts = new List<string>() { ".cdf", ".sdf", ".ldf", ".wdf" };

        /// <summary>
        /// Returns "" straight after the first attempt that completes without an exception; each
        /// failure is logged in full and the loop moves to the next attempt.
        /// </summary>
        public static string ConenctorUploadForAgent(string localFilePath, Log log, int dbid)
        {
            string returnStr = "";

            FileInfo f = new FileInfo(localFilePath);

            string wcfUri = Work.GetBackendUrl("remotewcf/ConnectorTransfer.svc", Work.wcfHost);

            // Declared outside the loop so a retry reuses what is already built; if ReadAllBytes
            // throws, Bytes stays null and the next attempt reads the file again.
            byte[] Bytes = null;
            CALTERO_WCF.ConnectorRequest r = null;
            for (int i = 1; i <= uploadTries; i++)
            {
                try
                {
                    log.Write("Upload attempt " + i.ToString());

                    // read incoming file
                    if (Bytes == null)
                    {
                        Bytes = File.ReadAllBytes(localFilePath);
                        log.Write("Bytes to Upload:" + Bytes.Length.ToString());
                    }

                    if (r == null)
                    {
                        r = new CALTERO_WCF.ConnectorRequest();
                        r.ConnectorId = Work.config.connectorId;
                        r.Contents = Bytes;
                        r.Name = f.Name;
                        r.Cipher = Work.wsCipher;
                        r.Domain = Work.wsDomain;

                        // add metadata for inbox files
                        r.Metadata = new List<CALTERO_WCF.Metadata>();
                        SetMetaData(localFilePath, r, dbid);
                    }

                    // upload
                    System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding();
                    // TimeSpan(days, hours, minutes, seconds): one hour to send and fifteen
                    // minutes to open.
                    binding.SendTimeout = new TimeSpan(0, 1, 0, 0);
                    binding.OpenTimeout = new TimeSpan(0, 0, 15, 0);
                    // Size and reader quotas are raised so a large file in Contents passes the
                    // default limits; MTOM carries the bytes as a binary part instead of base64
                    // text.
                    binding.MaxReceivedMessageSize = 999999999;
                    binding.ReaderQuotas.MaxStringContentLength = 999999999;
                    binding.ReaderQuotas.MaxDepth = 999999999;
                    binding.ReaderQuotas.MaxArrayLength = 999999999;
                    binding.MessageEncoding = System.ServiceModel.WSMessageEncoding.Mtom;
                    // Transport security is used only when the built URL starts with https; an
                    // http URL gets none.
                    binding.Security.Mode = wcfUri.StartsWith("https") ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;
                    System.ServiceModel.EndpointAddress endPoint = new System.ServiceModel.EndpointAddress(wcfUri);
                    System.ServiceModel.ChannelFactory<CALTERO_WCF.IConnectorTransfer> factory = new System.ServiceModel.ChannelFactory<CALTERO_WCF.IConnectorTransfer>(binding, endPoint);
                    CALTERO_WCF.IConnectorTransfer client = factory.CreateChannel();
                    // The response is not read; reaching the next line without an exception counts
                    // as success.
                    var resp = client.PutConnectorData(r);

                    log.Write("Success");
                    return "";
                }
                catch (Exception ex)
                {
                    log.Write("Failed: " + ex.ToString());
                }
            }

            return returnStr;
        }


        static void AddMeta(List<CALTERO_WCF.Metadata> meta, string key, string val)
        {
            try
            {
                if (meta == null) return;

                CALTERO_WCF.Metadata m = new CALTERO_WCF.Metadata();
                m.Key = key;
                m.Value = val;
                meta.Add(m);
            }
            catch { }
        }

        /// <summary>
        /// Reads scan-type.txt from inside the zip; any exception gives "", which SetMetaData
        /// treats as no scan type.
        /// </summary>
        private static string GetScanType(string filename)
        {
            try
            {
                string content = "";
                Zip.GetFileContentsFromZip(filename, "scan-type.txt", ref content);
                return content;
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Lists the data-file types found in the zip as upper-case names without the dot, joined
        /// by commas; entries a.cdf, b.SDF and notes.txt give "CDF,SDF". Any exception gives "".
        /// </summary>
        private static string GetScanContents(string filename)
        {
            try
            {
                List<string> exts = new List<string>();
                using (ZipFile zip = new ZipFile(filename))
                {
                    foreach (ZipEntry e in zip)
                    {
                        FileInfo f = new FileInfo(e.FileName);
                        if (localExts.Contains(f.Extension.ToLower()))
                        {
                            MyUtility.AddToUniqueList(exts, f.Extension.ToUpper().Replace(".", ""));
                        }
                    }
                }
                return string.Join(",", exts);
            }
            catch { }
            return "";
        }

        /// <summary>
        /// deviceid is always added first; the other keys are added only when the name ends in .zip
        /// in any case. Empty scantype, scancontents and devicetype are skipped, while ipaddresses
        /// is added even when empty, joined with ";".
        /// </summary>
        private static void SetMetaData(string localFile, CALTERO_WCF.ConnectorRequest r, int dbid)
        {
            AddMeta(r.Metadata, "deviceid", Work.deviceId);

            // metadata only for inbox files
            if (!r.Name.ToLower().EndsWith(".zip")) return;

            // scan type
            try
            {
                string scantype = GetScanType(localFile);
                if (scantype != "")
                {
                    AddMeta(r.Metadata, "scantype", scantype);
                }
            }
            catch { }

            // scan contents
            try
            {
                string scanContents = GetScanContents(localFile);
                if (scanContents != "")
                {
                    AddMeta(r.Metadata, "scancontents", scanContents);
                }
            }
            catch { }

            // ip addresses
            try
            {
                List<string> ips = MyUtility.GetAllIpAddresses();
                string sips = string.Join(";", ips);
                AddMeta(r.Metadata, "ipaddresses", sips);
            }
            catch { }

            // device type
            try
            {
                var devicetype = Info.GetApplianceRole();
                if (devicetype != "")
                {
                    AddMeta(r.Metadata, "devicetype", devicetype);
                }
            }
            catch { }

            // report the scan id of the inbox
            AddMeta(r.Metadata, "scanid", dbid.ToString() ?? "");
        }
    }
}
