/*
 * A WinForms control that lists SQL Server instances, either by a live network broadcast through
 * SqlDataSourceEnumerator or by reloading a list saved earlier in the analyzer database; the
 * constructor picks the path from the form's viewMode. Each path fills the shared sqlServers list,
 * sqlServerCount and sqlError on a BackgroundWorker thread. Its completion handler then runs on
 * the UI thread: it sorts the list by server and instance, fills the ListView, sets the count
 * label and calls FinishWork. SaveData writes the list and error text back for a later view-mode
 * load. GetRecommendations turns a stored error or an empty result into report messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.Sql;
using System.Linq;
using System.ComponentModel;
using System.Security.Principal;
using System.Drawing;
using SQLiteHelper;
using NetworkDetective;
using NetworkDetectiveHelper;

namespace DataCollectorGuiV2.Analyzer.Controls.SqlServer
{
    public class SqlServerControl : UserControl
    {
        AnalyzerForm af;
        private Label label1;
        private PictureBox pictureBox1;
        private Label label2;
        private Panel runningPanel;
        private Label resultsLabel;
        private BackgroundWorker backgroundWorker1;
        private LinkLabel retryLinkLabel;
        private Panel resultsPanel;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private BackgroundWorker backgroundWorker2;
        /// <summary>
        /// Row count reported by the source, including rows that failed to parse, so it can exceed
        /// sqlServers.Count.
        /// </summary>
        int sqlServerCount = 0;
        List<AnalyzeSqlServer> sqlServers = new List<AnalyzeSqlServer>();
        /// <summary>
        /// Empty means the last enumeration succeeded, and GetRecommendations relies on that.
        /// </summary>
        string sqlError = "";
        private IContainer components = null;

        /// <summary>
        /// View mode only reloads saved results, so no network scan is started for an archived
        /// assessment.
        /// </summary>
        public SqlServerControl(AnalyzerForm analyzerForm)
        {
            InitializeComponent();
            af = analyzerForm;
            if (af.viewMode)
            {
                LoadData();
            }
            else
            {
                RunScan();
            }
        }

        /// <summary>
        /// Runs off the UI thread, so it touches only fields and no controls. The fields are reset
        /// first so that a rescan does not carry over an old error or count.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            sqlError = "";
            sqlServerCount = 0;
            try
            {
                // The servers that answer across the network, not only on this machine.
                DataTable sqlservers = SqlDataSourceEnumerator.Instance.GetDataSources();
                sqlServerCount = sqlservers.Rows.Count;
                if (sqlservers.Rows.Count > 0)
                {
                    foreach (DataRow dr in sqlservers.Rows)
                    {
                        // A bad row is skipped on its own, so one malformed entry does not lose
                        // the rest of the list.
                        try
                        {
                            AnalyzeSqlServer sql = new AnalyzeSqlServer();
                            sql.server = dr["ServerName"].ToString();
                            sql.instance = dr["InstanceName"].ToString();
                            sql.isClustered = dr["IsClustered"].ToString();
                            sql.version = dr["Version"].ToString();
                            // A row with no version also gets a blank clustered column, so both
                            // cells read empty together.
                            if (sql.version == "") sql.isClustered = "";
                            sqlServers.Add(sql);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure of the enumeration itself ends the scan with whatever rows were
                // already added, and keeps the message for SaveData and GetRecommendations.
                sqlError = ex.Message;
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Picks singular wording for exactly one; 0 gives "0 SQL Servers were found".
            if (sqlServerCount == 1)
            {
                resultsLabel.Text = "1 SQL Server was found on the network.";
            }
            else
            {
                resultsLabel.Text = sqlServerCount + " SQL Servers were found on the network.";
            }
            runningPanel.Visible = false;
            resultsPanel.Visible = true;
            // The designer places resultsPanel at (332,65); moving it to runningPanel's spot
            // (12,65) makes it replace the progress panel in place.
            resultsPanel.Location = runningPanel.Location;
            listView1.Visible = true;
            AnalyzeSqlServerComparer comp = new AnalyzeSqlServerComparer();
            sqlServers.Sort(comp);
            foreach (AnalyzeSqlServer s in sqlServers)
            {
                // Cell order must match the column headers: Name, Instance, Version, Is Clustered.
                string[] row = { s.server, s.instance, s.version, s.isClustered  };
                ListViewItem lvi = new ListViewItem(row);
                listView1.Items.Add(lvi);
            }
            FinishWork();
        }

        private void retryLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RunScan();
        }

        /// <summary>
        /// The list is emptied here on the UI thread before the worker starts, so a retry does not
        /// append duplicates to the previous results.
        /// </summary>
        private void RunScan()
        {
            listView1.Visible = false;
            listView1.Items.Clear();
            sqlServers.Clear();
            runningPanel.Visible = true;
            resultsPanel.Visible = false;
            af.UpdateSql("Detecting SQL Servers on the network");
            backgroundWorker1.RunWorkerAsync();
        }

        private void SqlServerControl_Load(object sender, EventArgs e)
        {

        }

        public void SaveData(SQLiteDatabase db)
        {
            foreach (AnalyzeSqlServer resource in sqlServers)
            {
                // One row per server goes into the sqlServers table, which
                // backgroundWorker2_DoWork reads back.
                SqliteHelper.ObjectToDatabase(db, "sqlServers", resource);
            }
            // Stored under the same key that backgroundWorker2_DoWork passes to GetProperty.
            af.AddToDetailsTable(db, "sqlServerError", sqlError);
        }

        private void LoadData()
        {            
            AnalyzerForm.HideAllControls(this);
            AnalyzerForm.AddLoadingControl(this);
            af.UpdateSql("Loading");
            backgroundWorker2.RunWorkerAsync();
        }

        private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
        {
            sqlError = af.GetProperty("sqlServerError");
            DataTable servers = af.GetDatabaseTable("select * from sqlServers");
            foreach (DataRow row in servers.Rows)
            {
                try
                {
                    AnalyzeSqlServer sql = new AnalyzeSqlServer();
                    // Columns are read by the names server, instance, version and isClustered, so
                    // these must match what SaveData stored.
                    sql.server = row.GetStringFromDataRow("server");
                    sql.instance = row.GetStringFromDataRow("instance");
                    sql.version = row.GetStringFromDataRow("version");
                    sql.isClustered = row.GetStringFromDataRow("isClustered");
                    sqlServers.Add(sql);
                }
                catch
                {

                }
            }

            // Unlike a live scan, the count here is the number of saved rows.
            sqlServerCount = servers.Rows.Count;
        }

        private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            AnalyzerForm.HideAllControls(this);
            // Saved results are shown without the Scan Again link, so view mode cannot start a
            // live scan.
            retryLinkLabel.Visible = false;
            label2.Visible = true;
            resultsPanel.Visible = true;
            resultsPanel.Location = runningPanel.Location;
            listView1.Visible = true;
            AnalyzeSqlServerComparer comp = new AnalyzeSqlServerComparer();
            sqlServers.Sort(comp);
            foreach (AnalyzeSqlServer s in sqlServers)
            {
                string[] row = { s.server, s.instance, s.version, s.isClustered };
                ListViewItem lvi = new ListViewItem(row);
                listView1.Items.Add(lvi);
            }
            if (sqlServerCount == 1)
            {
                resultsLabel.Text = "1 SQL Server was found on the network.";
            }
            else
            {
                resultsLabel.Text = sqlServerCount + " SQL Servers were found on the network.";
            }

            FinishWork();
        }

        private void FinishWork()
        {
            // Passes the number of servers actually listed, not sqlServerCount.
            af.UpdateSql("", sqlServers.Count);
        }

        public List<Recommendation> GetRecommendations()
        {
            List<Recommendation> recs = new List<Recommendation>();

            // An error takes precedence: a failed enumeration yields only the critical message,
            // even if some rows came back.
            if (sqlError != "")
            {
                Recommendation newRec = new Recommendation();
                newRec.isCritical = true;
                newRec.msg = "An error occurred while attempting to detect SQL Servers on the Network. The Microsoft API EnumAvailableSQLServers is utilized. Remote detection of servers will not be included in reports.  Running local SQL Server Assessments is recommended for more detail on known SQL Servers.";                
                newRec.msg += "<br/>";
                newRec.msg += "The following error was returned: " + sqlError;
                recs.Add(newRec);
            }
            else
            {
                // Uses the reported row count, so an empty but successful enumeration gives a
                // non-critical notice.
                if (sqlServerCount < 1)
                {
                    Recommendation newRec = new Recommendation();
                    newRec.msg = "No SQL Servers were detected remotely. This could be due to SQL Servers not configured to broadcast or local firewalls blocking remote access. If there are known SQL Servers, the administrator should assure they are broadcasting properly and appropriate ports are open to allow access for inclusion in reports.";
                    recs.Add(newRec);
                }
            }
            return recs;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. runningPanel and resultsPanel share a row at y=65, the ListView
        /// sits below at y=125, and each worker's DoWork and RunWorkerCompleted handlers are wired
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.label2 = new Label();
            this.runningPanel = new Panel();
            this.resultsLabel = new Label();
            this.backgroundWorker1 = new BackgroundWorker();
            this.retryLinkLabel = new LinkLabel();
            this.resultsPanel = new Panel();
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.backgroundWorker2 = new BackgroundWorker();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.runningPanel.SuspendLayout();
            this.resultsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(310, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Detecting SQL Servers on the network, please wait...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = ImageLayout.None;
            this.pictureBox1.Image = global::DataCollectorGuiV2.Properties.Resources.running;
            this.pictureBox1.Location = new Point(137, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(36, 35);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new Point(12, 12);
            this.label2.Name = "label2";
            this.label2.Size = new Size(485, 27);
            this.label2.TabIndex = 2;
            this.label2.Text = "SQL Server detection is done using the Microsoft API EnumAvailableSqlServers. SQL Servers that are not broadcasting or blocked firewall settings may not be detected. ";
            // 
            // runningPanel
            // 
            this.runningPanel.Controls.Add(this.label1);
            this.runningPanel.Controls.Add(this.pictureBox1);
            this.runningPanel.Location = new Point(12, 65);
            this.runningPanel.Name = "runningPanel";
            this.runningPanel.Size = new Size(311, 54);
            this.runningPanel.TabIndex = 3;
            // 
            // resultsLabel
            // 
            this.resultsLabel.AutoSize = true;
            this.resultsLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.resultsLabel.Location = new Point(0, 0);
            this.resultsLabel.Name = "resultsLabel";
            this.resultsLabel.Size = new Size(249, 13);
            this.resultsLabel.TabIndex = 4;
            this.resultsLabel.Text = "0 SQL Servers were found on the network.";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // retryLinkLabel
            // 
            this.retryLinkLabel.AutoSize = true;
            this.retryLinkLabel.Location = new Point(0, 22);
            this.retryLinkLabel.Name = "retryLinkLabel";
            this.retryLinkLabel.Size = new Size(71, 13);
            this.retryLinkLabel.TabIndex = 5;
            this.retryLinkLabel.TabStop = true;
            this.retryLinkLabel.Text = "Scan Again...";
            this.retryLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.retryLinkLabel_LinkClicked);
            // 
            // resultsPanel
            // 
            this.resultsPanel.Controls.Add(this.resultsLabel);
            this.resultsPanel.Controls.Add(this.retryLinkLabel);
            this.resultsPanel.Location = new Point(332, 65);
            this.resultsPanel.Name = "resultsPanel";
            this.resultsPanel.Size = new Size(277, 42);
            this.resultsPanel.TabIndex = 6;
            this.resultsPanel.Visible = false;
            // 
            // listView1
            // 
            this.listView1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.listView1.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Location = new Point(12, 125);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(552, 244);
            this.listView1.TabIndex = 7;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 153;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Instance";
            this.columnHeader2.Width = 141;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Version";
            this.columnHeader3.Width = 131;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Is Clustered";
            this.columnHeader4.Width = 122;
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.DoWork += new DoWorkEventHandler(this.backgroundWorker2_DoWork);
            this.backgroundWorker2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker2_RunWorkerCompleted);
            // 
            // SqlServerControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.resultsPanel);
            this.Controls.Add(this.runningPanel);
            this.Controls.Add(this.label2);
            this.Name = "SqlServerControl";
            this.Size = new Size(665, 383);
            this.Load += new EventHandler(this.SqlServerControl_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.runningPanel.ResumeLayout(false);
            this.runningPanel.PerformLayout();
            this.resultsPanel.ResumeLayout(false);
            this.resultsPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// One discovered instance, kept as display strings; every field defaults to empty so list
    /// cells and stored values are never null.
    /// </summary>
    public class AnalyzeSqlServer
    {
        public string server = "";
        public string instance = "";
        public string isClustered = "";
        public string version = "";
    }

    /// <summary>
    /// Orders by server name, then by instance name, with culture-sensitive String.Compare. For
    /// example, ("DB1","A") sorts before ("DB1","B"), while ("DB1","A") and ("DB1","A") compare as
    /// 0.
    /// </summary>
    class AnalyzeSqlServerComparer : IComparer<AnalyzeSqlServer>
    {
        public int Compare(AnalyzeSqlServer x, AnalyzeSqlServer y)
        {
            // A null entry makes the member access throw, and the catch turns that into 0 so the
            // sort continues.
            try
            {
                if (x.server != y.server) return String.Compare(x.server, y.server);
                if (x.instance != y.instance) return String.Compare(x.instance, y.instance);
            }
            catch { }
            return 0;
        }
    }
}
