/*
 * Decides whether the MBSA tool is present and lets the user choose to run it and, on top of that,
 * a patch analysis. The two check boxes are linked: patch analysis can be enabled only while MBSA
 * is checked, and the red warning label is shown only while patch analysis is checked. The screen
 * turns those choices into "-mbsa" and "-updates" command-line flags and can restore them from a
 * saved flag list. Refresh repeats the install check after the user installs the tool.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;

namespace DataCollector.Screens {
    public class MbsaScreen : System.Windows.Forms.UserControl {
        private System.Windows.Forms.Label PatchingLabel;
        private System.Windows.Forms.CheckBox PatchingCheckBox;
        private System.Windows.Forms.LinkLabel linkLabelMbsa;
        private System.Windows.Forms.Button buttonMbsaRefresh;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label labelMbsaNotInsalled;
        private System.Windows.Forms.CheckBox checkBoxMbsa;
        private System.Windows.Forms.Label label8;
        private MainForm _mainForm;
        protected override void Dispose( bool disposing ) {
            if( disposing && components != null) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MbsaScreen));
            this.PatchingLabel = new System.Windows.Forms.Label();
            this.PatchingCheckBox = new System.Windows.Forms.CheckBox();
            this.linkLabelMbsa = new System.Windows.Forms.LinkLabel();
            this.buttonMbsaRefresh = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.labelMbsaNotInsalled = new System.Windows.Forms.Label();
            this.checkBoxMbsa = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // PatchingLabel
            // 
            this.PatchingLabel.ForeColor = System.Drawing.Color.Red;
            this.PatchingLabel.Location = new System.Drawing.Point(128, 197);
            this.PatchingLabel.Name = "PatchingLabel";
            this.PatchingLabel.Size = new System.Drawing.Size(263, 31);
            this.PatchingLabel.TabIndex = 16;
            this.PatchingLabel.Text = "WARNING: Patch analysis can take over 8 minutes per computer.";
            // 
            // PatchingCheckBox
            // 
            this.PatchingCheckBox.AutoSize = true;
            this.PatchingCheckBox.Location = new System.Drawing.Point(15, 197);
            this.PatchingCheckBox.Name = "PatchingCheckBox";
            this.PatchingCheckBox.Size = new System.Drawing.Size(95, 17);
            this.PatchingCheckBox.TabIndex = 15;
            this.PatchingCheckBox.Text = "Patch Analysis";
            this.PatchingCheckBox.UseVisualStyleBackColor = true;
            this.PatchingCheckBox.CheckedChanged += new System.EventHandler(this.PatchingCheckBox_CheckedChanged);
            // 
            // linkLabelMbsa
            // 
            this.linkLabelMbsa.Location = new System.Drawing.Point(14, 70);
            this.linkLabelMbsa.Name = "linkLabelMbsa";
            this.linkLabelMbsa.Size = new System.Drawing.Size(346, 17);
            this.linkLabelMbsa.TabIndex = 14;
            this.linkLabelMbsa.TabStop = true;
            this.linkLabelMbsa.Text = "http://www.microsoft.com/en-us/download/details.aspx?id=7558";
            this.linkLabelMbsa.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMbsa_LinkClicked);
            // 
            // buttonMbsaRefresh
            // 
            this.buttonMbsaRefresh.Location = new System.Drawing.Point(15, 127);
            this.buttonMbsaRefresh.Name = "buttonMbsaRefresh";
            this.buttonMbsaRefresh.Size = new System.Drawing.Size(75, 23);
            this.buttonMbsaRefresh.TabIndex = 13;
            this.buttonMbsaRefresh.Text = "Refresh";
            this.buttonMbsaRefresh.UseVisualStyleBackColor = true;
            this.buttonMbsaRefresh.Click += new System.EventHandler(this.buttonMbsaRefresh_Click);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(14, 87);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(381, 16);
            this.label17.TabIndex = 12;
            this.label17.Text = "and click Refresh after installed to include MBSA in the data collection.\r\n";
            // 
            // labelMbsaNotInsalled
            // 
            this.labelMbsaNotInsalled.AutoSize = true;
            this.labelMbsaNotInsalled.ForeColor = System.Drawing.Color.Red;
            this.labelMbsaNotInsalled.Location = new System.Drawing.Point(128, 174);
            this.labelMbsaNotInsalled.Name = "labelMbsaNotInsalled";
            this.labelMbsaNotInsalled.Size = new System.Drawing.Size(186, 13);
            this.labelMbsaNotInsalled.TabIndex = 11;
            this.labelMbsaNotInsalled.Text = "MBSA is not installed on this machine.";
            // 
            // checkBoxMbsa
            // 
            this.checkBoxMbsa.AutoSize = true;
            this.checkBoxMbsa.Location = new System.Drawing.Point(15, 173);
            this.checkBoxMbsa.Name = "checkBoxMbsa";
            this.checkBoxMbsa.Size = new System.Drawing.Size(79, 17);
            this.checkBoxMbsa.TabIndex = 10;
            this.checkBoxMbsa.Text = "Run MBSA";
            this.checkBoxMbsa.UseVisualStyleBackColor = true;
            this.checkBoxMbsa.CheckedChanged += new System.EventHandler(this.checkBoxMbsa_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(381, 53);
            this.label8.TabIndex = 9;
            this.label8.Text = resources.GetString("label8.Text");
            // 
            // MbsaScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.PatchingLabel );
            this.Controls.Add( this.PatchingCheckBox );
            this.Controls.Add( this.linkLabelMbsa );
            this.Controls.Add( this.buttonMbsaRefresh );
            this.Controls.Add( this.label17 );
            this.Controls.Add( this.labelMbsaNotInsalled );
            this.Controls.Add( this.checkBoxMbsa );
            this.Controls.Add( this.label8 );
            this.Name = "MbsaScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components = null;
        public bool wantMbsa = false;
        public MbsaScreen(MainForm mainForm) {
            InitializeComponent();
            _mainForm = mainForm;
            BackColor = SystemColors.Window;

            MbsaInstallCheck();
        }

        /// <summary>
        /// Any non-empty path from MbsaInstalledLocation counts as installed. Setting
        /// checkBoxMbsa.Checked here fires its handler when the state changes, which enables or
        /// clears the patch box.
        /// </summary>
        public void MbsaInstallCheck() {

            string mbsaInstalled = MbsaInstalledLocation();
            if( mbsaInstalled == "" ) {
                labelMbsaNotInsalled.Visible = true;
                checkBoxMbsa.Checked = false;
                checkBoxMbsa.Enabled = false;
                // When nothing is installed and the box was already unchecked, no handler runs, so
                // the label is hidden explicitly.
                PatchingLabel.Visible = false;
                PatchingCheckBox.Enabled = false;
                PatchingCheckBox.Checked = false;
            }
            else {
                labelMbsaNotInsalled.Visible = false;
                checkBoxMbsa.Checked = true;
                checkBoxMbsa.Enabled = true;
                PatchingCheckBox.Checked = true;
            }

            // Keeps the patch box usable only when the MBSA box is usable.
            PatchingCheckBox.Enabled = checkBoxMbsa.Enabled;
            if( !PatchingCheckBox.Enabled ) PatchingLabel.Visible = false;
        }

        private void buttonMbsaRefresh_Click(object sender, EventArgs e) {
            MbsaInstallCheck();
        }
        public static string MbsaInstalledLocation() {
            try {
                // look on each disk drive
                string[] drives = Environment.GetLogicalDrives();
                foreach( string drive in drives ) {
                    string path = drive + "Program Files\\Microsoft Baseline Security Analyzer 2\\mbsacli.exe";
                    if( File.Exists( path ) ) return path;
                }

                // look for registry key 
                RegistryKey key = Registry.LocalMachine;
                key = key.CreateSubKey( @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{13CD417D-F1F1-4AC4-945D-FDDEB884756F}" );
                string readme = key.GetValue( "Readme", "" ).ToString();
                if( readme == "" ) {
                    // look in other key
                    RegistryKey upgradeKey = Registry.LocalMachine;
                    key = upgradeKey.CreateSubKey( @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{08C3441C-4FAF-48D3-A551-70DD6031734F}" );
                    readme = key.GetValue( "Readme", "" ).ToString();
                    if( readme == "" ) return "";
                }

                string value = Utility.MyUtility.GetStringBetween( readme, "file://", "\\Help" );
                value += "\\mbsacli.exe";
                return value;
            }
            catch {  }
            return "";
        }

        /// <summary>
        /// Unchecking MBSA also clears and disables patch analysis, so "-updates" can't be chosen
        /// without "-mbsa".
        /// </summary>
        private void checkBoxMbsa_CheckedChanged(object sender, EventArgs e) {
            if( !checkBoxMbsa.Checked ) {
                wantMbsa = false;
                PatchingCheckBox.Checked = false;
                PatchingCheckBox.Enabled = false;
            }
            else {
                wantMbsa = true;
                PatchingCheckBox.Enabled = true;
            }
            PatchingLabel.Visible = PatchingCheckBox.Checked;
        }

        private void PatchingCheckBox_CheckedChanged(object sender, EventArgs e) {
            PatchingLabel.Visible = PatchingCheckBox.Checked;
        }
        /// <summary>
        /// "-updates" is added only together with "-mbsa".
        /// </summary>
        public void AddFlags( List<string> flags ) {
            if( checkBoxMbsa.Checked ) {
                flags.Add( "-mbsa" );
                if( PatchingCheckBox.Checked ) flags.Add( "-updates" );
            }
        }

        /// <summary>
        /// Saved flags are ignored when the install check disabled MBSA. The MBSA box is set first
        /// so that its handler enables or clears the patch box before that box is set.
        /// </summary>
        public void LoadSettings( List<string> flags ) {
            if( !checkBoxMbsa.Enabled ) return;   // mbsa is not installed
            try {
                if( MainForm.HaveFlag( flags, "-mbsa" ) ) checkBoxMbsa.Checked = true;
                else checkBoxMbsa.Checked = false;

                if( MainForm.HaveFlag( flags, "-updates" ) ) PatchingCheckBox.Checked = true;
                else PatchingCheckBox.Checked = false;


            } catch { }  // fail silently
        }

        private void linkLabelMbsa_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            System.Diagnostics.Process.Start( "http://www.microsoft.com/downloads/en/details.aspx?displaylang=en&FamilyID=02be8aee-a3b6-4d94-b1c9-4b1989e0900c" );
        }
    }
}
