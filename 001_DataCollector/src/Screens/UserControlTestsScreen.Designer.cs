namespace DataCollector.Screens {
    partial class UserControlTestsScreen {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlTestsScreen));
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.webMailCheckBox = new System.Windows.Forms.CheckBox();
            this.entertainmentCheckBox = new System.Windows.Forms.CheckBox();
            this.pornographyCheckBox = new System.Windows.Forms.CheckBox();
            this.sharewareCheckBox = new System.Windows.Forms.CheckBox();
            this.warezCheckBox = new System.Windows.Forms.CheckBox();
            this.socialMediaCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.UrlColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CategoryColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.importListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            this.label8.Location = new System.Drawing.Point(12, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(381, 60);
            this.label8.TabIndex = 10;
            this.label8.Text = resources.GetString("label8.Text");
            this.groupBox1.Controls.Add(this.webMailCheckBox);
            this.groupBox1.Controls.Add(this.entertainmentCheckBox);
            this.groupBox1.Controls.Add(this.pornographyCheckBox);
            this.groupBox1.Controls.Add(this.sharewareCheckBox);
            this.groupBox1.Controls.Add(this.warezCheckBox);
            this.groupBox1.Controls.Add(this.socialMediaCheckBox);
            this.groupBox1.Location = new System.Drawing.Point(9, 74);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(394, 63);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Categories";
            this.webMailCheckBox.AutoSize = true;
            this.webMailCheckBox.Checked = true;
            this.webMailCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.webMailCheckBox.Location = new System.Drawing.Point(278, 42);
            this.webMailCheckBox.Name = "webMailCheckBox";
            this.webMailCheckBox.Size = new System.Drawing.Size(71, 17);
            this.webMailCheckBox.TabIndex = 17;
            this.webMailCheckBox.Text = "Web Mail";
            this.webMailCheckBox.UseVisualStyleBackColor = true;
            this.entertainmentCheckBox.AutoSize = true;
            this.entertainmentCheckBox.Checked = true;
            this.entertainmentCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.entertainmentCheckBox.Location = new System.Drawing.Point(15, 19);
            this.entertainmentCheckBox.Name = "entertainmentCheckBox";
            this.entertainmentCheckBox.Size = new System.Drawing.Size(91, 17);
            this.entertainmentCheckBox.TabIndex = 12;
            this.entertainmentCheckBox.Text = "Entertainment";
            this.entertainmentCheckBox.UseVisualStyleBackColor = true;
            this.pornographyCheckBox.AutoSize = true;
            this.pornographyCheckBox.Checked = true;
            this.pornographyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.pornographyCheckBox.Location = new System.Drawing.Point(149, 19);
            this.pornographyCheckBox.Name = "pornographyCheckBox";
            this.pornographyCheckBox.Size = new System.Drawing.Size(86, 17);
            this.pornographyCheckBox.TabIndex = 13;
            this.pornographyCheckBox.Text = "Pornography";
            this.pornographyCheckBox.UseVisualStyleBackColor = true;
            this.sharewareCheckBox.AutoSize = true;
            this.sharewareCheckBox.Checked = true;
            this.sharewareCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sharewareCheckBox.Location = new System.Drawing.Point(278, 19);
            this.sharewareCheckBox.Name = "sharewareCheckBox";
            this.sharewareCheckBox.Size = new System.Drawing.Size(77, 17);
            this.sharewareCheckBox.TabIndex = 14;
            this.sharewareCheckBox.Text = "Shareware";
            this.sharewareCheckBox.UseVisualStyleBackColor = true;
            this.warezCheckBox.AutoSize = true;
            this.warezCheckBox.Checked = true;
            this.warezCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.warezCheckBox.Location = new System.Drawing.Point(149, 42);
            this.warezCheckBox.Name = "warezCheckBox";
            this.warezCheckBox.Size = new System.Drawing.Size(57, 17);
            this.warezCheckBox.TabIndex = 16;
            this.warezCheckBox.Text = "Warez";
            this.warezCheckBox.UseVisualStyleBackColor = true;
            this.socialMediaCheckBox.AutoSize = true;
            this.socialMediaCheckBox.Checked = true;
            this.socialMediaCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.socialMediaCheckBox.Location = new System.Drawing.Point(15, 42);
            this.socialMediaCheckBox.Name = "socialMediaCheckBox";
            this.socialMediaCheckBox.Size = new System.Drawing.Size(87, 17);
            this.socialMediaCheckBox.TabIndex = 15;
            this.socialMediaCheckBox.Text = "Social Media";
            this.socialMediaCheckBox.UseVisualStyleBackColor = true;
            this.groupBox2.Controls.Add(this.dgv);
            this.groupBox2.Location = new System.Drawing.Point(9, 146);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(394, 123);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Custom URLs";
            this.dgv.AllowUserToResizeColumns = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UrlColumn,
            this.CategoryColumn});
            this.dgv.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv.Location = new System.Drawing.Point(3, 16);
            this.dgv.Name = "dgv";
            this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv.Size = new System.Drawing.Size(388, 104);
            this.dgv.TabIndex = 307;
            this.dgv.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgv_RowsAdded);
            this.dgv.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgv_DataError);
            this.UrlColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.UrlColumn.HeaderText = "URL";
            this.UrlColumn.Name = "UrlColumn";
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
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importListToolStripMenuItem,
            this.exportListToolStripMenuItem,
            this.removeAllToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(135, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.importListToolStripMenuItem.Name = "importListToolStripMenuItem";
            this.importListToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.importListToolStripMenuItem.Text = "Import List";
            this.importListToolStripMenuItem.Click += new System.EventHandler(this.importListToolStripMenuItem_Click);
            this.exportListToolStripMenuItem.Name = "exportListToolStripMenuItem";
            this.exportListToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportListToolStripMenuItem.Text = "Export List";
            this.exportListToolStripMenuItem.Click += new System.EventHandler(this.exportListToolStripMenuItem_Click);
            this.removeAllToolStripMenuItem.Name = "removeAllToolStripMenuItem";
            this.removeAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.removeAllToolStripMenuItem.Text = "Remove All";
            this.removeAllToolStripMenuItem.Click += new System.EventHandler(this.removeAllToolStripMenuItem_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label8);
            this.Name = "UserControlTestsScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        private MainForm _mainForm;

        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox webMailCheckBox;
        private System.Windows.Forms.CheckBox entertainmentCheckBox;
        private System.Windows.Forms.CheckBox warezCheckBox;
        private System.Windows.Forms.CheckBox pornographyCheckBox;
        private System.Windows.Forms.CheckBox socialMediaCheckBox;
        private System.Windows.Forms.CheckBox sharewareCheckBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.DataGridViewTextBoxColumn UrlColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn CategoryColumn;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem importListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllToolStripMenuItem;
    }
}
