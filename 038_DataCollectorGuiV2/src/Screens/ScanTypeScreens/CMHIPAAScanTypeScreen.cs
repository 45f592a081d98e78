/*
 * Lets the user choose a quick or deep local HIPAA scan, with optional PDF scanning for deep
 * scans, and moves those choices between the controls and the static WizardData fields.
 * LoadSettings copies WizardData into the controls, and OnFinish writes them back. The handlers
 * keep the PDF checkbox enabled only while Deep is selected, and they ask the user to confirm PDF
 * scanning.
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
	public class CMHIPAAScanTypeScreen : ScanTypeSubScreen
	{
		public CMHIPAAScanTypeScreen(ScanTypeScreen scanTypeScreen)
		{
			this.InitializeComponent();
			this.parent = scanTypeScreen;
		}

		public override void LoadSettings()
		{
			// Any stored value other than "deep", including null, leaves Deep unchecked. When Deep
			// becomes checked, deepSelection_Changed runs first, so the PDF checkbox is enabled
			// before its value is restored.
			this.hipaaDeepRadio.Checked = (WizardData.runBrivoLorHipaaScanType == "deep");
			if (this.hipaaDeepRadio.Checked)
			{
				this.hipaaPdfCheckbox.Checked = WizardData.fileScannerPdf;
				return;
			}
			this.hipaaPdfCheckbox.Checked = false;
		}

		public override void OnFinish()
		{
			// These three flags get the same values whatever the scan type. fileScannerPdf is
			// written only on the deep path, so a quick scan keeps its earlier value.
			WizardData.sdfChecked = true;
			WizardData.cdfChecked = true;
			WizardData.ndfChecked = false;
			if (this.hipaaDeepRadio.Checked)
			{
				WizardData.runBrivoLorHipaaScanType = "deep";
				WizardData.fileScannerPdf = this.hipaaPdfCheckbox.Checked;
				return;
			}
			WizardData.runBrivoLorHipaaScanType = "quick";
		}

		private void hipaaQuickLabel_Click(object sender, EventArgs e)
		{
			this.hipaaQuickRadio.Checked = true;
		}

		private void hipaaDeepLabel_Click(object sender, EventArgs e)
		{
			this.hipaaDeepRadio.Checked = true;
		}

		private void deepSelection_Changed(object sender, EventArgs e)
		{
			this.hipaaPdfCheckbox.Enabled = this.hipaaDeepRadio.Checked;
		}

		private void pdfCheck_Changed(object sender, EventArgs e)
		{
			// This also fires on programmatic changes. Cancel clears the box, which re-enters this
			// handler with Checked false, so the dialog does not show a second time.
			if (this.hipaaPdfCheckbox.Checked && MessageBox.Show("Scanning .PDF files may substantially increase the amount of time necessary to perform this data collection.", "Warning", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
			{
				this.hipaaPdfCheckbox.Checked = false;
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
			this.hipaaPdfLabel = new System.Windows.Forms.Label();
			this.hipaaPdfCheckbox = new DataCollectorGuiV2.Controls.MyCheckBox();
			this.hipaaDeepLabel = new System.Windows.Forms.Label();
			this.hipaaQuickLabel = new System.Windows.Forms.Label();
			this.hipaaDeepRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
			this.hipaaQuickRadio = new DataCollectorGuiV2.Controls.MyRadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.hipaaLocalLabel = new System.Windows.Forms.Label();
			this.myGroupBox1.SuspendLayout();
			this.hipaaLocalPanel.SuspendLayout();
			base.SuspendLayout();
			this.instructionLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.instructionLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.instructionLabel.Location = new System.Drawing.Point(0, 41);
			this.instructionLabel.Name = "instructionLabel";
			this.instructionLabel.Size = new System.Drawing.Size(630, 50);
			this.instructionLabel.TabIndex = 25;
			this.instructionLabel.Text = "Select the type of HIPAA data collection to perform";
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Calibri", 16f, System.Drawing.FontStyle.Bold);
			this.label4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label4.Location = new System.Drawing.Point(0, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(298, 27);
			this.label4.TabIndex = 22;
			this.label4.Text = "Select type of scan to perform  ";
			this.myGroupBox1.Controls.Add(this.hipaaLocalPanel);
			this.myGroupBox1.Controls.Add(this.hipaaLocalLabel);
			this.myGroupBox1.Font = new System.Drawing.Font("Calibri", 14.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.myGroupBox1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.myGroupBox1.Location = new System.Drawing.Point(3, 82);
			this.myGroupBox1.Name = "myGroupBox1";
			this.myGroupBox1.Size = new System.Drawing.Size(428, 205);
			this.myGroupBox1.TabIndex = 32;
			this.myGroupBox1.TabStop = false;
			this.myGroupBox1.Text = "HIPAA Local Computer Data Collector";
			this.hipaaLocalPanel.Controls.Add(this.label1);
			this.hipaaLocalPanel.Controls.Add(this.hipaaPdfLabel);
			this.hipaaLocalPanel.Controls.Add(this.hipaaPdfCheckbox);
			this.hipaaLocalPanel.Controls.Add(this.hipaaDeepLabel);
			this.hipaaLocalPanel.Controls.Add(this.hipaaQuickLabel);
			this.hipaaLocalPanel.Controls.Add(this.hipaaDeepRadio);
			this.hipaaLocalPanel.Controls.Add(this.hipaaQuickRadio);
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
			this.hipaaPdfLabel.AutoSize = true;
			this.hipaaPdfLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.hipaaPdfLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.hipaaPdfLabel.Location = new System.Drawing.Point(52, 106);
			this.hipaaPdfLabel.Name = "hipaaPdfLabel";
			this.hipaaPdfLabel.Size = new System.Drawing.Size(195, 19);
			this.hipaaPdfLabel.TabIndex = 37;
			this.hipaaPdfLabel.Text = "Include scanning of PDF files";
			this.hipaaPdfCheckbox.Enabled = false;
			this.hipaaPdfCheckbox.Location = new System.Drawing.Point(32, 103);
			this.hipaaPdfCheckbox.Name = "hipaaPdfCheckbox";
			this.hipaaPdfCheckbox.Size = new System.Drawing.Size(24, 24);
			this.hipaaPdfCheckbox.TabIndex = 36;
			this.hipaaPdfCheckbox.UseVisualStyleBackColor = true;
			this.hipaaPdfCheckbox.CheckedChanged += new System.EventHandler(this.pdfCheck_Changed);
			this.hipaaDeepLabel.AutoSize = true;
			this.hipaaDeepLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.hipaaDeepLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.hipaaDeepLabel.Location = new System.Drawing.Point(28, 56);
			this.hipaaDeepLabel.Name = "hipaaDeepLabel";
			this.hipaaDeepLabel.Size = new System.Drawing.Size(43, 19);
			this.hipaaDeepLabel.TabIndex = 35;
			this.hipaaDeepLabel.Text = "Deep";
			this.hipaaDeepLabel.Click += new System.EventHandler(this.hipaaDeepLabel_Click);
			this.hipaaQuickLabel.AutoSize = true;
			this.hipaaQuickLabel.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.hipaaQuickLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.hipaaQuickLabel.Location = new System.Drawing.Point(28, 26);
			this.hipaaQuickLabel.Name = "hipaaQuickLabel";
			this.hipaaQuickLabel.Size = new System.Drawing.Size(46, 19);
			this.hipaaQuickLabel.TabIndex = 34;
			this.hipaaQuickLabel.Text = "Quick";
			this.hipaaQuickLabel.Click += new System.EventHandler(this.hipaaQuickLabel_Click);
			this.hipaaDeepRadio.Location = new System.Drawing.Point(3, 54);
			this.hipaaDeepRadio.Name = "hipaaDeepRadio";
			this.hipaaDeepRadio.Size = new System.Drawing.Size(104, 24);
			this.hipaaDeepRadio.TabIndex = 33;
			this.hipaaDeepRadio.TabStop = true;
			this.hipaaDeepRadio.UseVisualStyleBackColor = true;
			this.hipaaDeepRadio.CheckedChanged += new System.EventHandler(this.deepSelection_Changed);
			this.hipaaQuickRadio.Checked = true;
			this.hipaaQuickRadio.Location = new System.Drawing.Point(4, 24);
			this.hipaaQuickRadio.Name = "hipaaQuickRadio";
			this.hipaaQuickRadio.Size = new System.Drawing.Size(104, 24);
			this.hipaaQuickRadio.TabIndex = 32;
			this.hipaaQuickRadio.TabStop = true;
			this.hipaaQuickRadio.UseVisualStyleBackColor = true;
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Calibri", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(163, 19);
			this.label3.TabIndex = 31;
			this.label3.Text = "Local HIPAA Scan Type";
			this.hipaaLocalLabel.Font = new System.Drawing.Font("Calibri", 14f);
			this.hipaaLocalLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.hipaaLocalLabel.Location = new System.Drawing.Point(13, 29);
			this.hipaaLocalLabel.Name = "hipaaLocalLabel";
			this.hipaaLocalLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.hipaaLocalLabel.Size = new System.Drawing.Size(398, 32);
			this.hipaaLocalLabel.TabIndex = 32;
			this.hipaaLocalLabel.Text = "Collect data on local computer.";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			base.Controls.Add(this.myGroupBox1);
			base.Controls.Add(this.instructionLabel);
			base.Controls.Add(this.label4);
			base.Name = "CMHIPAAScanTypeScreen";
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

		private Label hipaaPdfLabel;

		private MyCheckBox hipaaPdfCheckbox;

		private Label hipaaDeepLabel;

		private Label hipaaQuickLabel;

		private MyRadioButton hipaaDeepRadio;

		private MyRadioButton hipaaQuickRadio;

		private Label label3;

		private Label hipaaLocalLabel;

		private IContainer components = null;
	}
}
