namespace DataCollectorGui
{
    partial class AdvancedForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedForm));
            this.OkButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.optionsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.uncheckAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ndfLabel = new System.Windows.Forms.Label();
            this.skipIdAgentCheckBox = new System.Windows.Forms.CheckBox();
            this.ignoreScanHostCheckBox = new System.Windows.Forms.CheckBox();
            this.skipVMwareCheckBox = new System.Windows.Forms.CheckBox();
            this.skipLogonEventsCheckBox = new System.Windows.Forms.CheckBox();
            this.skipAdComputersCheckBox = new System.Windows.Forms.CheckBox();
            this.skipDhcpCheckBox = new System.Windows.Forms.CheckBox();
            this.skipWhoIsCheckBox = new System.Windows.Forms.CheckBox();
            this.skipEventlogsCheckBox = new System.Windows.Forms.CheckBox();
            this.skipSpeedChecksCheckBox = new System.Windows.Forms.CheckBox();
            this.skipSqlCheckBox = new System.Windows.Forms.CheckBox();
            this.skipInternetCheckBox = new System.Windows.Forms.CheckBox();
            this.skipNetworkCheckBox = new System.Windows.Forms.CheckBox();
            this.skipDcCheckBox = new System.Windows.Forms.CheckBox();
            this.speedCheckGroupBox = new System.Windows.Forms.GroupBox();
            this.speedCheckCntextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uncheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ndtLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.securityOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.sdfContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.sdfLabel = new System.Windows.Forms.Label();
            this.skipSdfUsbCheckBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.skipSdfScreenSaverCheckBox = new System.Windows.Forms.CheckBox();
            this.skipSdfRsopCheckBox = new System.Windows.Forms.CheckBox();
            this.skipSdfWifiCheckBox = new System.Windows.Forms.CheckBox();
            this.skipSdfUrlCheckBox = new System.Windows.Forms.CheckBox();
            this.skipSdfInternetCheckBox = new System.Windows.Forms.CheckBox();
            this.skipSdfPortCheckBox = new System.Windows.Forms.CheckBox();
            this.optionsGroupBox.SuspendLayout();
            this.optionsContextMenuStrip.SuspendLayout();
            this.speedCheckGroupBox.SuspendLayout();
            this.speedCheckCntextMenuStrip.SuspendLayout();
            this.securityOptionsGroupBox.SuspendLayout();
            this.sdfContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.OkButton.Location = new System.Drawing.Point(444, 436);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 131;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(267, 43);
            this.label1.TabIndex = 132;
            this.label1.Text = "These options are used for advanced troubleshooting. They are usually only used when working with a DalbeTro support engineer.";
            // 
            // optionsGroupBox
            // 
            this.optionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.optionsGroupBox.ContextMenuStrip = this.optionsContextMenuStrip;
            this.optionsGroupBox.Controls.Add(this.ndfLabel);
            this.optionsGroupBox.Controls.Add(this.skipIdAgentCheckBox);
            this.optionsGroupBox.Controls.Add(this.ignoreScanHostCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipVMwareCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipLogonEventsCheckBox);
            this.optionsGroupBox.Controls.Add(this.label1);
            this.optionsGroupBox.Controls.Add(this.skipAdComputersCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipDhcpCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipWhoIsCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipEventlogsCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipSpeedChecksCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipSqlCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipInternetCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipNetworkCheckBox);
            this.optionsGroupBox.Controls.Add(this.skipDcCheckBox);
            this.optionsGroupBox.Location = new System.Drawing.Point(10, 12);
            this.optionsGroupBox.Name = "optionsGroupBox";
            this.optionsGroupBox.Size = new System.Drawing.Size(273, 410);
            this.optionsGroupBox.TabIndex = 133;
            this.optionsGroupBox.TabStop = false;
            this.optionsGroupBox.Text = "Network Data Collector Options";
            // 
            // optionsContextMenuStrip
            // 
            this.optionsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkAllToolStripMenuItem1,
            this.uncheckAllToolStripMenuItem1});
            this.optionsContextMenuStrip.Name = "optionsContextMenuStrip";
            this.optionsContextMenuStrip.Size = new System.Drawing.Size(183, 48);
            this.optionsContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.optionsContextMenuStrip_Opening);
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
            // ndfLabel
            // 
            this.ndfLabel.ForeColor = System.Drawing.Color.Red;
            this.ndfLabel.Location = new System.Drawing.Point(3, 381);
            this.ndfLabel.Name = "ndfLabel";
            this.ndfLabel.Size = new System.Drawing.Size(264, 26);
            this.ndfLabel.TabIndex = 165;
            this.ndfLabel.Text = "At least one option needs to be unchecked when the network option was selected.";
            // 
            // skipIdAgentCheckBox
            // 
            this.skipIdAgentCheckBox.AutoSize = true;
            this.skipIdAgentCheckBox.Location = new System.Drawing.Point(6, 359);
            this.skipIdAgentCheckBox.Name = "skipIdAgentCheckBox";
            this.skipIdAgentCheckBox.Size = new System.Drawing.Size(92, 17);
            this.skipIdAgentCheckBox.TabIndex = 164;
            this.skipIdAgentCheckBox.Text = "Skip ID Agent";
            this.skipIdAgentCheckBox.UseVisualStyleBackColor = true;
            this.skipIdAgentCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // ignoreScanHostCheckBox
            // 
            this.ignoreScanHostCheckBox.AutoSize = true;
            this.ignoreScanHostCheckBox.Location = new System.Drawing.Point(6, 336);
            this.ignoreScanHostCheckBox.Name = "ignoreScanHostCheckBox";
            this.ignoreScanHostCheckBox.Size = new System.Drawing.Size(109, 17);
            this.ignoreScanHostCheckBox.TabIndex = 163;
            this.ignoreScanHostCheckBox.Text = "Ignore Scan Host";
            this.ignoreScanHostCheckBox.UseVisualStyleBackColor = true;
            this.ignoreScanHostCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipVMwareCheckBox
            // 
            this.skipVMwareCheckBox.AutoSize = true;
            this.skipVMwareCheckBox.Location = new System.Drawing.Point(6, 313);
            this.skipVMwareCheckBox.Name = "skipVMwareCheckBox";
            this.skipVMwareCheckBox.Size = new System.Drawing.Size(89, 17);
            this.skipVMwareCheckBox.TabIndex = 162;
            this.skipVMwareCheckBox.Text = "Skip VMware";
            this.skipVMwareCheckBox.UseVisualStyleBackColor = true;
            this.skipVMwareCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipLogonEventsCheckBox
            // 
            this.skipLogonEventsCheckBox.AutoSize = true;
            this.skipLogonEventsCheckBox.Location = new System.Drawing.Point(6, 221);
            this.skipLogonEventsCheckBox.Name = "skipLogonEventsCheckBox";
            this.skipLogonEventsCheckBox.Size = new System.Drawing.Size(116, 17);
            this.skipLogonEventsCheckBox.TabIndex = 142;
            this.skipLogonEventsCheckBox.Text = "Skip Logon Events";
            this.skipLogonEventsCheckBox.UseVisualStyleBackColor = true;
            this.skipLogonEventsCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipAdComputersCheckBox
            // 
            this.skipAdComputersCheckBox.AutoSize = true;
            this.skipAdComputersCheckBox.Location = new System.Drawing.Point(6, 198);
            this.skipAdComputersCheckBox.Name = "skipAdComputersCheckBox";
            this.skipAdComputersCheckBox.Size = new System.Drawing.Size(204, 17);
            this.skipAdComputersCheckBox.TabIndex = 141;
            this.skipAdComputersCheckBox.Text = "Skip Active Directory Computer Query";
            this.skipAdComputersCheckBox.UseVisualStyleBackColor = true;
            this.skipAdComputersCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipDhcpCheckBox
            // 
            this.skipDhcpCheckBox.AutoSize = true;
            this.skipDhcpCheckBox.Location = new System.Drawing.Point(6, 175);
            this.skipDhcpCheckBox.Name = "skipDhcpCheckBox";
            this.skipDhcpCheckBox.Size = new System.Drawing.Size(76, 17);
            this.skipDhcpCheckBox.TabIndex = 140;
            this.skipDhcpCheckBox.Text = "Skip Dhcp";
            this.skipDhcpCheckBox.UseVisualStyleBackColor = true;
            this.skipDhcpCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipWhoIsCheckBox
            // 
            this.skipWhoIsCheckBox.AutoSize = true;
            this.skipWhoIsCheckBox.Location = new System.Drawing.Point(6, 267);
            this.skipWhoIsCheckBox.Name = "skipWhoIsCheckBox";
            this.skipWhoIsCheckBox.Size = new System.Drawing.Size(87, 17);
            this.skipWhoIsCheckBox.TabIndex = 139;
            this.skipWhoIsCheckBox.Text = "Skip WHOIS";
            this.skipWhoIsCheckBox.UseVisualStyleBackColor = true;
            this.skipWhoIsCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipEventlogsCheckBox
            // 
            this.skipEventlogsCheckBox.AutoSize = true;
            this.skipEventlogsCheckBox.Location = new System.Drawing.Point(6, 152);
            this.skipEventlogsCheckBox.Name = "skipEventlogsCheckBox";
            this.skipEventlogsCheckBox.Size = new System.Drawing.Size(97, 17);
            this.skipEventlogsCheckBox.TabIndex = 136;
            this.skipEventlogsCheckBox.Text = "Skip Eventlogs";
            this.skipEventlogsCheckBox.UseVisualStyleBackColor = true;
            this.skipEventlogsCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipSpeedChecksCheckBox
            // 
            this.skipSpeedChecksCheckBox.AutoSize = true;
            this.skipSpeedChecksCheckBox.Location = new System.Drawing.Point(6, 290);
            this.skipSpeedChecksCheckBox.Name = "skipSpeedChecksCheckBox";
            this.skipSpeedChecksCheckBox.Size = new System.Drawing.Size(159, 17);
            this.skipSpeedChecksCheckBox.TabIndex = 160;
            this.skipSpeedChecksCheckBox.Text = "Skip Internet Speed Checks";
            this.skipSpeedChecksCheckBox.UseVisualStyleBackColor = true;
            this.skipSpeedChecksCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipSqlCheckBox
            // 
            this.skipSqlCheckBox.AutoSize = true;
            this.skipSqlCheckBox.Location = new System.Drawing.Point(6, 129);
            this.skipSqlCheckBox.Name = "skipSqlCheckBox";
            this.skipSqlCheckBox.Size = new System.Drawing.Size(110, 17);
            this.skipSqlCheckBox.TabIndex = 135;
            this.skipSqlCheckBox.Text = "Skip SQL Servers";
            this.skipSqlCheckBox.UseVisualStyleBackColor = true;
            this.skipSqlCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipInternetCheckBox
            // 
            this.skipInternetCheckBox.AutoSize = true;
            this.skipInternetCheckBox.Location = new System.Drawing.Point(6, 244);
            this.skipInternetCheckBox.Name = "skipInternetCheckBox";
            this.skipInternetCheckBox.Size = new System.Drawing.Size(117, 17);
            this.skipInternetCheckBox.TabIndex = 145;
            this.skipInternetCheckBox.Text = "Skip Internet Trace";
            this.skipInternetCheckBox.UseVisualStyleBackColor = true;
            this.skipInternetCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipNetworkCheckBox
            // 
            this.skipNetworkCheckBox.AutoSize = true;
            this.skipNetworkCheckBox.Location = new System.Drawing.Point(6, 106);
            this.skipNetworkCheckBox.Name = "skipNetworkCheckBox";
            this.skipNetworkCheckBox.Size = new System.Drawing.Size(90, 17);
            this.skipNetworkCheckBox.TabIndex = 134;
            this.skipNetworkCheckBox.Text = "Skip Network";
            this.skipNetworkCheckBox.UseVisualStyleBackColor = true;
            this.skipNetworkCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // skipDcCheckBox
            // 
            this.skipDcCheckBox.AutoSize = true;
            this.skipDcCheckBox.Location = new System.Drawing.Point(6, 83);
            this.skipDcCheckBox.Name = "skipDcCheckBox";
            this.skipDcCheckBox.Size = new System.Drawing.Size(125, 17);
            this.skipDcCheckBox.TabIndex = 132;
            this.skipDcCheckBox.Text = "Skip Active Directory";
            this.skipDcCheckBox.UseVisualStyleBackColor = true;
            this.skipDcCheckBox.CheckedChanged += new System.EventHandler(this.ndfCheckBox_CheckedChanged);
            // 
            // speedCheckGroupBox
            // 
            this.speedCheckGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.speedCheckGroupBox.ContextMenuStrip = this.speedCheckCntextMenuStrip;
            this.speedCheckGroupBox.Controls.Add(this.ndtLabel);
            this.speedCheckGroupBox.Controls.Add(this.label2);
            this.speedCheckGroupBox.Location = new System.Drawing.Point(289, 12);
            this.speedCheckGroupBox.Name = "speedCheckGroupBox";
            this.speedCheckGroupBox.Size = new System.Drawing.Size(387, 410);
            this.speedCheckGroupBox.TabIndex = 134;
            this.speedCheckGroupBox.TabStop = false;
            this.speedCheckGroupBox.Text = "Internet Speed Check Sites";
            // 
            // speedCheckCntextMenuStrip
            // 
            this.speedCheckCntextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkAllToolStripMenuItem,
            this.uncheckAllToolStripMenuItem});
            this.speedCheckCntextMenuStrip.Name = "speedCheckCntextMenuStrip";
            this.speedCheckCntextMenuStrip.Size = new System.Drawing.Size(165, 48);
            // 
            // checkAllToolStripMenuItem
            // 
            this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
            this.checkAllToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.checkAllToolStripMenuItem.Text = "Check All Sites";
            this.checkAllToolStripMenuItem.Click += new System.EventHandler(this.checkAllToolStripMenuItem_Click);
            // 
            // uncheckAllToolStripMenuItem
            // 
            this.uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
            this.uncheckAllToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.uncheckAllToolStripMenuItem.Text = "Uncheck All Sites";
            this.uncheckAllToolStripMenuItem.Click += new System.EventHandler(this.uncheckAllToolStripMenuItem_Click);
            // 
            // ndtLabel
            // 
            this.ndtLabel.ForeColor = System.Drawing.Color.Red;
            this.ndtLabel.Location = new System.Drawing.Point(3, 291);
            this.ndtLabel.Name = "ndtLabel";
            this.ndtLabel.Size = new System.Drawing.Size(363, 27);
            this.ndtLabel.TabIndex = 147;
            this.ndtLabel.Text = "At least one option needs to be checked when the internet speed checks option was selected.";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(337, 16);
            this.label2.TabIndex = 133;
            this.label2.Text = "Check the sites you wish to perform speed tests.";
            // 
            // securityOptionsGroupBox
            // 
            this.securityOptionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.securityOptionsGroupBox.ContextMenuStrip = this.sdfContextMenuStrip;
            this.securityOptionsGroupBox.Controls.Add(this.sdfLabel);
            this.securityOptionsGroupBox.Controls.Add(this.skipSdfUsbCheckBox);
            this.securityOptionsGroupBox.Controls.Add(this.label3);
            this.securityOptionsGroupBox.Controls.Add(this.skipSdfScreenSaverCheckBox);
            this.securityOptionsGroupBox.Controls.Add(this.skipSdfRsopCheckBox);
            this.securityOptionsGroupBox.Controls.Add(this.skipSdfWifiCheckBox);
            this.securityOptionsGroupBox.Controls.Add(this.skipSdfUrlCheckBox);
            this.securityOptionsGroupBox.Controls.Add(this.skipSdfInternetCheckBox);
            this.securityOptionsGroupBox.Controls.Add(this.skipSdfPortCheckBox);
            this.securityOptionsGroupBox.Location = new System.Drawing.Point(682, 12);
            this.securityOptionsGroupBox.Name = "securityOptionsGroupBox";
            this.securityOptionsGroupBox.Size = new System.Drawing.Size(273, 410);
            this.securityOptionsGroupBox.TabIndex = 165;
            this.securityOptionsGroupBox.TabStop = false;
            this.securityOptionsGroupBox.Text = "Security Data Collector Options";
            // 
            // sdfContextMenuStrip
            // 
            this.sdfContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2});
            this.sdfContextMenuStrip.Name = "optionsContextMenuStrip";
            this.sdfContextMenuStrip.Size = new System.Drawing.Size(183, 70);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItem1.Text = "Check All Options";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItem2.Text = "Uncheck All Options";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // sdfLabel
            // 
            this.sdfLabel.ForeColor = System.Drawing.Color.Red;
            this.sdfLabel.Location = new System.Drawing.Point(3, 245);
            this.sdfLabel.Name = "sdfLabel";
            this.sdfLabel.Size = new System.Drawing.Size(264, 39);
            this.sdfLabel.TabIndex = 146;
            this.sdfLabel.Text = "At least one option needs to be unchecked when the security option was selected.";
            // 
            // skipSdfUsbCheckBox
            // 
            this.skipSdfUsbCheckBox.AutoSize = true;
            this.skipSdfUsbCheckBox.Location = new System.Drawing.Point(6, 198);
            this.skipSdfUsbCheckBox.Name = "skipSdfUsbCheckBox";
            this.skipSdfUsbCheckBox.Size = new System.Drawing.Size(121, 17);
            this.skipSdfUsbCheckBox.TabIndex = 142;
            this.skipSdfUsbCheckBox.Text = "Skip USB Detection";
            this.skipSdfUsbCheckBox.UseVisualStyleBackColor = true;
            this.skipSdfUsbCheckBox.CheckedChanged += new System.EventHandler(this.sdfPortCheckBox_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(267, 43);
            this.label3.TabIndex = 132;
            this.label3.Text = "These options are used for advanced troubleshooting. They are usually only used when working with a DalbeTro support engineer.";
            // 
            // skipSdfScreenSaverCheckBox
            // 
            this.skipSdfScreenSaverCheckBox.AutoSize = true;
            this.skipSdfScreenSaverCheckBox.Location = new System.Drawing.Point(6, 175);
            this.skipSdfScreenSaverCheckBox.Name = "skipSdfScreenSaverCheckBox";
            this.skipSdfScreenSaverCheckBox.Size = new System.Drawing.Size(156, 17);
            this.skipSdfScreenSaverCheckBox.TabIndex = 141;
            this.skipSdfScreenSaverCheckBox.Text = "Skip Screen Saver Settings";
            this.skipSdfScreenSaverCheckBox.UseVisualStyleBackColor = true;
            this.skipSdfScreenSaverCheckBox.CheckedChanged += new System.EventHandler(this.sdfPortCheckBox_CheckedChanged);
            // 
            // skipSdfRsopCheckBox
            // 
            this.skipSdfRsopCheckBox.AutoSize = true;
            this.skipSdfRsopCheckBox.Location = new System.Drawing.Point(6, 152);
            this.skipSdfRsopCheckBox.Name = "skipSdfRsopCheckBox";
            this.skipSdfRsopCheckBox.Size = new System.Drawing.Size(125, 17);
            this.skipSdfRsopCheckBox.TabIndex = 140;
            this.skipSdfRsopCheckBox.Text = "Skip Policies (RSOP)";
            this.skipSdfRsopCheckBox.UseVisualStyleBackColor = true;
            this.skipSdfRsopCheckBox.CheckedChanged += new System.EventHandler(this.sdfPortCheckBox_CheckedChanged);
            // 
            // skipSdfWifiCheckBox
            // 
            this.skipSdfWifiCheckBox.AutoSize = true;
            this.skipSdfWifiCheckBox.Location = new System.Drawing.Point(6, 129);
            this.skipSdfWifiCheckBox.Name = "skipSdfWifiCheckBox";
            this.skipSdfWifiCheckBox.Size = new System.Drawing.Size(94, 17);
            this.skipSdfWifiCheckBox.TabIndex = 136;
            this.skipSdfWifiCheckBox.Text = "Skip Wifi Data";
            this.skipSdfWifiCheckBox.UseVisualStyleBackColor = true;
            this.skipSdfWifiCheckBox.CheckedChanged += new System.EventHandler(this.sdfPortCheckBox_CheckedChanged);
            // 
            // skipSdfUrlCheckBox
            // 
            this.skipSdfUrlCheckBox.AutoSize = true;
            this.skipSdfUrlCheckBox.Location = new System.Drawing.Point(6, 106);
            this.skipSdfUrlCheckBox.Name = "skipSdfUrlCheckBox";
            this.skipSdfUrlCheckBox.Size = new System.Drawing.Size(110, 17);
            this.skipSdfUrlCheckBox.TabIndex = 135;
            this.skipSdfUrlCheckBox.Text = "Skip URL Testing";
            this.skipSdfUrlCheckBox.UseVisualStyleBackColor = true;
            this.skipSdfUrlCheckBox.CheckedChanged += new System.EventHandler(this.sdfPortCheckBox_CheckedChanged);
            // 
            // skipSdfInternetCheckBox
            // 
            this.skipSdfInternetCheckBox.AutoSize = true;
            this.skipSdfInternetCheckBox.Location = new System.Drawing.Point(6, 221);
            this.skipSdfInternetCheckBox.Name = "skipSdfInternetCheckBox";
            this.skipSdfInternetCheckBox.Size = new System.Drawing.Size(146, 17);
            this.skipSdfInternetCheckBox.TabIndex = 145;
            this.skipSdfInternetCheckBox.Text = "Skip Internet Accessibility";
            this.skipSdfInternetCheckBox.UseVisualStyleBackColor = true;
            this.skipSdfInternetCheckBox.CheckedChanged += new System.EventHandler(this.sdfPortCheckBox_CheckedChanged);
            // 
            // skipSdfPortCheckBox
            // 
            this.skipSdfPortCheckBox.AutoSize = true;
            this.skipSdfPortCheckBox.Location = new System.Drawing.Point(6, 83);
            this.skipSdfPortCheckBox.Name = "skipSdfPortCheckBox";
            this.skipSdfPortCheckBox.Size = new System.Drawing.Size(107, 17);
            this.skipSdfPortCheckBox.TabIndex = 134;
            this.skipSdfPortCheckBox.Text = "Skip Port Testing";
            this.skipSdfPortCheckBox.UseVisualStyleBackColor = true;
            this.skipSdfPortCheckBox.CheckedChanged += new System.EventHandler(this.sdfPortCheckBox_CheckedChanged);
            // 
            // AdvancedForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(963, 461);
            this.Controls.Add(this.securityOptionsGroupBox);
            this.Controls.Add(this.speedCheckGroupBox);
            this.Controls.Add(this.optionsGroupBox);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Troubleshooting Options";
            this.optionsGroupBox.ResumeLayout(false);
            this.optionsGroupBox.PerformLayout();
            this.optionsContextMenuStrip.ResumeLayout(false);
            this.speedCheckGroupBox.ResumeLayout(false);
            this.speedCheckCntextMenuStrip.ResumeLayout(false);
            this.securityOptionsGroupBox.ResumeLayout(false);
            this.securityOptionsGroupBox.PerformLayout();
            this.sdfContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox optionsGroupBox;
        private System.Windows.Forms.CheckBox skipSqlCheckBox;
        private System.Windows.Forms.CheckBox skipNetworkCheckBox;
        private System.Windows.Forms.CheckBox skipDcCheckBox;
        private System.Windows.Forms.CheckBox skipEventlogsCheckBox;
        private System.Windows.Forms.CheckBox skipInternetCheckBox;
        private System.Windows.Forms.CheckBox skipSpeedChecksCheckBox;
        private System.Windows.Forms.CheckBox skipWhoIsCheckBox;
        private System.Windows.Forms.CheckBox skipDhcpCheckBox;
        private System.Windows.Forms.CheckBox skipAdComputersCheckBox;
        private System.Windows.Forms.CheckBox skipLogonEventsCheckBox;
        private System.Windows.Forms.GroupBox speedCheckGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ContextMenuStrip speedCheckCntextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem checkAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uncheckAllToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip optionsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem checkAllToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem uncheckAllToolStripMenuItem1;
        private System.Windows.Forms.CheckBox ignoreScanHostCheckBox;
        private System.Windows.Forms.CheckBox skipIdAgentCheckBox;
        private System.Windows.Forms.CheckBox skipVMwareCheckBox;
        private System.Windows.Forms.GroupBox securityOptionsGroupBox;
        private System.Windows.Forms.CheckBox skipSdfUsbCheckBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox skipSdfScreenSaverCheckBox;
        private System.Windows.Forms.CheckBox skipSdfRsopCheckBox;
        private System.Windows.Forms.CheckBox skipSdfWifiCheckBox;
        private System.Windows.Forms.CheckBox skipSdfUrlCheckBox;
        private System.Windows.Forms.CheckBox skipSdfInternetCheckBox;
        private System.Windows.Forms.CheckBox skipSdfPortCheckBox;
        private System.Windows.Forms.ContextMenuStrip sdfContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.Label ndfLabel;
        private System.Windows.Forms.Label sdfLabel;
        private System.Windows.Forms.Label ndtLabel;
    }
}
