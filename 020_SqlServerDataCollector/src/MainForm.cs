using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SqlServerDataCollector.Screens;
using Utility;

namespace SqlServerDataCollector
{
    /// <summary>
    /// Wizard host: Credentials (connection test) -> Run (collection and progress) -> Finish, Failed
    /// or Canceled. The screens call back into it for the status line and the next step.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private CredentialsScreen credentialsScreen;
        private RunScreen runScreen;
        private FinishScreen finishScreen;
        private FailedScreen failedScreen;
        private CanceledScreen canceledScreen;
        private UserControl currentScreen;

        private string outputFolder = "";

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label stepLabel;
        private System.Windows.Forms.Panel screenPanel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.LinkLabel loadLinkLabel;
        private System.Windows.Forms.LinkLabel saveLinkLabel;

        private System.ComponentModel.IContainer components = null;

        public MainForm()
        {
            InitializeComponent();

            this.Text = "SQL Server Data Collector v" + Version.version;
            credentialsScreen = new CredentialsScreen(this);
            runScreen = new RunScreen(this);
            finishScreen = new FinishScreen(this);
            failedScreen = new FailedScreen(this);
            canceledScreen = new CanceledScreen(this);

            ShowScreen(credentialsScreen, "SQL Server Connection");
        }

        public static string GetFlagValue(List<string> flags, string flag)
        {
            return MyUtility.ArgGetString(flags, flag, "");
        }

        public void SetStatusLabel(string msg, Color color)
        {
            statusLabel.ForeColor = color;
            statusLabel.Text = msg;
        }

        private void ShowScreen(UserControl screen, string step)
        {
            screenPanel.Controls.Clear();
            screen.Location = new Point(0, 0);
            screenPanel.Controls.Add(screen);
            currentScreen = screen;
            stepLabel.Text = step;

            bool wizardStep = (screen == credentialsScreen || screen == runScreen);
            backButton.Visible = wizardStep;
            nextButton.Visible = wizardStep;
            backButton.Enabled = (screen == runScreen);
            nextButton.Enabled = true;
            nextButton.Text = (screen == runScreen) ? "Start" : "Next >";
            cancelButton.Text = wizardStep ? "Cancel" : "Close";
            cancelButton.Enabled = true;
            loadLinkLabel.Visible = (screen == credentialsScreen);
            saveLinkLabel.Visible = (screen == credentialsScreen);
            if (screen == credentialsScreen) credentialsScreen.SetActiveControl();
        }

        /// <summary>
        /// Next on the credentials screen validates and tests the connection (AfterTestConnection
        /// follows); on the run screen it starts the collection (AfterCollection follows).
        /// </summary>
        public void MoveNext()
        {
            if (!nextButton.Enabled) return;
            if (currentScreen == credentialsScreen)
            {
                if (!credentialsScreen.ValidateControls()) return;
                SetStatusLabel("Testing connection to SQL Server...", Color.Black);
                SetButtons(false);
                credentialsScreen.StartTest();
            }
            else if (currentScreen == runScreen)
            {
                if (!runScreen.ValidateControls()) return;
                SetStatusLabel("Collecting data...", Color.Black);
                SetButtons(false);
                cancelButton.Enabled = true;
                runScreen.StartCollection(credentialsScreen);
            }
        }

        public void AfterTestConnection(bool ok, string failedMsg, string statusMsg)
        {
            SetButtons(true);
            if (ok)
            {
                SetStatusLabel("Connection Successful.", Color.Green);
                runScreen.SetSqlVersion(credentialsScreen.sqlVersion);
                ShowScreen(runScreen, "Collect Data");
            }
            else
            {
                credentialsScreen.SetErrorMessage(failedMsg);
                SetStatusLabel(statusMsg != "" ? statusMsg : "CONNECTION FAILED!", Color.Red);
            }
        }

        /// <summary>Called by the run screen when the collection thread has ended.</summary>
        public void AfterCollection(bool canceled, string failureReason, string ddfFile, int databaseCount)
        {
            SetButtons(true);
            if (canceled)
            {
                SetStatusLabel("Collection canceled.", Color.Red);
                ShowScreen(canceledScreen, "Canceled");
            }
            else if (failureReason != "")
            {
                SetStatusLabel("Collection failed.", Color.Red);
                failedScreen.SetFailureReason(failureReason);
                ShowScreen(failedScreen, "Failed");
            }
            else
            {
                SetStatusLabel("Collection completed.", Color.Green);
                outputFolder = Path.GetDirectoryName(ddfFile);
                finishScreen.SetOutputFolder(ddfFile);
                ShowScreen(finishScreen, "Finished");
                if (databaseCount == 0)
                {
                    new ValidationErrorForm(this).ShowDialog(this);
                }
            }
        }

