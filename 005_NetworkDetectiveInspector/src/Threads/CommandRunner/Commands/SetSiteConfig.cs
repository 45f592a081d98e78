/*
 * Saves a site's merge settings. Run requires a sitename that is a single, non-empty folder name,
 * defaults mergetype to "PrimaryDomain", and writes three "key: value" lines to site.cfg in that
 * site's folder under Work.repositoryBase. Every rejection or exception sets both cmd.result and
 * errorList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NetworkDetectiveInspector;

using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class SetSiteConfig
    {
        public static void Run(Cmd cmd, Log log, string threadId)
        {
            try
            {
                string command = cmd.id.ToString() ?? "";

                string sitename = "";
                if (cmd.parameters.ContainsKey("sitename")) { sitename = cmd.parameters["sitename"]; }
                if (sitename == "")
                {
                    cmd.result = "Site name not specified.";
                    cmd.errorList.Add(cmd.result);
                    return;
                }
                // Names that contain characters invalid in a file name, such as '/', are rejected,
                // so the site name cannot add extra path levels through those characters.
                if (!IsSingleFolderName(sitename))
                {
                    cmd.result = "Invalid site name.";
                    cmd.errorList.Add(cmd.result);
                    return;
                }

                string mergeType = "";
                if (cmd.parameters.ContainsKey("mergetype")) { mergeType = cmd.parameters["mergetype"]; }
                if (mergeType == "")
                {
                    mergeType = "PrimaryDomain";
                }

                string specifiedDomain = "";
                if (cmd.parameters.ContainsKey("specifieddomain")) { specifiedDomain = cmd.parameters["specifieddomain"]; }
               
                log.Write("Site Name: " + sitename);
                log.Write("Merge Type: " + mergeType);
                log.Write("Specified Domain: " + specifiedDomain);

                //save a file to repo for future reference
                log.Write("Save site config in repository...");
                // repositoryBase is joined without a separator, so it has to end with one. The
                // site folder is not created here; if it is missing, the write throws and the
                // catch reports the message.
                string configFile = Work.repositoryBase + sitename + "\\site.cfg";
                List<string> fileData = new List<string>();
                fileData.Add("sitename: " + sitename);
                fileData.Add("mergetype: " + mergeType);
                fileData.Add("specifieddomain: " + specifiedDomain);

                // Any existing site.cfg is overwritten.
                System.IO.File.WriteAllLines(configFile, fileData.ToArray());

                cmd.result = "Success";
                log.Write("Success.");
            }
            catch (Exception ex)
            {
                log.Write("Failed.");
                cmd.result = ex.Message;
                cmd.errorList.Add(ex.Message);
            }
        }

        private static bool IsSingleFolderName(string name)
        {
            if (name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0) { return false; }
            // Names such as "..", " . " or "   " are empty after trimming and are rejected.
            if (name.Trim().Trim('.').Trim() == "") { return false; }
            return true;
        }
    }
}
