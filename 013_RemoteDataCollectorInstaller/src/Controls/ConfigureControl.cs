using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RemoteDataCollectorInstaller.GenericWizard;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// Does the installation when shown: registers this computer under the chosen connector (its
    /// device id goes into main.cfg as deviceid=), writes the proxy and auto-update files, then
    /// installs and starts both services through their programs' -install and -start. Each step
    /// is listed with its outcome; a failed registration stops the rest.
    /// </summary>
    public class ConfigureControl : WizardScreen
    {
        public fmit_na_ws.fmit_na_ws ws;
        public List<InstallTask> tasks = new List<InstallTask>();
        public ListView taskListView = new ListView();

        public ConfigureControl(fmit_na_ws.fmit_na_ws ws)
        {
            this.ws = ws;
            InitWizardScreen("Configure", "Configuring the Remote Data Collector", "Configure");
            taskListView.View = View.Details;
            taskListView.Columns.Add("Step", 220);
            taskListView.Columns.Add("Result", 60);
            taskListView.Columns.Add("Details", 340);
            taskListView.Location = new System.Drawing.Point(10, 10);
            taskListView.Size = new System.Drawing.Size(640, 280);
            Controls.Add(taskListView);
        }

        public override bool OnShow()
        {
            wizardControl.EnableButton(screenName);
            wizardControl.SetWizardButtons(false, false, false);
            RunInstall();
            wizardControl.SetNextButtonText("Finish");
            wizardControl.SetWizardButtons(false, true, false);
            return true;
        }

        public void RunInstall()
        {
            tasks.Clear();
            taskListView.Items.Clear();

            if (!Run("register", "Register with the portal", () => SharedData.deviceId = ws.AddOrangeId(SharedData.connectorId, Environment.MachineName)))
                return;

            Run("config", "Write main.cfg", () =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SharedData.cfgPath));
                File.WriteAllText(SharedData.cfgPath, "deviceid=" + SharedData.deviceId + Environment.NewLine);
                return SharedData.cfgPath;
            });
            if (SharedData.useProxy)
                Run("proxy", "Write the proxy settings", () => { MainForm.WriteProxyFile(SharedData.proxyPath); return SharedData.proxyPath; });
            Run("autoupdate", "Set automatic updates", () => { File.WriteAllText(SharedData.autoUpdatePath, SharedData.autoUpdate.ToString()); return SharedData.autoUpdate.ToString(); });

            InstallService("rdc", "Remote Data Collector service", SharedData.rdcPath);
            InstallService("updater", "Updater service", SharedData.suPath);
        }

        void InstallService(string code, string name, string exe)
        {
            string err = "";
            string output = Util.RunCommand(exe, "-install", ref err);
            AddTask(code, "Install the " + name, output.Contains("install"), err != "" ? err : (output != "" ? output : "No answer from " + exe));
            if (!output.Contains("install"))
                return;

            err = "";
            output = Util.RunCommand(exe, "-start", ref err);
            AddTask(code + "start", "Start the " + name, err == "" && !output.Contains("not installed"), err != "" ? err : output);
        }

        /// <summary>Runs one step; its result text or exception message becomes the step's message.</summary>
        bool Run(string code, string name, Func<string> step)
        {
            try
            {
                AddTask(code, name, true, step());
                return true;
            }
            catch (Exception ex)
            {
                AddTask(code, name, false, ex.Message);
                return false;
            }
        }

        void AddTask(string code, string name, bool ok, string msg)
        {
            InstallTask task = new InstallTask();
            task.code = code;
            task.name = name;
            task.success = ok ? "yes" : "no";
            task.msg = msg;
            tasks.Add(task);
            taskListView.Items.Add(new ListViewItem(new string[] { name, ok ? "OK" : "Failed", msg }));
            Application.DoEvents();
        }
    }
}
