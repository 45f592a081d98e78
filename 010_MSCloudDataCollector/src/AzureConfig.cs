/*
 * Holds every setting for a collection run, taken from the command line plus an optional options
 * file, and derives all output paths from them. ParseCommandLine resets the fields and reads
 * -workdir from the raw arguments. It appends the options file's lines to the argument list so
 * later lookups see them, makes paths absolute and builds the database, bundle and log names from
 * -outbase. Credentials are decrypted unless -usePlainCreds is set. Decryption failures are
 * collected in parsingIssues, which Logger.Init reports before ending the process.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Utility;

namespace MSCloudDataCollector
{
    public class AzureConfig
    {
        public string msCloudClientId = "";
        public string msCloudClientSecret = "";
        public string msCloudTenantId = "";
        public bool useGCCUrls = false;
        public string azureBaseUrl = "";
        public string graphBaseUrl = "";

        public string workdir = ".";
        /// <summary>
        /// Problems found by ParseCommandLine; any entry makes Logger.Init stop the run.
        /// </summary>
        public List<string> parsingIssues = new List<string>();
        public string logfile = "";
        public string outbase = "";
        public string outdir = "";
        public string dbnameAzdf = "";
        public string dbnameAdf = "";
        public string pfile = "";
        /// <summary>
        /// Raw arguments followed by options-file lines; StartDetailToDatabase stores them in the
        /// database.
        /// </summary>
        public List<string> argList = new List<string>();

        /// <summary>
        /// Reference point for the total scan time that FinishDetailToDatabase reports.
        /// </summary>
        public DateTime startTimeUtc = System.DateTime.UtcNow;

        public string bundleLogAzdf = "";
        public string bundleLogAdf = "";
        public string zipAdzdf = "";
        public string zipAdf = "";

        public string discoveryLogAzdf = "";
        public string discoveryLogAdf = "";

        /// <summary>
        /// Set by StartDetailToDatabase to the UTC run time text that is also written to
        /// scan-date.txt.
        /// </summary>
        public string formattedDateUtc = "";

        /// <summary>
        /// When false, the three credential values are treated as encrypted and decrypted during
        /// parsing.
        /// </summary>
        public bool usePlainCreds = false;

        public AzureConfig()
        {
            startTimeUtc = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Returns fields to defaults before a parse; logfile defaults to mscloudRun.log here, not
        /// in its initializer. useGCCUrls, the base URLs and usePlainCreds are not reset here, but
        /// ParseCommandLine reassigns each of them.
        /// </summary>
        private void Reset()
        {
            msCloudClientId = "";
            msCloudClientSecret = "";
            msCloudTenantId = "";
            workdir = ".";
            parsingIssues.Clear();

            this.logfile = "mscloudRun.log";
            outbase = "";
            outdir = "";
            dbnameAzdf = "";
            dbnameAdf = "";
            pfile = "";
            bundleLogAzdf = "";         
            bundleLogAdf = "";
            zipAdzdf = "";
            zipAdf = "";
            argList.Clear();
            discoveryLogAzdf = "";
            discoveryLogAdf = "";
        }

        public void ParseCommandLine(string[] args)
        {
            Reset();

            argList = new List<string>(args);

            if (argList == null)
            {
                argList = new List<string>();
            }

            // -workdir is read from the original args only, so a value inside the options file has
            // no effect; a blank value becomes the current directory.
            this.workdir = MyUtility.ArgGetString(args, "-workdir", ".");
            if (this.workdir.Trim() == "")
            {
                this.workdir = ".";
            }

            if (!Directory.Exists(this.workdir))
            {
                Console.WriteLine(string.Format("Option -workdir = {0} does not exist.", this.workdir));
                // A missing work directory ends the process with exit code 0 before any log
                // exists.
                Environment.Exit(0);
            }

            // -file is checked first; -f is used only when -file is absent or empty.
            this.pfile = MyUtility.ArgGetString(argList, "-file", "");
            if (this.pfile == "")
            {
                this.pfile = MyUtility.ArgGetString(argList, "-f", "");
            }

            try
            {
                if (this.pfile != "")
                {
                    // It may not contain the full path
                    if (!pfile.Contains(":"))
                    {
                        this.pfile = Path.Combine(this.workdir, this.pfile);
                    }

                    // Each line of the file becomes one argument, appended after the command-line
                    // ones. A missing file or a read error is ignored and the run continues
                    // without it.
                    if (File.Exists(pfile))
                    {
                        string[] pfileargs = File.ReadAllLines(this.pfile);
                        argList.AddRange(pfileargs);
                    }
                }
            }
            catch
            {
                // Do nothing
            }

            this.outbase = MyUtility.ArgGetString(argList, "-outbase", "azure-collection");
            this.outdir = MyUtility.ArgGetString(argList, "-outdir", this.workdir);

            this.logfile = MyUtility.ArgGetString(argList, "-logfile", this.logfile);
            // A log name without a backslash is placed in the work directory; one with a backslash
            // is kept as given and made absolute below.
            if (!this.logfile.Contains("\\"))
            {
                this.logfile = Path.Combine(this.workdir, this.logfile);
            }

            // Makes the paths absolute before the derived names below are built from workdir.
            this.workdir = Path.GetFullPath(this.workdir);
            this.outdir = Path.GetFullPath(this.outdir);
            this.logfile = Path.GetFullPath(this.logfile);
            if (pfile != "") this.pfile = Path.GetFullPath(this.pfile);

            // For example, outbase azure-collection with workdir C:\scan gives
            // C:\scan\azure-collection-azdf.s3db and C:\scan\azure-collection-adf.s3db; the
            // bundles end in .azdf and .adf.
            this.dbnameAzdf = Path.Combine(this.workdir, this.outbase + "-azdf.s3db");
            this.dbnameAdf = Path.Combine(this.workdir, this.outbase + "-adf.s3db");

            this.zipAdzdf = Path.Combine(this.workdir, this.outbase + ".azdf");
            this.zipAdf = Path.Combine(this.workdir, this.outbase + ".adf");
            // Bundle and discovery log names are fixed and do not depend on -outbase.
            this.bundleLogAzdf = Path.Combine(this.workdir, "adzf-bundle.log");
            this.bundleLogAdf = Path.Combine(this.workdir, "adf-bundle.log");

            this.discoveryLogAzdf = Path.Combine(this.workdir, "adzf-discovery.log");
            this.discoveryLogAdf = Path.Combine(this.workdir, "adf-discovery.log");

            this.msCloudClientId = MyUtility.ArgGetString(argList, "-mscloudclientid", "");
            this.msCloudClientSecret = MyUtility.ArgGetString(argList, "-mscloudclientsecret", "");
            this.msCloudTenantId = MyUtility.ArgGetString(argList, "-mscloudtenantid", "");

            this.useGCCUrls = MyUtility.ArgGetBool(argList, "-usegccurls", false);
            this.azureBaseUrl = MyUtility.ArgGetString(argList, "-azurebaseurl", "");
            this.graphBaseUrl = MyUtility.ArgGetString(argList, "-graphbaseurl", "");
            this.usePlainCreds = MyUtility.ArgGetBool(argList, "-usePlainCreds", false);
            // Each value is decrypted on its own, so one failure still lets the others be tried,
            // and each failure adds its own parsingIssues entry.
            if (!this.usePlainCreds)
            {
                try
                {
                    this.msCloudClientId = EncryptionUtil.DecryptFIPS(this.msCloudClientId);
                }
                catch
                {
                    this.parsingIssues.Add("Failed to decrypt mscloudclientid.");
                }

                try
                {
                    this.msCloudClientSecret = EncryptionUtil.DecryptFIPS(this.msCloudClientSecret);
                }
                catch
                {
                    this.parsingIssues.Add("Failed to decrypt mscloudclientsecret.");
                }

                try
                {
                    this.msCloudTenantId = EncryptionUtil.DecryptFIPS(this.msCloudTenantId);
                }
                catch
                {
                    this.parsingIssues.Add("Failed to decrypt mscloudtenantid.");
                }
            }
        }
    }
}
