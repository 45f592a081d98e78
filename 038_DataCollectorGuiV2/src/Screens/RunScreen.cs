/*
 * Wizard step where the user picks the output folder, basename and optional comment for a
 * collection run. In analyzer mode every input is hidden and only a ready message shows. OnShow
 * fills in defaults, and OnNext validates unless in analyzer mode. OnFinish copies the validated
 * values into WizardData. AddFlags and AddFlagsForSdf turn the same values into command-line flag
 * pairs, so ValidateControls must run before either is used. LoadSettings fills the text boxes
 * back from saved flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;

using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    /// <summary>
    /// Summary description for RunScreen.
    /// </summary>
    public class RunScreen : WizardScreen
    {
        private MainForm _mainForm = null;
        private System.Windows.Forms.TextBox commentTextBox;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Button pretestButton;
        private System.Windows.Forms.Button advancedButton;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button folderButton;
        private System.Windows.Forms.TextBox outputFile;
        private System.Windows.Forms.TextBox outputFolder;
        private System.Windows.Forms.Label skipLabel;
        private System.Windows.Forms.LinkLabel ouLinkLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label extLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label analyzerLabel;

        /// <summary>
        /// Set only by ValidateControls from the trimmed text boxes; they stay empty until it has
        /// run.
        /// </summary>
        public string outfolder = "";
        public string outfile = "";
        public string comment = "";

        private System.ComponentModel.IContainer components = null;

        public RunScreen(bool analyzer)
        {
            InitializeComponent();

            _mainForm = WizardData.mainForm;
            this.BackColor = SystemColors.Window;
            this.analyzer = analyzer;

            // The designer text ends in "zip.", so cutting four characters and appending "hdf."
            // turns "...<basename>.zip." into "...<basename>.hdf.".
            if(MainForm.forHipaa)
            {
                extLabel.Text = ".HDF";
                label15.Text = label15.Text.Substring(0, label15.Text.Length - 4) + "hdf.";
            }
            else if (MainForm.forPci)
            {
                extLabel.Text = ".PCI";
                label15.Text = label15.Text.Substring(0, label15.Text.Length - 4) + "pci.";
            }

            if(MainForm.forBdr)
            {
                skipLabel.Visible = false;
                advancedButton.Visible = false;
            }
        }

        /// <summary>
        /// Hides every top-level control, which also hides the output group box with its contents,
        /// then shows only analyzerLabel.
        /// </summary>
        public void SetForAnalyzer()
        {
            if(MainForm.forAnalyzer)
            {
                foreach(Control c in this.Controls)
                {
                    c.Visible = false;
                }

                analyzerLabel.Visible = true;
            }
        }



        public bool ValidateControls()
        {
            // Trimmed values are written back into the boxes, so the user sees exactly what was
            // validated.
            outputFolder.Text = outputFolder.Text.Trim();
            outputFile.Text = outputFile.Text.Trim();
            commentTextBox.Text = commentTextBox.Text.Trim();


            this.comment = commentTextBox.Text;
            this.outfolder = outputFolder.Text;
            this.outfile = outputFile.Text;

            // Checks run in order: empty folder, empty basename, a backslash in the basename, a
            // missing folder, then a real write test. The first failure shows an error and returns
            // false.
            if (this.outfolder == "")
            {
                _mainForm.ShowError("Invalid Output Folder", "Please browse to select a output folder.");
                return false;
            }

            if (this.outfile == "")
            {
                _mainForm.ShowError("Invalid Output File", "Please enter an out file basename.");
                return false;
            }

            if (this.outfile.Contains(@"\"))
            {
                _mainForm.ShowError("Invalid Output File", @"Output file basename should not contail a \. Use outfile folder above to change the output location.");
                return false;
            }

            if (Directory.Exists(this.outfolder) == false)
            {
                _mainForm.ShowError("Invalid Output Folder", "The specified folder does not exist.");
                return false;
            }

            // Perform a basic test file write operation to the target location
            string error = "";
            try
            {
                // Writes and then deletes a small file to prove the folder is writable. An
                // exception from either step becomes the message shown to the user.
                string tempFileName = this.outfolder + @"\" + "ndc-test-write.txt";
                File.WriteAllText(tempFileName, "test");
                Thread.Sleep(250);
                File.Delete(tempFileName);
            }
            catch(Exception ex)
            {
                error = ex.Message;
            }
            if(error != "")
            {
                _mainForm.ShowError("Invalid Output Folder", "Could not write to the output folder." + Environment.NewLine + "Error: " + error);
                return false;
            }


            // A typed ".zip" or ".hdf" suffix, in any case, is removed so the extension isn't
            // doubled. For example, "Scan.ZIP" becomes "Scan", and the box is updated to match.
            if (outfile.ToLower().EndsWith(".zip") || outfile.ToLower().EndsWith(".hdf"))
            {
                outfile = outfile.Substring(0, outfile.Length - 4);
                outputFile.Text = outfile;
            }

            return true;
        }

        private void folderButton_Click(object sender, System.EventArgs e)
        {
            // The dialog result is ignored; on Cancel, SelectedPath keeps its starting value, so
            // the folder box is left as it was.
            FolderBrowserDialog ofd2 = new FolderBrowserDialog();
            ofd2.SelectedPath = outputFolder.Text;
            ofd2.ShowDialog();

            outputFolder.Text = ofd2.SelectedPath;
        }

        private void advancedButton_Click(object sender, System.EventArgs e)
        {
            _mainForm.ShowAdvancedOptionsForm();
            // Refreshes the skip list after the options form, since the options may have changed
            // what is skipped.
            _mainForm.SetSkipMsg();
        }

        /// <summary>
        /// When no settings file was loaded, the given defaults replace the boxes. Otherwise the
        /// loaded values are kept and only blank boxes get the defaults. Either way, a trailing
        /// ".zip" or ".hdf" is then removed.
        /// </summary>
        public void SetButtonsAndOutput(bool wantAdvButton, bool wantPreTestButton, string folderName, string fileName, bool showOuTest)
        {
            this.advancedButton.Visible = wantAdvButton;
            this.pretestButton.Visible = wantPreTestButton;

            this.ouLinkLabel.Visible = showOuTest;

            SetFileExtentions();

            if (WizardData.settingLoaded == false)
            {
                this.outputFile.Text = fileName;
                this.outputFolder.Text = folderName;
            }

            if (this.outputFile.Text == "") this.outputFile.Text = fileName;
            if (this.outputFolder.Text == "") this.outputFolder.Text = folderName;

            if (outputFile.Text.ToLower().EndsWith(".zip") || outputFile.Text.ToLower().EndsWith(".hdf"))
            {
                outputFile.Text = outputFile.Text.Substring(0, outputFile.Text.Length - 4);
            }


            if (MainForm.forBdr)
            {
                skipLabel.Visible = false;
                advancedButton.Visible = false;
            }
        }

        private void pretestButton_Click(object sender, System.EventArgs e)
        {
            // The analyzer reads its settings from run.ndp, so it isn't opened when that file
            // can't be saved.
            bool runtimeSettingsSaved = _mainForm.SaveRuntimeSettingToFile("run.ndp");
            if (runtimeSettingsSaved == false)
            {
                return;
            }

            Analyzer.AnalyzerForm af = new Analyzer.AnalyzerForm(_mainForm.Text, _mainForm.Icon, false, "run.ndp");
            af.skipExitQuestion = true;
            af.ShowDialog();
        }

        /// <summary>
        /// Appends flag/value pairs. For basename "Scan" and folder "C:\Out" it adds "-outbase",
        /// "Scan", "-outdir", "C:\Out", and "-comment" only when a comment was entered.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            flags.Add("-outbase");
            flags.Add(outfile);
            flags.Add("-outdir");
            flags.Add(outfolder);
            if (comment != "")
            {
                flags.Add("-comment");
                flags.Add(commentTextBox.Text);
            }
        }

        /// <summary>
        /// Same as AddFlags, but the basename comes from WizardData.localName rather than the
        /// basename box.
        /// </summary>
        public void AddFlagsForSdf(List<string> flags)
        {
            flags.Add("-sdfbase");
            flags.Add(WizardData.localName);
            flags.Add("-sdfdir");
            flags.Add(outfolder);
            if (comment != "")
            {
                flags.Add("-comment");
                flags.Add(commentTextBox.Text);
            }
        }

        public void SetSkipMsg(string msg)
        {
            this.skipLabel.Text = msg;
            if (msg == "")
                this.skipLabel.Visible = false;
            else
                this.skipLabel.Visible = true;
        }

        /// <summary>
        /// The "-sdf" flags are used only when both "-outbase" and "-outdir" are empty, and a
        /// missing folder falls back to the Desktop. Any exception leaves the boxes as far as they
        /// were filled.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            try
            {
                this.commentTextBox.Text = MainForm.GetFlagValue(flags, "-comment");

                string outbase = MainForm.GetFlagValue(flags, "-outbase");
                string outdir = MainForm.GetFlagValue(flags, "-outdir");
                if (outdir == "" && outbase == "")
                {
                    outbase = MainForm.GetFlagValue(flags, "-sdfbase");
                    outdir = MainForm.GetFlagValue(flags, "-sdfdir");
                }

                if (outdir == "") outdir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                this.outputFolder.Text = outdir;
                this.outputFile.Text = outbase;
            }
            catch
            {
            }
        }

        private void ouLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OuTestForm af = new OuTestForm(_mainForm);
            af.ShowDialog();
        }


        /// <summary>
        /// Recomputes the extension label and the sentence in label15 for the current mode.
        /// Replacing a four-character suffix with another keeps repeated calls from piling up text.
        /// </summary>
        public void SetFileExtentions()
        {
            if (MainForm.forHipaa)
            {
                extLabel.Text = ".HDF";
                label15.Text = label15.Text.Substring(0, label15.Text.Length - 4) + "hdf.";
            }
            else if (MainForm.forPci)
            {
                // PCI deep scans use ".PCD"; every other PCI scan type uses ".PCI".
                if(MainForm.pciScanType == "deep")
                {
                    extLabel.Text = ".PCD";
                    label15.Text = label15.Text.Substring(0, label15.Text.Length - 4) + "pcd.";
                }
                else
                {
                    extLabel.Text = ".PCI";
                    label15.Text = label15.Text.Substring(0, label15.Text.Length - 4) + "pci.";
                }
            }
        }




        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.commentTextBox = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.pretestButton = new System.Windows.Forms.Button();
            this.advancedButton = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.folderButton = new System.Windows.Forms.Button();
            this.outputFile = new System.Windows.Forms.TextBox();
            this.outputFolder = new System.Windows.Forms.TextBox();
            this.skipLabel = new System.Windows.Forms.Label();
            this.ouLinkLabel = new System.Windows.Forms.LinkLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.extLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.analyzerLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // commentTextBox
            // 
            this.commentTextBox.Location = new System.Drawing.Point(301, 265);
            this.commentTextBox.Name = "commentTextBox";
            this.commentTextBox.Size = new System.Drawing.Size(389, 20);
            this.commentTextBox.TabIndex = 145;
            this.commentTextBox.Visible = false;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(298, 249);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(100, 13);
            this.label24.TabIndex = 144;
            this.label24.Text = "Comment (optional):";
            this.label24.Visible = false;
            // 
            // pretestButton
            // 
            this.pretestButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.pretestButton.Location = new System.Drawing.Point(15, 149);
            this.pretestButton.Name = "pretestButton";
            this.pretestButton.Size = new System.Drawing.Size(142, 23);
            this.pretestButton.TabIndex = 143;
            this.pretestButton.Text = "Launch Pre-scan Analyzer";
            this.pretestButton.UseVisualStyleBackColor = true;
            this.pretestButton.Click += new System.EventHandler(this.pretestButton_Click);
            // 
            // advancedButton
            // 
            this.advancedButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.advancedButton.Location = new System.Drawing.Point(268, 149);
            this.advancedButton.Name = "advancedButton";
            this.advancedButton.Size = new System.Drawing.Size(136, 23);
            this.advancedButton.TabIndex = 142;
            this.advancedButton.Text = "Advanced Options";
            this.advancedButton.UseVisualStyleBackColor = true;
            this.advancedButton.Click += new System.EventHandler(this.advancedButton_Click);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(12, 14);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(386, 31);
            this.label15.TabIndex = 141;
            this.label15.Text = "Ready to run the data collection.  Select your output file location and basename." +
    " The final assessment file will be <folder>\\<basename>.zip.";
            // 
            // folderButton
            // 
            this.folderButton.Location = new System.Drawing.Point(351, 21);
            this.folderButton.Name = "folderButton";
            this.folderButton.Size = new System.Drawing.Size(26, 23);
            this.folderButton.TabIndex = 140;
            this.folderButton.Text = "...";
            this.folderButton.UseVisualStyleBackColor = true;
            this.folderButton.Click += new System.EventHandler(this.folderButton_Click);
            // 
            // outputFile
            // 
            this.outputFile.Location = new System.Drawing.Point(77, 49);
            this.outputFile.Name = "outputFile";
            this.outputFile.Size = new System.Drawing.Size(266, 20);
            this.outputFile.TabIndex = 137;
            this.outputFile.TabStop = false;
            // 
            // outputFolder
            // 
            this.outputFolder.Enabled = false;
            this.outputFolder.Location = new System.Drawing.Point(77, 23);
            this.outputFolder.Name = "outputFolder";
            this.outputFolder.ReadOnly = true;
            this.outputFolder.Size = new System.Drawing.Size(268, 20);
            this.outputFolder.TabIndex = 135;
            this.outputFolder.TabStop = false;
            // 
            // skipLabel
            // 
            this.skipLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.skipLabel.ForeColor = System.Drawing.Color.Red;
            this.skipLabel.Location = new System.Drawing.Point(15, 191);
            this.skipLabel.Name = "skipLabel";
            this.skipLabel.Size = new System.Drawing.Size(389, 89);
            this.skipLabel.TabIndex = 150;
            this.skipLabel.Text = "The following will be SKIPPED:";
            this.skipLabel.Visible = false;
            // 
            // ouLinkLabel
            // 
            this.ouLinkLabel.AutoSize = true;
            this.ouLinkLabel.Location = new System.Drawing.Point(18, 280);
            this.ouLinkLabel.Name = "ouLinkLabel";
            this.ouLinkLabel.Size = new System.Drawing.Size(72, 13);
            this.ouLinkLabel.TabIndex = 151;
            this.ouLinkLabel.TabStop = true;
            this.ouLinkLabel.Text = "Test OU Filter";
            this.ouLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ouLinkLabel_LinkClicked);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.extLabel);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.outputFile);
            this.groupBox1.Controls.Add(this.outputFolder);
            this.groupBox1.Controls.Add(this.folderButton);
            this.groupBox1.Location = new System.Drawing.Point(15, 48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(383, 76);
            this.groupBox1.TabIndex = 152;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Output Assessment File";
            // 
            // extLabel
            // 
            this.extLabel.AutoSize = true;
            this.extLabel.Location = new System.Drawing.Point(349, 52);
            this.extLabel.Name = "extLabel";
            this.extLabel.Size = new System.Drawing.Size(27, 13);
            this.extLabel.TabIndex = 143;
            this.extLabel.Text = ".ZIP";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 142;
            this.label2.Text = "Basename:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 141;
            this.label1.Text = "Folder:";
            // 
            // analyzerLabel
            // 
            this.analyzerLabel.Location = new System.Drawing.Point(15, 14);
            this.analyzerLabel.Name = "analyzerLabel";
            this.analyzerLabel.Size = new System.Drawing.Size(386, 15);
            this.analyzerLabel.TabIndex = 153;
            this.analyzerLabel.Text = "Ready to run the analyzer. Press the Start button to begin.";
            this.analyzerLabel.Visible = false;
            // 
            // RunScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.commentTextBox);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.analyzerLabel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ouLinkLabel);
            this.Controls.Add(this.skipLabel);
            this.Controls.Add(this.pretestButton);
            this.Controls.Add(this.advancedButton);
            this.Controls.Add(this.label15);
            this.Name = "RunScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    
        #region Wizard Functions

        /// <summary>
        /// Set once in the constructor; it selects analyzer mode in OnShow, OnNext and OnFinish.
        /// </summary>
        bool analyzer = false;

        public override bool OnShow()
        {
            screenTitle = analyzer ? "Run Analyzer" : "Run";
            // The Advanced button shows only outside analyzer and forBdr mode, the Pre-scan button
            // only outside analyzer mode, and the OU test link is always hidden. A saved outdir
            // then overrides the Desktop default folder.
            SetButtonsAndOutput(!analyzer && !MainForm.forBdr, !analyzer, Environment.GetFolderPath(Environment.SpecialFolder.Desktop), WizardData.outbase != "" ? WizardData.outbase : DefaultOutbase(), false);
            if (WizardData.outdir != "") outputFolder.Text = WizardData.outdir;
            // Runs after SetButtonsAndOutput so analyzer mode still hides the controls that call
            // made visible.
            SetForAnalyzer();
            _mainForm.SetSkipMsg();
            wizardEngine.SetNextButtonText("Start");
            return base.OnShow();
        }

        static string DefaultOutbase()
        {
            // Produces "NetworkDetective-" followed by the current date as eight digits, year,
            // month, day.
            return "NetworkDetective-" + string.Format("{0:yyyyMMdd}", DateTime.Now);
        }

        public override bool OnNext()
        {
            // Analyzer runs have no output fields, so validation is skipped and Next always
            // succeeds.
            return analyzer || ValidateControls();
        }

        public override bool OnFinish()
        {
            if (!analyzer)
            {
                WizardData.outdir = outfolder;
                WizardData.outbase = outfile;
                // The comment is stored only when the validated comment was non-empty.
                WizardData.comment = comment != "" ? commentTextBox.Text : "";
            }
            // Restores the label that OnShow changed to "Start".
            wizardEngine.SetNextButtonText("Next");
            return base.OnFinish();
        }

        public override void LoadSettings()
        {
            LoadSettings(WizardData.GetRuntimeFlags());
            base.LoadSettings();
        }

        #endregion
}
}
