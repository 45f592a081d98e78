/*
 * Runs the wizard step that chooses between scanning an Active Directory domain and a workgroup,
 * and collects the domain credentials. It starts from environment variables the first time it is
 * shown, or from saved runtime flags through LoadSettings. Every radio or text change re-runs
 * ValidateControls(false), which only checks the form. OnNext runs ValidateControls(true), which
 * blocks while a BackgroundWorker lists domains and OUs with the typed credentials. OnFinish turns
 * the choices into command-line style flags and copies them into the shared WizardData, then
 * rebuilds the later wizard steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using NetworkDetective;
using System.Threading;
using System.ComponentModel;
using System.IO;
using Utility;
using Utility.DomainController;

using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    public class ActiveDirectoryScreen : WizardScreen
    {
        private MainForm _mainForm;
        private Label label11;
        private RadioButton radioButtonNoDomain;
        private System.Windows.Forms.TextBox credsUserTextBox;
        private Label labelUser;
        private System.Windows.Forms.TextBox credsPwdTextBox;
        private Label labelPwd;
        private RadioButton radioButtonDomain;
        private BackgroundWorker backgroundWorker1;
        private Label msgLabel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private CheckBox showCheckBox;
        private System.Windows.Forms.TextBox credsDcTextBox;
        private Label labelDomain;
        /// <summary>
        /// Trimmed copies of the text boxes, refreshed on every ValidateControls pass that gets
        /// past the field checks; the worker thread and AddFlags read these, not the controls.
        /// </summary>
        public string credsUser = "";
        public string credsPwd = "";
        public string credsDc = "";
        public string domains = "";
        public bool noDomain = false;
        /// <summary>
        /// Filled by DoWork on the worker thread; an empty list after a test is treated as a failed
        /// login.
        /// </summary>
        public List<DcDomain> domainList = new List<DcDomain>();
        /// <summary>
        /// Trace lines from the domain query, written to ad-auth-debug.txt when the test fails with
        /// an error message.
        /// </summary>
        private List<string> debugList = new List<string>();
        /// <summary>
        /// Set before the worker starts and cleared in RunWorkerCompleted; the wait loop in
        /// ValidateControls spins on it.
        /// </summary>
        private bool workRunning = false;
        private string workError = "";
        /// <summary>
        /// Guards the one-time prefill in SetFirstTime; LoadSettings clears it so saved settings
        /// are not overwritten by environment values.
        /// </summary>
        private bool firstTime = true;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label domainUserLabel;
        private Label label1;
        private Label label12;
        private Label adErrorLabel;
        private System.ComponentModel.IContainer components = null;

        public ActiveDirectoryScreen()
        {
            InitializeComponent();
            _mainForm = WizardData.mainForm;
            this.BackColor = System.Drawing.SystemColors.Window;
            SetMsg("", System.Drawing.Color.Black);
        }


        private void radioButtonCredsSpecify_CheckedChanged(object sender, EventArgs e)
        {
            SetDomain();
        }

        private void radioButtonNoDc_CheckedChanged(object sender, EventArgs e)
        {
            SetDomain();
        }

        /// <summary>
        /// Enables the credentials group only in domain mode, tells the main form which mode is
        /// active, then re-checks the fields so the wizard buttons match.
        /// </summary>
        private void SetDomain()
        {
            groupBox2.Enabled = radioButtonDomain.Checked;
            _mainForm.SetDomainLabel(radioButtonDomain.Checked);
            ValidateControls(false);
        }

        /// <summary>
        /// Returns false and passes false as the last wizard button flag on any failed check;
        /// runTest adds the live credential test, and only domain mode is checked at all.
        /// </summary>
        public bool ValidateControls(bool runTest)
        {
            noDomain = radioButtonNoDomain.Checked;

            adErrorLabel.Visible = false;
            _mainForm.SetWizardButtons(true, true, true, true);

            if (radioButtonDomain.Checked)
            {
                if (credsUserTextBox.Text == "" || credsPwdTextBox.Text == "" || credsDcTextBox.Text == "")
                {
                    adErrorLabel.Text = "Username, Password, and Domain Controller are required fields.";
                    adErrorLabel.Visible = true;
                    _mainForm.SetWizardButtons(true, true, true, false);
                    return false;
                }
                // The user must contain a backslash after at least one character: "corp\admin"
                // gives 4 and passes, "\admin" gives 0 and "admin" gives -1, and both fail.
                int pos = credsUserTextBox.Text.IndexOf("\\");
                if (pos < 1)
                {
                    adErrorLabel.Text = "Username must be in the form: domain\\user.";
                    adErrorLabel.Visible = true;
                    _mainForm.SetWizardButtons(true, true, true, false);
                    return false;
                }
            }
            else
            {
            }

            credsUser = credsUserTextBox.Text.Trim();
            credsPwd = credsPwdTextBox.Text.Trim();
            credsDc = credsDcTextBox.Text.Trim();
            // An empty password is replaced by a fixed placeholder before it is stored or sent
            // anywhere.
            if (credsPwd == "") credsPwd = "boguspwd";

            // In workgroup mode no domain controller is passed on, even if the box still holds
            // text.
            if (radioButtonNoDomain.Checked) credsDc = "";

            if (radioButtonDomain.Checked & runTest)
            {
                // Locks both groups and the wizard buttons so the inputs cannot change while the
                // worker reads the cred fields.
                groupBox1.Enabled = false;
                groupBox2.Enabled = false;
                SetMsg("Testing credentials and gathering Domain/OU listings, please be patient...", System.Drawing.Color.RoyalBlue);
                workRunning = true;
                workError = "";
                _mainForm.SetWizardButtons(true, false, true, false);
                backgroundWorker1.RunWorkerAsync();

                // The loop blocks OnNext until the worker finishes; DoEvents keeps the UI painting
                // and lets RunWorkerCompleted, raised on this thread, clear workRunning.
                while (workRunning)
                {
                    Thread.Sleep(250);
                    System.Windows.Forms.Application.DoEvents();
                }
                groupBox1.Enabled = true;
                groupBox2.Enabled = true;
                SetMsg("", System.Drawing.Color.Black);
                _mainForm.SetWizardButtons(true, true, true, true);

                // No domains with no exception means the credentials were rejected; a thrown
                // message is shown instead, with extra guidance for the no-domains case.
                if (domainList.Count < 1)
                {
                    if (workError == "")
                    {
                        _mainForm.ShowError("Authentication Error", "The specified credentials are not valid to access the Domain Controller and Active Directory!");
                    }
                    else
                    {
                        if (workError.StartsWith("No Domains were found"))
                        {

                            workError = workError + Environment.NewLine + Environment.NewLine + "The above error can result from running as an Administrator of a child domain or against a child domain controller. Please ensure you run as the root level Administrator and against a root level domain controller.";
                            _mainForm.ShowError("Authentication Error", workError);
                        }
                        else
                        {
                            _mainForm.ShowError("Authentication Error", workError);
                        }
                        try
                        {
                            File.WriteAllLines("ad-auth-debug.txt", debugList.ToArray());
                        }
                        catch { }
                    }
                    return false;
                }
            }
            credsUserTextBox.Text = credsUserTextBox.Text.Trim();
            credsPwdTextBox.Text = credsPwdTextBox.Text.Trim();
            credsDcTextBox.Text = credsDcTextBox.Text.Trim();
            return true;
        }

        private void SetMsg(string msg, System.Drawing.Color foreColor)
        {
            msgLabel.Text = msg;
            msgLabel.ForeColor = foreColor;
        }

        public void AddFlags(List<string> flags)
        {
            // Workgroup mode adds no flags, so OnFinish then reads an empty user and DC.
            if (!(radioButtonDomain.Checked)) return;

            flags.Add("-credsuser");
            flags.Add(credsUser);
            flags.Add("-credsepwd2");
            // The password goes into the flags only in encrypted form, under -credsepwd2, which
            // LoadSettings decrypts first.
            string encPwd = EncryptionUtil.EncryptFIPS(credsPwd);
            flags.Add(encPwd);
            if (radioButtonDomain.Checked)
            {
                flags.Add("-addc");
                flags.Add(credsDc);
            }

            if (radioButtonDomain.Checked && !WizardData.skipAd) flags.Add("-ad");
        }

        private void radioButtonCredsCurrent_CheckedChanged(object sender, EventArgs e)
        {
            SetDomain();
        }

        /// <summary>
        /// Restores the form from saved flags. The password source is chosen in order: -credsepwd2
        /// (DecryptFIPS), then -credsepwd (Decrypt), then plain -credspwd. A failed decrypt leaves
        /// the box as it was.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            try
            {
                firstTime = false;

                string user = MainForm.GetFlagValue(flags, "-credsuser");
                string pwd = MainForm.GetFlagValue(flags, "-credsepwd");
                string pwd2 = MainForm.GetFlagValue(flags, "-credsepwd2");
                string pwd0 = MainForm.GetFlagValue(flags, "-credspwd");
                string dc = MainForm.GetFlagValue(flags, "-addc");

                credsUserTextBox.Text = user;
                credsDcTextBox.Text = dc;

                if (pwd2 != "")
                {
                    try
                    {
                        credsPwdTextBox.Text = EncryptionUtil.DecryptFIPS(pwd2);
                    }
                    catch
                    {
                    }
                }
                else
                    if (pwd != "")
                    {
                        try
                        {
                            credsPwdTextBox.Text = EncryptionUtil.Decrypt(pwd);
                        }
                        catch
                        {
                        }
                    }
                    else credsPwdTextBox.Text = pwd0;

                // An empty saved DC selects workgroup mode.
                if (dc == "") radioButtonNoDomain.Checked = true; else radioButtonDomain.Checked = true;
            }
            catch
            {
            }
            // Runs even if reading the flags threw, so the group state and buttons still match the
            // radio buttons.
            SetDomain();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            DoWork();
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            workRunning = false;
        }

        /// <summary>
        /// Runs on the worker thread and only sets fields; the UI thread reads them after
        /// workRunning drops. Any exception becomes workError rather than ending the worker.
        /// </summary>
        private void DoWork()
        {
            workError = "";
            domainList.Clear();
            debugList = new List<string>();
            try
            {
                domainList = DcUtilities.GetDomainsAndOus(credsUser, credsPwd, credsDc, false, true, ref debugList);
            }
            catch (System.Exception ex)
            {
                workError = ex.Message;
            }
        }

        private void showCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (showCheckBox.Checked)
                credsPwdTextBox.UseSystemPasswordChar = false;
            else
                credsPwdTextBox.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// Validates on every show, but fills the fields from the environment only once. For
        /// example, USERDNSDOMAIN "CORP.EXAMPLE.COM", USERNAME "Admin" and LOGONSERVER "\\DC01"
        /// give user "corp.example.com\admin" and DC "dc01".
        /// </summary>
        public void SetFirstTime()
        {
            ValidateControls(false);
            if (!(firstTime)) return; //already did one

            firstTime = false;
            string domain = MyUtility.GetEnvironmentVariable("USERDNSDOMAIN").ToLower();
            string user = MyUtility.GetEnvironmentVariable("USERNAME").ToLower();
            string logonServer = MyUtility.GetEnvironmentVariable("LOGONSERVER").ToLower().Replace("\\", "");
            if (!(string.IsNullOrEmpty(logonServer)))
            {
                credsDcTextBox.Text = logonServer; //best we can do
            }

            // Without a DNS domain the machine is taken as a workgroup member and only the bare
            // user name is shown.
            if (!(string.IsNullOrEmpty(domain)))
            {
                radioButtonDomain.Checked = true;
                credsUserTextBox.Text = domain + "\\" + user;
            }
            else
            {
                credsUserTextBox.Text = user;
                radioButtonNoDomain.Checked = true;
            }
        }

        /// <summary>
        /// Reads the Workgroup property of this computer's Win32_ComputerSystem WMI object; a null
        /// value or any WMI failure falls back to "WORKGROUP".
        /// </summary>
        public static string GetWorkGroup()
        {
            try
            {
                System.Management.ManagementObject mo = new System.Management.ManagementObject("Win32_ComputerSystem.Name='" + System.Environment.MachineName + "'");
    
                object manualWorkgroupRes = mo["Workgroup"];
                if (manualWorkgroupRes != null) return manualWorkgroupRes.ToString().Trim();
            }
            catch
            {
            }
            return "WORKGROUP";
        }

        private void credsUserTextBox_TextChanged(object sender, EventArgs e)
        {
            ValidateControls(false);
        }

        private void credsPwdTextBox_TextChanged(object sender, EventArgs e)
        {
            ValidateControls(false);
        }

        private void credsDcTextBox_TextChanged(object sender, EventArgs e)
        {
            ValidateControls(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the radio, text, checkbox and worker events; domain mode
        /// starts checked and the password box starts masked.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActiveDirectoryScreen));
            label11 = new Label();
            radioButtonNoDomain = new RadioButton();
            credsUserTextBox = new System.Windows.Forms.TextBox();
            labelUser = new Label();
            credsPwdTextBox = new System.Windows.Forms.TextBox();
            labelPwd = new Label();
            radioButtonDomain = new RadioButton();
            backgroundWorker1 = new BackgroundWorker();
            msgLabel = new Label();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            showCheckBox = new CheckBox();
            credsDcTextBox = new System.Windows.Forms.TextBox();
            labelDomain = new Label();
            groupBox1 = new GroupBox();
            groupBox2 = new GroupBox();
            label1 = new Label();
            domainUserLabel = new Label();
            label12 = new Label();
            adErrorLabel = new Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(12, 89);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(381, 30);
            label11.TabIndex = 136;
            label11.Text = "If in a domain, clicking the Next button will test a connection to the local Domain Controller and Active Directory to verify your credentials.";
            // 
            // radioButtonNoDomain
            // 
            radioButtonNoDomain.AutoSize = true;
            radioButtonNoDomain.Location = new System.Drawing.Point(198, 17);
            radioButtonNoDomain.Name = "radioButtonNoDomain";
            radioButtonNoDomain.Size = new System.Drawing.Size(136, 17);
            radioButtonNoDomain.TabIndex = 141;
            radioButtonNoDomain.Text = "Workgroup (no domain)";
            radioButtonNoDomain.UseVisualStyleBackColor = true;
            radioButtonNoDomain.CheckedChanged += new System.EventHandler(radioButtonCredsSpecify_CheckedChanged);
            // 
            // credsUserTextBox
            // 
            credsUserTextBox.Location = new System.Drawing.Point(103, 47);
            credsUserTextBox.Name = "credsUserTextBox";
            credsUserTextBox.Size = new System.Drawing.Size(192, 20);
            credsUserTextBox.TabIndex = 142;
            credsUserTextBox.TextChanged += new System.EventHandler(credsUserTextBox_TextChanged);
            // 
            // labelUser
            // 
            labelUser.AutoSize = true;
            labelUser.Location = new System.Drawing.Point(39, 50);
            labelUser.Name = "labelUser";
            labelUser.Size = new System.Drawing.Size(58, 13);
            labelUser.TabIndex = 133;
            labelUser.Text = "Username:";
            // 
            // credsPwdTextBox
            // 
            credsPwdTextBox.Location = new System.Drawing.Point(103, 73);
            credsPwdTextBox.Name = "credsPwdTextBox";
            credsPwdTextBox.Size = new System.Drawing.Size(192, 20);
            credsPwdTextBox.TabIndex = 143;
            credsPwdTextBox.UseSystemPasswordChar = true;
            credsPwdTextBox.TextChanged += new System.EventHandler(credsPwdTextBox_TextChanged);
            // 
            // labelPwd
            // 
            labelPwd.AutoSize = true;
            labelPwd.Location = new System.Drawing.Point(41, 76);
            labelPwd.Name = "labelPwd";
            labelPwd.Size = new System.Drawing.Size(56, 13);
            labelPwd.TabIndex = 134;
            labelPwd.Text = "Password:";
            // 
            // radioButtonDomain
            // 
            radioButtonDomain.AutoSize = true;
            radioButtonDomain.Checked = true;
            radioButtonDomain.Location = new System.Drawing.Point(22, 17);
            radioButtonDomain.Name = "radioButtonDomain";
            radioButtonDomain.Size = new System.Drawing.Size(137, 17);
            radioButtonDomain.TabIndex = 140;
            radioButtonDomain.TabStop = true;
            radioButtonDomain.Text = "Active Directory domain";
            radioButtonDomain.UseVisualStyleBackColor = true;
            radioButtonDomain.CheckedChanged += new System.EventHandler(radioButtonCredsCurrent_CheckedChanged);
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // 
            // msgLabel
            // 
            msgLabel.AutoSize = true;
            msgLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            msgLabel.Location = new System.Drawing.Point(13, 317);
            msgLabel.Name = "msgLabel";
            msgLabel.Size = new System.Drawing.Size(378, 12);
            msgLabel.TabIndex = 145;
            msgLabel.Text = "Testing credentials and gathering Domain/OU listings, please be patient...";
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // showCheckBox
            // 
            showCheckBox.AutoSize = true;
            showCheckBox.Location = new System.Drawing.Point(303, 75);
            showCheckBox.Name = "showCheckBox";
            showCheckBox.Size = new System.Drawing.Size(51, 17);
            showCheckBox.TabIndex = 146;
            showCheckBox.Text = "show";
            showCheckBox.UseVisualStyleBackColor = true;
            showCheckBox.Visible = false;
            showCheckBox.CheckedChanged += new System.EventHandler(showCheckBox_CheckedChanged);
            // 
            // credsDcTextBox
            // 
            credsDcTextBox.Location = new System.Drawing.Point(103, 99);
            credsDcTextBox.Name = "credsDcTextBox";
            credsDcTextBox.Size = new System.Drawing.Size(192, 20);
            credsDcTextBox.TabIndex = 148;
            credsDcTextBox.TextChanged += new System.EventHandler(credsDcTextBox_TextChanged);
            // 
            // labelDomain
            // 
            labelDomain.AutoSize = true;
            labelDomain.Location = new System.Drawing.Point(4, 102);
            labelDomain.Name = "labelDomain";
            labelDomain.Size = new System.Drawing.Size(93, 13);
            labelDomain.TabIndex = 147;
            labelDomain.Text = "Domain Controller:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(radioButtonDomain);
            groupBox1.Controls.Add(radioButtonNoDomain);
            groupBox1.Location = new System.Drawing.Point(15, 135);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(374, 38);
            groupBox1.TabIndex = 149;
            groupBox1.TabStop = false;
            groupBox1.Text = "I want to scan";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(domainUserLabel);
            groupBox2.Controls.Add(labelUser);
            groupBox2.Controls.Add(labelPwd);
            groupBox2.Controls.Add(credsDcTextBox);
            groupBox2.Controls.Add(credsPwdTextBox);
            groupBox2.Controls.Add(labelDomain);
            groupBox2.Controls.Add(credsUserTextBox);
            groupBox2.Controls.Add(showCheckBox);
            groupBox2.Location = new System.Drawing.Point(14, 189);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(375, 125);
            groupBox2.TabIndex = 150;
            groupBox2.TabStop = false;
            groupBox2.Text = "Active Directory Credentials";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(19, 16);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(335, 28);
            label1.TabIndex = 159;
            label1.Text = "If in a domain, please enter the Fully Qualified Domain Name (i.e., corp.myco.com instead of the shortened name – MYCO)";
            // 
            // domainUserLabel
            // 
            domainUserLabel.AutoSize = true;
            domainUserLabel.Location = new System.Drawing.Point(300, 50);
            domainUserLabel.Name = "domainUserLabel";
            domainUserLabel.Size = new System.Drawing.Size(68, 13);
            domainUserLabel.TabIndex = 158;
            domainUserLabel.Text = "(FQDN\\user)";
            // 
            // label12
            // 
            label12.Location = new System.Drawing.Point(12, 14);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(381, 66);
            label12.TabIndex = 135;
            label12.Text = resources.GetString("label12.Text");
            // 
            // adErrorLabel
            // 
            adErrorLabel.AutoSize = true;
            adErrorLabel.ForeColor = System.Drawing.Color.Red;
            adErrorLabel.Location = new System.Drawing.Point(12, 317);
            adErrorLabel.Name = "adErrorLabel";
            adErrorLabel.Size = new System.Drawing.Size(309, 13);
            adErrorLabel.TabIndex = 325;
            adErrorLabel.Text = "Please enter 1 or more external domains for the Dark Web scan.";
            // 
            // CredentialsScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(adErrorLabel);
            this.Controls.Add(msgLabel);
            this.Controls.Add(groupBox1);
            this.Controls.Add(groupBox2);
            this.Controls.Add(label12);
            this.Controls.Add(label11);
            this.Name = "CredentialsScreen";
            this.Size = new System.Drawing.Size(412, 351);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    
        #region Wizard Functions

        public override bool OnShow()
        {
            screenTitle = "Active Directory";
            // SetFirstTime also validates, so the wizard buttons are correct as soon as the step
            // appears.
            SetFirstTime();
            return base.OnShow();
        }

        public override bool OnNext()
        {
            // Moving forward requires a live credential test in domain mode.
            return ValidateControls(true);
        }

        public override bool OnFinish()
        {
            List<string> flags = new List<string>();
            // The flags are built first and read back so WizardData holds exactly what AddFlags
            // would emit.
            AddFlags(flags);
            WizardData.isActiveDirectory = radioButtonDomain.Checked;
            WizardData.credsUser = MyUtility.ArgGetString(flags, "-credsuser", "");
            // The password is copied only when a user was emitted, which happens only in domain
            // mode.
            WizardData.credsPwd = WizardData.credsUser != "" ? credsPwd : "";
            WizardData.credsDc = MyUtility.ArgGetString(flags, "-addc", "");
            WizardData.detectedDomains = new List<string>();
            // Only the domain names from the last successful test are kept.
            foreach (DcDomain d in domainList) WizardData.detectedDomains.Add(d.domainName);
            // the domains screen follows only for a domain
            wizardEngine.LoadScreens(false);
            wizardEngine.SetStepsForSelectedScanTypes();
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
