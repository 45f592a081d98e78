/*
 * Runs the installer as one wizard window: the MainForm constructor creates a
 * GenericWizardControl, stores it in SharedData, adds seven screens in a fixed sequence and shows
 * the first one. The screens exchange values through the static fields of SharedData. The
 * credentials and configure screens share the one web-service client made before any screen is
 * built. The wizard's cancel and finish events close the form with a DialogResult, and every close
 * passes through a Yes/No prompt that can stop it. WriteProxyFile turns the SharedData proxy
 * fields into a key=value file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Net;
using Utility;
using RemoteDataCollectorInstaller.Controls;
using RemoteDataCollectorInstaller.fmit_na_ws;

namespace RemoteDataCollectorInstaller
{
#region Data
    // Share data between different controls by making data public and static
    static class SharedData
    {
        /// <summary>
        /// Set by the MainForm constructor right after the wizard is created, so it is null until a
        /// MainForm exists.
        /// </summary>
        public static GenericWizard.GenericWizardControl wc;
        public static bool debugMode = false;
        public static string ndUser = "";
        public static string ndPwd = "";

        public static List<Connector> connectorList = new List<Connector>();
        /// <summary>
        /// Starts as an empty Connector rather than null, so code reading it before any selection
        /// gets an object with default fields.
        /// </summary>
        public static Connector selectedConnector = new Connector();

        public static bool autoUpdate = false;
        public static string cfgPath = "";
        public static string autoUpdatePath = "";
        public static string proxyPath = "";
        public static string rdcPath = "";
        public static string suPath = "";
        public static string updateFilePath = "";

        public static string deviceId = "";

        public static string connectorId = "";

        public static string proxyServer = "";
        public static string proxyPort = "";
        /// <summary>
        /// Kept beside the string proxyPort; WriteProxyFile writes only the string form, so the two
        /// must be kept in step by whoever sets them.
        /// </summary>
        public static int proxyPortInt = 80;
        public static string proxyUser = "";
        public static string proxyPwd = "";
        /// <summary>
        /// WriteProxyFile writes "useproxy=true" without reading this flag, so callers decide from
        /// it whether to write the file at all.
        /// </summary>
        public static bool useProxy = false;
    }
#endregion

    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        public GenericWizard.GenericWizardControl wc;

        public MainForm()
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so it replaces the title the designer sets
            // there.
            this.Text = "Network Detective Remote Data Collector Setup -v" + NetworkDetectiveInspector.Version.version;

            // init webservice
            fmit_na_ws.fmit_na_ws ndService = GetFmitService();

            // Every screen is added to this control, and it is published through SharedData.wc
            // below so screens can reach it.
            wc = new GenericWizard.GenericWizardControl();
            wc.OnCancel += new EventHandler(CancelClicked);
            wc.OnFinish += new EventHandler(FinishClicked);
            wc.Dock = DockStyle.Fill;
            Controls.Add(wc);

            SharedData.wc = wc;

            // welcome
            WelcomeControl welcomeControl = new WelcomeControl();
            welcomeControl.Dock = DockStyle.Fill;
            wc.AddScreen(welcomeControl);

            // services
            ServicesControl servicesControl = new ServicesControl();
            servicesControl.Dock = DockStyle.Fill;
            wc.AddScreen(servicesControl);

            // comm
            CommunicationControl commControl = new CommunicationControl();
            commControl.Dock = DockStyle.Fill;
            wc.AddScreen(commControl);

            // creds or ak
            CredentialsControl credControl = new CredentialsControl(ndService);
            credControl.Dock = DockStyle.Fill;
            wc.AddScreen(credControl);            

            // select connector
            ConnectorIdControl connIdControl = new ConnectorIdControl();
            connIdControl.Dock = DockStyle.Fill;
            wc.AddScreen(connIdControl);

            // verify remote access to network
            VerifyControl verifyControl = new VerifyControl();
            verifyControl.Dock = DockStyle.Fill;
            wc.AddScreen(verifyControl);

            // configure
            ConfigureControl configControl = new ConfigureControl(ndService);
            configControl.Dock = DockStyle.Fill;
            wc.AddScreen(configControl);

            wc.SetWizardButtons(false, false, true);
            wc.ReverseButtons();
            wc.ShowFirstScreen();

            // Set only after ShowFirstScreen has run on the assembled wizard.
            welcomeControl.sectionLabel.Enabled = true;
        }

        public void CancelClicked(object sender, EventArgs e)
        {
            // Close raises FormClosing, so cancelling still goes through the confirmation prompt,
            // and answering No keeps the form open.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        public void FinishClicked(object sender, EventArgs e)
        {
            // FinishClicked also ends in Close, which runs the same prompt as cancelling.
            DialogResult = System.Windows.Forms.DialogResult.OK;

            Close();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close of the form: the wizard's cancel and finish, and the window's
            // own close box.
            DialogResult confirmResult = MessageBox.Show("Are you sure you want to cancel and exit this program?",
                "Confirm Cancel",
                MessageBoxButtons.YesNo);

            if (confirmResult == DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    // Exceptions from the wizard's close handling are swallowed so that a failure
                    // there cannot stop the form from closing.
                    wc.OnClose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Creates or overwrites pfile with five lines. For example, with proxyServer "proxy1",
        /// proxyPort "8080" and proxyUser "bob" it writes useproxy=true, host=proxy1, port=8080,
        /// user=bob and epwd= followed by the Base64 output of EncryptionUtil.Encrypt, which
        /// EncryptionUtil.Decrypt reverses.
        /// </summary>
        public static void WriteProxyFile(string pfile)
        {
            List<string> lines = new List<string>();

            lines.Add("useproxy=true");
            lines.Add("host=" + SharedData.proxyServer);
            lines.Add("port=" + SharedData.proxyPort);
            lines.Add("user=" + SharedData.proxyUser);
            lines.Add("epwd=" + EncryptionUtil.Encrypt(SharedData.proxyPwd));

            File.WriteAllLines(pfile, lines);
        }

        public fmit_na_ws.fmit_na_ws GetFmitService()
        {
            // This setting is process-wide, so it also applies to any other HTTPS request this
            // program makes after this point.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            fmit_na_ws.fmit_na_ws service = new fmit_na_ws.fmit_na_ws();
            // Overrides the generated default address, which is plain HTTP, with the FmitServiceUrl
            // setting (HTTPS). This one client instance is shared by the credentials and configure
            // screens.
            service.Url = Properties.Settings.Default.FmitServiceUrl;
            return service;
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer pattern: managed components are released only on an explicit
            // Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also hooks MainForm_FormClosing, which is what makes the close
        /// confirmation run.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(885, 483);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Network Detective Remote Data Collector Installer";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
