using System;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using NetworkDetectiveInspector.com.evlatro.go;
using NetworkDetectiveInspector.Threads.Reporter;
using Utility;

namespace NetworkDetectiveInspector
{
    /// <summary>
    /// Cloud storage of a connector (or, for the Network Glue agent, of the account), reached
    /// through the back end's connector storage service ("ConnectorStorage.svc").
    /// </summary>
    public class AwsHelper : SoapClient
    {
        private readonly string id;
        private readonly Log log;

        public AwsHelper(string id, Log log) : base("ConnectorStorage.svc")
        {
            this.id = id;
            this.log = log;
        }

        /// <summary>Stores the file in the connector's storage. "" on success, else the error.</summary>
        public string UploadFile(string file)
        {
            try
            {
                Invoke("PutFile", "connectorId", id, "name", Path.GetFileName(file), "contents", File.ReadAllBytes(file));
                return "";
            }
            catch (Exception ex)
            {
                log?.Write("Upload failed: " + ex.Message);
                return ex.Message;
            }
        }

        /// <summary>The connector's files of the last daysBack days that the labels select, as cache entries.</summary>
        public List<CacheFile> GetConnectorFilesCacheData(int daysBack, Log log, string user, string pwd, LabelSetting labelSetting)
        {
            List<CacheFile> files = new List<CacheFile>();
            XElement list = Invoke("ListFiles", "connectorId", id, "daysBack", daysBack, "user", user, "pwd", pwd).Element(XName.Get("ListFilesResult", Ns));
            if (list == null) return files;
            foreach (XElement f in list.Elements(XName.Get("ConnectorFile", Ns)))
            {
                CacheFile c = new CacheFile
                {
                    Name = (string)f.Element(XName.Get("Name", Ns)) ?? "",
                    Size = (long?)f.Element(XName.Get("Size", Ns)) ?? 0,
                    Label = (string)f.Element(XName.Get("Label", Ns)) ?? "",
                    DeviceId = (string)f.Element(XName.Get("DeviceId", Ns)) ?? "",
                    LastModifiedUtc = (DateTime?)f.Element(XName.Get("LastModifiedUtc", Ns)) ?? DateTime.MinValue,
                    ConnectorId = id,
                };
                c.FileNameOnly = c.Name.Substring(c.Name.LastIndexOfAny(new[] { '/', '\\' }) + 1);
                c.DownloadName = id + "-" + c.FileNameOnly;
                c.wanted = labelSetting.noLabels ? c.Label == "" : labelSetting.allLabels || labelSetting.labels.Contains(c.Label);
                files.Add(c);
            }
            log?.Write("  " + files.Count.ToString() + " file(s) on connector " + id + ".");
            return files;
        }

        /// <summary>Downloads the wanted files into folder (those already there with the same size are kept).</summary>
        public void DownloadWantedConnectorFiles(List<CacheFile> files, string folder, Log log, string site, string accountId, string user, string pwd)
        {
            MyUtility.CreateDir(folder);
            foreach (CacheFile f in files)
            {
                string local = Path.Combine(folder, f.DownloadName);
                if (!f.wanted || (File.Exists(local) && new FileInfo(local).Length == f.Size)) continue;
                byte[] contents = Get<byte[]>(Invoke("GetFile", "connectorId", id, "name", f.Name, "user", user, "pwd", pwd), "contents");
                if (contents == null) continue;
                File.WriteAllBytes(local, contents);
                log?.Write("  Downloaded " + f.Name + " for " + site + ".");
            }
        }

        /// <summary>Stores a Network Glue scan of this device for the job. "" on success, else the error.</summary>
        public string UploadForNdGlue(string accountId, string deviceId, string fileName, string jobKey, byte[] contents)
        {
            try
            {
                Invoke("PutGlueScan", "accountId", accountId, "deviceId", deviceId, "name", fileName, "jobKey", jobKey, "contents", contents);
                return "";
            }
            catch (Exception ex)
            {
                log?.Write("Upload failed: " + ex.Message);
                return ex.Message;
            }
        }
    }
}
