namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    partial class ComplianceManangerGRCTypeScreen : ScanTypeSubScreen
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
	        this.label4 = new System.Windows.Forms.Label();
	        this.DataCollectorSettingsGroup = new DataCollectorGuiV2.Controls.MyGroupBox();
	        this.EncryptionButton = new DataCollectorGuiV2.Controls.MyCheckBox();
	        this.AdvancedOptionButton = new System.Windows.Forms.Button();
	        this.EnableEncryptionLabel = new System.Windows.Forms.Label();
	        this.PiiLabel = new System.Windows.Forms.Label();
	        this.piiCheckbox = new DataCollectorGuiV2.Controls.MyCheckBox();
	        this.GDPRLabel = new System.Windows.Forms.Label();
	        this.gdprCheckbox = new DataCollectorGuiV2.Controls.MyCheckBox();
	        this.cardHolderLabel = new System.Windows.Forms.Label();
	        this.cardCheckbox = new DataCollectorGuiV2.Controls.MyCheckBox();
	        this.DeepScanTypeLabel = new System.Windows.Forms.Label();
	        this.hipaaLabel = new System.Windows.Forms.Label();
	        this.hipaaCheckbox = new DataCollectorGuiV2.Controls.MyCheckBox();
	        this.cmLocalPanel = new System.Windows.Forms.Panel();
	        this.cmDeepLabel = new System.Windows.Forms.Label();
	        this.cmQuickLabel = new System.Windows.Forms.Label();
	        this.cmDeepRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
	        this.cmQuickRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
	        this.label3 = new System.Windows.Forms.Label();
	        this.DriveEncryptionLabel = new System.Windows.Forms.Label();
	        this.LocalLabel = new System.Windows.Forms.Label();
	        this.DataCollectorSettingsGroup.SuspendLayout();
	        this.cmLocalPanel.SuspendLayout();
	        this.SuspendLayout();
	        // 
	        // label4
	        // 
	        this.label4.AutoSize = true;
	        this.label4.Font = new System.Drawing.Font("Calibri", 16F, System.Drawing.FontStyle.Bold);
	        this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.label4.Location = new System.Drawing.Point(3, 0);
	        this.label4.Name = "label4";
	        this.label4.Size = new System.Drawing.Size(298, 27);
	        this.label4.TabIndex = 23;
	        this.label4.Text = "Select type of scan to perform  ";
	        // 
	        // DataCollectorSettingsGroup
	        // 
	        this.DataCollectorSettingsGroup.Controls.Add(this.EncryptionButton);
	        this.DataCollectorSettingsGroup.Controls.Add(this.AdvancedOptionButton);
	        this.DataCollectorSettingsGroup.Controls.Add(this.EnableEncryptionLabel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.PiiLabel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.piiCheckbox);
	        this.DataCollectorSettingsGroup.Controls.Add(this.GDPRLabel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.gdprCheckbox);
	        this.DataCollectorSettingsGroup.Controls.Add(this.cardHolderLabel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.cardCheckbox);
	        this.DataCollectorSettingsGroup.Controls.Add(this.DeepScanTypeLabel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.hipaaLabel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.hipaaCheckbox);
	        this.DataCollectorSettingsGroup.Controls.Add(this.cmLocalPanel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.DriveEncryptionLabel);
	        this.DataCollectorSettingsGroup.Controls.Add(this.LocalLabel);
	        this.DataCollectorSettingsGroup.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.DataCollectorSettingsGroup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.DataCollectorSettingsGroup.Location = new System.Drawing.Point(8, 30);
	        this.DataCollectorSettingsGroup.Name = "DataCollectorSettingsGroup";
	        this.DataCollectorSettingsGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
	        this.DataCollectorSettingsGroup.Size = new System.Drawing.Size(558, 275);
	        this.DataCollectorSettingsGroup.TabIndex = 33;
	        this.DataCollectorSettingsGroup.TabStop = false;
	        this.DataCollectorSettingsGroup.Text = "Local Computer Data Collector";
	        // 
	        // EncryptionButton
	        // 
	        this.EncryptionButton.Location = new System.Drawing.Point(358, 194);
	        this.EncryptionButton.Name = "EncryptionButton";
	        this.EncryptionButton.Size = new System.Drawing.Size(24, 24);
	        this.EncryptionButton.TabIndex = 53;
	        this.EncryptionButton.UseVisualStyleBackColor = true;
	        // 
	        // AdvancedOptionButton
	        // 
	        this.AdvancedOptionButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
	        this.AdvancedOptionButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.AdvancedOptionButton.Location = new System.Drawing.Point(359, 222);
	        this.AdvancedOptionButton.Name = "AdvancedOptionButton";
	        this.AdvancedOptionButton.Size = new System.Drawing.Size(178, 40);
	        this.AdvancedOptionButton.TabIndex = 55;
	        this.AdvancedOptionButton.Text = "Advanced Options";
	        this.AdvancedOptionButton.UseVisualStyleBackColor = false;
	        this.AdvancedOptionButton.Click += new System.EventHandler(this.AdvancedOptionButton_Click);
	        // 
	        // EnableEncryptionLabel
	        // 
	        this.EnableEncryptionLabel.AutoSize = true;
	        this.EnableEncryptionLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.EnableEncryptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.EnableEncryptionLabel.Location = new System.Drawing.Point(377, 197);
	        this.EnableEncryptionLabel.Name = "EnableEncryptionLabel";
	        this.EnableEncryptionLabel.Size = new System.Drawing.Size(61, 19);
	        this.EnableEncryptionLabel.TabIndex = 54;
	        this.EnableEncryptionLabel.Text = "Enabled";
	        this.EnableEncryptionLabel.Click += new System.EventHandler(this.EnableEncryptionDetectionLabel_Click);
	        // 
	        // PiiLabel
	        // 
	        this.PiiLabel.AutoSize = true;
	        this.PiiLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.PiiLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.PiiLabel.Location = new System.Drawing.Point(41, 251);
	        this.PiiLabel.Name = "PiiLabel";
	        this.PiiLabel.Size = new System.Drawing.Size(262, 19);
	        this.PiiLabel.TabIndex = 52;
	        this.PiiLabel.Text = "Personally Identifiable Information (PII)";
	        this.PiiLabel.Click += new System.EventHandler(this.PiiLabel_Click);
	        // 
	        // piiCheckbox
	        // 
	        this.piiCheckbox.Location = new System.Drawing.Point(22, 248);
	        this.piiCheckbox.Name = "piiCheckbox";
	        this.piiCheckbox.Size = new System.Drawing.Size(24, 24);
	        this.piiCheckbox.TabIndex = 51;
	        this.piiCheckbox.UseVisualStyleBackColor = true;
	        // 
	        // GDPRLabel
	        // 
	        this.GDPRLabel.AutoSize = true;
	        this.GDPRLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.GDPRLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.GDPRLabel.Location = new System.Drawing.Point(41, 225);
	        this.GDPRLabel.Name = "GDPRLabel";
	        this.GDPRLabel.Size = new System.Drawing.Size(141, 19);
	        this.GDPRLabel.TabIndex = 50;
	        this.GDPRLabel.Text = "GDPR Personal Data";
	        this.GDPRLabel.Click += new System.EventHandler(this.GDPRLabel_Click);
	        // 
	        // gdprCheckbox
	        // 
	        this.gdprCheckbox.Enabled = false;
	        this.gdprCheckbox.Location = new System.Drawing.Point(22, 223);
	        this.gdprCheckbox.Name = "gdprCheckbox";
	        this.gdprCheckbox.Size = new System.Drawing.Size(24, 24);
	        this.gdprCheckbox.TabIndex = 49;
	        this.gdprCheckbox.UseVisualStyleBackColor = true;
	        // 
	        // cardHolderLabel
	        // 
	        this.cardHolderLabel.AutoSize = true;
	        this.cardHolderLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.cardHolderLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.cardHolderLabel.Location = new System.Drawing.Point(41, 200);
	        this.cardHolderLabel.Name = "cardHolderLabel";
	        this.cardHolderLabel.Size = new System.Drawing.Size(150, 19);
	        this.cardHolderLabel.TabIndex = 48;
	        this.cardHolderLabel.Text = "Cardholder Data (PCI)";
	        this.cardHolderLabel.Click += new System.EventHandler(this.cardHolderLabel_Click);
	        // 
	        // cardCheckbox
	        // 
	        this.cardCheckbox.Enabled = false;
	        this.cardCheckbox.Location = new System.Drawing.Point(22, 198);
	        this.cardCheckbox.Name = "cardCheckbox";
	        this.cardCheckbox.Size = new System.Drawing.Size(24, 24);
	        this.cardCheckbox.TabIndex = 47;
	        this.cardCheckbox.UseVisualStyleBackColor = true;
	        // 
	        // DeepScanTypeLabel
	        // 
	        this.DeepScanTypeLabel.AutoSize = true;
	        this.DeepScanTypeLabel.Font = new System.Drawing.Font("Calibri", 12F);
	        this.DeepScanTypeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.DeepScanTypeLabel.Location = new System.Drawing.Point(17, 151);
	        this.DeepScanTypeLabel.Name = "DeepScanTypeLabel";
	        this.DeepScanTypeLabel.Size = new System.Drawing.Size(118, 19);
	        this.DeepScanTypeLabel.TabIndex = 46;
	        this.DeepScanTypeLabel.Text = "Deep Scan Types";
	        // 
	        // hipaaLabel
	        // 
	        this.hipaaLabel.AutoSize = true;
	        this.hipaaLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.hipaaLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.hipaaLabel.Location = new System.Drawing.Point(41, 175);
	        this.hipaaLabel.Name = "hipaaLabel";
	        this.hipaaLabel.Size = new System.Drawing.Size(92, 19);
	        this.hipaaLabel.TabIndex = 45;
	        this.hipaaLabel.Text = "ePHI (HIPAA)\r\n";
	        this.hipaaLabel.Click += new System.EventHandler(this.hipaaLabel_Click);
	        // 
	        // hipaaCheckbox
	        // 
	        this.hipaaCheckbox.Enabled = false;
	        this.hipaaCheckbox.Location = new System.Drawing.Point(22, 173);
	        this.hipaaCheckbox.Name = "hipaaCheckbox";
	        this.hipaaCheckbox.Size = new System.Drawing.Size(24, 24);
	        this.hipaaCheckbox.TabIndex = 44;
	        this.hipaaCheckbox.UseVisualStyleBackColor = true;
	        // 
	        // cmLocalPanel
	        // 
	        this.cmLocalPanel.Controls.Add(this.cmDeepLabel);
	        this.cmLocalPanel.Controls.Add(this.cmQuickLabel);
	        this.cmLocalPanel.Controls.Add(this.cmDeepRadio);
	        this.cmLocalPanel.Controls.Add(this.cmQuickRadio);
	        this.cmLocalPanel.Controls.Add(this.label3);
	        this.cmLocalPanel.Location = new System.Drawing.Point(16, 64);
	        this.cmLocalPanel.Name = "cmLocalPanel";
	        this.cmLocalPanel.Size = new System.Drawing.Size(305, 82);
	        this.cmLocalPanel.TabIndex = 43;
	        // 
	        // cmDeepLabel
	        // 
	        this.cmDeepLabel.AutoSize = true;
	        this.cmDeepLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.cmDeepLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.cmDeepLabel.Location = new System.Drawing.Point(28, 56);
	        this.cmDeepLabel.Name = "cmDeepLabel";
	        this.cmDeepLabel.Size = new System.Drawing.Size(43, 19);
	        this.cmDeepLabel.TabIndex = 35;
	        this.cmDeepLabel.Text = "Deep";
	        this.cmDeepLabel.Click += new System.EventHandler(this.cmDeepLabel_Click);
	        // 
	        // cmQuickLabel
	        // 
	        this.cmQuickLabel.AutoSize = true;
	        this.cmQuickLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.cmQuickLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.cmQuickLabel.Location = new System.Drawing.Point(28, 26);
	        this.cmQuickLabel.Name = "cmQuickLabel";
	        this.cmQuickLabel.Size = new System.Drawing.Size(46, 19);
	        this.cmQuickLabel.TabIndex = 34;
	        this.cmQuickLabel.Text = "Quick";
	        this.cmQuickLabel.Click += new System.EventHandler(this.cmQuickLabel_Click);
	        // 
	        // cmDeepRadio
	        // 
	        this.cmDeepRadio.Location = new System.Drawing.Point(3, 54);
	        this.cmDeepRadio.Name = "cmDeepRadio";
	        this.cmDeepRadio.Size = new System.Drawing.Size(104, 24);
	        this.cmDeepRadio.TabIndex = 33;
	        this.cmDeepRadio.TabStop = true;
	        this.cmDeepRadio.UseVisualStyleBackColor = true;
	        this.cmDeepRadio.CheckedChanged += new System.EventHandler(this.cmDeepRadio_CheckedChanged);
	        // 
	        // cmQuickRadio
	        // 
	        this.cmQuickRadio.Checked = true;
	        this.cmQuickRadio.Location = new System.Drawing.Point(4, 24);
	        this.cmQuickRadio.Name = "cmQuickRadio";
	        this.cmQuickRadio.Size = new System.Drawing.Size(104, 24);
	        this.cmQuickRadio.TabIndex = 32;
	        this.cmQuickRadio.TabStop = true;
	        this.cmQuickRadio.UseVisualStyleBackColor = true;
	        this.cmQuickRadio.CheckedChanged += new System.EventHandler(this.cmQuickRadio_CheckedChanged);
	        // 
	        // label3
	        // 
	        this.label3.AutoSize = true;
	        this.label3.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
	        this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.label3.Location = new System.Drawing.Point(0, 0);
	        this.label3.Name = "label3";
	        this.label3.Size = new System.Drawing.Size(117, 19);
	        this.label3.TabIndex = 31;
	        this.label3.Text = "Local Scan Type";
	        // 
	        // DriveEncryptionLabel
	        // 
	        this.DriveEncryptionLabel.Font = new System.Drawing.Font("Calibri", 12F);
	        this.DriveEncryptionLabel.Location = new System.Drawing.Point(355, 151);
	        this.DriveEncryptionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
	        this.DriveEncryptionLabel.Name = "DriveEncryptionLabel";
	        this.DriveEncryptionLabel.Size = new System.Drawing.Size(167, 38);
	        this.DriveEncryptionLabel.TabIndex = 41;
	        this.DriveEncryptionLabel.Text = "Perform Computer Drive Encryption Detection";
	        // 
	        // LocalLabel
	        // 
	        this.LocalLabel.Font = new System.Drawing.Font("Calibri", 14F);
	        this.LocalLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
	        this.LocalLabel.Location = new System.Drawing.Point(13, 29);
	        this.LocalLabel.Name = "LocalLabel";
	        this.LocalLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
	        this.LocalLabel.Size = new System.Drawing.Size(254, 32);
	        this.LocalLabel.TabIndex = 32;
	        this.LocalLabel.Text = "Collect data on local computer.";
	        // 
	        // ComplianceManangerGRCTypeScreen
	        // 
	        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.BackColor = System.Drawing.Color.White;
	        this.Controls.Add(this.label4);
	        this.Controls.Add(this.DataCollectorSettingsGroup);
	        this.Name = "ComplianceManangerGRCTypeScreen";
	        this.Size = new System.Drawing.Size(630, 308);
	        this.DataCollectorSettingsGroup.ResumeLayout(false);
	        this.DataCollectorSettingsGroup.PerformLayout();
	        this.cmLocalPanel.ResumeLayout(false);
	        this.cmLocalPanel.PerformLayout();
	        this.ResumeLayout(false);
	        this.PerformLayout();

        }

        #endregion
        
        
        
    }
}
