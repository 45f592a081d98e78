/*
 * Holds the reporter's small data types. CacheFile copies a scan file's metadata onto a
 * ConnectorFile record. DataFile pairs a path with a UTC timestamp parsed from text. LabelSetting
 * reads label options from an XML element whose label list is stored as a JSON string array.
 */
using NetworkDetectiveInspector.com.evlatro.go;
using Newtonsoft.Json;
using ReportScansResolver.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Utility;

namespace NetworkDetectiveInspector.Threads.Reporter
{
    public class CacheFile : ConnectorFile
    {
        public string DownloadName = "";
        public string FileNameOnly = "";
        public string ConnectorId = "";
        public bool wanted = false;

        /// <summary>
        /// Fills a new instance through an object initializer. Name, Size, Label, DeviceId and
        /// LastModifiedUtc are not declared in CacheFile, so they are set on the inherited
        /// ConnectorFile members.
        /// </summary>
        public static CacheFile FromScanMeta(ScanFileMetaData scanFile)
        {
            return new CacheFile
            {
                ConnectorId = scanFile.ConnectorId,
                DownloadName = scanFile.DownloadName,
                FileNameOnly = scanFile.FileNameOnly,
                wanted = scanFile.wanted,
                Name = scanFile.Name,
                Size = scanFile.Size,
                Label = scanFile.Label,
                DeviceId = scanFile.DeviceId,
                LastModifiedUtc = scanFile.LastModifiedUtc
            };
        }

    }

    public class DataFile
    {
        public string filePath = "";
        public string utcDateStr = "";
        public DateTime utcDateTime = new DateTime();

        public DataFile()
        {

        }

        public DataFile(string _filePath, string _utcDateStr)
        {
            try
            {
                filePath = _filePath;
                utcDateStr = _utcDateStr;
                // The text must match "yyyy-MM-dd HH:mm:ss" exactly, so a 'T' separator, missing
                // seconds or trailing text fails. On failure TryParseExact leaves utcDateTime at
                // DateTime.MinValue instead of throwing.
                DateTime.TryParseExact(utcDateStr, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out utcDateTime);
            }
            catch { }
        }       
    }

    public class LabelSetting
    {
        public bool useLabels = false; // Use labels in report
        public bool allLabels = false; // Use all labels with a single token "/%all%/"
        public bool noLabels = false; // Do not use labels in reports, filter files with no label.
        public List<string> labels = new List<string>(); // List of labels or list is empty, but not noLabels
        public string parseError = "";

        public LabelSetting()
        {
        }

        /// <summary>
        /// Ends in one of three states. If UseLabels is not TRUE, only noLabels is set. If it is
        /// TRUE with an empty or "[]" list, both useLabels and noLabels are set. Otherwise labels
        /// is filled, and allLabels is set when the token is present. Any exception is stored in
        /// parseError, and flags set before the failure stay set.
        /// </summary>
        public void Parse(XElement root)
        {
            try
            {
                // Trim and ToUpper make the check case-insensitive, so " true " counts as enabled.
                string useLabelsSetting = MyUtility.GetXnodeValue(root.Element("UseLabels")).Trim().ToUpper();
                if(useLabelsSetting != "TRUE")
                {
                    noLabels = true;
                    return;
                }
                useLabels = true;

                string labelJson = MyUtility.GetXnodeValue(root.Element("LabelSetting")).Trim();

                if(labelJson != "" && labelJson != "[]")
                {
                    // If the JSON is the literal null, deserialization yields null and ToList
                    // throws, which ends up in parseError.
                    labels = JsonConvert.DeserializeObject<string[]>(labelJson).ToList();

                    if(labels.Contains("/%all%/"))
                    {
                        allLabels = true;
                    }
                }
                else // No labels are available
                {
                    noLabels = true;
                }
            }
            catch(Exception ex)
            {
                parseError = ex.Message;
            }                     
        }       
    }
}
