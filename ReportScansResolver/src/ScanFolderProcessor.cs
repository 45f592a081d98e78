using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Ionic.Zip;
using ReportScansResolver.Model;
using Utility;

namespace NetworkDetectiveHelper.Service.Classes
{
    /// <summary>
    /// The site's scan folders as the report generator reads them (relative to the site folder):
    /// downloaded connector scans go to current (unlabeled ones) or straight into a report's work
    /// folder (labeled ones); zipped collections are unpacked; a work folder without a network
    /// database gets the blank one.
    /// </summary>
    public class ScanFolderProcessor
    {
        private readonly string downloads;
        private readonly string current;
        private readonly string tmp;
        private readonly Log log;
        private string baseFolder = "";

        public ScanFolderProcessor(string downloads, string current, string tmp, Log log)
        {
            this.downloads = downloads;
            this.current = current;
            this.tmp = tmp;
            this.log = log;
        }

        public void SetTmpFolder(string baseFolder)
        {
            this.baseFolder = baseFolder;
            MyUtility.CreateDir(Path.Combine(baseFolder, tmp));
        }

        /// <summary>Downloaded files without a label (those not named "label-...") become the site's current scans.</summary>
        public void ProcessDownloadedFilesWithoutLabels(string baseFolder)
        {
            string down = Path.Combine(baseFolder, downloads), cur = Path.Combine(baseFolder, current);
            if (!Directory.Exists(down)) return;
            MyUtility.CreateDir(cur);
            foreach (string f in Directory.GetFiles(down))
            {
                if (Path.GetFileName(f).StartsWith("label-")) continue;
                File.Copy(f, Path.Combine(cur, Path.GetFileName(f)), true);
                log.Write("  Current scan: " + Path.GetFileName(f));
            }
        }

        /// <summary>The wanted labeled files (downloaded) are copied into workFolder.</summary>
        public void ProcessLabeledFiles(string baseFolder, string workFolder, Dictionary<string, List<ScanFileMetaData>> scanFiles)
        {
            MyUtility.CreateDir(workFolder);
            foreach (List<ScanFileMetaData> files in scanFiles.Values)
            {
                foreach (ScanFileMetaData f in files)
                {
                    string local = Path.Combine(baseFolder, downloads, f.DownloadName);
                    if (!f.wanted || string.IsNullOrEmpty(f.Label) || !File.Exists(local)) continue;
                    File.Copy(local, Path.Combine(workFolder, f.DownloadName), true);
                    log.Write("  Labeled scan (" + f.Label + "): " + f.DownloadName);
                }
            }
        }

        /// <summary>Zipped collections in workFolder are unpacked there (and removed unless keepZips).</summary>
        public Task ProcessSpecialCollectionFilesAsync(string workFolder, string baseFolder, bool keepZips)
        {
            return Task.Run(() =>
            {
                if (!Directory.Exists(workFolder)) return;
                foreach (string zipFile in Directory.GetFiles(workFolder, "*.zip"))
                {
                    try
                    {
                        string target = Path.Combine(baseFolder, tmp, Path.GetFileNameWithoutExtension(zipFile));
                        using (ZipFile zip = ZipFile.Read(zipFile)) zip.ExtractAll(target, ExtractExistingFileAction.OverwriteSilently);
                        foreach (string f in Directory.GetFiles(target, "*", SearchOption.AllDirectories)) File.Copy(f, Path.Combine(workFolder, Path.GetFileName(f)), true);
                        Directory.Delete(target, true);
                        if (!keepZips) File.Delete(zipFile);
                    }
                    catch (Exception ex)
                    {
                        log.Write("  Could not unpack " + Path.GetFileName(zipFile) + ": " + ex.Message);
                    }
                }
            });
        }

        /// <summary>Without a network data file (.ndf) the work folder gets the blank database as one.</summary>
        public void CreateNdfIfNeeded(string workFolder, string blankDatabase)
        {
            if (Directory.GetFiles(workFolder, "*.ndf").Length > 0 || !File.Exists(blankDatabase)) return;
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(blankDatabase, "");
                zip.Save(Path.Combine(workFolder, "blank.ndf"));
            }
        }
    }
}
