/*
 * A wizard screen for picking which built-in URL categories to test and for keeping a grid of
 * custom URLs, each tagged with one category. LoadSettings copies the six category flags and the
 * stored "url|CODE" strings from WizardData into the check boxes and grid rows. OnFinish writes
 * them back the same way. Two-letter codes and display names are translated through categoryMap
 * and categoryMapReverse. Context-menu handlers import and export plain text files in the same
 * "url|CODE" line format. Failures while reading or writing files, or while converting a row, are
 * swallowed and produce no message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DataCollectorGuiV2;
using DataCollectorGuiV2.Wizard;
using Utility;


namespace DataCollectorGuiV2.Screens
{
    /// <summary>
    /// Each of the six category check boxes starts checked in the designer, so every built-in
    /// category is on until LoadSettings overwrites it.
    /// </summary>
    public class UserControlTestsScreen : WizardScreen
    {
        //Private components
        private System.Windows.Forms.Label notesLabel;
        private Controls.MyGroupBox builtinGroupBox;
        private Controls.MyGroupBox customGroupBox;
        private Label entertainmentLabel;
        private Controls.MyCheckBox entertainmentCheckBox;
        private Label webMailLabel;
        private Controls.MyCheckBox webMailCheckBox;
        private Label warezLabel;
        private Controls.MyCheckBox warezCheckBox;
        private Label socialMediaLabel;
        private Controls.MyCheckBox socialMediaCheckBox;
        private Label sharewareLabel;
        private Controls.MyCheckBox sharewareCheckBox;
        private Label pornographyLabel;
        private Controls.MyCheckBox pornographyCheckBox;
        /// <summary>
        /// Column 0 holds the URL and column 1 holds the category combo. The handlers below index
        /// cells by these positions, so reordering the columns changes what they read.
        /// </summary>
        private DataGridView dgv;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem importListToolStripMenuItem;
        private ToolStripMenuItem exportListToolStripMenuItem;
        private ToolStripMenuItem removeAllToolStripMenuItem;
        private DataGridViewTextBoxColumn UrlColumn;
        private DataGridViewComboBoxColumn CategoryColumn;

        //Public components
        public List<string> customUrlList = new List<string>();
        /// <summary>
        /// Maps each combo display name to the two-letter code that is stored and exported. The
        /// keys must match CategoryColumn.Items exactly, because a missing name makes
        /// categoryMap[cat] throw and the row is dropped.
        /// </summary>
        public Dictionary<string, string> categoryMap = new Dictionary<string, string>();
        /// <summary>
        /// This is the exact inverse of categoryMap and is used when stored codes are turned back
        /// into display names. Both maps must be edited together.
        /// </summary>
        public Dictionary<string, string> categoryMapReverse = new Dictionary<string, string>();

        public UserControlTestsScreen()
        {
            InitializeComponent();
            this.screenTitle = "User Control Tests";

            // The grid has AllowUserToAddRows left at its default, so row 0 here is the empty
            // new-row placeholder. Items[0] is "Entertainment", which becomes the preselected
            // category for the first row typed.
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dgv.Rows[0].Cells["CategoryColumn"];
            cell.Value = cell.Items[0];

            categoryMap.Add("Entertainment", "EN");
            categoryMap.Add("Pornography", "PN");
            categoryMap.Add("Shareware", "SW");
            categoryMap.Add("Social Media", "SM");
            categoryMap.Add("Warez", "WZ");
            categoryMap.Add("Web Mail", "WM");

            categoryMapReverse.Add("EN", "Entertainment");
            categoryMapReverse.Add("PN", "Pornography");
            categoryMapReverse.Add("SW", "Shareware");
            categoryMapReverse.Add("SM", "Social Media");
            categoryMapReverse.Add("WZ", "Warez");
            categoryMapReverse.Add("WM", "Web Mail");

            // This overrides the designer's DefaultCellStyle, which has WrapMode False. Long URLs
            // then wrap, and AllCells row sizing makes each row tall enough to show them.
            dgv.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dgv.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
        }


        #region Label Click Handlers

        /// <summary>
        /// Clicking a category's label flips its check box, so the text is as clickable as the
        /// small button beside it.
        /// </summary>
        private void entertainmentLabel_Click(object sender, EventArgs e) { entertainmentCheckBox.Checked = !entertainmentCheckBox.Checked; }
        private void pornographyLabel_Click(object sender, EventArgs e) { pornographyCheckBox.Checked = !pornographyCheckBox.Checked; }
        private void sharewareLabel_Click(object sender, EventArgs e) { sharewareCheckBox.Checked = !sharewareCheckBox.Checked; }
        private void webMailLabel_Click(object sender, EventArgs e) { webMailCheckBox.Checked = !webMailCheckBox.Checked; }
        private void warezLabel_Click(object sender, EventArgs e) { warezCheckBox.Checked = !warezCheckBox.Checked; }
        private void socialMediaLabel_Click(object sender, EventArgs e) { socialMediaCheckBox.Checked = !socialMediaCheckBox.Checked; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Having any handler attached stops DataGridView from showing its default error dialog,
        /// for example when a cell value is not among the combo items.
        /// </summary>
        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void dgv_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                // Rows.Add inserts above the new-row placeholder, so the last row is the
                // placeholder. The default category therefore lands on the next row the user will
                // type into.
                int index = dgv.Rows.Count - 1;
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dgv.Rows[index].Cells["CategoryColumn"];
                cell.Value = cell.Items[0];
            }
            catch { }
        }

        #endregion

        #region Custom URLS

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Commits any cell still being edited so a URL just typed counts in the check below.
            try { dgv.EndEdit(); }
            catch { }

            bool flag = false;

            foreach (DataGridViewRow row in dgv.Rows)
            {

                // A row counts only when both URL and category are non-null. The placeholder row
                // has a category but a null URL, so it never enables the items on its own.
                if (row.Cells[0].Value == null || row.Cells[1].Value == null)
                {
                    continue;
                }

                flag = true;
                break;
            }

            if (flag)
            {
                exportListToolStripMenuItem.Enabled = true;
                removeAllToolStripMenuItem.Enabled = true;
            }
            else
            {
                exportListToolStripMenuItem.Enabled = false;
                removeAllToolStripMenuItem.Enabled = false;
            }
            return;
        }

        private void importListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportUrls();
        }

        private void exportListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportUrls();
        }

        /// <summary>
        /// Each non-blank line is trimmed and split on '|'. For example, "example.com|WM" becomes
        /// the row (example.com, Web Mail), while "example.com" alone or "example.com|XX" gets
        /// Entertainment. Pieces after the second are ignored. Rows are appended to the existing
        /// grid without any duplicate check.
        /// </summary>
        private void ImportUrls()
        {
            OpenFileDialog openFd = new OpenFileDialog();
            openFd.InitialDirectory = @"c:\";
            openFd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            openFd.FilterIndex = 1;
            openFd.RestoreDirectory = true;

            if (openFd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string[] lines = File.ReadAllLines(openFd.FileName);

                    foreach(string line in lines)
                    {
                        try
                        {
                            string tmp = line.Trim();

                            if(tmp.Length < 1) { continue; }

                            string[] arr = tmp.Split('|');

                            string url = arr[0];
                            string cat = "Entertainment";

                            if (arr.Length > 1) { cat = GetCategory(arr[1]); }

                            dgv.Rows.Add(new string[] { url, cat });
                        }
                        catch { }
                    }
                }
                catch
                {
                    //Error
                }
            }
            return;
        }

        /// <summary>
        /// Writes one "url|CODE" line per complete row. Rows whose category is missing from
        /// categoryMap fall into the empty catch and are left out.
        /// </summary>
        private void ExportUrls()
        {
            try
            {
                SaveFileDialog savefile = new System.Windows.Forms.SaveFileDialog();
                savefile.FileName = "urllist.txt";
                savefile.Filter = "txt Files (*.txt)|*.txt";
                savefile.FilterIndex = 1;
                savefile.RestoreDirectory = true;

                if (savefile.ShowDialog() != DialogResult.OK)
                    return;

                string fn = savefile.FileName;
                string line = "";

                foreach (DataGridViewRow row in dgv.Rows)
                {
                    try
                    {
                        if (row.Cells[0].Value == null || row.Cells[1].Value == null)
                        {
                            continue;
                        }

                        string url = row.Cells[0].Value.ToString();
                        string cat = (string)row.Cells[1].Value.ToString();
                        line += url + "|" + this.categoryMap[cat] + Environment.NewLine;
                    }
                    catch { }
                }

                // Trim removes the final newline and any leading whitespace of the first URL. If
                // no row produced output, the file is neither created nor overwritten.
                line = line.Trim();

                if (line != "")
                {

                    FileInfo file = new FileInfo(fn);
                    // CreateText truncates an existing file, so the export replaces the chosen
                    // file's contents rather than appending to them.
                    StreamWriter wfile = file.CreateText();
                    wfile.Write(line);
                    wfile.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scans categoryMap values for an exact, case-sensitive match to the code and returns its
        /// display name. For example, "SM" gives "Social Media", while "sm" or an unknown code
        /// gives "Entertainment".
        /// </summary>
        private string GetCategory(string cat)
        {
            IDictionaryEnumerator _enum = this.categoryMap.GetEnumerator();

            while (_enum.MoveNext())
            {
                if(cat == _enum.Value.ToString())
                {
                    return _enum.Key.ToString();
                }
            }

            return "Entertainment";
        }


        private void removeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dgv.Rows.Clear();
        }

        #endregion
        



        #region Wizard Functions

        public override void LoadSettings()
        {
            entertainmentCheckBox.Checked = WizardData.userControlTestEntertainment;
            pornographyCheckBox.Checked = WizardData.userControlTestPorn;
            warezCheckBox.Checked = WizardData.userControlTestWarez;
            socialMediaCheckBox.Checked = WizardData.userControlTestSocailMedia;
            webMailCheckBox.Checked = WizardData.userControlTestWebmail;
            sharewareCheckBox.Checked = WizardData.userControlTestShareware;

            // Only entries that split into exactly two pieces are loaded, so a URL containing '|'
            // is skipped. A code not found in categoryMapReverse is shown as Entertainment. The
            // rows are appended to whatever the grid already holds.
            foreach(string line in WizardData.userControlTestCustomUrls)
            {
                string[] arr = line.Split('|');

                if(arr.Length == 2)
                {
                    if (this.categoryMapReverse.ContainsKey(arr[1]))
                        dgv.Rows.Add(new string[] { arr[0], categoryMapReverse[arr[1]] });
                    else
                        dgv.Rows.Add(new string[] { arr[0], this.categoryMapReverse["EN"] });
                }
            }
            

            // base.LoadSettings runs after the controls are filled.
            base.LoadSettings();
        }


        public override bool OnFinish()
        {
            WizardData.userControlTestEntertainment = entertainmentCheckBox.Checked;
            WizardData.userControlTestPorn = pornographyCheckBox.Checked;
            WizardData.userControlTestWarez = warezCheckBox.Checked;
            WizardData.userControlTestSocailMedia = socialMediaCheckBox.Checked;
            WizardData.userControlTestWebmail = webMailCheckBox.Checked;
            WizardData.userControlTestShareware = sharewareCheckBox.Checked;
            // The list is cleared first and then rebuilt from the grid, so it holds exactly the
            // current complete rows and nothing from earlier calls.
            WizardData.userControlTestCustomUrls.Clear();

            foreach (DataGridViewRow row in dgv.Rows)
            {
                try
                {
                    if (row.Cells[0].Value == null || row.Cells[1].Value == null)
                    {
                        continue;
                    }

                    string url = row.Cells[0].Value.ToString();
                    string cat = (string)row.Cells[1].Value.ToString();

                    // Stores the two-letter code rather than the display name, which is the format
                    // LoadSettings expects to split and map back.
                    WizardData.userControlTestCustomUrls.Add(url + "|" + categoryMap[cat]);
                }
                catch { }
            }

            // The return value is whatever the base class decides.
            return base.OnFinish();
        }

        #endregion

        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Re-measures every row once an edit ends, so a URL that now wraps onto more lines
            // gets the height it needs.
            dgv.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCells);
        }

        #region Designer Stuff

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components holds the context menu, so disposing it here releases the menu along with
            // the screen.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Visual Studio Designer Stuff

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlTestsScreen));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.notesLabel = new System.Windows.Forms.Label();
            this.builtinGroupBox = new DataCollectorGuiV2.Controls.MyGroupBox();
            this.webMailLabel = new System.Windows.Forms.Label();
            this.webMailCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.warezLabel = new System.Windows.Forms.Label();
            this.warezCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.socialMediaLabel = new System.Windows.Forms.Label();
            this.socialMediaCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.sharewareLabel = new System.Windows.Forms.Label();
            this.sharewareCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.pornographyLabel = new System.Windows.Forms.Label();
            this.pornographyCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.entertainmentLabel = new System.Windows.Forms.Label();
            this.entertainmentCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.customGroupBox = new DataCollectorGuiV2.Controls.MyGroupBox();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.UrlColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CategoryColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.importListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.builtinGroupBox.SuspendLayout();
            this.customGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notesLabel
            // 
            this.notesLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.notesLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.notesLabel.Location = new System.Drawing.Point(0, 0);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new System.Drawing.Size(630, 45);
            this.notesLabel.TabIndex = 28;
            this.notesLabel.Text = resources.GetString("notesLabel.Text");
            // 
            // builtinGroupBox
            // 
            this.builtinGroupBox.Controls.Add(this.webMailLabel);
            this.builtinGroupBox.Controls.Add(this.webMailCheckBox);
            this.builtinGroupBox.Controls.Add(this.warezLabel);
            this.builtinGroupBox.Controls.Add(this.warezCheckBox);
            this.builtinGroupBox.Controls.Add(this.socialMediaLabel);
            this.builtinGroupBox.Controls.Add(this.socialMediaCheckBox);
            this.builtinGroupBox.Controls.Add(this.sharewareLabel);
            this.builtinGroupBox.Controls.Add(this.sharewareCheckBox);
            this.builtinGroupBox.Controls.Add(this.pornographyLabel);
            this.builtinGroupBox.Controls.Add(this.pornographyCheckBox);
            this.builtinGroupBox.Controls.Add(this.entertainmentLabel);
            this.builtinGroupBox.Controls.Add(this.entertainmentCheckBox);
            this.builtinGroupBox.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.builtinGroupBox.Location = new System.Drawing.Point(0, 51);
            this.builtinGroupBox.Name = "builtinGroupBox";
            this.builtinGroupBox.Size = new System.Drawing.Size(627, 96);
            this.builtinGroupBox.TabIndex = 29;
            this.builtinGroupBox.TabStop = false;
            this.builtinGroupBox.Text = "Built-in URL Categories";
            // 
            // webMailLabel
            // 
            this.webMailLabel.AutoSize = true;
            this.webMailLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.webMailLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.webMailLabel.Location = new System.Drawing.Point(402, 64);
            this.webMailLabel.Name = "webMailLabel";
            this.webMailLabel.Size = new System.Drawing.Size(82, 23);
            this.webMailLabel.TabIndex = 53;
            this.webMailLabel.Text = "Web Mail";
            this.webMailLabel.Click += new System.EventHandler(this.webMailLabel_Click);
            // 
            // webMailCheckBox
            // 
            this.webMailCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.webMailCheckBox.Checked = true;
            this.webMailCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.webMailCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.webMailCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.webMailCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.webMailCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.webMailCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.webMailCheckBox.Location = new System.Drawing.Point(377, 64);
            this.webMailCheckBox.Name = "webMailCheckBox";
            this.webMailCheckBox.Size = new System.Drawing.Size(31, 24);
            this.webMailCheckBox.TabIndex = 54;
            this.webMailCheckBox.Text = " ";
            this.webMailCheckBox.UseVisualStyleBackColor = true;
            // 
            // warezLabel
            // 
            this.warezLabel.AutoSize = true;
            this.warezLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.warezLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.warezLabel.Location = new System.Drawing.Point(230, 64);
            this.warezLabel.Name = "warezLabel";
            this.warezLabel.Size = new System.Drawing.Size(59, 23);
            this.warezLabel.TabIndex = 51;
            this.warezLabel.Text = "Warez";
            this.warezLabel.Click += new System.EventHandler(this.warezLabel_Click);
            // 
            // warezCheckBox
            // 
            this.warezCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.warezCheckBox.Checked = true;
            this.warezCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.warezCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.warezCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.warezCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.warezCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.warezCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.warezCheckBox.Location = new System.Drawing.Point(205, 64);
            this.warezCheckBox.Name = "warezCheckBox";
            this.warezCheckBox.Size = new System.Drawing.Size(31, 24);
            this.warezCheckBox.TabIndex = 52;
            this.warezCheckBox.Text = " ";
            this.warezCheckBox.UseVisualStyleBackColor = true;
            // 
            // socialMediaLabel
            // 
            this.socialMediaLabel.AutoSize = true;
            this.socialMediaLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.socialMediaLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.socialMediaLabel.Location = new System.Drawing.Point(44, 64);
            this.socialMediaLabel.Name = "socialMediaLabel";
            this.socialMediaLabel.Size = new System.Drawing.Size(106, 23);
            this.socialMediaLabel.TabIndex = 49;
            this.socialMediaLabel.Text = "Social Media";
            this.socialMediaLabel.Click += new System.EventHandler(this.socialMediaLabel_Click);
            // 
            // socialMediaCheckBox
            // 
            this.socialMediaCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.socialMediaCheckBox.Checked = true;
            this.socialMediaCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.socialMediaCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.socialMediaCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.socialMediaCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.socialMediaCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.socialMediaCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.socialMediaCheckBox.Location = new System.Drawing.Point(19, 64);
            this.socialMediaCheckBox.Name = "socialMediaCheckBox";
            this.socialMediaCheckBox.Size = new System.Drawing.Size(31, 24);
            this.socialMediaCheckBox.TabIndex = 50;
            this.socialMediaCheckBox.Text = " ";
            this.socialMediaCheckBox.UseVisualStyleBackColor = true;
            // 
            // sharewareLabel
            // 
            this.sharewareLabel.AutoSize = true;
            this.sharewareLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.sharewareLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.sharewareLabel.Location = new System.Drawing.Point(402, 31);
            this.sharewareLabel.Name = "sharewareLabel";
            this.sharewareLabel.Size = new System.Drawing.Size(93, 23);
            this.sharewareLabel.TabIndex = 47;
            this.sharewareLabel.Text = "Shareware";
            this.sharewareLabel.Click += new System.EventHandler(this.sharewareLabel_Click);
            // 
            // sharewareCheckBox
            // 
            this.sharewareCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.sharewareCheckBox.Checked = true;
            this.sharewareCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sharewareCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.sharewareCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.sharewareCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.sharewareCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sharewareCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sharewareCheckBox.Location = new System.Drawing.Point(377, 31);
            this.sharewareCheckBox.Name = "sharewareCheckBox";
            this.sharewareCheckBox.Size = new System.Drawing.Size(31, 24);
            this.sharewareCheckBox.TabIndex = 48;
            this.sharewareCheckBox.Text = " ";
            this.sharewareCheckBox.UseVisualStyleBackColor = true;
            // 
            // pornographyLabel
            // 
            this.pornographyLabel.AutoSize = true;
            this.pornographyLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.pornographyLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pornographyLabel.Location = new System.Drawing.Point(230, 31);
            this.pornographyLabel.Name = "pornographyLabel";
            this.pornographyLabel.Size = new System.Drawing.Size(111, 23);
            this.pornographyLabel.TabIndex = 45;
            this.pornographyLabel.Text = "Pornography";
            this.pornographyLabel.Click += new System.EventHandler(this.pornographyLabel_Click);
            // 
            // pornographyCheckBox
            // 
            this.pornographyCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.pornographyCheckBox.Checked = true;
            this.pornographyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pornographyCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.pornographyCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.pornographyCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.pornographyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pornographyCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pornographyCheckBox.Location = new System.Drawing.Point(205, 31);
            this.pornographyCheckBox.Name = "pornographyCheckBox";
            this.pornographyCheckBox.Size = new System.Drawing.Size(31, 24);
            this.pornographyCheckBox.TabIndex = 46;
            this.pornographyCheckBox.Text = " ";
            this.pornographyCheckBox.UseVisualStyleBackColor = true;
            // 
            // entertainmentLabel
            // 
            this.entertainmentLabel.AutoSize = true;
            this.entertainmentLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.entertainmentLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.entertainmentLabel.Location = new System.Drawing.Point(44, 31);
            this.entertainmentLabel.Name = "entertainmentLabel";
            this.entertainmentLabel.Size = new System.Drawing.Size(120, 23);
            this.entertainmentLabel.TabIndex = 43;
            this.entertainmentLabel.Text = "Entertainment";
            this.entertainmentLabel.Click += new System.EventHandler(this.entertainmentLabel_Click);
            // 
            // entertainmentCheckBox
            // 
            this.entertainmentCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.entertainmentCheckBox.Checked = true;
            this.entertainmentCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.entertainmentCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.entertainmentCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.entertainmentCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.entertainmentCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.entertainmentCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.entertainmentCheckBox.Location = new System.Drawing.Point(19, 31);
            this.entertainmentCheckBox.Name = "entertainmentCheckBox";
            this.entertainmentCheckBox.Size = new System.Drawing.Size(31, 24);
            this.entertainmentCheckBox.TabIndex = 44;
            this.entertainmentCheckBox.Text = " ";
            this.entertainmentCheckBox.UseVisualStyleBackColor = true;
            // 
            // customGroupBox
            // 
            this.customGroupBox.Controls.Add(this.dgv);
            this.customGroupBox.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.customGroupBox.Location = new System.Drawing.Point(0, 162);
            this.customGroupBox.Name = "customGroupBox";
            this.customGroupBox.Padding = new System.Windows.Forms.Padding(1);
            this.customGroupBox.Size = new System.Drawing.Size(627, 144);
            this.customGroupBox.TabIndex = 30;
            this.customGroupBox.TabStop = false;
            this.customGroupBox.Text = "Custom URLs";
            // 
            // dgv
            // 
            this.dgv.AllowUserToResizeColumns = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.BackgroundColor = System.Drawing.Color.White;
            this.dgv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UrlColumn,
            this.CategoryColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv.Location = new System.Drawing.Point(1, 27);
            this.dgv.Name = "dgv";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv.Size = new System.Drawing.Size(625, 116);
            this.dgv.TabIndex = 308;
            this.dgv.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_CellEndEdit);
            this.dgv.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
            this.dgv.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgv_RowsAdded);
            // 
            // UrlColumn
            // 
            this.UrlColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.UrlColumn.HeaderText = "URL";
            this.UrlColumn.Name = "UrlColumn";
            // 
            // CategoryColumn
            // 
            this.CategoryColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.CategoryColumn.HeaderText = "Category";
            this.CategoryColumn.Items.AddRange(new object[] {
            "Entertainment",
            "Pornography",
            "Shareware",
            "Social Media",
            "Warez",
            "Web Mail"});
            this.CategoryColumn.Name = "CategoryColumn";
            this.CategoryColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.CategoryColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.CategoryColumn.Width = 255;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importListToolStripMenuItem,
            this.exportListToolStripMenuItem,
            this.removeAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(135, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // importListToolStripMenuItem
            // 
            this.importListToolStripMenuItem.Name = "importListToolStripMenuItem";
            this.importListToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.importListToolStripMenuItem.Text = "Import List";
            this.importListToolStripMenuItem.Click += new System.EventHandler(this.importListToolStripMenuItem_Click);
            // 
            // exportListToolStripMenuItem
            // 
            this.exportListToolStripMenuItem.Name = "exportListToolStripMenuItem";
            this.exportListToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.exportListToolStripMenuItem.Text = "Export List";
            this.exportListToolStripMenuItem.Click += new System.EventHandler(this.exportListToolStripMenuItem_Click);
            // 
            // removeAllToolStripMenuItem
            // 
            this.removeAllToolStripMenuItem.Name = "removeAllToolStripMenuItem";
            this.removeAllToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.removeAllToolStripMenuItem.Text = "Remove All";
            this.removeAllToolStripMenuItem.Click += new System.EventHandler(this.removeAllToolStripMenuItem_Click);
            // 
            // UserControlTestsScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.builtinGroupBox);
            this.Controls.Add(this.notesLabel);
            this.Controls.Add(this.customGroupBox);
            this.Name = "UserControlTestsScreen";
            this.Size = new System.Drawing.Size(630, 308);
            this.builtinGroupBox.ResumeLayout(false);
            this.builtinGroupBox.PerformLayout();
            this.customGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
