/*
 * Collects the output folder, file basename and optional comment for a data-collection run, and
 * turns them into command-line flags. MainForm fills the boxes through SetButtonsAndOutput or
 * LoadSettings, calls ValidateControls when the run starts, and then calls AddFlags. AddFlags
 * reads the public outfolder, outfile and comment fields, which only ValidateControls sets from
 * the boxes. The buttons and the OU link hand work back to MainForm or open dialogs. When
 * MainForm.forHipaa is set, the extension shown changes from .ZIP to .HDF.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DataCollector.Screens
{
    /* A user control that manages the behavior of the main console window
     */
    public class RunScreen : UserControl
    {
        private TextBox commentTextBox;
        private Label label24;
        private Button pretestButton;
        private Button advancedButton;
        private Label label15;
        private Button folderButton;
        private TextBox outputFile;
        private TextBox outputFolder;
        private Label skipLabel;
        private LinkLabel ouLinkLabel;
        private GroupBox groupBox1;
        private Label extLabel;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Owner form, set once in the constructor; used for error dialogs, the option forms and
        /// the skip message.
        /// </summary>
        private MainForm _mainForm;
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the Click and LinkClicked handlers; the handlers below
        /// depend on this wiring.
        /// </summary>
        private void InitializeComponent()
        {
            commentTextBox = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            pretestButton = new System.Windows.Forms.Button();
            advancedButton = new System.Windows.Forms.Button();
            label15 = new System.Windows.Forms.Label();
            folderButton = new System.Windows.Forms.Button();
            outputFile = new System.Windows.Forms.TextBox();
            outputFolder = new System.Windows.Forms.TextBox();
            skipLabel = new System.Windows.Forms.Label();
            ouLinkLabel = new System.Windows.Forms.LinkLabel();
            groupBox1 = new System.Windows.Forms.GroupBox();
            extLabel = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // commentTextBox
            // 
            commentTextBox.Location = new System.Drawing.Point(15, 148);
            commentTextBox.Name = "commentTextBox";
            commentTextBox.Size = new System.Drawing.Size(389, 20);
            commentTextBox.TabIndex = 145;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(12, 132);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(100, 13);
            label24.TabIndex = 144;
            label24.Text = "Comment (optional):";
            // 
            // pretestButton
            // 
            pretestButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            pretestButton.Location = new System.Drawing.Point(15, 183);
            pretestButton.Name = "pretestButton";
            pretestButton.Size = new System.Drawing.Size(142, 23);
            pretestButton.TabIndex = 143;
            pretestButton.Text = "Protocol Availability Scan";
            pretestButton.UseVisualStyleBackColor = true;
            pretestButton.Click += new System.EventHandler(this.pretestButton_Click);
            // 
            // advancedButton
            // 
            advancedButton.FlatAppearance.BorderColor = System.Drawing.Color.White;
            advancedButton.Location = new System.Drawing.Point(268, 183);
            advancedButton.Name = "advancedButton";
            advancedButton.Size = new System.Drawing.Size(136, 23);
            advancedButton.TabIndex = 142;
            advancedButton.Text = "Advanced Options";
            advancedButton.UseVisualStyleBackColor = true;
            advancedButton.Click += new System.EventHandler(this.advancedButton_Click);
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(12, 14);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(386, 31);
            label15.TabIndex = 141;
            label15.Text = "Ready to run the data collection.  Select your output file location and basename" +
    ". The final assessment file will be <folder>\\<basename>.zip.";
            // 
            // folderButton
            // 
            folderButton.Location = new System.Drawing.Point(351, 21);
            folderButton.Name = "folderButton";
            folderButton.Size = new System.Drawing.Size(26, 23);
            folderButton.TabIndex = 140;
            folderButton.Text = "...";
            folderButton.UseVisualStyleBackColor = true;
            folderButton.Click += new System.EventHandler(this.folderButton_Click);
            // 
            // outputFile
            // 
            outputFile.Location = new System.Drawing.Point(77, 49);
            outputFile.Name = "outputFile";
            outputFile.Size = new System.Drawing.Size(266, 20);
            outputFile.TabIndex = 137;
            outputFile.TabStop = false;
            // 
            // outputFolder
            // 
            outputFolder.Enabled = false;
            outputFolder.Location = new System.Drawing.Point(77, 23);
            outputFolder.Name = "outputFolder";
            outputFolder.ReadOnly = true;
            outputFolder.Size = new System.Drawing.Size(268, 20);
            outputFolder.TabIndex = 135;
            outputFolder.TabStop = false;
            // 
            // skipLabel
            // 
            skipLabel.ForeColor = System.Drawing.Color.Red;
            skipLabel.Location = new System.Drawing.Point(15, 225);
            skipLabel.Name = "skipLabel";
            skipLabel.Size = new System.Drawing.Size(389, 46);
            skipLabel.TabIndex = 150;
            skipLabel.Text = "The following will be SKIPPED:";
            skipLabel.Visible = false;
            // 
            // ouLinkLabel
            // 
            ouLinkLabel.AutoSize = true;
            ouLinkLabel.Location = new System.Drawing.Point(18, 280);
            ouLinkLabel.Name = "ouLinkLabel";
            ouLinkLabel.Size = new System.Drawing.Size(72, 13);
            ouLinkLabel.TabIndex = 151;
            ouLinkLabel.TabStop = true;
            ouLinkLabel.Text = "Test OU Filter";
            ouLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ouLinkLabel_LinkClicked);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(extLabel);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(outputFile);
            groupBox1.Controls.Add(outputFolder);
            groupBox1.Controls.Add(folderButton);
            groupBox1.Location = new System.Drawing.Point(15, 48);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(383, 76);
            groupBox1.TabIndex = 152;
            groupBox1.TabStop = false;
            groupBox1.Text = "Output Assessment File";
            // 
            // extLabel
            // 
            extLabel.AutoSize = true;
            extLabel.Location = new System.Drawing.Point(349, 52);
            extLabel.Name = "extLabel";
            extLabel.Size = new System.Drawing.Size(27, 13);
            extLabel.TabIndex = 143;
            extLabel.Text = ".ZIP";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(10, 52);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(60, 13);
            label2.TabIndex = 142;
            label2.Text = "Basename:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(10, 23);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(39, 13);
            label1.TabIndex = 141;
            label1.Text = "Folder:";
            // 
            // RunScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox1);
            this.Controls.Add(ouLinkLabel);
            this.Controls.Add(skipLabel);
            this.Controls.Add(commentTextBox);
            this.Controls.Add(label24);
            this.Controls.Add(pretestButton);
            this.Controls.Add(advancedButton);
            this.Controls.Add(label15);
            this.Name = "RunScreen";
            this.Size = new System.Drawing.Size(412, 303);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These three hold the trimmed values captured by ValidateControls, and AddFlags reads
        /// them; before validation they are empty strings.
        /// </summary>
        public string outfolder = "";
        public string outfile = "";
        public string comment= "";
        /*Constructor
         */
        public RunScreen(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm;
            this.BackColor = SystemColors.Window;
            if (MainForm.forHipaa)
            {
                extLabel.Text = ".HDF";
                // The label text ends in "zip.", so dropping four characters and appending "hdf."
                // turns "<basename>.zip." into "<basename>.hdf.".
                label15.Text = label15.Text.Substring(0, label15.Text.Length-4) + "hdf.";
            }
        }
        /* This is called when the user clicks the run button. This simply ensures that the input controls are
         * filled in. If they aren't it'll print an error and return false.
         */
        public bool ValidateControls()
        {
            // Trimmed values are written back into the boxes, so the user sees exactly what will
            // be used.
            outputFolder.Text = outputFolder.Text.Trim();
            outputFile.Text = outputFile.Text.Trim();
            commentTextBox.Text = commentTextBox.Text.Trim();
            comment = commentTextBox.Text;

            outfolder = outputFolder.Text;
            outfile = outputFile.Text;

            // Checks run in order: empty folder, empty basename, backslash in basename, missing
            // folder, then a write test. The first failure shows a single error and returns false.
            if (outfolder == "")
            {
                _mainForm.ShowError("Invalid Output Folder", "Please browse to select a output folder.");
                return false;
            }
            if (outfile == "")
            {
                _mainForm.ShowError("Invalid Output File", "Please enter an out file basename.");
                return false;
            }

            // The basename must be a bare name, so the location comes only from the folder box.
            if (outfile.Contains("\\"))
            {
                _mainForm.ShowError("Invalid Output File", "Output file basename should not contail a \\. Use outfile folder above to change the output location.");
                return false;
            }
            if (!Directory.Exists(outfolder))
            {
                _mainForm.ShowError("Invalid Output Folder", "The specified folder does not exist.");
                return false;
            }

            //Test permissions by trying to write a test file.
            string err = "";
            try { 
                // A failure in either the write or the delete puts the exception message in err,
                // and the folder is rejected.
                string tfile = outfolder + "\\ndc-test-write.txt";
                File.WriteAllText(tfile, "test");
                Thread.Sleep(250);
                File.Delete(tfile);
            }
            catch (Exception ee)
            {
                err = ee.Message;
            }
            
            if (err != "")
            {
                _mainForm.ShowError("Invalid Output Folder", "Could not write to the output folder." + Environment.NewLine + "Error: " + err);
                return false;
            }

            //Remove .ZIP or .HDF from filename if present
            if (outfile.ToLower().EndsWith(".zip") || outfile.ToLower().EndsWith(".hdf"))
            {
                // This runs only after the write test, and the match ignores case; for example,
                // "Report.ZIP" becomes "Report" in both the field and the box.
                outfile = outfile.Substring(0, outfile.Length - 4);
                outputFile.Text = outfile;
            }
            

            return true;
        }
        //Called when the user clicks the Browse button. Show them a file browser and set the output folder.
        private void folderButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            // The dialog starts at the current folder, and whatever SelectedPath holds when it
            // closes is copied back without checking the dialog result.
            fb.SelectedPath = outputFolder.Text;
            fb.ShowDialog();
            outputFolder.Text = fb.SelectedPath;
        }
        // Called when the user clicks the "Advanced Options" button. Show them the advanced options form.
        private void advancedButton_Click(object sender, EventArgs e)
        {
            _mainForm.ShowAdvancedOptionsForm();
            // This runs after ShowAdvancedOptionsForm returns, so the skip label reflects any
            // options that changed.
            _mainForm.SetSkipMsg();
        }
        /* Called by MainForm. This sets the text boxes and visibility of the buttons
         */
        public void SetButtonsAndOutput(bool wantAdvButton, bool wantPreTestButton, string folderName, string fileName, bool showOuTest)
        {
            advancedButton.Visible = wantAdvButton;
            pretestButton.Visible = wantPreTestButton;
            ouLinkLabel.Visible = showOuTest; 
            // Without loaded settings, the defaults overwrite the boxes. With loaded settings, the
            // saved values are kept, and the defaults below only fill blanks.
            if (!NdSettings.settingLoaded)
            {
                outputFile.Text = fileName;
                outputFolder.Text = folderName;
            }

            if (outputFile.Text == "") outputFile.Text = fileName;
            if (outputFolder.Text == "") outputFolder.Text = folderName;


            // Stored basenames are shown without .zip or .hdf, in any case, matching the stripping
            // that ValidateControls does.
            if (outputFile.Text.ToLower().EndsWith(".zip") || outputFile.Text.ToLower().EndsWith(".hdf"))
            {
                outputFile.Text = outputFile.Text.Substring(0, outputFile.Text.Length - 4);
            }
        }
        /* This is called when the user clicks the "Pre-Test" button. This shows them the pre-test form.
         */
        private void pretestButton_Click(object sender, EventArgs e)
        {
            _mainForm.ShowPreTestForm();
        }
        /* Adds the outfile, outfolder flags to the flags list. Called by mainForm
         */ 
        public void AddFlags(List<String> flags)
        {
            flags.Add("-outbase");
            flags.Add(outfile);
            flags.Add("-outdir");
            flags.Add(outfolder);
            // After ValidateControls the field and commentTextBox.Text are equal, because both
            // were trimmed, so the flag carries the same value the check tested.
            if (comment != "")
            {
                flags.Add("-comment");
                flags.Add(commentTextBox.Text);
            }
        }
        /* This is called by mainform to set the label shown that tells the user what steps will be skipped. 
         */
        public void SetSkipMsg(string msg)
        {
            skipLabel.Text = msg;
            // An empty message hides the label; any other text shows it in red.
            if (msg == "") skipLabel.Visible = false;
            else skipLabel.Visible = true;
        }
        /// <summary>
        /// Restores the boxes from a saved flag list, with the desktop as the fallback folder. Any
        /// exception is swallowed, which can leave the boxes partly filled. The locals shadow the
        /// public fields, so those fields change only at the next ValidateControls.
        /// </summary>
        public void LoadSettings(List<String> flags)
        {
            try
            {
                commentTextBox.Text = MainForm.GetFlagValue(flags, "-comment");
                string outfile = MainForm.GetFlagValue(flags, "-outbase");
                string outfolder = MainForm.GetFlagValue(flags, "-outdir");
                if (outfolder == "") // fall back to the desktop when no folder was saved
                    outfolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                outputFolder.Text = outfolder;

                outputFile.Text = outfile;                
            }
            catch
            {
            }

        }

        private void ouLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The OU test form is shown modally and gets the same owner form.
            OuTestForm ouTestForm = new OuTestForm(_mainForm);
            ouTestForm.ShowDialog();

        }


    }
}
