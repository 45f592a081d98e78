/*
 * Lets the user pick file-scanning settings on one wizard screen and copies them between the
 * shared WizardData fields and the screen's controls. LoadSettings pushes the stored PII, PDF and
 * ZIP flags and the PDF timeout into the check boxes and spinner, and OnFinish writes them back.
 * Clicking a text label toggles its check box. CheckedChanged handlers enable the ZIP/PDF options
 * panel only while PII is checked, and the timeout panel only while PDF is checked.
 */
using System;
using System.Windows.Forms;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    public class FileScannerScreen : WizardScreen
    {
		#region Winform Designer generated code
		private Label notesLabel;
		private Label label1;
		private Label piiLabel;
		private Controls.MyCheckBox piiCheckBox;
		private Label zipLabel;
		private Controls.MyCheckBox zipCheckBox;
		private Label label3;
		private System.ComponentModel.IContainer components = null;
		private Panel optionsPanel;
		private Label pdfLabel;
		private Controls.MyCheckBox pdfCheckBox;
		private Label pdfTimeoutLabel;
		private Controls.MyNumericUpDown pdfNumericUpDown;
		private Label pdfMinLabel;
		private Panel pdfPanel;

		public FileScannerScreen()
        {
            InitializeComponent();
            screenTitle = "File Scanner";
        }

		private void piiLabel_Click(object sender, EventArgs e)
		{
			piiCheckBox.Checked = !piiCheckBox.Checked;
		}

		private void piiCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The options panel starts disabled, so it becomes usable only once PII is checked,
			// either by the user or by LoadSettings restoring a stored true.
			optionsPanel.Enabled = piiCheckBox.Checked;
		}

		private void zipLabel_Click(object sender, EventArgs e)
		{
			zipCheckBox.Checked = !zipCheckBox.Checked;
		}

		private void pdfLabel_Click(object sender, EventArgs e)
		{
			pdfCheckBox.Checked = !pdfCheckBox.Checked;
		}

		private void pdfCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			pdfPanel.Enabled = pdfCheckBox.Checked;
		}

		public override void LoadSettings()
		{
			piiCheckBox.Checked = WizardData.fileScannerPii;
			pdfCheckBox.Checked = WizardData.fileScannerPdf;
			zipCheckBox.Checked = WizardData.fileScannerZip;
			// The stored timeout must lie within the spinner's 1 to 60 range, or NumericUpDown
			// throws ArgumentOutOfRangeException; a stored 0, for example, fails here.
			pdfNumericUpDown.Value = WizardData.fileScannerPdfTimeout;
			base.LoadSettings();
		}

		public override bool OnFinish()
		{
			WizardData.fileScannerPii = piiCheckBox.Checked;
			WizardData.fileScannerPdf = pdfCheckBox.Checked;
			WizardData.fileScannerZip = zipCheckBox.Checked;
			// The cast to int drops any fractional part of the spinner's decimal value.
			WizardData.fileScannerPdfTimeout = (int)pdfNumericUpDown.Value;
			return base.OnFinish();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.notesLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.piiLabel = new System.Windows.Forms.Label();
			this.piiCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
			this.zipLabel = new System.Windows.Forms.Label();
			this.zipCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.optionsPanel = new System.Windows.Forms.Panel();
			this.pdfPanel = new System.Windows.Forms.Panel();
			this.pdfNumericUpDown = new DataCollectorGuiV2.Controls.MyNumericUpDown();
			this.pdfMinLabel = new System.Windows.Forms.Label();
			this.pdfTimeoutLabel = new System.Windows.Forms.Label();
			this.pdfLabel = new System.Windows.Forms.Label();
			this.pdfCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
			this.optionsPanel.SuspendLayout();
			this.pdfPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pdfNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// notesLabel
			// 
			this.notesLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.notesLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.notesLabel.Location = new System.Drawing.Point(0, 0);
			this.notesLabel.Name = "notesLabel";
			this.notesLabel.Size = new System.Drawing.Size(630, 26);
			this.notesLabel.TabIndex = 28;
			this.notesLabel.Text = "NOTE: File scanning can cause a temporary increase in resource utilization.";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label1.Location = new System.Drawing.Point(0, 39);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(630, 26);
			this.label1.TabIndex = 29;
			this.label1.Text = "Scan Types:";
			// 
			// piiLabel
			// 
			this.piiLabel.AutoSize = true;
			this.piiLabel.Font = new System.Drawing.Font("Calibri", 14F);
			this.piiLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.piiLabel.Location = new System.Drawing.Point(47, 68);
			this.piiLabel.Name = "piiLabel";
			this.piiLabel.Size = new System.Drawing.Size(318, 23);
			this.piiLabel.TabIndex = 41;
			this.piiLabel.Text = "Personally Identifiable Information (PII)";
			this.piiLabel.Click += new System.EventHandler(this.piiLabel_Click);
			// 
			// piiCheckBox
			// 
			this.piiCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.piiCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
			this.piiCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.piiCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.piiCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.piiCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.piiCheckBox.Location = new System.Drawing.Point(22, 68);
			this.piiCheckBox.Name = "piiCheckBox";
			this.piiCheckBox.Size = new System.Drawing.Size(31, 24);
			this.piiCheckBox.TabIndex = 42;
			this.piiCheckBox.Text = " ";
			this.piiCheckBox.UseVisualStyleBackColor = true;
			this.piiCheckBox.CheckedChanged += new System.EventHandler(this.piiCheckBox_CheckedChanged);
			// 
			// zipLabel
			// 
			this.zipLabel.AutoSize = true;
			this.zipLabel.Font = new System.Drawing.Font("Calibri", 14F);
			this.zipLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.zipLabel.Location = new System.Drawing.Point(47, 29);
			this.zipLabel.Name = "zipLabel";
			this.zipLabel.Size = new System.Drawing.Size(252, 23);
			this.zipLabel.TabIndex = 44;
			this.zipLabel.Text = "Include the scanning of ZIP files";
			this.zipLabel.Click += new System.EventHandler(this.zipLabel_Click);
			// 
			// zipCheckBox
			// 
			this.zipCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.zipCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
			this.zipCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.zipCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.zipCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.zipCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.zipCheckBox.Location = new System.Drawing.Point(22, 29);
			this.zipCheckBox.Name = "zipCheckBox";
			this.zipCheckBox.Size = new System.Drawing.Size(31, 24);
			this.zipCheckBox.TabIndex = 45;
			this.zipCheckBox.Text = " ";
			this.zipCheckBox.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label3.Location = new System.Drawing.Point(0, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(630, 26);
			this.label3.TabIndex = 43;
			this.label3.Text = "Scan Options:";
			// 
			// optionsPanel
			// 
			this.optionsPanel.Controls.Add(this.pdfPanel);
			this.optionsPanel.Controls.Add(this.pdfLabel);
			this.optionsPanel.Controls.Add(this.pdfCheckBox);
			this.optionsPanel.Controls.Add(this.label3);
			this.optionsPanel.Controls.Add(this.zipLabel);
			this.optionsPanel.Controls.Add(this.zipCheckBox);
			this.optionsPanel.Enabled = false;
			this.optionsPanel.Location = new System.Drawing.Point(0, 116);
			this.optionsPanel.Name = "optionsPanel";
			this.optionsPanel.Size = new System.Drawing.Size(630, 153);
			this.optionsPanel.TabIndex = 46;
			// 
			// pdfPanel
			// 
			this.pdfPanel.Controls.Add(this.pdfNumericUpDown);
			this.pdfPanel.Controls.Add(this.pdfMinLabel);
			this.pdfPanel.Controls.Add(this.pdfTimeoutLabel);
			this.pdfPanel.Location = new System.Drawing.Point(66, 85);
			this.pdfPanel.Name = "pdfPanel";
			this.pdfPanel.Size = new System.Drawing.Size(482, 57);
			this.pdfPanel.TabIndex = 68;
			// 
			// pdfNumericUpDown
			// 
			this.pdfNumericUpDown.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(59)))), ((int)(((byte)(3)))));
			this.pdfNumericUpDown.Font = new System.Drawing.Font("Calibri", 16F);
			this.pdfNumericUpDown.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.pdfNumericUpDown.Location = new System.Drawing.Point(120, 3);
			this.pdfNumericUpDown.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.pdfNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.pdfNumericUpDown.Name = "pdfNumericUpDown";
			this.pdfNumericUpDown.Size = new System.Drawing.Size(81, 34);
			this.pdfNumericUpDown.TabIndex = 66;
			this.pdfNumericUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// pdfMinLabel
			// 
			this.pdfMinLabel.AutoSize = true;
			this.pdfMinLabel.Font = new System.Drawing.Font("Calibri", 14F);
			this.pdfMinLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.pdfMinLabel.Location = new System.Drawing.Point(207, 7);
			this.pdfMinLabel.Name = "pdfMinLabel";
			this.pdfMinLabel.Size = new System.Drawing.Size(222, 23);
			this.pdfMinLabel.TabIndex = 67;
			this.pdfMinLabel.Text = "minutes (min = 1, max = 60)";
			// 
			// pdfTimeoutLabel
			// 
			this.pdfTimeoutLabel.AutoSize = true;
			this.pdfTimeoutLabel.Font = new System.Drawing.Font("Calibri", 14F);
			this.pdfTimeoutLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.pdfTimeoutLabel.Location = new System.Drawing.Point(1, 7);
			this.pdfTimeoutLabel.Name = "pdfTimeoutLabel";
			this.pdfTimeoutLabel.Size = new System.Drawing.Size(113, 23);
			this.pdfTimeoutLabel.TabIndex = 48;
			this.pdfTimeoutLabel.Text = "PDF Timeout:";
			// 
			// pdfLabel
			// 
			this.pdfLabel.AutoSize = true;
			this.pdfLabel.Font = new System.Drawing.Font("Calibri", 14F);
			this.pdfLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.pdfLabel.Location = new System.Drawing.Point(47, 59);
			this.pdfLabel.Name = "pdfLabel";
			this.pdfLabel.Size = new System.Drawing.Size(258, 23);
			this.pdfLabel.TabIndex = 46;
			this.pdfLabel.Text = "Include the scanning of PDF files";
			this.pdfLabel.Click += new System.EventHandler(this.pdfLabel_Click);
			// 
			// pdfCheckBox
			// 
			this.pdfCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
			this.pdfCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
			this.pdfCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.pdfCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.pdfCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pdfCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pdfCheckBox.Location = new System.Drawing.Point(22, 59);
			this.pdfCheckBox.Name = "pdfCheckBox";
			this.pdfCheckBox.Size = new System.Drawing.Size(31, 24);
			this.pdfCheckBox.TabIndex = 47;
			this.pdfCheckBox.Text = " ";
			this.pdfCheckBox.UseVisualStyleBackColor = true;
			this.pdfCheckBox.CheckedChanged += new System.EventHandler(this.pdfCheckBox_CheckedChanged);
			// 
			// FileScannerScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.optionsPanel);
			this.Controls.Add(this.piiLabel);
			this.Controls.Add(this.piiCheckBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.notesLabel);
			this.Name = "FileScannerScreen";
			this.Size = new System.Drawing.Size(630, 308);
			this.optionsPanel.ResumeLayout(false);
			this.optionsPanel.PerformLayout();
			this.pdfPanel.ResumeLayout(false);
			this.pdfPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pdfNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
