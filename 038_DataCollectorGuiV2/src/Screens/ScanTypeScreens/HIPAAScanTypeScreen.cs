/*
 * A wizard subscreen for choosing HIPAA data collection: network collection, local collection, a
 * quick or deep local scan, and PDF scanning for deep scans. LoadSettings copies the shared
 * WizardData flags into the controls. Event handlers keep the enabled states consistent through
 * SetControls. OnFinish writes the choices back to WizardData. The constructor runs SetControls
 * after InitializeComponent, so the first enabled state follows the designer defaults: network and
 * local checked, Quick selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens.ScanTypeScreens
{
    public class HIPAAScanTypeScreen : ScanTypeSubScreen
    {
        private ScanTypeScreen parent;
        private Label label4;
        private Label hipaaNetworkLabel;
        private Label instructionLabel;
        private Label networkCollectorLabel;
        private Label localCollectorLabel;
        private Label hipaaLocalLabel;
        private Panel hipaaLocalPanel;
        private Label hipaaPdfLabel;
        private Controls.MyCheckBox hipaaPdfCheckbox;
        private Label hipaaDeepLabel;
        private Label hipaaQuickLabel;
        private Controls.MyRadioButton hipaaDeepRadio;
        private Controls.MyRadioButton hipaaQuickRadio;
        private Label label3;
        private Label label1;
        private Controls.MyCheckBox hipaaNetworkCheckbox;
        private Controls.MyCheckBox hipaaLocalCheckbox;
        private IContainer components = null;

        public HIPAAScanTypeScreen(ScanTypeScreen scanTypeScreen)
        {
            InitializeComponent();
            parent = scanTypeScreen;
            SetControls();
        }

        /// <summary>
        /// The local options panel is enabled only while the local checkbox is checked. The PDF
        /// option is enabled only while Deep is selected. When local is unchecked, the PDF controls
        /// keep their last Enabled values, but the disabled panel already blocks input to them.
        /// </summary>
        private void SetControls()
        {
            hipaaLocalPanel.Enabled = hipaaLocalCheckbox.Checked;

            if (hipaaLocalCheckbox.Checked)
            {
                hipaaPdfCheckbox.Enabled = hipaaDeepRadio.Checked;
                hipaaPdfLabel.Enabled = hipaaDeepRadio.Checked;
            }
        }

        public override void LoadSettings()
        {
            hipaaNetworkCheckbox.Checked = WizardData.ndfChecked;
            hipaaLocalCheckbox.Checked = WizardData.cdfChecked;
            hipaaDeepRadio.Checked = WizardData.runForHipaaDeep;

            // PDF is restored only together with a deep scan and is otherwise forced off.
            // Restoring true raises CheckedChanged, so the PDF warning dialog also appears while
            // loading.
            if (hipaaDeepRadio.Checked)
                hipaaPdfCheckbox.Checked = WizardData.fileScannerPdf;
            else
                hipaaPdfCheckbox.Checked = false;
        }

        public override void OnFinish()
        {
            WizardData.ndfChecked = hipaaNetworkCheckbox.Checked;
            WizardData.cdfChecked = hipaaLocalCheckbox.Checked;
            // The SDF flags and PDF are cleared first, so they stay off whenever local collection
            // is unchecked. runForHipaaDeep is then left at its earlier value.
            WizardData.sdfChecked = false;
            WizardData.sdfNetChecked = false;
            WizardData.fileScannerPdf = false;

            if (hipaaLocalCheckbox.Checked)
            {
                WizardData.sdfChecked = true;
                WizardData.runForHipaaDeep = hipaaDeepRadio.Checked;

                if (hipaaPdfCheckbox.Checked)
                    WizardData.fileScannerPdf = true;
            }
        }

        #region UI Events

        /// <summary>
        /// This handler is shared by both radios and both collector checkboxes.
        /// </summary>
        private void controlValueChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        /// <summary>
        /// The description labels act as larger click targets for their controls.
        /// </summary>
        private void hipaaNetworkLabel_Click(object sender, EventArgs e)
        {
            hipaaNetworkCheckbox.Checked = !hipaaNetworkCheckbox.Checked;
        }

        private void hipaaLocalLabel_Click(object sender, EventArgs e)
        {
            hipaaLocalCheckbox.Checked = !hipaaLocalCheckbox.Checked;
        }

        private void hipaaQuickLabel_Click(object sender, EventArgs e)
        {
            hipaaQuickRadio.Checked = true;
        }

        private void hipaaDeepLabel_Click(object sender, EventArgs e)
        {
            hipaaDeepRadio.Checked = true;
        }

        private void pdfCheck_Changed(object sender, EventArgs e)
        {
            if (hipaaPdfCheckbox.Checked)
            {
                // On Cancel, unchecking raises CheckedChanged again with Checked false, which
                // skips the prompt, so it is not shown twice.
                if (MessageBox.Show("Scanning .PDF files may substantially increase the amount of time necessary to perform this data collection.", "Warning", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    hipaaPdfCheckbox.Checked = false;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The Checked defaults set here are what SetControls sees in the constructor before any
        /// LoadSettings call.
        /// </summary>
        private void InitializeComponent()
        {
            Color textColor = Color.FromArgb(51, 51, 51);

            networkCollectorLabel = new Label();
            instructionLabel = new Label();
            hipaaNetworkLabel = new Label();
            label4 = new Label();
            localCollectorLabel = new Label();
            hipaaLocalLabel = new Label();
            hipaaLocalPanel = new Panel();
            label1 = new Label();
            hipaaPdfLabel = new Label();
            hipaaPdfCheckbox = new Controls.MyCheckBox();
            hipaaDeepLabel = new Label();
            hipaaQuickLabel = new Label();
            hipaaDeepRadio = new Controls.MyRadioButton();
            hipaaQuickRadio = new Controls.MyRadioButton();
            label3 = new Label();
            hipaaNetworkCheckbox = new Controls.MyCheckBox();
            hipaaLocalCheckbox = new Controls.MyCheckBox();
            hipaaLocalPanel.SuspendLayout();
            SuspendLayout();

            // networkCollectorLabel
            networkCollectorLabel.AutoSize = true;
            networkCollectorLabel.Font = new Font("Calibri", 14F, FontStyle.Bold);
            networkCollectorLabel.ForeColor = textColor;
            networkCollectorLabel.Location = new Point(0, 77);
            networkCollectorLabel.Name = "networkCollectorLabel";
            networkCollectorLabel.Size = new Size(251, 23);
            networkCollectorLabel.TabIndex = 26;
            networkCollectorLabel.Text = "HIPAA Network Data Collector";

            // instructionLabel
            instructionLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            instructionLabel.ForeColor = textColor;
            instructionLabel.Location = new Point(0, 25);
            instructionLabel.Name = "instructionLabel";
            instructionLabel.Size = new Size(630, 50);
            instructionLabel.TabIndex = 25;
            instructionLabel.Text = "Select one or more of the data collection processes below to run. The amount of collectors will affect runtime.";

            // hipaaNetworkLabel
            hipaaNetworkLabel.Font = new Font("Calibri", 14F);
            hipaaNetworkLabel.ForeColor = textColor;
            hipaaNetworkLabel.Location = new Point(25, 102);
            hipaaNetworkLabel.Name = "hipaaNetworkLabel";
            hipaaNetworkLabel.Size = new Size(605, 50);
            hipaaNetworkLabel.TabIndex = 23;
            hipaaNetworkLabel.Text = "Collect network-wide data using remote protocols. Required for Network Assessments.";
            hipaaNetworkLabel.Click += hipaaNetworkLabel_Click;

            // label4
            label4.AutoSize = true;
            label4.Font = new Font("Calibri", 16F, FontStyle.Bold);
            label4.ForeColor = textColor;
            label4.Location = new Point(0, 0);
            label4.Name = "label4";
            label4.Size = new Size(298, 27);
            label4.TabIndex = 22;
            label4.Text = "Select type of scan to perform  ";

            // localCollectorLabel
            localCollectorLabel.AutoSize = true;
            localCollectorLabel.Font = new Font("Calibri", 14F, FontStyle.Bold);
            localCollectorLabel.ForeColor = textColor;
            localCollectorLabel.Location = new Point(0, 157);
            localCollectorLabel.Name = "localCollectorLabel";
            localCollectorLabel.Size = new Size(304, 23);
            localCollectorLabel.TabIndex = 28;
            localCollectorLabel.Text = "HIPAA Local Computer Data Collector";

            // hipaaLocalLabel
            hipaaLocalLabel.Font = new Font("Calibri", 14F);
            hipaaLocalLabel.ForeColor = textColor;
            hipaaLocalLabel.Location = new Point(25, 182);
            hipaaLocalLabel.Name = "hipaaLocalLabel";
            hipaaLocalLabel.RightToLeft = RightToLeft.No;
            hipaaLocalLabel.Size = new Size(605, 60);
            hipaaLocalLabel.TabIndex = 30;
            hipaaLocalLabel.Text = "Collect data on the current computer. Typically, used to augment data collection when remote protocols are not available on this computer.";
            hipaaLocalLabel.Click += hipaaLocalLabel_Click;

            // hipaaLocalPanel
            hipaaLocalPanel.Controls.Add(label1);
            hipaaLocalPanel.Controls.Add(hipaaPdfLabel);
            hipaaLocalPanel.Controls.Add(hipaaPdfCheckbox);
            hipaaLocalPanel.Controls.Add(hipaaDeepLabel);
            hipaaLocalPanel.Controls.Add(hipaaQuickLabel);
            hipaaLocalPanel.Controls.Add(hipaaDeepRadio);
            hipaaLocalPanel.Controls.Add(hipaaQuickRadio);
            hipaaLocalPanel.Controls.Add(label3);
            hipaaLocalPanel.Location = new Point(26, 233);
            hipaaLocalPanel.Name = "hipaaLocalPanel";
            hipaaLocalPanel.Size = new Size(601, 184);
            hipaaLocalPanel.TabIndex = 31;

            // label1
            label1.AutoSize = true;
            label1.Font = new Font("Calibri", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.ForeColor = textColor;
            label1.Location = new Point(344, 0);
            label1.Name = "label1";
            label1.Size = new Size(137, 19);
            label1.TabIndex = 38;
            label1.Text = "Deep Scan Options";

            // hipaaPdfLabel
            hipaaPdfLabel.AutoSize = true;
            hipaaPdfLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            hipaaPdfLabel.ForeColor = textColor;
            hipaaPdfLabel.Location = new Point(368, 25);
            hipaaPdfLabel.Name = "hipaaPdfLabel";
            hipaaPdfLabel.Size = new Size(195, 19);
            hipaaPdfLabel.TabIndex = 37;
            hipaaPdfLabel.Text = "Include scanning of PDF files";

            // hipaaPdfCheckbox
            hipaaPdfCheckbox.Location = new Point(348, 22);
            hipaaPdfCheckbox.Name = "hipaaPdfCheckbox";
            hipaaPdfCheckbox.Size = new Size(24, 24);
            hipaaPdfCheckbox.TabIndex = 36;
            hipaaPdfCheckbox.UseVisualStyleBackColor = true;
            hipaaPdfCheckbox.CheckedChanged += pdfCheck_Changed;

            // hipaaDeepLabel
            hipaaDeepLabel.AutoSize = true;
            hipaaDeepLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            hipaaDeepLabel.ForeColor = textColor;
            hipaaDeepLabel.Location = new Point(28, 56);
            hipaaDeepLabel.Name = "hipaaDeepLabel";
            hipaaDeepLabel.Size = new Size(43, 19);
            hipaaDeepLabel.TabIndex = 35;
            hipaaDeepLabel.Text = "Deep";
            hipaaDeepLabel.Click += hipaaDeepLabel_Click;

            // hipaaQuickLabel
            hipaaQuickLabel.AutoSize = true;
            hipaaQuickLabel.Font = new Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            hipaaQuickLabel.ForeColor = textColor;
            hipaaQuickLabel.Location = new Point(28, 26);
            hipaaQuickLabel.Name = "hipaaQuickLabel";
            hipaaQuickLabel.Size = new Size(46, 19);
            hipaaQuickLabel.TabIndex = 34;
            hipaaQuickLabel.Text = "Quick";
            hipaaQuickLabel.Click += hipaaQuickLabel_Click;

            // hipaaDeepRadio
            hipaaDeepRadio.Location = new Point(3, 54);
            hipaaDeepRadio.Name = "hipaaDeepRadio";
            hipaaDeepRadio.Size = new Size(104, 24);
            hipaaDeepRadio.TabIndex = 33;
            hipaaDeepRadio.TabStop = true;
            hipaaDeepRadio.UseVisualStyleBackColor = true;
            hipaaDeepRadio.CheckedChanged += controlValueChanged;

            // hipaaQuickRadio
            hipaaQuickRadio.Checked = true;
            hipaaQuickRadio.Location = new Point(4, 24);
            hipaaQuickRadio.Name = "hipaaQuickRadio";
            hipaaQuickRadio.Size = new Size(104, 24);
            hipaaQuickRadio.TabIndex = 32;
            hipaaQuickRadio.TabStop = true;
            hipaaQuickRadio.UseVisualStyleBackColor = true;
            hipaaQuickRadio.CheckedChanged += controlValueChanged;

            // label3
            label3.AutoSize = true;
            label3.Font = new Font("Calibri", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label3.ForeColor = textColor;
            label3.Location = new Point(0, 0);
            label3.Name = "label3";
            label3.Size = new Size(163, 19);
            label3.TabIndex = 31;
            label3.Text = "Local HIPAA Scan Type";

            // hipaaNetworkCheckbox
            hipaaNetworkCheckbox.Checked = true;
            hipaaNetworkCheckbox.CheckState = CheckState.Checked;
            hipaaNetworkCheckbox.Location = new Point(3, 104);
            hipaaNetworkCheckbox.Name = "hipaaNetworkCheckbox";
            hipaaNetworkCheckbox.Size = new Size(24, 24);
            hipaaNetworkCheckbox.TabIndex = 32;
            hipaaNetworkCheckbox.UseVisualStyleBackColor = true;
            hipaaNetworkCheckbox.CheckedChanged += controlValueChanged;

            // hipaaLocalCheckbox
            hipaaLocalCheckbox.Checked = true;
            hipaaLocalCheckbox.CheckState = CheckState.Checked;
            hipaaLocalCheckbox.Location = new Point(3, 184);
            hipaaLocalCheckbox.Name = "hipaaLocalCheckbox";
            hipaaLocalCheckbox.Size = new Size(24, 24);
            hipaaLocalCheckbox.TabIndex = 33;
            hipaaLocalCheckbox.UseVisualStyleBackColor = true;
            hipaaLocalCheckbox.CheckedChanged += controlValueChanged;

            // HIPAAScanTypeScreen
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(hipaaLocalCheckbox);
            Controls.Add(hipaaNetworkCheckbox);
            Controls.Add(hipaaLocalPanel);
            Controls.Add(hipaaLocalLabel);
            Controls.Add(localCollectorLabel);
            Controls.Add(networkCollectorLabel);
            Controls.Add(instructionLabel);
            Controls.Add(hipaaNetworkLabel);
            Controls.Add(label4);
            Name = "HIPAAScanTypeScreen";
            Size = new Size(630, 308);
            hipaaLocalPanel.ResumeLayout(false);
            hipaaLocalPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
