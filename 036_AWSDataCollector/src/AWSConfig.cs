/*
 * Builds the collector's run settings from the command line and an optional parameter file.
 * ParseCommandLine first calls Reset, then fixes the work directory, appends the parameter file's
 * lines to the argument list, and derives every output path from the work directory and the
 * -outbase name. It ends by decrypting the two AWS keys. Decryption failures are only recorded in
 * parsingIssues, which Logger.Init later reports before ending the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utility;

namespace AWSDataCollector
{
    public class AWSConfig
    {
        public string awsAccessKeyId = "";
        public string awsSecretAccessKey = "";

        public string workdir = ".";
        /// <summary>
        /// Filled only by ParseCommandLine; each entry is one human-readable message.
        /// </summary>
        public List<string> parsingIssues = new List<string>();

        public string logfile = "";
        public string outbase = "";
        public string outdir = "";

        public string dbnameAws = "";

        public string pfile = "";

        /// <summary>
        /// The raw arguments followed by one entry per line of the parameter file, so options given
        /// in the file are looked up the same way as command-line ones.
        /// </summary>
        public List<string> argList = new List<string>();

        public DateTime startTimeUtc = DateTime.UtcNow;

        public string bundleLogAws = "";
        public string zipAws = "";

        public string discoveryLogAws = "";

        public AWSConfig()
        {
            startTimeUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Returns all fields to their starting values so a repeated parse starts clean; logfile
        /// gets its default name here, not from the field initializer.
        /// </summary>
        private void Reset()
        {
            awsAccessKeyId = "";
            awsSecretAccessKey = "";

            workdir = ".";
            parsingIssues.Clear();

            logfile = "awsCloudRun.log";
            outbase = "";
            outdir = "";

            dbnameAws = "";

            pfile = "";

            bundleLogAws = "";
            zipAws = "";

            argList.Clear();

            discoveryLogAws = "";
        }

        public void ParseCommandLine(string[] args)
        {
            Reset();

            argList = new List<string>(args);
            if (argList == null)
            {
                argList = new List<string>();
            }

            // Ensure we have a workdir
            workdir = MyUtility.ArgGetString(args, "-workdir", ".");
            if (workdir.Trim() == "")
            {
                workdir = ".";
            }

            if (!Directory.Exists(workdir))
            {
                Console.WriteLine(String.Format("Option -workdir = {0} does not exist.", workdir));
                // Exits with code 0 before any logging exists, so the only trace is the console
                // message.
                Environment.Exit(0);
            }

            // Read parameter file if there is one.
            pfile = MyUtility.ArgGetString(argList, "-file", "");
            // support -f
            if (pfile == "")
            {
                pfile = MyUtility.ArgGetString(argList, "-f", "");
            }
            try
            {
                // Absolute or relative to workdir?
                if (pfile != "" && !pfile.Contains(":"))
                {
                    pfile = Path.Combine(workdir, pfile);
                }
                if (File.Exists(pfile))
                {
                    string[] content = File.ReadAllLines(pfile);
                    // Each line of the file becomes one argument element.
                    argList.AddRange(content);
                }
            }
            catch
            {
                // do nothing
            }

            // Use -outbase to make the outgoing file name.
            outbase = MyUtility.ArgGetString(argList, "-outbase", "aws-collection");
            outdir = MyUtility.ArgGetString(argList, "-outdir", workdir);

            // Main project logfile name
            logfile = MyUtility.ArgGetString(argList, "-logfile", logfile);
            // A name with no backslash is placed in the work directory: the default
            // "awsCloudRun.log" becomes "<workdir>\awsCloudRun.log".
            if (!logfile.Contains("\\"))
            {
                logfile = Path.Combine(workdir, logfile);
            }

            // Paths are made absolute only after the relative joins above, so they resolve against
            // the current directory at parse time.
            workdir = Path.GetFullPath(workdir);
            outdir = Path.GetFullPath(outdir);
            logfile = Path.GetFullPath(logfile);
            if (pfile != "") pfile = Path.GetFullPath(pfile);

            // With the default outbase this is "<workdir>\aws-collection.s3db", and zipAws below
            // is "<workdir>\aws-collection.aws".
            dbnameAws = Path.Combine(workdir, outbase + ".s3db");

            zipAws = Path.Combine(workdir, outbase + ".aws");
            bundleLogAws = Path.Combine(workdir, "Aws-bundle.log");
            discoveryLogAws = Path.Combine(workdir, "Aws-discovery.log");

            awsAccessKeyId = MyUtility.ArgGetString(argList, "-awsaccesskeyid", "");
            awsSecretAccessKey = MyUtility.ArgGetString(argList, "-awssecretaccesskey", "");

            try
            {
                // The key options are expected in encrypted form; a failure leaves the undecrypted
                // value in the field and adds a message to parsingIssues.
                awsAccessKeyId = EncryptionUtil.DecryptFIPS(awsAccessKeyId);
            }
            catch
            {
                parsingIssues.Add("Failed to decrypt awssecretkey.");
            }

            try
            {
                awsSecretAccessKey = EncryptionUtil.DecryptFIPS(awsSecretAccessKey);
            }
            catch
            {
                parsingIssues.Add("Failed to decrypt awsSecretAccessKey.");
            }
        }
    }
}
