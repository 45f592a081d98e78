namespace DataCollectorGuiV2.Controls
{
    partial class AdvOptionsNdf
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.skipInternetLabel = new System.Windows.Forms.Label();
            this.skipLogonEventsLabel = new System.Windows.Forms.Label();
            this.skipWhoIsLabel = new System.Windows.Forms.Label();
            this.skipAdComputersLabel = new System.Windows.Forms.Label();
            this.skipSpeedChecksLabel = new System.Windows.Forms.Label();
            this.skipDhcpLabel = new System.Windows.Forms.Label();
            this.skipVMwareLabel = new System.Windows.Forms.Label();
            this.skipEventlogsLabel = new System.Windows.Forms.Label();
            this.ignoreScanHostLabel = new System.Windows.Forms.Label();
            this.skipSqlLabel = new System.Windows.Forms.Label();
            this.skipIdAgentLabel = new System.Windows.Forms.Label();
            this.skipNetworkLabel = new System.Windows.Forms.Label();
            this.skipLevel2Label = new System.Windows.Forms.Label();
            this.skipDcLabel = new System.Windows.Forms.Label();
            this.notesLabel = new System.Windows.Forms.Label();
            this.optionsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.uncheckAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.skipLevel2CheckBox = new MyCheckBox();
            this.skipLogonEventsCheckBox = new MyCheckBox();
            this.skipDcCheckBox = new MyCheckBox();
            this.skipIdAgentCheckBox = new MyCheckBox();
            this.skipInternetCheckBox = new MyCheckBox();
            this.skipAdComputersCheckBox = new MyCheckBox();
            this.skipNetworkCheckBox = new MyCheckBox();
            this.ignoreScanHostCheckBox = new MyCheckBox();
            this.skipWhoIsCheckBox = new MyCheckBox();
            this.skipDhcpCheckBox = new MyCheckBox();
            this.skipSqlCheckBox = new MyCheckBox();
            this.skipVMwareCheckBox = new MyCheckBox();
            this.skipSpeedChecksCheckBox = new MyCheckBox();
            this.skipEventlogsCheckBox = new MyCheckBox();
            this.optionsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // skipInternetLabel
            // 
            this.skipInternetLabel.AutoSize = true;
            this.skipInternetLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipInternetLabel.Location = new System.Drawing.Point(49, 202);
            this.skipInternetLabel.Name = "skipInternetLabel";
            this.skipInternetLabel.Size = new System.Drawing.Size(108, 15);
            this.skipInternetLabel.TabIndex = 45;
            this.skipInternetLabel.Text = "Skip Internet Trace";
            this.skipInternetLabel.Click += new System.EventHandler(this.skipInternetLabel_Click);
            // 
            // skipLogonEventsLabel
            // 
            this.skipLogonEventsLabel.AutoSize = true;
            this.skipLogonEventsLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipLogonEventsLabel.Location = new System.Drawing.Point(285, 142);
            this.skipLogonEventsLabel.Name = "skipLogonEventsLabel";
            this.skipLogonEventsLabel.Size = new System.Drawing.Size(103, 15);
            this.skipLogonEventsLabel.TabIndex = 43;
            this.skipLogonEventsLabel.Text = "Skip Logon Events";
            this.skipLogonEventsLabel.Click += new System.EventHandler(this.skipLogonEventsLabel_Click);
            // 
            // skipWhoIsLabel
            // 
            this.skipWhoIsLabel.AutoSize = true;
            this.skipWhoIsLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipWhoIsLabel.Location = new System.Drawing.Point(49, 232);
            this.skipWhoIsLabel.Name = "skipWhoIsLabel";
            this.skipWhoIsLabel.Size = new System.Drawing.Size(72, 15);
            this.skipWhoIsLabel.TabIndex = 47;
            this.skipWhoIsLabel.Text = "Skip WHOIS";
            this.skipWhoIsLabel.Click += new System.EventHandler(this.skipWhoIsLabel_Click);
            // 
            // skipAdComputersLabel
            // 
            this.skipAdComputersLabel.AutoSize = true;
            this.skipAdComputersLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipAdComputersLabel.Location = new System.Drawing.Point(285, 82);
            this.skipAdComputersLabel.Name = "skipAdComputersLabel";
            this.skipAdComputersLabel.Size = new System.Drawing.Size(211, 15);
            this.skipAdComputersLabel.TabIndex = 41;
            this.skipAdComputersLabel.Text = "Skip Active Directory Computer Query";
            this.skipAdComputersLabel.Click += new System.EventHandler(this.skipAdComputersLabel_Click);
            // 
            // skipSpeedChecksLabel
            // 
            this.skipSpeedChecksLabel.AutoSize = true;
            this.skipSpeedChecksLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipSpeedChecksLabel.Location = new System.Drawing.Point(285, 202);
            this.skipSpeedChecksLabel.Name = "skipSpeedChecksLabel";
            this.skipSpeedChecksLabel.Size = new System.Drawing.Size(152, 15);
            this.skipSpeedChecksLabel.TabIndex = 49;
            this.skipSpeedChecksLabel.Text = "Skip Internet Speed Checks";
            this.skipSpeedChecksLabel.Click += new System.EventHandler(this.skipSpeedChecksLabel_Click);
            // 
            // skipDhcpLabel
            // 
            this.skipDhcpLabel.AutoSize = true;
            this.skipDhcpLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipDhcpLabel.Location = new System.Drawing.Point(49, 172);
            this.skipDhcpLabel.Name = "skipDhcpLabel";
            this.skipDhcpLabel.Size = new System.Drawing.Size(63, 15);
            this.skipDhcpLabel.TabIndex = 39;
            this.skipDhcpLabel.Text = "Skip DHCP";
            this.skipDhcpLabel.Click += new System.EventHandler(this.skipDhcpLabel_Click);
            // 
            // skipVMwareLabel
            // 
            this.skipVMwareLabel.AutoSize = true;
            this.skipVMwareLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipVMwareLabel.Location = new System.Drawing.Point(285, 172);
            this.skipVMwareLabel.Name = "skipVMwareLabel";
            this.skipVMwareLabel.Size = new System.Drawing.Size(78, 15);
            this.skipVMwareLabel.TabIndex = 51;
            this.skipVMwareLabel.Text = "Skip VMware";
            this.skipVMwareLabel.Click += new System.EventHandler(this.skipVMwareLabel_Click);
            // 
            // skipEventlogsLabel
            // 
            this.skipEventlogsLabel.AutoSize = true;
            this.skipEventlogsLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipEventlogsLabel.Location = new System.Drawing.Point(49, 142);
            this.skipEventlogsLabel.Name = "skipEventlogsLabel";
            this.skipEventlogsLabel.Size = new System.Drawing.Size(85, 15);
            this.skipEventlogsLabel.TabIndex = 37;
            this.skipEventlogsLabel.Text = "Skip Eventlogs";
            this.skipEventlogsLabel.Click += new System.EventHandler(this.skipEventlogsLabel_Click);
            // 
            // ignoreScanHostLabel
            // 
            this.ignoreScanHostLabel.AutoSize = true;
            this.ignoreScanHostLabel.BackColor = System.Drawing.Color.White;
            this.ignoreScanHostLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ignoreScanHostLabel.Location = new System.Drawing.Point(285, 262);
            this.ignoreScanHostLabel.Name = "ignoreScanHostLabel";
            this.ignoreScanHostLabel.Size = new System.Drawing.Size(99, 15);
            this.ignoreScanHostLabel.TabIndex = 53;
            this.ignoreScanHostLabel.Text = "Ignore Scan Host";
            this.ignoreScanHostLabel.Click += new System.EventHandler(this.ignoreScanHostLabel_Click);
            // 
            // skipSqlLabel
            // 
            this.skipSqlLabel.AutoSize = true;
            this.skipSqlLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipSqlLabel.Location = new System.Drawing.Point(285, 112);
            this.skipSqlLabel.Name = "skipSqlLabel";
            this.skipSqlLabel.Size = new System.Drawing.Size(96, 15);
            this.skipSqlLabel.TabIndex = 35;
            this.skipSqlLabel.Text = "Skip SQL Servers";
            this.skipSqlLabel.Click += new System.EventHandler(this.skipSqlLabel_Click);
            // 
            // skipIdAgentLabel
            // 
            this.skipIdAgentLabel.AutoSize = true;
            this.skipIdAgentLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipIdAgentLabel.Location = new System.Drawing.Point(285, 232);
            this.skipIdAgentLabel.Name = "skipIdAgentLabel";
            this.skipIdAgentLabel.Size = new System.Drawing.Size(78, 15);
            this.skipIdAgentLabel.TabIndex = 55;
            this.skipIdAgentLabel.Text = "Skip ID Agent";
            this.skipIdAgentLabel.Click += new System.EventHandler(this.skipIdAgentLabel_Click);
            // 
            // skipNetworkLabel
            // 
            this.skipNetworkLabel.AutoSize = true;
            this.skipNetworkLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipNetworkLabel.Location = new System.Drawing.Point(49, 112);
            this.skipNetworkLabel.Name = "skipNetworkLabel";
            this.skipNetworkLabel.Size = new System.Drawing.Size(78, 15);
            this.skipNetworkLabel.TabIndex = 33;
            this.skipNetworkLabel.Text = "Skip Network";
            this.skipNetworkLabel.Click += new System.EventHandler(this.skipNetworkLabel_Click);
            // 
            // skipLevel2Label
            // 
            this.skipLevel2Label.AutoSize = true;
            this.skipLevel2Label.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipLevel2Label.Location = new System.Drawing.Point(49, 262);
            this.skipLevel2Label.Name = "skipLevel2Label";
            this.skipLevel2Label.Size = new System.Drawing.Size(111, 15);
            this.skipLevel2Label.TabIndex = 57;
            this.skipLevel2Label.Text = "Skip Level 2/3 Data";
            this.skipLevel2Label.Click += new System.EventHandler(this.skipLevel2Label_Click);
            // 
            // skipDcLabel
            // 
            this.skipDcLabel.AutoSize = true;
            this.skipDcLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipDcLabel.Location = new System.Drawing.Point(49, 82);
            this.skipDcLabel.Name = "skipDcLabel";
            this.skipDcLabel.Size = new System.Drawing.Size(119, 15);
            this.skipDcLabel.TabIndex = 31;
            this.skipDcLabel.Text = "Skip Active Directory";
            this.skipDcLabel.Click += new System.EventHandler(this.skipDcLabel_Click);
            // 
            // notesLabel
            // 
            this.notesLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notesLabel.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.notesLabel.Location = new System.Drawing.Point(12, 12);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new System.Drawing.Size(679, 63);
            this.notesLabel.TabIndex = 28;
            this.notesLabel.Text = "These options are used for advanced troubleshooting. They are usually only used when working with a DalbeTro support engineer.";
            // 
            // optionsContextMenuStrip
            // 
            this.optionsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkAllToolStripMenuItem1,
            this.uncheckAllToolStripMenuItem1});
            this.optionsContextMenuStrip.Name = "optionsContextMenuStrip";
            this.optionsContextMenuStrip.Size = new System.Drawing.Size(183, 48);
            // 
            // checkAllToolStripMenuItem1
            // 
            this.checkAllToolStripMenuItem1.Name = "checkAllToolStripMenuItem1";
            this.checkAllToolStripMenuItem1.Size = new System.Drawing.Size(182, 22);
            this.checkAllToolStripMenuItem1.Text = "Check All Options";
            this.checkAllToolStripMenuItem1.Click += new System.EventHandler(this.checkAllToolStripMenuItem1_Click);
            // 
            // uncheckAllToolStripMenuItem1
            // 
            this.uncheckAllToolStripMenuItem1.Name = "uncheckAllToolStripMenuItem1";
            this.uncheckAllToolStripMenuItem1.Size = new System.Drawing.Size(182, 22);
            this.uncheckAllToolStripMenuItem1.Text = "Uncheck All Options";
            this.uncheckAllToolStripMenuItem1.Click += new System.EventHandler(this.uncheckAllToolStripMenuItem1_Click);
            // 
            // skipLevel2CheckBox
            // 
            this.skipLevel2CheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipLevel2CheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipLevel2CheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipLevel2CheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipLevel2CheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipLevel2CheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipLevel2CheckBox.Location = new System.Drawing.Point(16, 260);
            this.skipLevel2CheckBox.Name = "skipLevel2CheckBox";
            this.skipLevel2CheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipLevel2CheckBox.TabIndex = 58;
            this.skipLevel2CheckBox.UseVisualStyleBackColor = true;
            // 
            // skipLogonEventsCheckBox
            // 
            this.skipLogonEventsCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipLogonEventsCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipLogonEventsCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipLogonEventsCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipLogonEventsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipLogonEventsCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipLogonEventsCheckBox.Location = new System.Drawing.Point(252, 140);
            this.skipLogonEventsCheckBox.Name = "skipLogonEventsCheckBox";
            this.skipLogonEventsCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipLogonEventsCheckBox.TabIndex = 44;
            this.skipLogonEventsCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipDcCheckBox
            // 
            this.skipDcCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipDcCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipDcCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipDcCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipDcCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipDcCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipDcCheckBox.Location = new System.Drawing.Point(16, 80);
            this.skipDcCheckBox.Name = "skipDcCheckBox";
            this.skipDcCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipDcCheckBox.TabIndex = 32;
            this.skipDcCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipIdAgentCheckBox
            // 
            this.skipIdAgentCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipIdAgentCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipIdAgentCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipIdAgentCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipIdAgentCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipIdAgentCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipIdAgentCheckBox.Location = new System.Drawing.Point(252, 230);
            this.skipIdAgentCheckBox.Name = "skipIdAgentCheckBox";
            this.skipIdAgentCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipIdAgentCheckBox.TabIndex = 56;
            this.skipIdAgentCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipInternetCheckBox
            // 
            this.skipInternetCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipInternetCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipInternetCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipInternetCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipInternetCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipInternetCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipInternetCheckBox.Location = new System.Drawing.Point(16, 200);
            this.skipInternetCheckBox.Name = "skipInternetCheckBox";
            this.skipInternetCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipInternetCheckBox.TabIndex = 46;
            this.skipInternetCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipAdComputersCheckBox
            // 
            this.skipAdComputersCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipAdComputersCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipAdComputersCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipAdComputersCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipAdComputersCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipAdComputersCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipAdComputersCheckBox.Location = new System.Drawing.Point(252, 80);
            this.skipAdComputersCheckBox.Name = "skipAdComputersCheckBox";
            this.skipAdComputersCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipAdComputersCheckBox.TabIndex = 42;
            this.skipAdComputersCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipNetworkCheckBox
            // 
            this.skipNetworkCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipNetworkCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipNetworkCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipNetworkCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipNetworkCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipNetworkCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipNetworkCheckBox.Location = new System.Drawing.Point(16, 110);
            this.skipNetworkCheckBox.Name = "skipNetworkCheckBox";
            this.skipNetworkCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipNetworkCheckBox.TabIndex = 34;
            this.skipNetworkCheckBox.UseVisualStyleBackColor = true;
            // 
            // ignoreScanHostCheckBox
            // 
            this.ignoreScanHostCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.ignoreScanHostCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.ignoreScanHostCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.ignoreScanHostCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.ignoreScanHostCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ignoreScanHostCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ignoreScanHostCheckBox.Location = new System.Drawing.Point(252, 260);
            this.ignoreScanHostCheckBox.Name = "ignoreScanHostCheckBox";
            this.ignoreScanHostCheckBox.Size = new System.Drawing.Size(29, 29);
            this.ignoreScanHostCheckBox.TabIndex = 54;
            this.ignoreScanHostCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipWhoIsCheckBox
            // 
            this.skipWhoIsCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipWhoIsCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipWhoIsCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipWhoIsCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipWhoIsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipWhoIsCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipWhoIsCheckBox.Location = new System.Drawing.Point(16, 230);
            this.skipWhoIsCheckBox.Name = "skipWhoIsCheckBox";
            this.skipWhoIsCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipWhoIsCheckBox.TabIndex = 48;
            this.skipWhoIsCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipDhcpCheckBox
            // 
            this.skipDhcpCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipDhcpCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipDhcpCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipDhcpCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipDhcpCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipDhcpCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipDhcpCheckBox.Location = new System.Drawing.Point(16, 170);
            this.skipDhcpCheckBox.Name = "skipDhcpCheckBox";
            this.skipDhcpCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipDhcpCheckBox.TabIndex = 40;
            this.skipDhcpCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSqlCheckBox
            // 
            this.skipSqlCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipSqlCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipSqlCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipSqlCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipSqlCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipSqlCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipSqlCheckBox.Location = new System.Drawing.Point(252, 110);
            this.skipSqlCheckBox.Name = "skipSqlCheckBox";
            this.skipSqlCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipSqlCheckBox.TabIndex = 36;
            this.skipSqlCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipVMwareCheckBox
            // 
            this.skipVMwareCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipVMwareCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipVMwareCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipVMwareCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipVMwareCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipVMwareCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipVMwareCheckBox.Location = new System.Drawing.Point(252, 170);
            this.skipVMwareCheckBox.Name = "skipVMwareCheckBox";
            this.skipVMwareCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipVMwareCheckBox.TabIndex = 52;
            this.skipVMwareCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSpeedChecksCheckBox
            // 
            this.skipSpeedChecksCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipSpeedChecksCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipSpeedChecksCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipSpeedChecksCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipSpeedChecksCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipSpeedChecksCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipSpeedChecksCheckBox.Location = new System.Drawing.Point(252, 200);
            this.skipSpeedChecksCheckBox.Name = "skipSpeedChecksCheckBox";
            this.skipSpeedChecksCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipSpeedChecksCheckBox.TabIndex = 50;
            this.skipSpeedChecksCheckBox.UseVisualStyleBackColor = true;
            this.skipSpeedChecksCheckBox.CheckedChanged += new System.EventHandler(this.skipSpeedChecksCheckBox_CheckedChanged);
            // 
            // skipEventlogsCheckBox
            // 
            this.skipEventlogsCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.skipEventlogsCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.skipEventlogsCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.skipEventlogsCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.skipEventlogsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.skipEventlogsCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.skipEventlogsCheckBox.Location = new System.Drawing.Point(16, 140);
            this.skipEventlogsCheckBox.Name = "skipEventlogsCheckBox";
            this.skipEventlogsCheckBox.Size = new System.Drawing.Size(29, 29);
            this.skipEventlogsCheckBox.TabIndex = 38;
            this.skipEventlogsCheckBox.UseVisualStyleBackColor = true;
            // 
            // AdvOptionsNdf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.optionsContextMenuStrip;
            this.Controls.Add(this.skipSpeedChecksCheckBox);
            this.Controls.Add(this.skipVMwareCheckBox);
            this.Controls.Add(this.notesLabel);
            this.Controls.Add(this.skipLevel2CheckBox);
            this.Controls.Add(this.skipDcLabel);
            this.Controls.Add(this.skipLogonEventsCheckBox);
            this.Controls.Add(this.skipLevel2Label);
            this.Controls.Add(this.skipInternetLabel);
            this.Controls.Add(this.skipDcCheckBox);
            this.Controls.Add(this.skipLogonEventsLabel);
            this.Controls.Add(this.skipIdAgentCheckBox);
            this.Controls.Add(this.skipInternetCheckBox);
            this.Controls.Add(this.skipNetworkLabel);
            this.Controls.Add(this.skipAdComputersCheckBox);
            this.Controls.Add(this.skipIdAgentLabel);
            this.Controls.Add(this.skipWhoIsLabel);
            this.Controls.Add(this.skipNetworkCheckBox);
            this.Controls.Add(this.skipAdComputersLabel);
            this.Controls.Add(this.ignoreScanHostCheckBox);
            this.Controls.Add(this.skipWhoIsCheckBox);
            this.Controls.Add(this.skipSqlLabel);
            this.Controls.Add(this.skipDhcpCheckBox);
            this.Controls.Add(this.ignoreScanHostLabel);
            this.Controls.Add(this.skipSpeedChecksLabel);
            this.Controls.Add(this.skipSqlCheckBox);
            this.Controls.Add(this.skipDhcpLabel);
            this.Controls.Add(this.skipEventlogsLabel);
            this.Controls.Add(this.skipEventlogsCheckBox);
            this.Controls.Add(this.skipVMwareLabel);
            this.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "AdvOptionsNdf";
            this.Size = new System.Drawing.Size(709, 338);
            this.optionsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MyCheckBox skipLogonEventsCheckBox;
        private System.Windows.Forms.Label skipInternetLabel;
        private System.Windows.Forms.Label skipLogonEventsLabel;
        private MyCheckBox skipInternetCheckBox;
        private MyCheckBox skipAdComputersCheckBox;
        private System.Windows.Forms.Label skipWhoIsLabel;
        private System.Windows.Forms.Label skipAdComputersLabel;
        private MyCheckBox skipWhoIsCheckBox;
        private MyCheckBox skipDhcpCheckBox;
        private System.Windows.Forms.Label skipSpeedChecksLabel;
        private System.Windows.Forms.Label skipDhcpLabel;
        private MyCheckBox skipSpeedChecksCheckBox;
        private MyCheckBox skipEventlogsCheckBox;
        private System.Windows.Forms.Label skipVMwareLabel;
        private System.Windows.Forms.Label skipEventlogsLabel;
        private MyCheckBox skipVMwareCheckBox;
        private MyCheckBox skipSqlCheckBox;
        private System.Windows.Forms.Label ignoreScanHostLabel;
        private System.Windows.Forms.Label skipSqlLabel;
        private MyCheckBox ignoreScanHostCheckBox;
        private MyCheckBox skipNetworkCheckBox;
        private System.Windows.Forms.Label skipIdAgentLabel;
        private System.Windows.Forms.Label skipNetworkLabel;
        private MyCheckBox skipIdAgentCheckBox;
        private MyCheckBox skipDcCheckBox;
        private System.Windows.Forms.Label skipLevel2Label;
        private System.Windows.Forms.Label skipDcLabel;
        private MyCheckBox skipLevel2CheckBox;
        private System.Windows.Forms.Label notesLabel;
        private System.Windows.Forms.ContextMenuStrip optionsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem checkAllToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem uncheckAllToolStripMenuItem1;
    }
}
