/*
 * Holds one download case: its URL, the expected SHA-256 hex checksum, the file name taken after
 * the URL's last slash, and result fields that Program fills in.
 */
using System;

namespace LordeNia
{
    public class DownloadTest 
    {
        public string url = "";
        public string chksum = "";

        public string filename = "";
        public bool downloadSuccess = false;
        public string downloadError = "";
        public string finalResult = "FAILED";

        public DownloadTest(string url, string chksum)
        {
            this.url = url;
            this.chksum = chksum;

            int i = url.LastIndexOf("/");
            this.filename = url.Substring(i + 1).Trim();
        }
    }
}
