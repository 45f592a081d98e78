using System;
using System.Collections.Generic;
using System.IO;
using NetworkDetectiveHelper.Service.ReporterTransfer.Interfaces;
using ReportScansResolver.Model;
using Utility;

namespace ReportScansResolver
{
    /// <summary>
    /// Finds the scans a report wants among the files of a site's connectors (newer than the
    /// report's maximum scan age, of this site's labels) and downloads them into the site's
    /// scans\downloads folder as &lt;connector&gt;-&lt;file name&gt;.
    /// </summary>
    public class ScansResolver
    {
        private readonly List<string> connectorIds;
        private readonly string baseFolder;
        private readonly string user, pwd, site, account, cipher, domain;
        private readonly LabelSetting labelSetting;
        private readonly IReporterTransfer transfer;

        public ScansResolver(List<string> connectorIds, string baseFolder, string user, string pwd, string site, string account, string cipher, string domain, LabelSetting labelSetting, IReporterTransfer transfer)
        {
            this.connectorIds = connectorIds;
            this.baseFolder = baseFolder;
            this.user = user;
            this.pwd = pwd;
            this.site = site;
            this.account = account;
            this.cipher = cipher;
            this.domain = domain;
            this.labelSetting = labelSetting;
            this.transfer = transfer;
        }

        public string GetDownloadFolder() => baseFolder + "\\scans\\downloads";

        /// <summary>Per connector, its files of the last maxScanAge days; wanted marks those the labels select.</summary>
        public Dictionary<string, List<ScanFileMetaData>> GetAvailableScanInfoFromConnectors(int maxScanAge, Log log)
        {
            Dictionary<string, List<ScanFileMetaData>> result = new Dictionary<string, List<ScanFileMetaData>>();
            DateTime cutoff = DateTime.UtcNow.AddDays(-maxScanAge);
            foreach (string cid in connectorIds)
            {
                List<ScanFileMetaData> files = new List<ScanFileMetaData>();
                result[cid] = files;
                try
                {
                    foreach (ReporterFileInfo f in transfer.ListConnectorFiles(cipher, domain, user, pwd, cid, maxScanAge))
                    {
                        if (f.LastModifiedUtc < cutoff) continue;
                        string nameOnly = f.Key.Substring(f.Key.LastIndexOfAny(new[] { '/', '\\' }) + 1);
                        files.Add(new ScanFileMetaData
                        {
                            Name = f.Key, Size = f.Size, Label = f.Label, DeviceId = f.DeviceId, LastModifiedUtc = f.LastModifiedUtc,
                            FileNameOnly = nameOnly, DownloadName = (string.IsNullOrEmpty(f.Label) ? "" : "label-") + cid + "-" + nameOnly, ConnectorId = cid, wanted = labelSetting.Wants(f.Label),
                        });
                    }
                    log.Write("  Connector " + cid + ": " + files.Count.ToString() + " file(s).");
                }
                catch (Exception ex)
                {
                    log.Write("  Connector " + cid + ": " + ex.Message);
                }
            }
            return result;
        }

        /// <summary>Downloads the wanted files; returns those that arrived.</summary>
        public Dictionary<string, List<ScanFileMetaData>> DownloadScansFromConnectors(Dictionary<string, List<ScanFileMetaData>> scanFiles, Log log)
        {
            Dictionary<string, List<ScanFileMetaData>> done = new Dictionary<string, List<ScanFileMetaData>>();
            MyUtility.CreateDir(GetDownloadFolder());
            foreach (KeyValuePair<string, List<ScanFileMetaData>> connector in scanFiles)
            {
                done[connector.Key] = new List<ScanFileMetaData>();
                foreach (ScanFileMetaData f in connector.Value)
                {
                    if (!f.wanted) continue;
                    try
                    {
                        byte[] bytes = transfer.GetFile(cipher, domain, user, pwd, f.Name);
                        if (bytes == null) continue;
                        File.WriteAllBytes(Path.Combine(GetDownloadFolder(), f.DownloadName), bytes);
                        done[connector.Key].Add(f);
                        log.Write("  Downloaded " + f.Name + " (" + site + ").");
                    }
                    catch (Exception ex)
                    {
                        log.Write("  Download of " + f.Name + " failed: " + ex.Message);
                    }
                }
            }
            return done;
        }
    }
}
