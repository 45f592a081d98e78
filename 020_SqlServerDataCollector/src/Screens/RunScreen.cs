using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SqlServerDetective;
using Utility;

namespace SqlServerDataCollector.Screens
{
    /// <summary>
    /// Runs the collection on the collector's thread, shows its status events and progress, and
    /// packs the result as ssdc.exe does: ddf\results.dat (encrypted), ddf\ddf.dat (header) and the
    /// logs, zipped into the .ddf in the output folder.
    /// </summary>
    public class RunScreen : System.Windows.Forms.UserControl
    {
        private MainForm _mainform;
        private SqlServerCollector collector;
        private CredentialsScreen creds;
        private bool canceled = false;
        private string sqlVersion = "";

        public bool IsRunning { get; private set; }

        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label outdirLabel;
        private System.Windows.Forms.TextBox outdirTextBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Label outbaseLabel;
        private System.Windows.Forms.TextBox outbaseTextBox;
        private System.Windows.Forms.Label commentLabel;
        private System.Windows.Forms.TextBox commentTextBox;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TextBox statusTextBox;
        private System.Windows.Forms.Timer timer1;

        private System.ComponentModel.IContainer components = null;

        public RunScreen(MainForm mainform)
        {
            InitializeComponent();

            _mainform = mainform;
            outdirTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            outbaseTextBox.Text = "SqlServerDataCollection-" + string.Format("{0:yyyyMMdd}", DateTime.Now);
        }

        public void SetSqlVersion(string version)
        {
            sqlVersion = version;
            versionLabel.Text = version;
        }

        public bool ValidateControls()
        {
            outdirTextBox.Text = outdirTextBox.Text.Trim();
            outbaseTextBox.Text = outbaseTextBox.Text.Trim();
            if (outdirTextBox.Text == "" || outbaseTextBox.Text == "")
            {
                _mainform.SetStatusLabel("Output folder and file name cannot be blank.", System.Drawing.Color.Red);
                return false;
            }
            return true;
        }

        public void StartCollection(CredentialsScreen credentials)
        {
            creds = credentials;
            canceled = false;
            IsRunning = true;
            SetControls(false);
            progressBar.Value = 0;
            statusTextBox.Text = "";

            collector = new SqlServerCollector();
            collector.CollectData(creds.server, creds.user, creds.pwd, creds.port, creds.authMode);
            timer1.Start();
        }

        public void CancelCollection()
        {
            canceled = true;
            collector.CancelCollection();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                StatusEvent last = collector.Status.StatusEvents.LastOrDefault();
                if (last != null)
                {
                    progressBar.Value = Math.Max(0, Math.Min(100, last.Percentage));
                    statusTextBox.Text = last.Message;
                }
            }
            catch
            {
                // the list is still being written by the collector thread
            }

            if (!collector.IsComplete) return;

            timer1.Stop();
            IsRunning = false;
            SetControls(true);

            string failureReason = "";
            string ddfFile = "";
            if (!canceled)
            {
                if (collector.ResultStream == null || collector.ResultStream.Length == 0)
                {
                    StatusEvent err = collector.Status.ErrorEvents.LastOrDefault();
                    failureReason = (err != null) ? err.Message : "The collection returned no data.";
                }
                else
                {
                    try
                    {
                        ddfFile = BuildDdf();
                    }
                    catch (Exception ex)
                    {
                        failureReason = ex.Message;
                    }
                }
            }
            _mainform.AfterCollection(canceled, failureReason, ddfFile, collector.Status.DatabaseCount);
        }

