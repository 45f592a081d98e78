namespace DataCollectorGuiV2.ResultSummary
{
    partial class ResultsSummaryForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsSummaryForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copySelectedCellsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.googleWMIErrorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.googleRemoteRegistryErrorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.printButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.summaryGroupBox = new DataCollectorGuiV2.Controls.MyGroupBox();
            this.summaryPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new DataCollectorGuiV2.Controls.MyGroupBox();
            this.notFullLabel = new System.Windows.Forms.Label();
            this.fullLabel = new System.Windows.Forms.Label();
            this.allLabel = new System.Windows.Forms.Label();
            this.notFullRadioButton = new DataCollectorGuiV2.Controls.MyRadioButton();
            this.fullRadioButton = new DataCollectorGuiV2.Controls.MyRadioButton();
            this.allRadioButton = new DataCollectorGuiV2.Controls.MyRadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.ComputerColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InfoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FullyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WmiColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RegistryColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.topPanel = new System.Windows.Forms.Panel();
            this.minimizeButton1 = new DataCollectorGuiV2.Controls.TopBarButtons.MinimizeButton();
            this.maximizeButton1 = new DataCollectorGuiV2.Controls.TopBarButtons.MaximizeButton();
            this.closeButton1 = new DataCollectorGuiV2.Controls.TopBarButtons.CloseButton();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.summaryGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copySelectedCellsToolStripMenuItem,
            this.googleWMIErrorToolStripMenuItem,
            this.googleRemoteRegistryErrorToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(230, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // copySelectedCellsToolStripMenuItem
            // 
            this.copySelectedCellsToolStripMenuItem.Name = "copySelectedCellsToolStripMenuItem";
            this.copySelectedCellsToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.copySelectedCellsToolStripMenuItem.Text = "Copy Selected Cell(s)";
            this.copySelectedCellsToolStripMenuItem.Click += new System.EventHandler(this.copySelectedCellsToolStripMenuItem_Click);
            // 
            // googleWMIErrorToolStripMenuItem
            // 
            this.googleWMIErrorToolStripMenuItem.Name = "googleWMIErrorToolStripMenuItem";
            this.googleWMIErrorToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.googleWMIErrorToolStripMenuItem.Text = "Google WMI Error";
            this.googleWMIErrorToolStripMenuItem.Click += new System.EventHandler(this.googleWMIErrorToolStripMenuItem_Click);
            // 
            // googleRemoteRegistryErrorToolStripMenuItem
            // 
            this.googleRemoteRegistryErrorToolStripMenuItem.Name = "googleRemoteRegistryErrorToolStripMenuItem";
            this.googleRemoteRegistryErrorToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.googleRemoteRegistryErrorToolStripMenuItem.Text = "Google Remote Registry Error";
            this.googleRemoteRegistryErrorToolStripMenuItem.Click += new System.EventHandler(this.googleRemoteRegistryErrorToolStripMenuItem_Click);
            // 
            // printDocument1
            // 
            this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Document = this.printDocument1;
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.printButton);
            this.panel1.Controls.Add(this.saveButton);
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Location = new System.Drawing.Point(45, 55);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1223, 600);
            this.panel1.TabIndex = 5;
            // 
            // printButton
            // 
            this.printButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.printButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.printButton.Location = new System.Drawing.Point(1023, 545);
            this.printButton.Name = "printButton";
            this.printButton.Size = new System.Drawing.Size(180, 40);
            this.printButton.TabIndex = 20;
            this.printButton.Text = "Print";
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Visible = false;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.saveButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.saveButton.Location = new System.Drawing.Point(429, 545);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(180, 40);
            this.saveButton.TabIndex = 6;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.closeButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.closeButton.Location = new System.Drawing.Point(629, 545);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(180, 40);
            this.closeButton.TabIndex = 5;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Location = new System.Drawing.Point(20, 20);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.summaryGroupBox);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Size = new System.Drawing.Size(1183, 510);
            this.splitContainer1.SplitterDistance = 387;
            this.splitContainer1.SplitterWidth = 20;
            this.splitContainer1.TabIndex = 4;
            // 
            // summaryGroupBox
            // 
            this.summaryGroupBox.Controls.Add(this.summaryPanel);
            this.summaryGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryGroupBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.summaryGroupBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.summaryGroupBox.Location = new System.Drawing.Point(0, 0);
            this.summaryGroupBox.Name = "summaryGroupBox";
            this.summaryGroupBox.Size = new System.Drawing.Size(387, 510);
            this.summaryGroupBox.TabIndex = 3;
            this.summaryGroupBox.TabStop = false;
            this.summaryGroupBox.Text = "General Summary";
            // 
            // summaryPanel
            // 
            this.summaryPanel.AutoScroll = true;
            this.summaryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.summaryPanel.Location = new System.Drawing.Point(3, 27);
            this.summaryPanel.Name = "summaryPanel";
            this.summaryPanel.Size = new System.Drawing.Size(381, 480);
            this.summaryPanel.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.notFullLabel);
            this.groupBox1.Controls.Add(this.fullLabel);
            this.groupBox1.Controls.Add(this.allLabel);
            this.groupBox1.Controls.Add(this.notFullRadioButton);
            this.groupBox1.Controls.Add(this.fullRadioButton);
            this.groupBox1.Controls.Add(this.allRadioButton);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.dgv);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(776, 510);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Computer Accessibility";
            // 
            // notFullLabel
            // 
            this.notFullLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.notFullLabel.AutoSize = true;
            this.notFullLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.notFullLabel.Location = new System.Drawing.Point(292, 484);
            this.notFullLabel.Name = "notFullLabel";
            this.notFullLabel.Size = new System.Drawing.Size(148, 19);
            this.notFullLabel.TabIndex = 22;
            this.notFullLabel.Text = "NOT Full Access Only";
            this.notFullLabel.Click += new System.EventHandler(this.notFullLabel_Click);
            // 
            // fullLabel
            // 
            this.fullLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.fullLabel.AutoSize = true;
            this.fullLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fullLabel.Location = new System.Drawing.Point(143, 484);
            this.fullLabel.Name = "fullLabel";
            this.fullLabel.Size = new System.Drawing.Size(115, 19);
            this.fullLabel.TabIndex = 21;
            this.fullLabel.Text = "Full Access Only";
            this.fullLabel.Click += new System.EventHandler(this.fullLabel_Click);
            // 
            // allLabel
            // 
            this.allLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.allLabel.AutoSize = true;
            this.allLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allLabel.Location = new System.Drawing.Point(84, 485);
            this.allLabel.Name = "allLabel";
            this.allLabel.Size = new System.Drawing.Size(26, 19);
            this.allLabel.TabIndex = 20;
            this.allLabel.Text = "All";
            this.allLabel.Click += new System.EventHandler(this.allLabel_Click);
            // 
            // notFullRadioButton
            // 
            this.notFullRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.notFullRadioButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.notFullRadioButton.Location = new System.Drawing.Point(272, 484);
            this.notFullRadioButton.Name = "notFullRadioButton";
            this.notFullRadioButton.Size = new System.Drawing.Size(20, 20);
            this.notFullRadioButton.TabIndex = 18;
            this.notFullRadioButton.UseVisualStyleBackColor = true;
            this.notFullRadioButton.CheckedChanged += new System.EventHandler(this.notFullRadioButton_CheckedChanged);
            // 
            // fullRadioButton
            // 
            this.fullRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fullRadioButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fullRadioButton.Location = new System.Drawing.Point(123, 484);
            this.fullRadioButton.Name = "fullRadioButton";
            this.fullRadioButton.Size = new System.Drawing.Size(20, 20);
            this.fullRadioButton.TabIndex = 17;
            this.fullRadioButton.UseVisualStyleBackColor = true;
            this.fullRadioButton.CheckedChanged += new System.EventHandler(this.fullRadioButton_CheckedChanged);
            // 
            // allRadioButton
            // 
            this.allRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.allRadioButton.Checked = true;
            this.allRadioButton.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.allRadioButton.Location = new System.Drawing.Point(64, 484);
            this.allRadioButton.Name = "allRadioButton";
            this.allRadioButton.Size = new System.Drawing.Size(20, 20);
            this.allRadioButton.TabIndex = 16;
            this.allRadioButton.TabStop = true;
            this.allRadioButton.UseVisualStyleBackColor = true;
            this.allRadioButton.CheckedChanged += new System.EventHandler(this.allRadioButton_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(9, 484);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 19);
            this.label5.TabIndex = 15;
            this.label5.Text = "Show:";
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv.BackgroundColor = System.Drawing.Color.White;
            this.dgv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.dgv.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ComputerColumn,
            this.InfoColumn,
            this.FullyColumn,
            this.WmiColumn,
            this.RegistryColumn});
            this.dgv.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv.EnableHeadersVisualStyles = false;
            this.dgv.GridColor = System.Drawing.Color.White;
            this.dgv.Location = new System.Drawing.Point(3, 30);
            this.dgv.Name = "dgv";
            this.dgv.ReadOnly = true;
            this.dgv.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgv.RowHeadersVisible = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.dgv.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgv.ShowCellToolTips = false;
            this.dgv.Size = new System.Drawing.Size(770, 435);
            this.dgv.TabIndex = 2;
            // 
            // ComputerColumn
            // 
            this.ComputerColumn.HeaderText = "Computer Name";
            this.ComputerColumn.Name = "ComputerColumn";
            this.ComputerColumn.ReadOnly = true;
            this.ComputerColumn.Width = 216;
            // 
            // InfoColumn
            // 
            this.InfoColumn.HeaderText = "Information";
            this.InfoColumn.Name = "InfoColumn";
            this.InfoColumn.ReadOnly = true;
            this.InfoColumn.Width = 233;
            // 
            // FullyColumn
            // 
            this.FullyColumn.HeaderText = "Full Access";
            this.FullyColumn.Name = "FullyColumn";
            this.FullyColumn.ReadOnly = true;
            this.FullyColumn.Width = 75;
            // 
            // WmiColumn
            // 
            this.WmiColumn.HeaderText = "WMI Access";
            this.WmiColumn.Name = "WmiColumn";
            this.WmiColumn.ReadOnly = true;
            this.WmiColumn.Width = 75;
            // 
            // RegistryColumn
            // 
            this.RegistryColumn.HeaderText = "Remote Registry Access";
            this.RegistryColumn.Name = "RegistryColumn";
            this.RegistryColumn.ReadOnly = true;
            this.RegistryColumn.Width = 152;
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.Transparent;
            this.topPanel.Controls.Add(this.minimizeButton1);
            this.topPanel.Controls.Add(this.maximizeButton1);
            this.topPanel.Controls.Add(this.closeButton1);
            this.topPanel.Controls.Add(this.iconPictureBox);
            this.topPanel.Controls.Add(this.titleLabel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(1268, 40);
            this.topPanel.TabIndex = 10;
            this.topPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseDown);
            this.topPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseMove);
            this.topPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseUp);
            // 
            // minimizeButton1
            // 
            this.minimizeButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.minimizeButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(151)))), ((int)(((byte)(151)))), ((int)(((byte)(151)))));
            this.minimizeButton1.Location = new System.Drawing.Point(1171, 7);
            this.minimizeButton1.Name = "minimizeButton1";
            this.minimizeButton1.Size = new System.Drawing.Size(24, 24);
            this.minimizeButton1.TabIndex = 9;
            this.minimizeButton1.Click += new System.EventHandler(this.minimizeButton1_Click);
            // 
            // maximizeButton1
            // 
            this.maximizeButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.maximizeButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(200)))), ((int)(((byte)(62)))));
            this.maximizeButton1.Location = new System.Drawing.Point(1203, 8);
            this.maximizeButton1.Name = "maximizeButton1";
            this.maximizeButton1.Size = new System.Drawing.Size(24, 24);
            this.maximizeButton1.TabIndex = 8;
            this.maximizeButton1.Click += new System.EventHandler(this.maximizeButton1_Click);
            // 
            // closeButton1
            // 
            this.closeButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton1.Location = new System.Drawing.Point(1235, 8);
            this.closeButton1.Name = "closeButton1";
            this.closeButton1.Size = new System.Drawing.Size(24, 24);
            this.closeButton1.TabIndex = 7;
            this.closeButton1.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.Location = new System.Drawing.Point(4, 4);
            this.iconPictureBox.Name = "iconPictureBox";
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 6;
            this.iconPictureBox.TabStop = false;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.titleLabel.Location = new System.Drawing.Point(40, 7);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(452, 26);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Network Detective - Protocol Availability Summary";
            this.titleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseDown);
            this.titleLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseMove);
            this.titleLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.topPanel_MouseUp);
            // 
            // ResultsSummaryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::DataCollectorGuiV2.Properties.Resources.bottom_wave;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(1268, 680);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "ResultsSummaryForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Network Detective - Protocol Availability Summary";
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.summaryGroupBox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copySelectedCellsToolStripMenuItem;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.ToolStripMenuItem googleWMIErrorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem googleRemoteRegistryErrorToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DataCollectorGuiV2.Controls.MyGroupBox summaryGroupBox;
        private System.Windows.Forms.Panel summaryPanel;
        private DataCollectorGuiV2.Controls.MyGroupBox groupBox1;
        private DataCollectorGuiV2.Controls.MyRadioButton notFullRadioButton;
        private DataCollectorGuiV2.Controls.MyRadioButton fullRadioButton;
        private DataCollectorGuiV2.Controls.MyRadioButton allRadioButton;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.Panel topPanel;
        private DataCollectorGuiV2.Controls.TopBarButtons.MinimizeButton minimizeButton1;
        private DataCollectorGuiV2.Controls.TopBarButtons.MaximizeButton maximizeButton1;
        private DataCollectorGuiV2.Controls.TopBarButtons.CloseButton closeButton1;
        private System.Windows.Forms.PictureBox iconPictureBox;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label notFullLabel;
        private System.Windows.Forms.Label fullLabel;
        private System.Windows.Forms.Label allLabel;
        private System.Windows.Forms.Button printButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn ComputerColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn InfoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn FullyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn WmiColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn RegistryColumn;
    }
}
