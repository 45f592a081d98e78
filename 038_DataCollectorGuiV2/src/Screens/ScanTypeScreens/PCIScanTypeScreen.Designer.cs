namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    partial class PCIScanTypeScreen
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
            this.netowrkCollectorLabel = new System.Windows.Forms.Label();
            this.instructionLabel = new System.Windows.Forms.Label();
            this.pciNetworkLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.localCollectorLabel = new System.Windows.Forms.Label();
            this.pciLocalLabel = new System.Windows.Forms.Label();
            this.pciLocalPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pciPdfLabel = new System.Windows.Forms.Label();
            this.pciPdfCheckbox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.pciDeepLabel = new System.Windows.Forms.Label();
            this.pciQuickLabel = new System.Windows.Forms.Label();
            this.pciDeepRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
            this.pciQuickRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.pciLocalRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
            this.pciNetworkRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
            this.pciLocalPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // netowrkCollectorLabel
            // 
            this.netowrkCollectorLabel.AutoSize = true;
            this.netowrkCollectorLabel.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Bold);
            this.netowrkCollectorLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.netowrkCollectorLabel.Location = new System.Drawing.Point(0, 85);
            this.netowrkCollectorLabel.Name = "netowrkCollectorLabel";
            this.netowrkCollectorLabel.Size = new System.Drawing.Size(226, 23);
            this.netowrkCollectorLabel.TabIndex = 26;
            this.netowrkCollectorLabel.Text = "PCI Network Data Collector";
            // 
            // instructionLabel
            // 
            this.instructionLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instructionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.instructionLabel.Location = new System.Drawing.Point(0, 41);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(630, 24);
            this.instructionLabel.TabIndex = 25;
            this.instructionLabel.Text = "Select the type of PCI data collection to perform.";
            // 
            // pciNetworkLabel
            // 
            this.pciNetworkLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.pciNetworkLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pciNetworkLabel.Location = new System.Drawing.Point(25, 110);
            this.pciNetworkLabel.Name = "pciNetworkLabel";
            this.pciNetworkLabel.Size = new System.Drawing.Size(605, 24);
            this.pciNetworkLabel.TabIndex = 23;
            this.pciNetworkLabel.Text = "Collect network-wide data using remote protocols.";
            this.pciNetworkLabel.Click += new System.EventHandler(this.pciNetworkLabel_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Calibri", 16F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(298, 27);
            this.label4.TabIndex = 22;
            this.label4.Text = "Select type of scan to perform  ";
            // 
            // localCollectorLabel
            // 
            this.localCollectorLabel.AutoSize = true;
            this.localCollectorLabel.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Bold);
            this.localCollectorLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.localCollectorLabel.Location = new System.Drawing.Point(0, 150);
            this.localCollectorLabel.Name = "localCollectorLabel";
            this.localCollectorLabel.Size = new System.Drawing.Size(279, 23);
            this.localCollectorLabel.TabIndex = 28;
            this.localCollectorLabel.Text = "PCI Local Computer Data Collector";
            // 
            // pciLocalLabel
            // 
            this.pciLocalLabel.Font = new System.Drawing.Font("Calibri", 14F);
            this.pciLocalLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pciLocalLabel.Location = new System.Drawing.Point(25, 175);
            this.pciLocalLabel.Name = "pciLocalLabel";
            this.pciLocalLabel.Size = new System.Drawing.Size(605, 28);
            this.pciLocalLabel.TabIndex = 30;
            this.pciLocalLabel.Text = "Collect data on the local computer.";
            this.pciLocalLabel.Click += new System.EventHandler(this.pciLocalLabel_Click);
            // 
            // pciLocalPanel
            // 
            this.pciLocalPanel.Controls.Add(this.label1);
            this.pciLocalPanel.Controls.Add(this.pciPdfLabel);
            this.pciLocalPanel.Controls.Add(this.pciPdfCheckbox);
            this.pciLocalPanel.Controls.Add(this.pciDeepLabel);
            this.pciLocalPanel.Controls.Add(this.pciQuickLabel);
            this.pciLocalPanel.Controls.Add(this.pciDeepRadio);
            this.pciLocalPanel.Controls.Add(this.pciQuickRadio);
            this.pciLocalPanel.Controls.Add(this.label3);
            this.pciLocalPanel.Location = new System.Drawing.Point(26, 206);
            this.pciLocalPanel.Name = "pciLocalPanel";
            this.pciLocalPanel.Size = new System.Drawing.Size(601, 184);
            this.pciLocalPanel.TabIndex = 31;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Location = new System.Drawing.Point(372, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 19);
            this.label1.TabIndex = 38;
            this.label1.Text = "Deep Scan Options";
            // 
            // pciPdfLabel
            // 
            this.pciPdfLabel.AutoSize = true;
            this.pciPdfLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pciPdfLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pciPdfLabel.Location = new System.Drawing.Point(396, 25);
            this.pciPdfLabel.Name = "pciPdfLabel";
            this.pciPdfLabel.Size = new System.Drawing.Size(195, 19);
            this.pciPdfLabel.TabIndex = 37;
            this.pciPdfLabel.Text = "Include scanning of PDF files";
            // 
            // pciPdfCheckbox
            // 
            this.pciPdfCheckbox.Location = new System.Drawing.Point(376, 22);
            this.pciPdfCheckbox.Name = "pciPdfCheckbox";
            this.pciPdfCheckbox.Size = new System.Drawing.Size(24, 24);
            this.pciPdfCheckbox.TabIndex = 36;
            this.pciPdfCheckbox.UseVisualStyleBackColor = true;
            this.pciPdfCheckbox.CheckedChanged += new System.EventHandler(this.pdfCheck_Changed);
            // 
            // pciDeepLabel
            // 
            this.pciDeepLabel.AutoSize = true;
            this.pciDeepLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pciDeepLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pciDeepLabel.Location = new System.Drawing.Point(28, 56);
            this.pciDeepLabel.Name = "pciDeepLabel";
            this.pciDeepLabel.Size = new System.Drawing.Size(43, 19);
            this.pciDeepLabel.TabIndex = 35;
            this.pciDeepLabel.Text = "Deep";
            this.pciDeepLabel.Click += new System.EventHandler(this.pciDeepLabel_Click);
            // 
            // pciQuickLabel
            // 
            this.pciQuickLabel.AutoSize = true;
            this.pciQuickLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pciQuickLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pciQuickLabel.Location = new System.Drawing.Point(28, 26);
            this.pciQuickLabel.Name = "pciQuickLabel";
            this.pciQuickLabel.Size = new System.Drawing.Size(46, 19);
            this.pciQuickLabel.TabIndex = 34;
            this.pciQuickLabel.Text = "Quick";
            this.pciQuickLabel.Click += new System.EventHandler(this.pciQuickLabel_Click);
            // 
            // pciDeepRadio
            // 
            this.pciDeepRadio.Location = new System.Drawing.Point(3, 54);
            this.pciDeepRadio.Name = "pciDeepRadio";
            this.pciDeepRadio.Size = new System.Drawing.Size(104, 24);
            this.pciDeepRadio.TabIndex = 33;
            this.pciDeepRadio.TabStop = true;
            this.pciDeepRadio.UseVisualStyleBackColor = true;
            this.pciDeepRadio.CheckedChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // pciQuickRadio
            // 
            this.pciQuickRadio.Checked = true;
            this.pciQuickRadio.Location = new System.Drawing.Point(4, 24);
            this.pciQuickRadio.Name = "pciQuickRadio";
            this.pciQuickRadio.Size = new System.Drawing.Size(104, 24);
            this.pciQuickRadio.TabIndex = 32;
            this.pciQuickRadio.TabStop = true;
            this.pciQuickRadio.UseVisualStyleBackColor = true;
            this.pciQuickRadio.CheckedChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(142, 19);
            this.label3.TabIndex = 31;
            this.label3.Text = "Local PCI Scan Type";
            // 
            // pciLocalRadio
            // 
            this.pciLocalRadio.Location = new System.Drawing.Point(5, 176);
            this.pciLocalRadio.Name = "pciLocalRadio";
            this.pciLocalRadio.Size = new System.Drawing.Size(104, 24);
            this.pciLocalRadio.TabIndex = 29;
            this.pciLocalRadio.UseVisualStyleBackColor = true;
            this.pciLocalRadio.CheckedChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // pciNetworkRadio
            // 
            this.pciNetworkRadio.Checked = true;
            this.pciNetworkRadio.Location = new System.Drawing.Point(5, 110);
            this.pciNetworkRadio.Name = "pciNetworkRadio";
            this.pciNetworkRadio.Size = new System.Drawing.Size(104, 24);
            this.pciNetworkRadio.TabIndex = 27;
            this.pciNetworkRadio.TabStop = true;
            this.pciNetworkRadio.UseVisualStyleBackColor = true;
            this.pciNetworkRadio.CheckedChanged += new System.EventHandler(this.controlValueChanged);
            // 
            // PCIScanTypeScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pciLocalPanel);
            this.Controls.Add(this.pciLocalLabel);
            this.Controls.Add(this.pciLocalRadio);
            this.Controls.Add(this.localCollectorLabel);
            this.Controls.Add(this.netowrkCollectorLabel);
            this.Controls.Add(this.instructionLabel);
            this.Controls.Add(this.pciNetworkLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pciNetworkRadio);
            this.Name = "PCIScanTypeScreen";
            this.Size = new System.Drawing.Size(630, 308);
            this.pciLocalPanel.ResumeLayout(false);
            this.pciLocalPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label pciNetworkLabel;
        private System.Windows.Forms.Label instructionLabel;
        private System.Windows.Forms.Label netowrkCollectorLabel;
        private Controls.MyRadioButton pciNetworkRadio;
        private System.Windows.Forms.Label localCollectorLabel;
        private Controls.MyRadioButton pciLocalRadio;
        private System.Windows.Forms.Label pciLocalLabel;
        private System.Windows.Forms.Panel pciLocalPanel;
        private System.Windows.Forms.Label pciPdfLabel;
        private Controls.MyCheckBox pciPdfCheckbox;
        private System.Windows.Forms.Label pciDeepLabel;
        private System.Windows.Forms.Label pciQuickLabel;
        private Controls.MyRadioButton pciDeepRadio;
        private Controls.MyRadioButton pciQuickRadio;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
    }
}
