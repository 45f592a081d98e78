using System;
using System.Collections.Generic;

namespace NetworkDetectiveHelper.FileScanner
{
    /// <summary>
    /// One national-ID check of the GDPR file scan: the country, the regular expression that finds
    /// candidates, the keywords that must stand near a match (none: every match counts) and the
    /// validation codes (checksum rules) a candidate must pass.
    /// </summary>
    public class FileScanSetting : ICloneable
    {
        public string country = "";
        public string regexPattern = "";
        public List<string> keywords = new List<string>();
        public List<string> validationCodes = new List<string>();

        public object Clone()
        {
            FileScanSetting copy = (FileScanSetting)MemberwiseClone();
            copy.keywords = new List<string>(keywords);
            copy.validationCodes = new List<string>(validationCodes);
            return copy;
        }
    }
}
