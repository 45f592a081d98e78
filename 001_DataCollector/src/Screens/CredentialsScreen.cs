/*
 * Wizard page that collects the scan credentials and checks them before the wizard moves on. The
 * user picks domain or workgroup mode, and SetDomain keeps the domain-controller field and the
 * main form's label in step with that choice. ValidateControls checks the inputs and stores them
 * in public fields; in domain mode it also runs DoWork on a background worker to fetch the domain
 * and OU list, pumping UI messages until that finishes. Initial values come either from
 * SetFirstTime, which fills them once from the logged-on user's environment, or from LoadSettings,
 * which reads run-file flags; AddFlags writes the current values back out as flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Management;
using Utility;

using Utility.DomainController;
using System.IO;

namespace DataCollector.Screens
{
    public class CredentialsScreen : UserControl
    {
        MainForm _mainForm;
        private Label label11;
        private RadioButton radioButtonNoDomain;
        private Label label12;
        private TextBox credsUserTextBox;
        private Label labelUser;
        private TextBox credsPwdTextBox;
        private Label labelPwd;
        private RadioButton radioButtonDomain;
        private BackgroundWorker backgroundWorker1;
        private Label msgLabel;
        private ContextMenuStrip contextMenuStrip1;
        private CheckBox showCheckBox;
        private TextBox credsDcTextBox;
        private Label labelDomain;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Label domainUserLabel;
        private Label label1;
        /// <summary>
        /// Filled only by a passing ValidateControls; DoWork reads these fields rather than the
        /// text boxes.
        /// </summary>
        public string credsUser = "";
        public string credsPwd = "";
        public string credsDc = "";
        public string domains = "";
        public bool noDomain = false;
        /// <summary>
        /// Result of the last domain lookup; an empty list after ValidateControls means the
        /// credentials were rejected.
        /// </summary>
        public List<DcDomain> domainList = new List<DcDomain>();
        /// <summary>
        /// Set before the worker starts and cleared in RunWorkerCompleted; ValidateControls waits
        /// on it.
        /// </summary>
        bool workRunning = false;
        string workError = "";
        /// <summary>
        /// Cleared by LoadSettings or by the first SetFirstTime call, so environment defaults never
        /// overwrite loaded settings.
        /// </summary>
        bool firstTime = true;
        private IContainer components = null;

        public CredentialsScreen(MainForm mainForm)
        {
            InitializeComponent();
            _mainForm = mainForm;
            this.BackColor = SystemColors.Window;
            SetMsg("", Color.Black);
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
        /// Both radio buttons route here; since they share a group box, checking one unchecks the
        /// other and both handlers fire, which leaves the same state either way.
        /// </summary>
        private void SetDomain()
        {
            labelDomain.Enabled = radioButtonDomain.Checked;
            credsDcTextBox.Enabled = radioButtonDomain.Checked;
            domainUserLabel.Visible = radioButtonDomain.Checked;
            _mainForm.SetDomainLabel(radioButtonDomain.Checked);
        } // SetDomain()


        /// <summary>
        /// Trims the boxes in place, so the trimmed text is also what AddFlags later writes.
        /// </summary>
        public bool ValidateControls()
        {
            credsUserTextBox.Text = credsUserTextBox.Text.Trim();
            credsPwdTextBox.Text = credsPwdTextBox.Text.Trim();
            credsDcTextBox.Text = credsDcTextBox.Text.Trim();
            noDomain = radioButtonNoDomain.Checked;

            string msg;
            int i;
            if (radioButtonDomain.Checked) {
                // ND running within domain, or at least specified specific credentials
                if ((credsUserTextBox.Text == "") ||
                        (credsPwdTextBox.Text == "") ||
                        (credsDcTextBox.Text == ""))
                {
                    msg = "Username, Password, and Domain Controller are required fields!";
                    _mainForm.ShowError("Invalid Input", msg);
                    return false;
                }
                // Requires a non-empty domain part before the backslash: "corp\bob" gives 4 and
                // passes, while "\bob" gives 0 and "bob" gives -1, and both are rejected.
                i = credsUserTextBox.Text.IndexOf("\\");

                if (i <= 0)
                {
                    _mainForm.ShowError("Invalid Input", @"Username must be in the form: domain\user.");
                    return false;
                }
            } else {
                // ND running on a local machine with specific credentials (not domain)
                if (credsUserTextBox.Text == "")
                {
                    msg = "Username is a required field!";
                    _mainForm.ShowError("Invalid Input", msg);
                    return false;
                }
                // In workgroup mode a blank password is allowed, but only after the user confirms
                // it.
                if (credsPwdTextBox.Text == "")
                {
                    DialogResult res = MessageBox.Show("You did not enter a password. Are you sure you wish to proceed?", "No Password Specified", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (res == DialogResult.No)
                        return false;
                }

            }
            this.credsUser = credsUserTextBox.Text;
            this.credsPwd = credsPwdTextBox.Text;
            this.credsDc = credsDcTextBox.Text;
            if (credsPwd == "")
                credsPwd = "boguspwd"; // don't pass on blank password case or it will revert to current user credentials

            // Workgroup mode always clears the controller name, whatever the box still holds.
            if (radioButtonNoDomain.Checked)
                credsDc = "";

            // if we are in a domain, see if we can authenticate to the domain as specified
            if (radioButtonDomain.Checked) {
                SetMsg("Testing credentials and gathering Domain/OU listings, please be patient...", Color.RoyalBlue);
                // credsUser, credsPwd and credsDc are set above before the worker starts, because
                // DoWork reads them on the worker thread.
                workRunning = true;
                this.workError = "";
                _mainForm.SetWizardButtons(true, false, true, false);
                backgroundWorker1.RunWorkerAsync();
                // Blocks this call but keeps the UI alive. RunWorkerCompleted is raised on the UI
                // thread, so it can only run, and clear workRunning, through DoEvents; without
                // that pumping the loop would never end.
                while (workRunning) {
                    System.Threading.Thread.Sleep(250);
                    Application.DoEvents();
                }
                SetMsg("", Color.Black);
                _mainForm.SetWizardButtons(true, true, true, true);

                // Lists the exception message if the lookup threw; otherwise an empty result is
                // reported as invalid credentials.
                if (domainList.Count < 1)
                {
                    if (workError == "")
                    {
                        _mainForm.ShowError("Authentication Error", "The specified credentials are not valid to access the Domain Controller and Active Directory!");
                    }
                    else
                    {
                        _mainForm.ShowError("Authentication Error", workError);
                    }
                    return false;
                }
            }

            return true;
        } // ValidateControls()

        private void SetMsg(string msg, Color foreColor)
        {
            this.msgLabel.Text = msg;
            this.msgLabel.ForeColor = foreColor;
        } // SetMsg()

        /// <summary>
        /// Writes the text boxes, not the validated fields, so a blank password is passed through
        /// encrypted as blank here. The -addc flag is added only in domain mode.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            flags.Add("-credsuser");
            flags.Add(credsUserTextBox.Text);

            flags.Add("-credsepwd");
            string encrypt = EncryptionUtil.Encrypt(credsPwdTextBox.Text);
            flags.Add(encrypt);

            if (radioButtonDomain.Checked)
            {
                flags.Add("-addc");
                flags.Add(credsDcTextBox.Text);
            }
            if (radioButtonDomain.Checked && NdSettings.skipAd) // if -ad is specified in the run file, we do not want the GUI to re-enable it
                flags.Add("-ad");
        } // AddFlags()

        private void radioButtonCredsCurrent_CheckedChanged(object sender, EventArgs e)
        {
            SetDomain();
        }

        /// <summary>
        /// Stored values replace whatever SetFirstTime would have supplied. Any exception skips the
        /// rest of the loading, but SetDomain still runs, so the controls match whichever radio
        /// button ends up checked.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            try
            {
                this.firstTime = false;

                string credsuser = MainForm.GetFlagValue(flags, "-credsuser");
                string credsepwd = MainForm.GetFlagValue(flags, "-credsepwd");
                string credspwd = MainForm.GetFlagValue(flags, "-credspwd");  // to support older run files
                string addc = MainForm.GetFlagValue(flags, "-addc");

                credsUserTextBox.Text = credsuser;

                credsDcTextBox.Text = addc;
                // An encrypted password takes priority. If decryption throws, the box keeps its
                // previous text; the plain -credspwd value is used only when no encrypted one was
                // given.
                if (credsepwd != "")
                {
                    try
                    {
                        credsPwdTextBox.Text = EncryptionUtil.Decrypt(credsepwd);
                    }
                    catch
                    {
                        // in case the previous flag was not encrypted
                    }
                }
                else
                    credsPwdTextBox.Text = credspwd;

                // A stored controller name selects domain mode; without one, workgroup mode is
                // selected.
                if (addc == "")
                    radioButtonNoDomain.Checked = true;
                else
                    radioButtonDomain.Checked = true;
            }
            catch { }
            SetDomain();
        } // LoadSettings()


        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            DoWork();
        } // backgroundWorker1_DoWork()

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.workRunning = false;
        } // backgroundWorker1_RunWorkerCompleted()

        /// <summary>
        /// Runs on the worker thread. The list is cleared first, so if the lookup throws it stays
        /// empty and workError holds the message.
        /// </summary>
        private void DoWork()
        {
            this.workError = "";
            this.domainList.Clear();
            try
            {
                this.domainList = DcUtilities.GetDomainsAndOus(credsUser, credsPwd, credsDc, false, true);
            }
            catch (Exception e)
            {
                this.workError = e.Message;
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
        /// Acts only on the first call, and not at all once LoadSettings has run.
        /// </summary>
        public void SetFirstTime()
        {
            if (!firstTime)
                return;
            firstTime = false;

            // do it here, because the environment vars we need are different if run locally
            // vs. via login script)
            string userDnsDomain = MyUtility.GetEnvironmentVariable("USERDNSDOMAIN").ToLower();
            string userName = MyUtility.GetEnvironmentVariable("USERNAME").ToLower();
            // Strips the backslashes and lowers the case, e.g. "\\DC01" becomes "dc01".
            string logonServer = MyUtility.GetEnvironmentVariable("LOGONSERVER").ToLower().Replace("\\", "");

            if (!string.IsNullOrEmpty(logonServer))
            {
                credsDcTextBox.Text = logonServer;
            }

            // authenticate as the current user
            if (!string.IsNullOrEmpty(userDnsDomain))
            {
                radioButtonDomain.Checked = true;
                credsUserTextBox.Text = userDnsDomain + "\\" + userName;
            }
            else
            {
                credsUserTextBox.Text = userName;
                radioButtonNoDomain.Checked = true;
            }
        }

        /// <summary>
        /// Queries WMI for this machine's workgroup name, trimmed; a null property or any exception
        /// falls back to "WORKGROUP".
        /// </summary>
        public static string GetWorkGroup() {
            try {
                ManagementObject mo = new ManagementObject(string.Format("Win32_ComputerSystem.Name='{0}'", Environment.MachineName));
                object o = mo["Workgroup"];
                if (o != null)
                    return o.ToString().Trim();
            } catch {
            }
            return "WORKGROUP";
        } // GetWorkGroup()

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls, and wires the two radio buttons, the show box and the
        /// background worker to the handlers above. The domain radio button starts checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CredentialsScreen));
            this.label11 = new System.Windows.Forms.Label();
            this.radioButtonNoDomain = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.credsUserTextBox = new System.Windows.Forms.TextBox();
            this.labelUser = new System.Windows.Forms.Label();
            this.credsPwdTextBox = new System.Windows.Forms.TextBox();
            this.labelPwd = new System.Windows.Forms.Label();
            this.radioButtonDomain = new System.Windows.Forms.RadioButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.msgLabel = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showCheckBox = new System.Windows.Forms.CheckBox();
            this.credsDcTextBox = new System.Windows.Forms.TextBox();
            this.labelDomain = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.domainUserLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(12, 73);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(381, 30);
            this.label11.TabIndex = 136;
            this.label11.Text = "If in a domain, clicking the Next button will test a connection to the local Domain Controller and Active Directory to verify your credentials.";
            // 
            // radioButtonNoDomain
            // 
            this.radioButtonNoDomain.AutoSize = true;
            this.radioButtonNoDomain.Location = new System.Drawing.Point(198, 17);
            this.radioButtonNoDomain.Name = "radioButtonNoDomain";
            this.radioButtonNoDomain.Size = new System.Drawing.Size(136, 17);
            this.radioButtonNoDomain.TabIndex = 141;
            this.radioButtonNoDomain.Text = "Workgroup (no domain)";
            this.radioButtonNoDomain.UseVisualStyleBackColor = true;
            this.radioButtonNoDomain.CheckedChanged += new System.EventHandler(this.radioButtonCredsSpecify_CheckedChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 14);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(381, 55);
            this.label12.TabIndex = 135;
            this.label12.Text = resources.GetString("label12.Text");
            // 
            // credsUserTextBox
            // 
            this.credsUserTextBox.Location = new System.Drawing.Point(103, 47);
            this.credsUserTextBox.Name = "credsUserTextBox";
            this.credsUserTextBox.Size = new System.Drawing.Size(192, 20);
            this.credsUserTextBox.TabIndex = 142;
            // 
            // labelUser
            // 
            this.labelUser.AutoSize = true;
            this.labelUser.Location = new System.Drawing.Point(39, 50);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(58, 13);
            this.labelUser.TabIndex = 133;
            this.labelUser.Text = "Username:";
            // 
            // credsPwdTextBox
            // 
            this.credsPwdTextBox.Location = new System.Drawing.Point(103, 73);
            this.credsPwdTextBox.Name = "credsPwdTextBox";
            this.credsPwdTextBox.Size = new System.Drawing.Size(192, 20);
            this.credsPwdTextBox.TabIndex = 143;
            this.credsPwdTextBox.UseSystemPasswordChar = true;
            // 
            // labelPwd
            // 
            this.labelPwd.AutoSize = true;
            this.labelPwd.Location = new System.Drawing.Point(41, 76);
            this.labelPwd.Name = "labelPwd";
            this.labelPwd.Size = new System.Drawing.Size(56, 13);
            this.labelPwd.TabIndex = 134;
            this.labelPwd.Text = "Password:";
            // 
            // radioButtonDomain
            // 
            this.radioButtonDomain.AutoSize = true;
            this.radioButtonDomain.Checked = true;
            this.radioButtonDomain.Location = new System.Drawing.Point(22, 17);
            this.radioButtonDomain.Name = "radioButtonDomain";
            this.radioButtonDomain.Size = new System.Drawing.Size(137, 17);
            this.radioButtonDomain.TabIndex = 140;
            this.radioButtonDomain.TabStop = true;
            this.radioButtonDomain.Text = "Active Directory domain";
            this.radioButtonDomain.UseVisualStyleBackColor = true;
            this.radioButtonDomain.CheckedChanged += new System.EventHandler(this.radioButtonCredsCurrent_CheckedChanged);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // msgLabel
            // 
            this.msgLabel.AutoSize = true;
            this.msgLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msgLabel.Location = new System.Drawing.Point(12, 283);
            this.msgLabel.Name = "msgLabel";
            this.msgLabel.Size = new System.Drawing.Size(378, 12);
            this.msgLabel.TabIndex = 145;
            this.msgLabel.Text = "Testing credentials and gathering Domain/OU listings, please be patient...";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // showCheckBox
            // 
            this.showCheckBox.AutoSize = true;
            this.showCheckBox.Location = new System.Drawing.Point(303, 75);
            this.showCheckBox.Name = "showCheckBox";
            this.showCheckBox.Size = new System.Drawing.Size(51, 17);
            this.showCheckBox.TabIndex = 146;
            this.showCheckBox.Text = "show";
            this.showCheckBox.UseVisualStyleBackColor = true;
            this.showCheckBox.CheckedChanged += new System.EventHandler(this.showCheckBox_CheckedChanged);
            // 
            // credsDcTextBox
            // 
            this.credsDcTextBox.Location = new System.Drawing.Point(103, 99);
            this.credsDcTextBox.Name = "credsDcTextBox";
            this.credsDcTextBox.Size = new System.Drawing.Size(192, 20);
            this.credsDcTextBox.TabIndex = 148;
            // 
            // labelDomain
            // 
            this.labelDomain.AutoSize = true;
            this.labelDomain.Location = new System.Drawing.Point(4, 102);
            this.labelDomain.Name = "labelDomain";
            this.labelDomain.Size = new System.Drawing.Size(93, 13);
            this.labelDomain.TabIndex = 147;
            this.labelDomain.Text = "Domain Controller:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonDomain);
            this.groupBox1.Controls.Add(this.radioButtonNoDomain);
            this.groupBox1.Location = new System.Drawing.Point(14, 111);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(374, 38);
            this.groupBox1.TabIndex = 149;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "I want to scan";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.domainUserLabel);
            this.groupBox2.Controls.Add(this.labelUser);
            this.groupBox2.Controls.Add(this.labelPwd);
            this.groupBox2.Controls.Add(this.credsDcTextBox);
            this.groupBox2.Controls.Add(this.credsPwdTextBox);
            this.groupBox2.Controls.Add(this.labelDomain);
            this.groupBox2.Controls.Add(this.credsUserTextBox);
            this.groupBox2.Controls.Add(this.showCheckBox);
            this.groupBox2.Location = new System.Drawing.Point(14, 155);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(375, 125);
            this.groupBox2.TabIndex = 150;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "My credentials";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(335, 28);
            this.label1.TabIndex = 159;
            this.label1.Text = "If in a domain, please enter the Fully Qualified Domain Name (i.e., corp.myco.com instead of the shortened name – MYCO)";
            // 
            // domainUserLabel
            // 
            this.domainUserLabel.AutoSize = true;
            this.domainUserLabel.Location = new System.Drawing.Point(300, 50);
            this.domainUserLabel.Name = "domainUserLabel";
            this.domainUserLabel.Size = new System.Drawing.Size(72, 13);
            this.domainUserLabel.TabIndex = 158;
            this.domainUserLabel.Text = "(domain\\user)";
            // 
            // CredentialsScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.msgLabel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Name = "CredentialsScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    } // class CredentialsScreen
} // DataCollector
