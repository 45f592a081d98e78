/*
 * Collects SQL Server connection details, validates them and tests the connection on a background
 * worker before reporting to MainForm. ValidateControls copies trimmed control text into the
 * public user, pwd, server, port and authMode fields. StartTest then runs RunTest on the worker,
 * which reads those fields and writes successfulConnect, failedMsg, statusLabelMsg and sqlVersion
 * for the completion handler to pass to MainForm.AfterTestConnection. GetSettings and LoadSettings
 * write the same fields to, and read them from, a flag/value string list. SetControls keeps
 * separate SQL and Windows user text when the authentication choice changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Utility;

namespace SqlServerDataCollector.Screens
{
    public class CredentialsScreen : System.Windows.Forms.UserControl
    {
        private MainForm _mainform;
        public string statusLabelMsg = "";
        public string failedMsg = "";
        /// <summary>
        /// RunTest writes this on the worker thread and the completion handler reads it on the UI
        /// thread; StartTest resets it so an old success cannot carry into the next run.
        /// </summary>
        private bool successfulConnect = false;

        /// <summary>
        /// Filled only after a successful connection to a supported version; otherwise left empty.
        /// </summary>
        public string sqlVersion = "";
        private bool noError = true;

        public string user = "";
        public string pwd = "";
        public string server = "";
        /// <summary>
        /// Stays -1 until ValidateControls parses the port box, and is set back to -1 when parsing
        /// fails.
        /// </summary>
        public int port = -1;
        /// <summary>
        /// ValidateControls sets this to "sql" or "windows", but LoadSettings may set it to any
        /// text taken from the -auth flag.
        /// </summary>
        public string authMode = "sql";
        private string windowsUser = "";
        /// <summary>
        /// Remembers the SQL user and password so that switching to Windows authentication and back
        /// restores what was typed; it starts as "sa" with an empty password.
        /// </summary>
        private string sqlUser = "sa";
        private string sqlPwd = "";

        private System.Windows.Forms.Panel credsPanel;
        private System.Windows.Forms.TextBox userTextBox;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.Label pwdLabel;
        private System.Windows.Forms.Label serverLabel;
        private System.Windows.Forms.TextBox pwdTextBox;
        private System.Windows.Forms.TextBox serverTextBox;
        private System.Windows.Forms.CheckBox showCheckBox;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.Label Label5;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;

        private System.Windows.Forms.LinkLabel portDefaultLinkLabel;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.TextBox portTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox authComboBox;
        private System.Windows.Forms.TextBox errorTextBox;

        private System.ComponentModel.IContainer components = null;

        public CredentialsScreen(MainForm mainform)
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _mainform = mainform;
            SetErrorMessage("");
            serverTextBox.Text = Environment.MachineName;
            // Changing from no selection to index 0 raises SelectedIndexChanged, which already
            // runs SetControls and puts sqlUser into the user box.
            authComboBox.SelectedIndex = 0;

            SetControls();
            windowsUser = Environment.UserDomainName + "\\" + Environment.UserName;
        }

        /// <summary>
        /// Returns false and colours the offending labels red when a required field is blank or the
        /// port is not a positive integer; all labels are reset to black first so earlier errors
        /// clear. The user name is required only for SQL authentication, and a blank password is
        /// accepted. The port is parsed only when no field is blank: "abc" fails TryParse and
        /// becomes -1, and "0" parses but fails the &gt; 0 check, so both show the port message.
        /// </summary>
        public bool ValidateControls()
        {
            bool retVal = true;

            userTextBox.Text = userTextBox.Text.Trim();
            pwdTextBox.Text = pwdTextBox.Text.Trim();
            serverTextBox.Text = serverTextBox.Text.Trim();

            // These public fields are updated even when validation then fails, so they always hold
            // the last trimmed input.
            user = userTextBox.Text;
            pwd = pwdTextBox.Text;
            server = serverTextBox.Text;

            userLabel.ForeColor = Color.Black;
            pwdLabel.ForeColor = Color.Black;
            serverLabel.ForeColor = Color.Black;
            portLabel.ForeColor = Color.Black;

            // Index 0 is "SQL Server Authentication" and index 1 is "Windows Authentication", in
            // the item order set in InitializeComponent.
            if (authComboBox.SelectedIndex == 0)
            {
                authMode = "sql";
                if (userTextBox.Text == "")
                {
                    userLabel.ForeColor = Color.Red;
                    retVal = false;
                }
            } else
            {
                authMode = "windows";
            }
            if ((serverTextBox.Visible) && (serverTextBox.Text == ""))
            {
                serverLabel.ForeColor = Color.Red;
                retVal = false;
            }
            if ((portTextBox.Visible) && (portTextBox.Text == ""))
            {
                portLabel.ForeColor = Color.Red;
                retVal = false;
            }

            if (!retVal)
            {
                _mainform.SetStatusLabel("Fields in RED cannot be blank.", Color.Red);
            } else
            {
                if (!Int32.TryParse(portTextBox.Text, out port)) port = -1;
                if (port < 1)
                {
                    portLabel.ForeColor = Color.Red;
                    retVal = false;
                    _mainform.SetStatusLabel("Port must be numeric and > 0.", Color.Red);
                }
            }
            noError = retVal;
            return retVal;
        }

        public void SetActiveControl()
        {
            userTextBox.Focus();
            this.ActiveControl = userTextBox;
        }

        private void pwdTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Pressing Enter in the password box asks MainForm to move to the next step.
            if (e.KeyCode == Keys.Return) _mainform.MoveNext();
        }

        private void userTextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) pwdTextBox.Focus();
        }

        private void showCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (showCheckBox.Checked)
            {
                // A PasswordChar of '\0' shows the text as typed; '*' masks it again.
                pwdTextBox.PasswordChar = '\0';
            } else
            {
                pwdTextBox.PasswordChar = '*';
            }
        }

        /// <summary>
        /// Clears the previous outcome and hides the error box, then starts the worker. Call
        /// ValidateControls first, because RunTest reads the public fields it fills. RunWorkerAsync
        /// throws while the worker is still busy, so a second test must wait for the completion
        /// handler.
        /// </summary>
        public void StartTest()
        {
            successfulConnect = false;
            failedMsg = "";
            statusLabelMsg = "";
            SetErrorMessage("");
            errorTextBox.Visible = false;

            backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so RunTest must not touch controls and shares its results
        /// only through fields.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            //worker thread
            RunTest();
        }

        /// <summary>
        /// Raised on the UI thread after RunTest returns; the error box is shown only on failure,
        /// and the outcome is handed to MainForm.AfterTestConnection.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            //work thread complete
            errorTextBox.Visible = !successfulConnect;
            _mainform.AfterTestConnection(successfulConnect, failedMsg, statusLabelMsg);
        }

        /// <summary>
        /// Starts by assuming success and downgrades to failure on a failed test, an unsupported
        /// version or any exception, whose message becomes failedMsg.
        /// </summary>
        private void RunTest()
        {
            successfulConnect = true;
            failedMsg = "";
            statusLabelMsg = "";
            sqlVersion = "";
            try
            {
                SqlServerDetective.SqlServerCollector sqlCol = new SqlServerDetective.SqlServerCollector();
                SqlServerDetective.ConnectionTestResult testResult = sqlCol.TestConnection(server, user, pwd, port, authMode);
                successfulConnect = testResult.Success;
                if (!successfulConnect)
                {
                    failedMsg = testResult.ConnectionException.Message;
                } else
                {
                    // A server that connects but whose version text contains " 2000" counts as a
                    // failure and gets both a status message and a failure message.
                    if (testResult.Version.Contains(" 2000"))
                    {
                        statusLabelMsg = "Connection successful, but unsupported SQL Server version.";
                        failedMsg = "The SQL Server Data Collector does not support SQL Server 2000.";
                        successfulConnect = false;
                    } else
                    {
                        // Normalises line breaks for display: in "A\r\n\tB" the \r and \t are
                        // removed and the \n becomes Environment.NewLine, which leaves A, a
                        // newline, then B.
                        sqlVersion = testResult.Version.Replace("\r", "").Replace("\n", Environment.NewLine).Replace("\t", "");
                    }
                }
            }
            catch (Exception ex)
            {
                successfulConnect = false;
                failedMsg = ex.Message;
            }
        }

        /// <summary>
        /// Appends flag/value pairs to the caller's list in a fixed order, using the flags
        /// LoadSettings reads back. User and password are written only when authMode is not
        /// "windows", and the password is written encrypted under -epwd2. The port is written as it
        /// stands, so it is -1 if ValidateControls never parsed it.
        /// </summary>
        public void GetSettings(ref List<string> settings)
        {
            if (authMode != "windows")
            {
                settings.Add("-user");
                settings.Add(user);
                settings.Add("-epwd2"); 
                settings.Add(Utility.EncryptionUtil.EncryptFIPS(pwd));
            }
            settings.Add("-server");
            settings.Add(server);
            settings.Add("-port");
            settings.Add(port.ToString());
            settings.Add("-auth");
            settings.Add(authMode ?? "");
        }

        /// <summary>
        /// Password sources are tried in this order: -epwd2 through DecryptFIPS, then -epwd through
        /// Decrypt, then plain -pwd. A failed decryption leaves the password box unchanged. Any
        /// other exception is swallowed, so a partly applied load keeps whatever was set before the
        /// failure.
        /// </summary>
        public void LoadSettings(List<string> flags)
        {
            try
            {
                string encUser = MainForm.GetFlagValue(flags, "-user");
                string cryptPwd = MainForm.GetFlagValue(flags, "-epwd");
                string fipsPwd = MainForm.GetFlagValue(flags, "-epwd2");
                string encPwd = MainForm.GetFlagValue(flags, "-pwd");
                string svr = MainForm.GetFlagValue(flags, "-server");
                string prt = MainForm.GetFlagValue(flags, "-port");
                authMode = MainForm.GetFlagValue(flags, "-auth");
           
                serverTextBox.Text = svr;
                portTextBox.Text = prt;
                if (authMode.ToLower() == "windows")
                {
                    // Setting SelectedIndex can raise SelectedIndexChanged and run SetControls,
                    // which rewrites the user and password boxes, so the boxes are filled only
                    // after the index is set.
                    authComboBox.SelectedIndex = 1;
                    userTextBox.Text = "";
                    pwdTextBox.Text = "";
                } else
                {
                    authComboBox.SelectedIndex = 0;
                    userTextBox.Text = encUser;
                    if (fipsPwd != "")
                    {
                        try
                        {
                            pwdTextBox.Text = EncryptionUtil.DecryptFIPS(fipsPwd);
                        } catch
                        {

                        }
                    } else if (cryptPwd != "")
                    {
                        try
                        {
                            pwdTextBox.Text = EncryptionUtil.Decrypt(cryptPwd);
                        } catch
                        {

                        }
                    }
                    else {   pwdTextBox.Text = encPwd; }                   
                }
                // Storing the loaded values in sqlUser and sqlPwd lets the SetControls call below
                // keep them instead of restoring older remembered values.
                sqlUser = userTextBox.Text;
                sqlPwd = pwdTextBox.Text;
                SetControls();
            } catch
            {

            }
        }

        public void SetErrorMessage(string msg)
        {
            errorTextBox.Text = msg;
        }

        private void portDefaultLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Fills in 1433, the value the "default" link stands for.
            portTextBox.Text = "1433";
        }

        private void authComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        /// <summary>
        /// Enables the user, password and show controls only for SQL authentication. Switching to
        /// SQL restores the remembered SQL credentials. Switching to Windows first saves the
        /// current box text into sqlUser and sqlPwd, then shows windowsUser with an empty password.
        /// </summary>
        private void SetControls()
        {
            userLabel.Enabled = (authComboBox.SelectedIndex == 0);
            userTextBox.Enabled = (userLabel.Enabled);
            pwdLabel.Enabled = (userLabel.Enabled);
            pwdTextBox.Enabled = (userLabel.Enabled);
            showCheckBox.Enabled = (userLabel.Enabled);
            if (authComboBox.SelectedIndex == 0)
            {
                userTextBox.Text = sqlUser;
                pwdTextBox.Text = sqlPwd;
            } else
            {
                sqlUser = userTextBox.Text;
                sqlPwd = pwdTextBox.Text;
                userTextBox.Text = windowsUser;
                pwdTextBox.Text = "";
            }
        }

        //UserControl overrides dispose to clean up the component list.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CredentialsScreen));
            this.credsPanel = new System.Windows.Forms.Panel();
            this.authComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.portDefaultLinkLabel = new System.Windows.Forms.LinkLabel();
            this.portLabel = new System.Windows.Forms.Label();
            this.portTextBox = new System.Windows.Forms.TextBox();
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.pwdLabel = new System.Windows.Forms.Label();
            this.serverLabel = new System.Windows.Forms.Label();
            this.pwdTextBox = new System.Windows.Forms.TextBox();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.showCheckBox = new System.Windows.Forms.CheckBox();
            this.userLabel = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.errorTextBox = new System.Windows.Forms.TextBox();
            this.credsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // credsPanel
            // 
            this.credsPanel.Controls.Add(this.authComboBox);
            this.credsPanel.Controls.Add(this.label1);
            this.credsPanel.Controls.Add(this.portDefaultLinkLabel);
            this.credsPanel.Controls.Add(this.portLabel);
            this.credsPanel.Controls.Add(this.portTextBox);
            this.credsPanel.Controls.Add(this.userTextBox);
            this.credsPanel.Controls.Add(this.pwdLabel);
            this.credsPanel.Controls.Add(this.serverLabel);
            this.credsPanel.Controls.Add(this.pwdTextBox);
            this.credsPanel.Controls.Add(this.serverTextBox);
            this.credsPanel.Controls.Add(this.showCheckBox);
            this.credsPanel.Controls.Add(this.userLabel);
            this.credsPanel.Location = new System.Drawing.Point(15, 102);
            this.credsPanel.Name = "credsPanel";
            this.credsPanel.Size = new System.Drawing.Size(350, 129);
            this.credsPanel.TabIndex = 16;
            // 
            // authComboBox
            // 
            this.authComboBox.FormattingEnabled = true;
            this.authComboBox.Items.AddRange(new object[] {
            "SQL Server Authentication",
            "Windows Authentication"});
            this.authComboBox.Location = new System.Drawing.Point(106, 52);
            this.authComboBox.Name = "authComboBox";
            this.authComboBox.Size = new System.Drawing.Size(190, 21);
            this.authComboBox.TabIndex = 10;
            this.authComboBox.SelectedIndexChanged += new System.EventHandler(this.authComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Authentication:";
            // 
            // portDefaultLinkLabel
            // 
            this.portDefaultLinkLabel.AutoSize = true;
            this.portDefaultLinkLabel.Location = new System.Drawing.Point(299, 29);
            this.portDefaultLinkLabel.Name = "portDefaultLinkLabel";
            this.portDefaultLinkLabel.Size = new System.Drawing.Size(39, 13);
            this.portDefaultLinkLabel.TabIndex = 6;
            this.portDefaultLinkLabel.TabStop = true;
            this.portDefaultLinkLabel.Text = "default";
            this.portDefaultLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.portDefaultLinkLabel_LinkClicked);
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(0, 29);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(29, 13);
            this.portLabel.TabIndex = 7;
            this.portLabel.Text = "Port:";
            // 
            // portTextBox
            // 
            this.portTextBox.Location = new System.Drawing.Point(106, 26);
            this.portTextBox.Name = "portTextBox";
            this.portTextBox.Size = new System.Drawing.Size(190, 20);
            this.portTextBox.TabIndex = 5;
            this.portTextBox.Text = "1433";
            // 
            // userTextBox
            // 
            this.userTextBox.Location = new System.Drawing.Point(131, 79);
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.Size = new System.Drawing.Size(165, 20);
            this.userTextBox.TabIndex = 15;
            this.userTextBox.Text = "sa";
            this.userTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.userTextBox_KeyUp);
            // 
            // pwdLabel
            // 
            this.pwdLabel.AutoSize = true;
            this.pwdLabel.Location = new System.Drawing.Point(21, 110);
            this.pwdLabel.Name = "pwdLabel";
            this.pwdLabel.Size = new System.Drawing.Size(56, 13);
            this.pwdLabel.TabIndex = 1;
            this.pwdLabel.Text = "Password:";
            // 
            // serverLabel
            // 
            this.serverLabel.AutoSize = true;
            this.serverLabel.Location = new System.Drawing.Point(0, 3);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(41, 13);
            this.serverLabel.TabIndex = 2;
            this.serverLabel.Text = "Server:";
            // 
            // pwdTextBox
            // 
            this.pwdTextBox.Location = new System.Drawing.Point(131, 107);
            this.pwdTextBox.Name = "pwdTextBox";
            this.pwdTextBox.PasswordChar = '*';
            this.pwdTextBox.Size = new System.Drawing.Size(165, 20);
            this.pwdTextBox.TabIndex = 20;
            this.pwdTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.pwdTextBox_KeyUp);
            // 
            // serverTextBox
            // 
            this.serverTextBox.Location = new System.Drawing.Point(106, 0);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(190, 20);
            this.serverTextBox.TabIndex = 1;
            // 
            // showCheckBox
            // 
            this.showCheckBox.AutoSize = true;
            this.showCheckBox.Location = new System.Drawing.Point(302, 109);
            this.showCheckBox.Name = "showCheckBox";
            this.showCheckBox.Size = new System.Drawing.Size(51, 17);
            this.showCheckBox.TabIndex = 21;
            this.showCheckBox.Text = "show";
            this.showCheckBox.UseVisualStyleBackColor = true;
            this.showCheckBox.Visible = false;
            this.showCheckBox.CheckedChanged += new System.EventHandler(this.showCheckBox_CheckedChanged);
            // 
            // userLabel
            // 
            this.userLabel.AutoSize = true;
            this.userLabel.Location = new System.Drawing.Point(21, 82);
            this.userLabel.Name = "userLabel";
            this.userLabel.Size = new System.Drawing.Size(63, 13);
            this.userLabel.TabIndex = 0;
            this.userLabel.Text = "User Name:";
            // 
            // Label3
            // 
            this.Label3.Location = new System.Drawing.Point(12, 14);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(397, 85);
            this.Label3.TabIndex = 14;
            this.Label3.Text = resources.GetString("Label3.Text");
            // 
            // Label5
            // 
            this.Label5.Location = new System.Drawing.Point(12, 14);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(371, 55);
            this.Label5.TabIndex = 13;
            this.Label5.Text = resources.GetString("Label5.Text");
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // errorTextBox
            // 
            this.errorTextBox.ForeColor = System.Drawing.Color.Red;
            this.errorTextBox.Location = new System.Drawing.Point(15, 237);
            this.errorTextBox.Multiline = true;
            this.errorTextBox.Name = "errorTextBox";
            this.errorTextBox.ReadOnly = true;
            this.errorTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.errorTextBox.Size = new System.Drawing.Size(384, 63);
            this.errorTextBox.TabIndex = 18;
            this.errorTextBox.Visible = false;
            // 
            // CredentialsScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.errorTextBox);
            this.Controls.Add(this.credsPanel);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.Label5);
            this.Name = "CredentialsScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.credsPanel.ResumeLayout(false);
            this.credsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
