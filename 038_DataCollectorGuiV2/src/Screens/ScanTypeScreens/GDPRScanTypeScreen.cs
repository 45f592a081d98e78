/*
 * Offers the GDPR version of the local scan choice: quick or deep, with PDF scanning allowed only
 * for deep scans. LoadSettings and OnFinish copy the choice between the radios or checkbox and the
 * shared static WizardData fields. The event handlers make the labels select their radios, tie the
 * PDF checkbox's enabled state to Deep, and warn the user before PDF scanning is kept.
 */
using DataCollectorGuiV2.Controls;
using DataCollectorGuiV2.Screens.ScanTypeScreens;
using DataCollectorGuiV2.Wizard;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
	public class GDPRScanTypeScreen : ScanTypeSubScreen
	{
		public GDPRScanTypeScreen(ScanTypeScreen scanTypeScreen)
		{
			this.InitializeComponent();
			this.parent = scanTypeScreen;
		}

		public override void LoadSettings()
		{
			// Only the exact string "deep" selects Deep. When this turns Deep on, the
			// CheckedChanged handler enables the PDF checkbox before the next line sets its value.
			this.gdprDeepRadio.Checked = (WizardData.runGdprScanType == "deep");
			if (this.gdprDeepRadio.Checked)
			{
				this.gdprPdfCheckbox.Checked = WizardData.fileScannerPdf;
				return;
			}
			this.gdprPdfCheckbox.Checked = false;
		}

		public override void OnFinish()
		{
			// The sdf, cdf and ndf flags are fixed here for both scan types. The PDF flag is
			// stored only when Deep is selected, so after a quick scan it keeps whatever it held
			// before.
			WizardData.sdfChecked = true;
			WizardData.cdfChecked = true;
			WizardData.ndfChecked = false;
			if (this.gdprDeepRadio.Checked)
			{
				WizardData.runGdprScanType = "deep";
				WizardData.fileScannerPdf = this.gdprPdfCheckbox.Checked;
				return;
			}
			WizardData.runGdprScanType = "quick";
		}

		private void gdprQuickLabel_Click(object sender, EventArgs e)
		{
			this.gdprQuickRadio.Checked = true;
		}

		private void gdprDeepLabel_Click(object sender, EventArgs e)
		{
			this.gdprDeepRadio.Checked = true;
		}

		private void deepSelection_Changed(object sender, EventArgs e)
		{
			this.gdprPdfCheckbox.Enabled = this.gdprDeepRadio.Checked;
		}

		private void pdfCheck_Changed(object sender, EventArgs e)
		{
			// Cancel unchecks the box, which raises CheckedChanged again. Because Checked is now
			// false, no second dialog appears. Setting Checked in LoadSettings also reaches this
			// handler.
			if (this.gdprPdfCheckbox.Checked && MessageBox.Show("Scanning .PDF files may substantially increase the amount of time necessary to perform this data collection.", "Warning", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
			{
				this.gdprPdfCheckbox.Checked = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.instructionLabel = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.myGroupBox1 = new DataCollectorGuiV2.Controls.MyGroupBox();
			this.hipaaLocalPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.gdprPdfLabel = new System.Windows.Forms.Label();
			this.gdprPdfCheckbox = new DataCollectorGuiV2.Controls.MyCheckBox();
			this.gdprDeepLabel = new System.Windows.Forms.Label();
			this.gdprQuickLabel = new System.Windows.Forms.Label();
			this.gdprDeepRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
			this.gdprQuickRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.LocalLabel = new System.Windows.Forms.Label();
			this.myGroupBox1.SuspendLayout();
			this.hipaaLocalPanel.SuspendLayout();
			base.SuspendLayout();
			this.instructionLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.instructionLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.instructionLabel.Location = new System.Drawing.Point(0, 41);
			this.instructionLabel.Name = "instructionLabel";
			this.instructionLabel.Size = new System.Drawing.Size(630, 50);
			this.instructionLabel.TabIndex = 25;
			this.instructionLabel.Text = "Select the type of GDPR data collection to perform";
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Calibri", 16f, System.Drawing.FontStyle.Bold);
			this.label4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label4.Location = new System.Drawing.Point(0, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(298, 27);
			this.label4.TabIndex = 22;
			this.label4.Text = "Select type of scan to perform  ";
			this.myGroupBox1.Controls.Add(this.hipaaLocalPanel);
			this.myGroupBox1.Controls.Add(this.LocalLabel);
			this.myGroupBox1.Font = new System.Drawing.Font("Calibri", 14.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.myGroupBox1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.myGroupBox1.Location = new System.Drawing.Point(3, 82);
			this.myGroupBox1.Name = "myGroupBox1";
			this.myGroupBox1.Size = new System.Drawing.Size(428, 205);
			this.myGroupBox1.TabIndex = 32;
			this.myGroupBox1.TabStop = false;
			this.myGroupBox1.Text = "GDPR Local Computer Data Collector";
			this.hipaaLocalPanel.Controls.Add(this.label1);
			this.hipaaLocalPanel.Controls.Add(this.gdprPdfLabel);
			this.hipaaLocalPanel.Controls.Add(this.gdprPdfCheckbox);
			this.hipaaLocalPanel.Controls.Add(this.gdprDeepLabel);
			this.hipaaLocalPanel.Controls.Add(this.gdprQuickLabel);
			this.hipaaLocalPanel.Controls.Add(this.gdprDeepRadio);
			this.hipaaLocalPanel.Controls.Add(this.gdprQuickRadio);
			this.hipaaLocalPanel.Controls.Add(this.label3);
			this.hipaaLocalPanel.Location = new System.Drawing.Point(14, 64);
			this.hipaaLocalPanel.Name = "hipaaLocalPanel";
			this.hipaaLocalPanel.Size = new System.Drawing.Size(305, 136);
			this.hipaaLocalPanel.TabIndex = 33;
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label1.Location = new System.Drawing.Point(28, 81);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(137, 19);
			this.label1.TabIndex = 38;
			this.label1.Text = "Deep Scan Options";
			this.gdprPdfLabel.AutoSize = true;
			this.gdprPdfLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.gdprPdfLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.gdprPdfLabel.Location = new System.Drawing.Point(52, 106);
			this.gdprPdfLabel.Name = "gdprPdfLabel";
			this.gdprPdfLabel.Size = new System.Drawing.Size(195, 19);
			this.gdprPdfLabel.TabIndex = 37;
			this.gdprPdfLabel.Text = "Include scanning of PDF files";
			this.gdprPdfCheckbox.Enabled = false;
			this.gdprPdfCheckbox.Location = new System.Drawing.Point(32, 103);
			this.gdprPdfCheckbox.Name = "gdprPdfCheckbox";
			this.gdprPdfCheckbox.Size = new System.Drawing.Size(24, 24);
			this.gdprPdfCheckbox.TabIndex = 36;
			this.gdprPdfCheckbox.UseVisualStyleBackColor = true;
			this.gdprPdfCheckbox.CheckedChanged += new System.EventHandler(this.pdfCheck_Changed);
			this.gdprDeepLabel.AutoSize = true;
			this.gdprDeepLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.gdprDeepLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.gdprDeepLabel.Location = new System.Drawing.Point(28, 56);
			this.gdprDeepLabel.Name = "gdprDeepLabel";
			this.gdprDeepLabel.Size = new System.Drawing.Size(43, 19);
			this.gdprDeepLabel.TabIndex = 35;
			this.gdprDeepLabel.Text = "Deep";
			this.gdprDeepLabel.Click += new System.EventHandler(this.gdprDeepLabel_Click);
			this.gdprQuickLabel.AutoSize = true;
			this.gdprQuickLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.gdprQuickLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.gdprQuickLabel.Location = new System.Drawing.Point(28, 26);
			this.gdprQuickLabel.Name = "gdprQuickLabel";
			this.gdprQuickLabel.Size = new System.Drawing.Size(46, 19);
			this.gdprQuickLabel.TabIndex = 34;
			this.gdprQuickLabel.Text = "Quick";
			this.gdprQuickLabel.Click += new System.EventHandler(this.gdprQuickLabel_Click);
			this.gdprDeepRadio.Location = new System.Drawing.Point(3, 54);
			this.gdprDeepRadio.Name = "gdprDeepRadio";
			this.gdprDeepRadio.Size = new System.Drawing.Size(104, 24);
			this.gdprDeepRadio.TabIndex = 33;
			this.gdprDeepRadio.TabStop = true;
			this.gdprDeepRadio.UseVisualStyleBackColor = true;
			this.gdprDeepRadio.CheckedChanged += new System.EventHandler(this.deepSelection_Changed);
			this.gdprQuickRadio.Checked = true;
			this.gdprQuickRadio.Location = new System.Drawing.Point(4, 24);
			this.gdprQuickRadio.Name = "gdprQuickRadio";
			this.gdprQuickRadio.Size = new System.Drawing.Size(104, 24);
			this.gdprQuickRadio.TabIndex = 32;
			this.gdprQuickRadio.TabStop = true;
			this.gdprQuickRadio.UseVisualStyleBackColor = true;
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(159, 19);
			this.label3.TabIndex = 31;
			this.label3.Text = "Local GDPR Scan Type";
			this.LocalLabel.Font = new System.Drawing.Font("Calibri", 14f);
			this.LocalLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.LocalLabel.Location = new System.Drawing.Point(13, 29);
			this.LocalLabel.Name = "LocalLabel";
			this.LocalLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.LocalLabel.Size = new System.Drawing.Size(398, 32);
			this.LocalLabel.TabIndex = 32;
			this.LocalLabel.Text = "Collect data on local computer.";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			base.Controls.Add(this.myGroupBox1);
			base.Controls.Add(this.instructionLabel);
			base.Controls.Add(this.label4);
			base.Name = "GDPRScanTypeScreen";
			base.Size = new System.Drawing.Size(630, 510);
			this.myGroupBox1.ResumeLayout(false);
			this.hipaaLocalPanel.ResumeLayout(false);
			this.hipaaLocalPanel.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private ScanTypeScreen parent;

		private Label label4;

		private Label instructionLabel;

		private MyGroupBox myGroupBox1;

		private Panel hipaaLocalPanel;

		private Label label1;

		private Label gdprPdfLabel;

		private MyCheckBox gdprPdfCheckbox;

		private Label gdprDeepLabel;

		private Label gdprQuickLabel;

		private MyRadioButton gdprDeepRadio;

		private MyRadioButton gdprQuickRadio;

		private Label label3;

		private Label LocalLabel;

		private IContainer components = null;
	}
}
