/*
 * Lists report files from the repository, one line per file in the form "path|size|last write
 * UTC". Run reads the optional "sitename" and "args" parameters. With no site it walks every
 * top-level folder of Work.repositoryBase; otherwise it handles just the named site.
 * AddReportsFromSite searches each site's reports folder recursively and filters files by
 * extension and optional age, but only after IsInsideRepository confirms that the site path
 * resolves under the repository base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class ListReports
    {
        /// <summary>
        /// Extensions are lowercased before this check, so ".DOCX" also matches.
        /// </summary>
        public static List<string> reportExts = new List<string> { ".docx", ".xlsx", ".png", ".vsd", ".pptx", ".zip", ".tif"};
        public static void Run(Cmd cmd, string threadId, Utility.Log log)
        {
            try
            {
                List<string> data = new List<string>();

                if (System.IO.Directory.Exists(Work.repositoryBase))
                {
                    // Errors while reading parameters or listing sites are swallowed, and the
                    // result is still set from whatever entries were collected.
                    try
                    {
                        string site = "";
                        if (cmd.parameters.ContainsKey("sitename"))
                            site = cmd.parameters["sitename"];
                        // -1 means no age limit.
                        int args = -1;
                        string sargs = "";
                        if (cmd.parameters.ContainsKey("args"))
                        {
                            sargs = cmd.parameters["args"];
                            // args is split on '|', and ArgGetInt reads the "daysback" value from
                            // the pieces, with -1 passed as the default.
                            args = Utility.MyUtility.ArgGetInt(sargs.Split('|'), "daysback", -1);
                        }
                        if (site != "")
                            log.Write("Site Name: " + site);
                        else
                            log.Write("Site Name: <none specified>");
                        if (args == -1)
                            log.Write("Creating REPORT LIST for all timeframes...");
                        else
                            log.Write("Creating REPORT LIST for " + args.ToString() + " day(s) back...");


                        //find all folders
                        if (site == "")
                        {
                            // Each top-level folder name is used as a site name.
                            foreach (string d in System.IO.Directory.GetDirectories(Work.repositoryBase, "*", System.IO.SearchOption.TopDirectoryOnly))
                            {
                                System.IO.DirectoryInfo di = new DirectoryInfo(d);
                                AddReportsFromSite(di.Name, data, args);
                            }
                        }
                        else //just one
                        {
                            AddReportsFromSite(site, data, args);
                        }
                    
                    }
                    catch { }
                }

                cmd.result = String.Join(Environment.NewLine, data.ToArray());
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
        }
        private static void AddReportsFromSite(string sitename, List<string> data, int daysBack)
        {
            // An exception drops the rest of this site's files, while other sites are still
            // processed.
            try
            {
                // For daysBack 7, past is seven days before now. For -1 (or 0) past is unused,
                // because the age filter needs daysBack above 0.
                DateTime past = DateTime.Now.AddDays(-daysBack);
                // A sitename such as "..\x" resolves outside the base and is rejected before any
                // listing.
                if (!IsInsideRepository(Work.repositoryBase + sitename))
                    return;
                string folder = Work.repositoryBase + sitename + @"\reports";
                if (!System.IO.Directory.Exists(folder))
                    return;
                string[] files = System.IO.Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                foreach (string f in files)
                {
                    FileInfo fi = new FileInfo(f);
                    if (!reportExts.Contains(fi.Extension.ToLower()))
                        continue;
                    // The age filter compares local LastAccessTime, while the output line reports
                    // LastWriteTimeUtc.
                    if ((daysBack > 0) && (fi.LastAccessTime < past))
                        continue;
                    data.Add(f + "|" + fi.Length.ToString() + "|" + fi.LastWriteTimeUtc.ToString());
                }
            }
            catch { }
        }
        /// <summary>
        /// Adding a trailing separator to both paths means "C:\repo2\" does not count as inside
        /// "C:\repo\", while the base itself does. The comparison ignores case.
        /// </summary>
        private static bool IsInsideRepository(string sitePath)
        {
            string baseFull = Path.GetFullPath(Work.repositoryBase);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string siteFull = Path.GetFullPath(sitePath);
            if (!siteFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                siteFull += Path.DirectorySeparatorChar;
            return siteFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
    }
}
