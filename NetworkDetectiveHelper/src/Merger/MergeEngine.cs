using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace NetworkDetectiveHelper.Merger
{
    /// <summary>
    /// Gathers the computer data files (.cdf) that the push collectors left in a scan's work
    /// folder into its "merger" folder, one sub-folder per file with the file's contents
    /// extracted, so the scan carries them with its own data. mergeOption "domain" keeps only the
    /// files of mergeDomain (named in the file name). Each step is noted in _logEntries.
    /// </summary>
    public class MergeEngine
    {
        private readonly string workdir;
        private readonly string mergeOption;
        private readonly string mergeDomain;
        public string PasswordForStoredDatabase = "";
        public List<string> _logEntries = new List<string>();

        public MergeEngine(string workdir, string mergeOption, string mergeDomain)
        {
            this.workdir = workdir;
            this.mergeOption = (mergeOption ?? "").ToLower();
            this.mergeDomain = mergeDomain ?? "";
        }

        public void MergeNow()
        {
            _logEntries = new List<string>();
            Merge(workdir);
        }

        /// <summary>Merges the file-scanner CDFs kept from an earlier scan (folder) into this one.</summary>
        public void MergeFileScannerData(string folder)
        {
            _logEntries = new List<string>();
            if (!Directory.Exists(folder))
            {
                _logEntries.Add("No stored file scanner data in " + folder + ".");
                return;
            }
            Merge(folder);
        }

        void Merge(string source)
        {
            string mergerDir = Path.Combine(workdir, "merger");
            Directory.CreateDirectory(mergerDir);
            int merged = 0;
            foreach (string cdf in Directory.GetFiles(source, "*.cdf"))
            {
                string name = Path.GetFileNameWithoutExtension(cdf);
                if (mergeOption == "domain" && mergeDomain != "" && name.IndexOf(mergeDomain, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    _logEntries.Add("Skipped " + name + " (not in domain " + mergeDomain + ").");
                    continue;
                }
                try
                {
                    string target = Path.Combine(mergerDir, name);
                    Directory.CreateDirectory(target);
                    if (ZipFile.IsZipFile(cdf))
                    {
                        using (ZipFile zip = ZipFile.Read(cdf))
                        {
                            if (PasswordForStoredDatabase != "") zip.Password = PasswordForStoredDatabase;
                            zip.ExtractAll(target, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                    else
                    {
                        File.Copy(cdf, Path.Combine(target, Path.GetFileName(cdf)), true);
                    }
                    merged++;
                    _logEntries.Add("Merged " + name + ".");
                }
                catch (Exception ex)
                {
                    _logEntries.Add("Failed to merge " + name + ": " + ex.Message);
                }
            }
            _logEntries.Add("Merged " + merged.ToString() + " computer data file(s) from " + source + ".");
        }
    }
}
