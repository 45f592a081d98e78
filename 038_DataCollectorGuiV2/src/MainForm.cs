/*
 * Runs the borderless main window of a scan data collector as a step-by-step wizard. The
 * constructor checks for admin rights, turns the CollectionType into one of the public static mode
 * flags, and sets the window title and skip options in the shared static WizardData from those
 * flags. It then builds a WizardEngine over the form's panels and buttons and adds every screen
 * before calling InitAllScreens. Next and Back go to the engine, except that Next first handles
 * "Done" and the analyzer "Start" case, which opens AnalyzerForm and exits. WndProc passes strings
 * sent by WM_COPYDATA to the collection background worker as progress, and the link labels save or
 * load .ndp settings files and open a version check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;

using DataCollectorGuiV2.Wizard;
using DataCollectorGuiV2.Screens;

using Utility;
using System.Threading;
using System.Xml.XPath;

using System.Management;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Security;
using NetworkDetective;
using System.Diagnostics;
using NetworkDetectiveHelper;
using VersionCheck;
using DataCollectorGuiV2.Controls;
using DataCollectorGuiV2.Analyzer;
using NetworkAssessmentParser;
using System.Runtime.InteropServices;

namespace DataCollectorGuiV2
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Null until the end of the constructor. SetWizardButtons returns early while it is null,
        /// but the click handlers and ShowAdvancedOptionsForm assume it is set.
        /// </summary>
        WizardEngine wizardEngine;
        /// <summary>
        /// Mode flags are public and static so other classes can read them. This file only ever
        /// sets them to true and never resets them. The constructor's switch sets at most one flag
        /// and sets none for COLLECTION_TYPE_NORMAL. forHipaaDeep, forPii and the *ScanType strings
        /// are never assigned in this file.
        /// </summary>
        public static bool forHipaa = false;
        public static bool forHipaaDeep = false;
        public static bool forPii = false;
        public static bool forPci = false;
        public static bool forGdpr = false;
        public static string pciScanType = "";
        public static string gdprScanType = "";
        public static bool forAnalyzer = false;
        public static bool forCmAnalyzer = false;
        public static bool forBrivoLorHipaa = false;
        public static string brivoLorHipaaScanType = "";
        public static bool forBrivoLor = false;
        public static string brivoLorScanType = "";
        public static bool forBdr = false;
        public static bool forCM_GRC = false;


        /// <summary>
        /// Static fields initialize in text order, so this must stay above extraDbParams, which
        /// appends it when the type is initialized.
        /// </summary>
        public static string dbpwd = "<db-password>";

        /// <summary>
        /// A semicolon-separated key=value connection fragment with Password as the last pair. The
        /// NoPwd variant below has the same keys without Password.
        /// </summary>
        public static string extraDbParams = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=" + dbpwd;
        public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";

        /// <summary>
        /// Filled by MyUtility.CheckAdminRights through ref parameters at the start of the
        /// constructor.
        /// </summary>
        public static bool hasAdminRights = false;
        public static string fullIdentity = "";


        /// <summary>
        /// Drag state shared by the three topPanel mouse handlers. lastLocation is the cursor
        /// position at press time, relative to the control that was pressed.
        /// </summary>
        bool mouseDown;
        private Point lastLocation;

        /// <summary>
        /// Passed unchanged to every VersionCheckForm created in latestLinkLabel_LinkClicked.
        /// </summary>
        private const int ipCountForWarning = 2000;

        /// <summary>
        /// The Win32 message id that WndProc watches for text sent by another process.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// Sequential layout matches the Win32 COPYDATASTRUCT, so GetLParam can marshal the
        /// sender's block into it. lpData is read as an ANSI string (LPStr), and cbData is not used
        /// here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        public CollectionType collectionType;

        private Label formLabel;
        private MyPanel stepsPanel;
        private ImageList imageList1;
        private Panel topPanel;
        private LinkLabel latestLinkLabel;
        private Panel loadPanel;
        private Panel savePanel;
        private LinkLabel saveLinkLabel;
        private DataCollectorGuiV2.Controls.DropShadowPanel dropShadow;
        private Panel mainPanel;
        private Panel wizardPanel;
        private Button backButton;
        private Label clrLabel;
        private Panel panel2;
        private Label titleLabel;
        private Panel panel1;
        private Button nextButton;
        private PictureBox iconPictureBox;
        private Controls.TopBarButtons.CloseButton closeButton1;
        private LinkLabel openLinkLabel;
        private LinkLabel loadLinkLabel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// WizardData.mainForm is set first, so code reached from later calls can find this form.
        /// The admin check runs before InitializeComponent, so answering No exits the process
        /// before any control exists.
        /// </summary>
        public MainForm(CollectionType _collectionType)
        {
            this.collectionType = _collectionType;
            WizardData.mainForm = this;

            MyUtility.CheckAdminRights(ref hasAdminRights, ref fullIdentity);
            if (!hasAdminRights)
            {
                DialogResult dr = MessageBox.Show("Attention: Running as Normal User" + Environment.NewLine + Environment.NewLine
                    + "You are not running the scan as an Administrator. Scan results may be limited. For best results, we suggest restarting the data collector by using right-click Run as Administrator."
                    + Environment.NewLine + Environment.NewLine + "Continue as normal user?", "Warning",
                    MessageBoxButtons.YesNo);

                // Environment.Exit ends the whole process at once rather than just closing this
                // form.
                if (dr == DialogResult.No)
                {
                    Environment.Exit(0);
                }
            }

            // Must run before the lines below that write clrLabel, formLabel and iconPictureBox.
            InitializeComponent();

            switch (this.collectionType)
            {
                case CollectionType.COLLECTION_TYPE_ANALYZER:
                    forAnalyzer = true;
                    break;
                case CollectionType.COLLECTION_TYPE_CM_ANALYZER:
                    forCmAnalyzer = true;
                    break;
                // COLLECTION_TYPE_BRIVOLOR_GDPR sets forBrivoLorHipaa, not forGdpr, so it gets
                // that flag's title and version check files.
                case CollectionType.COLLECTION_TYPE_BRIVOLOR_GDPR:
                    forBrivoLorHipaa = true;
                    break;
                case CollectionType.COLLECTION_TYPE_BRIVOLOR:
                    forBrivoLor = true;
                    break;
                case CollectionType.COLLECTION_TYPE_GDPR:
                    forGdpr = true;
                    break;
                case CollectionType.COLLECTION_TYPE_HIPAA:
                    forHipaa = true;
                    break;
                case CollectionType.COLLECTION_TYPE_NORMAL:
                    break;
                case CollectionType.COLLECTION_TYPE_PCI:
                    forPci = true;
                    break;
                case CollectionType.COLLECTION_TYPE_BDR:
                    forBdr = true;
                    break;
                case CollectionType.COLLECTION_TYPE_CM_GRC:
                    forCM_GRC = true;
                    break;
            }

            // The executable's folder, which openLinkLabel later opens.
            WizardData.cwd = Path.GetDirectoryName(Application.ExecutablePath);

            Text = "Network Detective Data Collector - " + NetworkDetective.Version.version;
            clrLabel.Text = "(running on .NET CLR version " + Environment.Version.ToString() + ")";

            // The first true flag in this chain wins. Because the flags are static and never
            // cleared, a second MainForm built with another type keeps the earlier flag, and the
            // earlier branch is taken.
            if (forHipaa)
            {
                this.Text = "HIPAA Data Collector - " + NetworkDetective.Version.version;
                WizardData.runForHipaa = true;
            }
            else if (forPci)
            {
                this.Text = "PCI Data Collector - " + NetworkDetective.Version.version;
                WizardData.runForPci = true;
            }
            else if (forAnalyzer)
            {
                this.Text = "Network Detective Pre-scan Analyzer - " + NetworkDetective.Version.version;
            }
            else if (forCmAnalyzer)
            {
                this.Text = "Compliance Manager Pre-scan Analyzer - " + NetworkDetective.Version.version;
            }
            else if (forGdpr)
            {
                this.Text = "GDPR Data Collector - " + NetworkDetective.Version.version;
            }
            else if (forBrivoLorHipaa)
            {
                this.Text = "Compliance Manager HIPAA Data Collector - " + NetworkDetective.Version.version;
            }
            else if (forBrivoLor)
            {
                this.Text = "Compliance Manager Data Collector - " + NetworkDetective.Version.version;
            }
            else if (forBdr)
            {
                this.Text = "BDR Data Collector - " + NetworkDetective.Version.version;
                WizardData.runForBdr = true;
            }
            else if (forCM_GRC)
            {
                this.Text = "Compliance Manager GRC Data Collector - " + NetworkDetective.Version.version;
            }

            formLabel.Text = this.Text;
            // The null-conditional leaves the picture empty if the form has no icon.
            iconPictureBox.Image = this.Icon?.ToBitmap();
            WizardData.localName = GetLocalName();

            // BDR mode turns off event log, SQL Server, internet and ID agent collection before
            // any screen is created, so the screens start from these values.
            if (forBdr)
            {
                WizardData.skipEventlogs = true;
                WizardData.skipSqlServers = true;
                WizardData.skipInternet = true;
                WizardData.skipIdAgent = true;
            }

            if (forHipaa || forPci || forGdpr || forBrivoLorHipaa || forBrivoLor)
            {
                WizardData.skipSpeedChecks = true;
            }

            if (forCM_GRC)
            {
                WizardData.isCM_GRC = true;
            }

            // The engine drives these shared controls. The screens below are passed to it in this
            // sequence.
            wizardEngine = new WizardEngine(wizardPanel, stepsPanel, backButton, nextButton, titleLabel);

            // The analyzer modes replace the scan type screen with an analyzer view. Every other
            // screen is added in all modes.
            if (forAnalyzer || forCmAnalyzer)
            {
                wizardEngine.AddScreen(new AnalyzerRunViewScreen());
            }
            else
            {
                wizardEngine.AddScreen(new ScanTypeScreen(_collectionType));
            }       
            wizardEngine.AddScreen(new ScanOptionsScreen());

            wizardEngine.AddScreen(new ActiveDirectoryScreen());
            wizardEngine.AddScreen(new LocalDomainsScreen());
            wizardEngine.AddScreen(new ScanCredentialsScreen());

            wizardEngine.AddScreen(new ExternalDomainsScreen());
            wizardEngine.AddScreen(new IpRangesScreen());

            {
                wizardEngine.AddScreen(new SnmpScreen());

                wizardEngine.AddScreen(new VmwareScreen());
            }

            wizardEngine.AddScreen(new UserControlTestsScreen());
            wizardEngine.AddScreen(new FileScannerScreen());

            // Tells RunScreen whether an analyzer mode is active, which matches nextButton_Click's
            // special handling of "Start".
            wizardEngine.AddScreen(new RunScreen(forAnalyzer || forCmAnalyzer));

            wizardEngine.AddScreen(new ProgressScreen());
            wizardEngine.AddScreen(new FinishScreen());

            // Called once, after every AddScreen call.
            wizardEngine.InitAllScreens();
            
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds a 156x31 StepControl that stretches with its parent's width. Nothing in this file
        /// calls it.
        /// </summary>
        private StepControl CreateStep(string name)
        {
            StepControl result = new StepControl(name);
            result.Size = new System.Drawing.Size(156, 31);
            result.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            return result;            
        }

        #region Support_Functions

        /// <summary>
        /// Passing this as the owner makes the message box modal to this form.
        /// </summary>
        public void ShowError(string title, string message)
        {
            MessageBox.Show(this, message, title);
        }

        public static bool HaveFlag(List<string> flags, string flag)
        {
            return MyUtility.ArgHave(flags, flag);
        }

        public static string GetFlagValue(List<string> flags, string flag)
        {
            return MyUtility.ArgGetString(flags, flag, "");
        }

        /// <summary>
        /// Guarded for the period before the engine is built in the constructor.
        /// </summary>
        public void SetWizardButtons(bool backVisible, bool backEnabled, bool nextVisible, bool nextEnabled)
        {
            if (wizardEngine == null) return;
            wizardEngine.SetBackButton(backVisible, backEnabled);
            wizardEngine.SetNextButton(nextVisible, nextEnabled);
        }

        /// <summary>
        /// Only records isDomain in WizardData.isActiveDirectory. No label is changed here.
        /// </summary>
        public void SetDomainLabel(bool isDomain)
        {
            WizardData.isActiveDirectory = isDomain;
        }

        public bool SaveRuntimeSettingToFile(string file)
        {
            return WizardData.SaveRuntimeSettingToFile(file);
        }

        /// <summary>
        /// LoadSettings fills the dialog before it is shown, and SaveSettings runs whatever way the
        /// dialog closes. The engine then reloads so the screens show the new values.
        /// </summary>
        public void ShowAdvancedOptionsForm()
        {
            DataCollectorGuiV2.Forms.AdvancedForm form = new DataCollectorGuiV2.Forms.AdvancedForm();
            form.LoadSettings();
            form.ShowDialog(this);
            form.SaveSettings();
            wizardEngine.LoadSettings();
        }

        /// <summary>Tells the run screen which parts of the collection the advanced options skip.</summary>
        public void SetSkipMsg()
        {
            // Keeps only runtime flags that begin with "-skip". For example, ["-skipX", "-skipY"]
            // becomes "Skipping: -skipX -skipY", and no match gives an empty string.
            List<string> skips = WizardData.GetRuntimeFlags().Where(f => f.StartsWith("-skip")).ToList();
            // Only RunScreen instances that are direct children of wizardPanel get the message.
            foreach (Control c in wizardPanel.Controls)
            {
                if (c is RunScreen) ((RunScreen)c).SetSkipMsg(skips.Count == 0 ? "" : "Skipping: " + string.Join(" ", skips));
            }
        }

        /// <summary>
        /// Gives the machine name plus "-" and the MAC address. If GetMacAddress throws, the bare
        /// machine name is returned.
        /// </summary>
        public static string GetLocalName()
        {
            //get MAC Address
            string strMac = Environment.MachineName;
            try
            {
                string Mac = MyUtility.GetMacAddress();
                strMac = strMac + "-" + Mac;
            }
            catch { }
            return strMac;
        }

        

        #endregion

        #region Events
       
        private void nextButton_Click(object sender, EventArgs e)
        {
            // Checked by button text, so the text a screen sets on nextButton decides the action.
            if (nextButton.Text == "Done")
            {
                Environment.Exit(0);
            }

            // launch analyzer form
            if (nextButton.Text == "Start" && (forAnalyzer || forCmAnalyzer))
            {
                this.Visible = false;
                List<string> settingList = WizardData.SaveRuntimeSettingToList();
                // An empty settings list skips the analyzer, but the process still exits.
                if (settingList.Count > 0)
                {
                    // FindForm on a Form returns the form itself, so the analyzer gets this
                    // window's title and icon.
                    Form f = this.FindForm();
                    AnalyzerForm analyzer = new AnalyzerForm(f.Text, f.Icon, settingList);
                    analyzer.skipExitQuestion = false;
                    analyzer.ShowDialog();
                }
                Environment.Exit(0);
            }

            wizardEngine.OnNext();
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            wizardEngine.OnBack();
        }


        #endregion

        #region Form

        //Move the Form around — kind of neat 
        private void topPanel_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            lastLocation = e.Location;
        }

        private void topPanel_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        /// <summary>
        /// The form moves by the cursor's offset from the press point. For example, pressed at
        /// (10,5) and now at (14,7), the form moves by (4,2). The press point is kept, and the
        /// offset stays right as the control moves under the cursor.
        /// </summary>
        private void topPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                this.Location = new Point(
                    (this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);

                this.Update();
            }
        }
        #endregion

        private void openLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Starting a directory path opens the folder through the shell.
            System.Diagnostics.Process.Start(WizardData.cwd);
        }

        public void ShowLoadPanel(bool show)
        {
            loadPanel.Visible = show;
        }

        public void ShowSavePanel(bool show)
        {
            savePanel.Visible = show;
        }

        /// <summary>
        /// Passes null sender and args, which the click handlers never read.
        /// </summary>
        public void SimulateNext()
        {
            nextButton_Click(null, null);
        }

        public void SimulateBack()
        {
            backButton_Click(null, null);
        }

        private void saveLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SaveRuntimeSettings();
        }

        private void SaveRuntimeSettings()
        {
            // The default file name depends on forCmAnalyzer, and the filter limits the dialog to
            // .ndp files.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.FileName = "NetworkDetectiveSettings.ndp";
            if (forCmAnalyzer)
            {
                saveFileDialog1.FileName = "ComplianceManagerSettings.ndp";
            }
            saveFileDialog1.Filter = "ND Parameter Files (*.ndp)|*.ndp";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            // Cancelling returns without writing anything.
            if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;

            string runSettingPath = saveFileDialog1.FileName;

            WizardData.SaveRuntimeSettingToFile(runSettingPath);
        }

        private void loadLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LoadSettings();
        }

        private void LoadSettings()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "ND Parameter files (*.ndp)|*.ndp";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;

            string runSettingPath = openFileDialog1.FileName;

            // CM_GRC mode hands the raw lines to the engine. Read or parse errors are written to a
            // "loadsetting" log under WizardData.workDir and are not shown. The other path has no
            // catch here, and WizardData parses the file before the screens reload.
            if (WizardData.isCM_GRC)
            {
                try
                {
                    List<string> settingList = System.IO.File.ReadAllLines(runSettingPath).ToList();
                    this.wizardEngine.LoadCmGrcSettings(settingList);
                }
                catch (Exception ex)
                {
                    Log log = new Log(WizardData.workDir, "loadsetting", "log");
                    log.Open();
                    log.Write(string.Format("Error loading setting file {0}", ex));
                    log.Close();
                }
            }
            else
            {
                WizardData.LoadSettingFromFile(runSettingPath);

                wizardEngine.LoadSettings();
            }

        }

        /// <summary>
        /// Every exception is caught so that message handling never stops. Copied data is forwarded
        /// only while a collection background worker exists. Otherwise the message still goes to
        /// base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            try
            {
                if (message.Msg == WM_COPYDATA)
                {
                    try
                    {
                        if (WizardData.collectionBgw != null)
                        {
                            COPYDATASTRUCT cds = new COPYDATASTRUCT();
                            Type mytype = cds.GetType();
                            // GetLParam marshals the block at LParam into a new struct. The
                            // instance created above only supplies the type.
                            cds = (COPYDATASTRUCT)message.GetLParam(mytype);
                            // The progress percent is always 1, and the sent text goes in the
                            // UserState for the worker's ProgressChanged handler.
                            WizardData.collectionBgw.ReportProgress(1, cds.lpData);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }
                }
            }
            catch { }

            try { base.WndProc(ref message); } catch { }
        }

        /// <summary>Where the version check reads each product's version file and installer (DataCollectorGuiV2.exe.config).</summary>
        static string versionCheckBaseUrl = System.Configuration.ConfigurationManager.AppSettings["VersionCheckBaseUrl"];

        /// <summary>
        /// Each check uses base URL plus a .txt version file and an .exe installer for the current
        /// mode. If the setting is missing, the base is null, and C# concatenation leaves only the
        /// file names. forCM_GRC has no branch here, so it falls to the final default. forBdr is
        /// tested before forGdpr, the reverse of the title chain.
        /// </summary>
        private void latestLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (forHipaa)
            {
                VersionCheckForm form = new VersionCheckForm("HIPAA Data Collector - Version Check", versionCheckBaseUrl + "HIPAADataCollector.txt",
               versionCheckBaseUrl + "HIPAADataCollector.exe",
               NetworkDetective.Version.version, ipCountForWarning);
                form.ShowDialog();
            }
            else if (forPci)
            {
                VersionCheckForm form = new VersionCheckForm("PCI Data Collector - Version Check", versionCheckBaseUrl + "PCIDataCollector.txt",
               versionCheckBaseUrl + "PCIDataCollector.exe",
               NetworkDetective.Version.version, ipCountForWarning);
                form.ShowDialog();
            }
            else if (forAnalyzer)
            {
                VersionCheckForm form = new VersionCheckForm("Network Detective Pre-scan Analyzer - Version Check", versionCheckBaseUrl + "NetworkDetectivePreScanAnalyzer.txt",
               versionCheckBaseUrl + "NetworkDetectivePreScanAnalyzer.exe",
               NetworkDetective.Version.version, ipCountForWarning);
                // Only the two analyzer modes set a custom checking message.
                form.SetMsg("Checking for the latest Analyzer version...");
                form.ShowDialog();
            }
            else if (forCmAnalyzer)
            {
                VersionCheckForm form = new VersionCheckForm("Compliance Manager Pre-scan Analyzer - Version Check", versionCheckBaseUrl + "ComplianceManagerPreScanAnalyzer.txt",
               versionCheckBaseUrl + "ComplianceManagerPreScanAnalyzer.exe",
               NetworkDetective.Version.version, ipCountForWarning);
                form.SetMsg("Checking for the latest Analyzer version...");
                form.ShowDialog();
            }
            else if (forBdr)
            {
                VersionCheckForm form = new VersionCheckForm("BDR Data Collector - Version Check", versionCheckBaseUrl + "NetworkDetectiveBDRDataCollector.txt",
               versionCheckBaseUrl + "NetworkDetectiveBDRDataCollector.exe",
               NetworkDetective.Version.version, ipCountForWarning);
                form.ShowDialog();
            }
            else if (forGdpr)
            {
                VersionCheckForm form = new VersionCheckForm("GDPR Data Collector - Version Check", versionCheckBaseUrl + "GDPRDataCollector.txt",
               versionCheckBaseUrl + "GDPRDataCollector.exe",
               NetworkDetective.Version.version, ipCountForWarning);
                form.ShowDialog();
            }
            else if (forBrivoLorHipaa)
            {
                VersionCheckForm form = new VersionCheckForm("Compliance Manager HIPAA Data Collector - Version Check", versionCheckBaseUrl + "ComplianceManagerHIPAADataCollector.txt",
               versionCheckBaseUrl + "ComplianceManagerHIPAADataCollector.exe",
               NetworkDetective.Version.version, ipCountForWarning);
                form.ShowDialog();
            }
            else if (forBrivoLor)
            {
                VersionCheckForm form = new VersionCheckForm("Compliance Manager Data Collector - Version Check", versionCheckBaseUrl + "ComplianceManagerDataCollector.txt",
              versionCheckBaseUrl + "ComplianceManagerDataCollector.exe",
              NetworkDetective.Version.version, ipCountForWarning);
                form.ShowDialog();
            }
            else
            {
                VersionCheckForm form = new VersionCheckForm("Network Detective Data Collector - Version Check", versionCheckBaseUrl + "NetworkDetectiveDataCollector.txt",
            versionCheckBaseUrl + "NetworkDetectiveDataCollector.exe",
            NetworkDetective.Version.version, ipCountForWarning);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Disposes the components container created in InitializeComponent, which owns imageList1,
        /// before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.formLabel = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.topPanel = new System.Windows.Forms.Panel();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.latestLinkLabel = new System.Windows.Forms.LinkLabel();
            this.loadPanel = new System.Windows.Forms.Panel();
            this.openLinkLabel = new System.Windows.Forms.LinkLabel();
            this.loadLinkLabel = new System.Windows.Forms.LinkLabel();
            this.savePanel = new System.Windows.Forms.Panel();
            this.saveLinkLabel = new System.Windows.Forms.LinkLabel();
            this.dropShadow = new DataCollectorGuiV2.Controls.DropShadowPanel();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.wizardPanel = new System.Windows.Forms.Panel();
            this.backButton = new System.Windows.Forms.Button();
            this.clrLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.titleLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nextButton = new System.Windows.Forms.Button();
            this.stepsPanel = new DataCollectorGuiV2.Controls.MyPanel();
            this.closeButton1 = new DataCollectorGuiV2.Controls.TopBarButtons.CloseButton();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.loadPanel.SuspendLayout();
            this.savePanel.SuspendLayout();
            this.dropShadow.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // formLabel
            // 
            this.formLabel.AutoSize = true;
            this.formLabel.BackColor = System.Drawing.Color.Transparent;
            this.formLabel.Font = new System.Drawing.Font("Calibri", 16F, System.Drawing.FontStyle.Bold);
            this.formLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.formLabel.Location = new System.Drawing.Point(38, 8);
            this.formLabel.Name = "formLabel";
            this.formLabel.Size = new System.Drawing.Size(403, 27);
            this.formLabel.TabIndex = 5;
            this.formLabel.Text = "Network Detective Data Collector 2.0.1149";
            this.formLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseDown);
            this.formLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseMove);
            this.formLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseUp);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            if (this.imageList1.Images.Count == 0) this.imageList1.Images.AddRange(new System.Drawing.Image[] { global::DataCollectorGuiV2.Properties.Resources.icons8_checkmark_50, global::DataCollectorGuiV2.Properties.Resources.icons8_delete_50 });
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "icons8-checkmark-50.png");
            this.imageList1.Images.SetKeyName(1, "icons8-delete-50.png");
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.Transparent;
            this.topPanel.Controls.Add(this.closeButton1);
            this.topPanel.Controls.Add(this.iconPictureBox);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(1024, 39);
            this.topPanel.TabIndex = 0;
            this.topPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseDown);
            this.topPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseMove);
            this.topPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseUp);
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.Location = new System.Drawing.Point(6, 6);
            this.iconPictureBox.Name = "iconPictureBox";
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 5;
            this.iconPictureBox.TabStop = false;
            // 
            // latestLinkLabel
            // 
            this.latestLinkLabel.AutoSize = true;
            this.latestLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.latestLinkLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.latestLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.latestLinkLabel.LinkColor = System.Drawing.Color.Blue;
            this.latestLinkLabel.Location = new System.Drawing.Point(22, 0);
            this.latestLinkLabel.Name = "latestLinkLabel";
            this.latestLinkLabel.Size = new System.Drawing.Size(197, 19);
            this.latestLinkLabel.TabIndex = 7;
            this.latestLinkLabel.TabStop = true;
            this.latestLinkLabel.Text = "Check Data Collector Version";
            this.latestLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.latestLinkLabel_LinkClicked);
            // 
            // loadPanel
            // 
            this.loadPanel.BackColor = System.Drawing.Color.Transparent;
            this.loadPanel.Controls.Add(this.openLinkLabel);
            this.loadPanel.Controls.Add(this.latestLinkLabel);
            this.loadPanel.Controls.Add(this.loadLinkLabel);
            this.loadPanel.Location = new System.Drawing.Point(0, 439);
            this.loadPanel.Name = "loadPanel";
            this.loadPanel.Size = new System.Drawing.Size(244, 76);
            this.loadPanel.TabIndex = 0;
            this.loadPanel.Visible = false;
            // 
            // openLinkLabel
            // 
            this.openLinkLabel.AutoSize = true;
            this.openLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.openLinkLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.openLinkLabel.LinkColor = System.Drawing.Color.Blue;
            this.openLinkLabel.Location = new System.Drawing.Point(22, 27);
            this.openLinkLabel.Name = "openLinkLabel";
            this.openLinkLabel.Size = new System.Drawing.Size(145, 19);
            this.openLinkLabel.TabIndex = 9;
            this.openLinkLabel.TabStop = true;
            this.openLinkLabel.Text = "Open Working Folder";
            this.openLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.openLinkLabel_LinkClicked);
            // 
            // loadLinkLabel
            // 
            this.loadLinkLabel.AutoSize = true;
            this.loadLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.loadLinkLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.loadLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.loadLinkLabel.LinkColor = System.Drawing.Color.Blue;
            this.loadLinkLabel.Location = new System.Drawing.Point(22, 27);
            this.loadLinkLabel.Name = "loadLinkLabel";
            this.loadLinkLabel.Size = new System.Drawing.Size(157, 19);
            this.loadLinkLabel.TabIndex = 8;
            this.loadLinkLabel.TabStop = true;
            this.loadLinkLabel.Text = "Load Settings from File";
            this.loadLinkLabel.Visible = false;
            this.loadLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.loadLinkLabel_LinkClicked);
            // 
            // savePanel
            // 
            this.savePanel.BackColor = System.Drawing.Color.Transparent;
            this.savePanel.Controls.Add(this.saveLinkLabel);
            this.savePanel.Location = new System.Drawing.Point(0, 439);
            this.savePanel.Name = "savePanel";
            this.savePanel.Size = new System.Drawing.Size(244, 76);
            this.savePanel.TabIndex = 2;
            this.savePanel.Visible = false;
            // 
            // saveLinkLabel
            // 
            this.saveLinkLabel.AutoSize = true;
            this.saveLinkLabel.BackColor = System.Drawing.Color.Transparent;
            this.saveLinkLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.saveLinkLabel.LinkColor = System.Drawing.Color.Blue;
            this.saveLinkLabel.Location = new System.Drawing.Point(22, 56);
            this.saveLinkLabel.Name = "saveLinkLabel";
            this.saveLinkLabel.Size = new System.Drawing.Size(139, 19);
            this.saveLinkLabel.TabIndex = 10;
            this.saveLinkLabel.TabStop = true;
            this.saveLinkLabel.Text = "Save Settings to File";
            this.saveLinkLabel.Visible = false;
            this.saveLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.saveLinkLabel_LinkClicked);
            // 
            // dropShadow
            // 
            this.dropShadow.BackColor = System.Drawing.Color.Transparent;
            this.dropShadow.Controls.Add(this.mainPanel);
            this.dropShadow.Location = new System.Drawing.Point(236, 37);
            this.dropShadow.Name = "dropShadow";
            this.dropShadow.Size = new System.Drawing.Size(774, 486);
            this.dropShadow.TabIndex = 6;
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.White;
            this.mainPanel.Controls.Add(this.wizardPanel);
            this.mainPanel.Controls.Add(this.backButton);
            this.mainPanel.Controls.Add(this.clrLabel);
            this.mainPanel.Controls.Add(this.panel2);
            this.mainPanel.Controls.Add(this.titleLabel);
            this.mainPanel.Controls.Add(this.panel1);
            this.mainPanel.Controls.Add(this.nextButton);
            this.mainPanel.Location = new System.Drawing.Point(8, 8);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(758, 470);
            this.mainPanel.TabIndex = 5;
            // 
            // wizardPanel
            // 
            this.wizardPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wizardPanel.BackColor = System.Drawing.Color.White;
            this.wizardPanel.Location = new System.Drawing.Point(66, 57);
            this.wizardPanel.Name = "wizardPanel";
            this.wizardPanel.Size = new System.Drawing.Size(630, 308);
            this.wizardPanel.TabIndex = 21;
            // 
            // backButton
            // 
            this.backButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.backButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.backButton.Location = new System.Drawing.Point(495, 413);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(118, 40);
            this.backButton.TabIndex = 20;
            this.backButton.Text = "Back";
            this.backButton.UseVisualStyleBackColor = false;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // clrLabel
            // 
            this.clrLabel.AutoSize = true;
            this.clrLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.clrLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.clrLabel.Location = new System.Drawing.Point(57, 422);
            this.clrLabel.Name = "clrLabel";
            this.clrLabel.Size = new System.Drawing.Size(136, 23);
            this.clrLabel.TabIndex = 19;
            this.clrLabel.Text = "(Running on bla)";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.panel2.Location = new System.Drawing.Point(0, 596);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(746, 1);
            this.panel2.TabIndex = 18;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Calibri", 16F, System.Drawing.FontStyle.Bold);
            this.titleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(59)))), ((int)(((byte)(3)))));
            this.titleLabel.Location = new System.Drawing.Point(18, 10);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(102, 27);
            this.titleLabel.TabIndex = 18;
            this.titleLabel.Text = "Scan Type";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(59)))), ((int)(((byte)(3)))));
            this.panel1.Location = new System.Drawing.Point(0, 43);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(746, 1);
            this.panel1.TabIndex = 17;
            // 
            // nextButton
            // 
            this.nextButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.nextButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nextButton.Location = new System.Drawing.Point(626, 413);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(118, 40);
            this.nextButton.TabIndex = 0;
            this.nextButton.Text = "Next";
            this.nextButton.UseVisualStyleBackColor = false;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // stepsPanel
            // 
            this.stepsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.stepsPanel.BackColor = System.Drawing.Color.Transparent;
            this.stepsPanel.Location = new System.Drawing.Point(0, 45);
            this.stepsPanel.Name = "stepsPanel";
            this.stepsPanel.Size = new System.Drawing.Size(244, 391);
            this.stepsPanel.TabIndex = 0;
            // 
            // closeButton1
            // 
            this.closeButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton1.Location = new System.Drawing.Point(991, 8);
            this.closeButton1.Name = "closeButton1";
            this.closeButton1.Size = new System.Drawing.Size(24, 24);
            this.closeButton1.TabIndex = 8;
            this.closeButton1.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::DataCollectorGuiV2.Properties.Resources.bottom_wave;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(1024, 540);
            this.Controls.Add(this.dropShadow);
            this.Controls.Add(this.stepsPanel);
            this.Controls.Add(this.loadPanel);
            this.Controls.Add(this.formLabel);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.savePanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Network Detective Data Collector";
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.loadPanel.ResumeLayout(false);
            this.loadPanel.PerformLayout();
            this.savePanel.ResumeLayout(false);
            this.savePanel.PerformLayout();
            this.dropShadow.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
