using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment
{
    /// <summary>
    /// Result of an Obvenia Workplace (DWP) sensitive data scan, handed in by the caller: the
    /// scanned site and the files in which personal data was found.
    /// </summary>
    public class DWPScanData
    {
        public string Url { get; set; }

        public List<DWPSensitiveDataFile> SensitiveDataFiles { get; set; } = new List<DWPSensitiveDataFile>();

        public string GetUrl() => Url;

        public List<DWPSensitiveDataFile> GetSensitiveDataFiles() => SensitiveDataFiles;

        /// <summary>
        /// A source path (a folder path or a URL) reads project/.../folder: the first segment names
        /// the project and the last one the folder.
        /// </summary>
        public static void ParseSourcePath(string sourcePath, out string project, out string folder)
        {
            string path = sourcePath ?? "";
            if (Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && !uri.IsFile)
                path = Uri.UnescapeDataString(uri.AbsolutePath);
            string[] parts = path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            project = parts.FirstOrDefault() ?? "";
            folder = parts.Length > 1 ? parts.Last() : "";
        }
    }

    public class DWPSensitiveDataFile
    {
        public string SourcePath { get; set; }
        public string FileName { get; set; }
        public string OwnerName { get; set; }
        public List<DWPPiiEntry> PIIEntries { get; set; } = new List<DWPPiiEntry>();
    }

    /// <summary>One piece of personal data found in a file: its type and the matched text.</summary>
    public class DWPPiiEntry
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