        public void Restart()
        {
            SetStatusLabel("", Color.Black);
            ShowScreen(credentialsScreen, "SQL Server Connection");
        }

        public void OpenFolder()
        {
            try
            {
                Process.Start(outputFolder);
            }
            catch (Exception ex)
            {
                SetStatusLabel(ex.Message, Color.Red);
            }
        }

        private void SetButtons(bool enabled)
        {
            backButton.Enabled = enabled && currentScreen == runScreen;
            nextButton.Enabled = enabled;
            cancelButton.Enabled = enabled;
            loadLinkLabel.Enabled = enabled;
            saveLinkLabel.Enabled = enabled;
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            MoveNext();
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            Restart();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (runScreen.IsRunning)
            {
                cancelButton.Enabled = false;
                SetStatusLabel("Canceling collection...", Color.Red);
                runScreen.CancelCollection();
                return;
            }
            Close();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (runScreen.IsRunning) runScreen.CancelCollection();
        }

        private void saveLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!credentialsScreen.ValidateControls()) return;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = "SqlServerDataCollector.settings";
            dlg.Filter = "Settings Files (*.settings)|*.settings";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog(this) != DialogResult.OK) return;

            // One flag or value per line: ssdc.exe reads the same file with -file.
            List<string> settings = new List<string>();
            credentialsScreen.GetSettings(ref settings);
            File.WriteAllLines(dlg.FileName, settings);
            SetStatusLabel("Settings saved.", Color.Black);
        }

        private void loadLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Settings Files (*.settings)|*.settings|All Files (*.*)|*.*";
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog(this) != DialogResult.OK) return;

            credentialsScreen.LoadSettings(MyUtility.DecodeArgs(File.ReadAllLines(dlg.FileName).ToList()));
            SetStatusLabel("Settings loaded.", Color.Black);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.topPanel = new System.Windows.Forms.Panel();
            this.titleLabel = new System.Windows.Forms.Label();
            this.stepLabel = new System.Windows.Forms.Label();
            this.screenPanel = new System.Windows.Forms.Panel();
            this.statusLabel = new System.Windows.Forms.Label();
            this.backButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.loadLinkLabel = new System.Windows.Forms.LinkLabel();
            this.saveLinkLabel = new System.Windows.Forms.LinkLabel();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.White;
            this.topPanel.Controls.Add(this.titleLabel);
            this.topPanel.Controls.Add(this.stepLabel);
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(436, 56);
            this.topPanel.TabIndex = 0;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.titleLabel.Location = new System.Drawing.Point(12, 8);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Text = "SQL Server Data Collector";
            // 
            // stepLabel
            // 
            this.stepLabel.AutoSize = true;
            this.stepLabel.Location = new System.Drawing.Point(14, 34);
            this.stepLabel.Name = "stepLabel";
            // 
            // screenPanel
            // 
            this.screenPanel.Location = new System.Drawing.Point(12, 62);
            this.screenPanel.Name = "screenPanel";
            this.screenPanel.Size = new System.Drawing.Size(412, 303);
            this.screenPanel.TabIndex = 1;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 370);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(412, 18);
            // 
            // loadLinkLabel
            // 
            this.loadLinkLabel.AutoSize = true;
            this.loadLinkLabel.Location = new System.Drawing.Point(12, 400);
            this.loadLinkLabel.Name = "loadLinkLabel";
            this.loadLinkLabel.Text = "Load Settings";
            this.loadLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.loadLinkLabel_LinkClicked);
            // 
            // saveLinkLabel
            // 
            this.saveLinkLabel.AutoSize = true;
            this.saveLinkLabel.Location = new System.Drawing.Point(96, 400);
            this.saveLinkLabel.Name = "saveLinkLabel";
            this.saveLinkLabel.Text = "Save Settings";
            this.saveLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.saveLinkLabel_LinkClicked);
            // 
            // backButton
            // 
            this.backButton.Location = new System.Drawing.Point(187, 395);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 3;
            this.backButton.Text = "< Back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Location = new System.Drawing.Point(268, 395);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(75, 23);
            this.nextButton.TabIndex = 2;
            this.nextButton.Text = "Next >";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(349, 395);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 430);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.screenPanel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.loadLinkLabel);
            this.Controls.Add(this.saveLinkLabel);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
