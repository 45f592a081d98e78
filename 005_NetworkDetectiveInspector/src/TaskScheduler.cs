/*
 * Synchronizes Windows Task Scheduler tasks in a Network Detective folder with task definitions
 * dropped as .cfg/.xml pairs into a relative schtasks directory. ConfigureScheduledTasks reads
 * each pair's version and compares it with the copy kept under schtasks\installed from the last
 * successful install. It makes sure the scheduler folder exists, then registers tasks that are
 * missing or whose version text differs. Registered pairs are copied into the installed directory
 * as the next run's baseline, and the dropped files are deleted. Each step is logged, and
 * exceptions are caught and logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32.TaskScheduler;
using Utility;
using Task = Microsoft.Win32.TaskScheduler.Task;

namespace NetworkDetectiveInspector
{
    /// <summary>
    /// One dropped definition: its name taken from the file name, the version in its .cfg, the
    /// version of the last installed copy, and the paths of its .cfg and matching .xml.
    /// </summary>
    public class SchTask
    {
        public string name = "";
        public string currentVersion = "";
        public string installedVersion = "";
        public string xmlFile = "";
        public string cfgFile = "";
    }

    static class TaskScheduler
    {

        public static void ConfigureScheduledTasks(Log log)
        {
            try
            {

                // Created up front because each successful install copies files into this
                // directory.
                MyUtility.CreateDir("schtasks\\installed", 2000);

                log.Write("Getting new scheduled task definitions...");
                List<SchTask> schTasks = new List<SchTask>();
                string[] files = Directory.GetFiles("schtasks", "*.cfg");
                foreach (string file in files)
                {
                    SchTask schTask = new SchTask();
                    // The name is the text between a backslash and the following dot in the path,
                    // e.g. Backup for schtasks\Backup.cfg; it is used both as the scheduler task
                    // name and as the installed file name.
                    schTask.name = MyUtility.GetStringBetween(file, "\\", ".");
                    string cfgTxt = File.ReadAllText(file);
                    // The version is the text after version= up to the next newline, trimmed; new
                    // and installed .cfg files are read the same way so the two strings compare
                    // directly.
                    schTask.currentVersion = MyUtility.GetStringBetween(cfgTxt, "version=", "\n").Trim();
                    // Placeholder kept when no installed .cfg exists; it differs from a real
                    // version, so a task already registered in the scheduler but lacking this
                    // baseline is deleted and reinstalled.
                    schTask.installedVersion = "new task";
                    schTask.cfgFile = file;
                    schTask.xmlFile = file.Replace(".cfg", ".xml");
                    string installedCfgFile = "schtasks\\installed\\" + schTask.name + ".cfg";
                    if (File.Exists(installedCfgFile))
                    {
                        string installedCfgTxt = File.ReadAllText(installedCfgFile);
                        schTask.installedVersion = MyUtility.GetStringBetween(installedCfgTxt, "version=", "\n").Trim();
                    }
                    schTasks.Add(schTask);
                }

                log.Write("New Scheduled Tasks Definitions:");
                if (schTasks.Count < 1)
                {
                    log.Write("  <none>");
                }
                else
                {
                    foreach (SchTask schTask in schTasks)
                    {
                        log.Write("  " + schTask.name + ":");
                        log.Write("    Current Version: " + schTask.currentVersion);
                        log.Write("    Installed Version: " + schTask.installedVersion);
                    }
                }

                using (TaskService ts = new TaskService())
                {

                    log.Write("Checking in Network Detective task folder exists...");
                    bool createFolder = true;
                    // Searches only the root's direct subfolders by exact name, so an existing
                    // folder is reused rather than created again.
                    TaskFolder folder = ts.GetFolder("\\");
                    foreach (TaskFolder tFolder in folder.SubFolders)
                    {
                        if (tFolder.Name == "Network Detective")
                        {
                            createFolder = false;
                            break;
                        }
                    }

                    if (createFolder)
                    {
                        log.Write("Network Detective task folder does not exist, creating...");
                        ts.RootFolder.CreateFolder("Network Detective", (string)null);
                        log.Write("Network Detective task folder created.");
                    }
                    else
                    {
                        log.Write("Network Detective task folder does exist.");
                    }

                    folder = ts.GetFolder("\\Network Detective");
                    log.Write("Getting installed scheduled tasks in Network Detective folder...");
                    List<string> installedTaskDefs = new List<string>();
                    // Only the names of tasks in this folder are collected; definitions are
                    // matched against them by exact name.
                    foreach (Task task in folder.Tasks)
                    {
                        installedTaskDefs.Add(task.Name);
                    }

                    log.Write("Installed Scheduled Tasks:");
                    if (installedTaskDefs.Count < 1)
                    {
                        log.Write("  <none>");
                    }
                    else
                    {
                        foreach (string installedTaskDef in installedTaskDefs)
                        {
                            log.Write("  " + installedTaskDef);
                        }
                    }

                    if (schTasks.Count > 0)
                    {
                        log.Write("Checking if each task definition is installed, or needs an update:");
                        foreach (SchTask schTask in schTasks)
                        {
                            try
                            {
                                log.Write("  " + schTask.name + ":");
                                bool updateSchTask = false;
                                if (installedTaskDefs.Contains(schTask.name))
                                {
                                    log.Write("    Is Installed: YES");
                                    // Any textual difference counts as an update, including a
                                    // lower version or 1.0 versus 1.00; the old task is deleted
                                    // before the new definition is registered.
                                    if (schTask.currentVersion != schTask.installedVersion)
                                    {
                                        log.Write("    Needs Updating: YES");
                                        log.Write("    Removing installed task...");
                                        folder.DeleteTask(schTask.name, true);
                                        updateSchTask = true;
                                    }
                                    else
                                    {
                                        log.Write("    Needs Updating: NO");
                                    }
                                }
                                else
                                {
                                    log.Write("    Is Installed: NO");
                                    updateSchTask = true;
                                }

                                if (updateSchTask)
                                {
                                    log.Write("    Installing now...");
                                    // Registration comes before the copies, so the installed
                                    // baseline records only a version that was actually
                                    // registered; if registration throws, the catch skips the
                                    // copies and the deletes, leaving the dropped pair in place
                                    // for the next run.
                                    TaskDefinition td = ts.NewTaskFromFile(schTask.xmlFile);
                                    folder.RegisterTaskDefinition(schTask.name, td);
                                    File.Copy(schTask.cfgFile, "schtasks\\installed\\" + schTask.name + ".cfg", true);
                                    File.Copy(schTask.xmlFile, "schtasks\\installed\\" + schTask.name + ".xml", true);
                                }

                                // Reached for both newly installed and already current
                                // definitions, so each processed pair is consumed and not examined
                                // again.
                                File.Delete(schTask.cfgFile);
                                File.Delete(schTask.xmlFile);
                            }
                            catch (Exception ex)
                            {
                                log.Write("ConfigureScheduledTasks2 Exception: " + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-task loop, such as a missing schtasks directory, end
                // the whole method after logging.
                log.Write("ConfigureScheduledTasks Exception: " + ex.Message);
            }


        }


    }
}