        private string BuildDdf()
        {
            string workdir = Path.Combine(Path.GetTempPath(), "sqldc");
            string ddfDir = Path.Combine(workdir, "ddf");
            MyUtility.DeleteDir(ddfDir);
            MyUtility.CreateDir(Path.Combine(ddfDir, "logs"));

            File.WriteAllBytes(Path.Combine(ddfDir, "results.dat"), EncryptionUtil.Encrypt(collector.ResultStream));
            File.WriteAllLines(Path.Combine(ddfDir, "logs", "statusEvents.log"), collector.Status.StatusEvents.Select(ev => ev.EventDate + ": " + ev.Message));
            File.WriteAllLines(Path.Combine(ddfDir, "logs", "errorEvents.log"), collector.Status.ErrorEvents.Select(ev => ev.EventDate + ": " + ev.Message));

            DateTime dt = DateTime.Now;
            string formattedDateUtc = dt.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = doc.CreateElement("Root");
            doc.AppendChild(root);
            string[,] values = {
                { "programVersion", Version.version }, { "sqlVersion", sqlVersion },
                { "culture", CultureInfo.CurrentCulture.Name }, { "comment", commentTextBox.Text },
                { "runDate", dt.ToString() }, { "runDateFormatted", dt.ToString("yyyy-MM-dd HH:mm:ss") },
                { "runDateFormattedUtc", formattedDateUtc }, { "timezone", TimeZoneInfo.Local.Id },
                { "guid", Guid.NewGuid().ToString() }, { "server", creds.server }, { "user", creds.user },
                { "port", creds.port.ToString() }, { "authMode", creds.authMode } };
            for (int i = 0; i < values.GetLength(0); i++)
            {
                root.AppendChild(doc.CreateElement(values[i, 0])).InnerText = values[i, 1] ?? "";
            }
            doc.Save(Path.Combine(ddfDir, "ddf.dat"));
            File.WriteAllText(Path.Combine(ddfDir, "scan-date.txt"), formattedDateUtc);

            string outbase = outbaseTextBox.Text;
            if (!outbase.EndsWith(".ddf")) outbase += ".ddf";
            MyUtility.CreateDir(outdirTextBox.Text);
            string ddfFile = Path.Combine(outdirTextBox.Text, outbase);
            // entries are named "ddf/...", as the report side reads them
            Zip.CompressFolder(ddfFile, workdir, ddfDir);
            return ddfFile;
        }

        private void SetControls(bool enabled)
        {
            outdirTextBox.Enabled = enabled;
            browseButton.Enabled = enabled;
            outbaseTextBox.Enabled = enabled;
            commentTextBox.Enabled = enabled;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = outdirTextBox.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK) outdirTextBox.Text = dlg.SelectedPath;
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
            this.components = new System.ComponentModel.Container();
            this.versionLabel = new System.Windows.Forms.Label();
            this.outdirLabel = new System.Windows.Forms.Label();
            this.outdirTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.outbaseLabel = new System.Windows.Forms.Label();
            this.outbaseTextBox = new System.Windows.Forms.TextBox();
            this.commentLabel = new System.Windows.Forms.Label();
            this.commentTextBox = new System.Windows.Forms.TextBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusTextBox = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(12, 14);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(390, 70);
            // 
            // outdirLabel
            // 
            this.outdirLabel.AutoSize = true;
            this.outdirLabel.Location = new System.Drawing.Point(12, 95);
            this.outdirLabel.Name = "outdirLabel";
            this.outdirLabel.Text = "Output Folder:";
            // 
            // outdirTextBox
            // 
            this.outdirTextBox.Location = new System.Drawing.Point(100, 92);
            this.outdirTextBox.Name = "outdirTextBox";
            this.outdirTextBox.Size = new System.Drawing.Size(220, 20);
            this.outdirTextBox.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(326, 90);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // outbaseLabel
            // 
            this.outbaseLabel.AutoSize = true;
            this.outbaseLabel.Location = new System.Drawing.Point(12, 123);
            this.outbaseLabel.Name = "outbaseLabel";
            this.outbaseLabel.Text = "File Name:";
            // 
            // outbaseTextBox
            // 
            this.outbaseTextBox.Location = new System.Drawing.Point(100, 120);
            this.outbaseTextBox.Name = "outbaseTextBox";
            this.outbaseTextBox.Size = new System.Drawing.Size(220, 20);
            this.outbaseTextBox.TabIndex = 3;
            // 
            // commentLabel
            // 
            this.commentLabel.AutoSize = true;
            this.commentLabel.Location = new System.Drawing.Point(12, 151);
            this.commentLabel.Name = "commentLabel";
            this.commentLabel.Text = "Comment:";
            // 
            // commentTextBox
            // 
            this.commentTextBox.Location = new System.Drawing.Point(100, 148);
            this.commentTextBox.Name = "commentTextBox";
            this.commentTextBox.Size = new System.Drawing.Size(301, 20);
            this.commentTextBox.TabIndex = 4;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(15, 190);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(386, 20);
            // 
            // statusTextBox
            // 
            this.statusTextBox.Location = new System.Drawing.Point(15, 216);
            this.statusTextBox.Multiline = true;
            this.statusTextBox.Name = "statusTextBox";
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.Size = new System.Drawing.Size(386, 63);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // RunScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.outdirLabel);
            this.Controls.Add(this.outdirTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.outbaseLabel);
            this.Controls.Add(this.outbaseTextBox);
            this.Controls.Add(this.commentLabel);
            this.Controls.Add(this.commentTextBox);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.statusTextBox);
            this.Name = "RunScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
