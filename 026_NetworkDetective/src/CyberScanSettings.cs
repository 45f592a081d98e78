/*
 * Holds the option flags for a scan run: Parse fills them from a command-line argument list, and
 * LogSettings writes them to a log. Each skip or limit switch is true only when its switch is
 * present. The day count defaults to 7, and the install key is decrypted when possible. The key
 * then names a ".vul" file in DataCollection.workdir, which Parse deletes. LogSettings writes
 * nothing unless forCyberScan is set, so Parse should run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Utility;

namespace NetworkDetective
{
    public class CyberScanSettings
    {
        public String installKey = "";
        public bool forCyberScan = false;
        public bool limitedDeepScan = false;
        public bool skipDeepScan = false;
        public bool skipMaliciousFileDownload = false;
        public bool skipExtVulnScan = false;
        public bool skipBrowserPwdScan = false;
        public bool skipWebFiltering = false;
        public int extVulnScanDays = 7;
        public String vulScanFile = "";

        public void Parse(List<String> argList)
        {
            // If anything in here throws, the fields assigned so far keep their parsed values and
            // the rest keep their defaults.
            try
            {
                forCyberScan = MyUtility.ArgHave(argList, "-cyberscan");
                limitedDeepScan = MyUtility.ArgHave(argList, "-limiteddeepscan");
                skipDeepScan = MyUtility.ArgHave(argList, "-skipdeepscan");
                skipWebFiltering = MyUtility.ArgHave(argList, "-skipwebfiltering");
                skipMaliciousFileDownload = MyUtility.ArgHave(argList, "-skipmaliciousfiledownload");
                skipExtVulnScan = MyUtility.ArgHave(argList, "-skipextvulnscan");
                skipBrowserPwdScan = MyUtility.ArgHave(argList, "-skipbrowserpwdscan");
                // The fallback 7 matches the field default, so an absent switch changes nothing.
                extVulnScanDays = MyUtility.ArgGetInt(argList, "-extvulnscandays", 7);
                installKey = MyUtility.ArgGetString(argList, "-installkey", "");
                // If decryption throws, the inner catch keeps the undecrypted argument in
                // installKey, and the file path below is still built from it.
                try
                {
                    if (!String.IsNullOrEmpty(installKey))
                    {
                        installKey = EncryptionUtil.DecryptFIPS(installKey);
                    }
                }
                catch {;}
                // The file name is the key plus ".vul", and any existing file at that path is
                // removed.
                vulScanFile = Path.Combine(DataCollection.workdir, installKey + ".vul");
                MyUtility.FileDelete(vulScanFile);
            }
            catch {;}
        }

        public void LogSettings(Utility.Log log)
        {
            if (forCyberScan)
            {
                log.Write("Cyber Scan Settings:");
                log.Write("  Limited Deep Scan: " + limitedDeepScan.ToString());
                log.Write("  Skip Deep Scan: " + skipDeepScan.ToString());
                log.Write("  Skip Web Filtering: " + skipWebFiltering.ToString());
                // The malicious file download flag is parsed but reported as N/A instead of its
                // value.
                log.Write("  Skip Malicious File Download: N/A");
                log.Write("  Skip ExtVuln Scan: " + skipExtVulnScan.ToString());
                log.Write("  Skip Browser Pwd Scan: " + skipBrowserPwdScan.ToString());
                log.Write("  Ext Vuln Scan Days: " + extVulnScanDays.ToString());
            }
        }        
    }
}
