/*
 * Shows eight toggle-style checkboxes and copies their states to and from static skip flags on
 * WizardData. LoadSettings pushes the stored flags into the boxes and SaveSettings writes them
 * back, so the page keeps no state of its own between those calls. A context menu on the control
 * offers check-all and uncheck-all, both handled by Helpers.CheckAll. The designer code stacks the
 * boxes in one column at x 16, about 32 pixels apart, below a notes label.
 */
using DataCollectorGuiV2.Wizard;
using System;
using System.Drawing;
using System.Windows.Forms;
using Utility;

namespace DataCollectorGuiV2.Controls
{
    public class AdvOptionsSdf : UserControl
    {
        private Label notesLabel;
        private MyCheckBox skipSdfPortCheckBox;
        private MyCheckBox skipSdfUrlCheckBox;
        private MyCheckBox skipSdfWifiCheckBox;
        private MyCheckBox skipSdfRsopCheckBox;
        private MyCheckBox skipSdfScreenSaverCheckBox;
        private MyCheckBox skipSdfUsbCheckBox;
        private MyCheckBox skipSdfLdfCheckBox;
        private MyCheckBox skipSdfInternetCheckBox;
        private ContextMenuStrip optionsContextMenuStrip;
        private ToolStripMenuItem checkAllToolStripMenuItem1;
        private ToolStripMenuItem uncheckAllToolStripMenuItem1;
        private System.ComponentModel.IContainer components = null;

        public AdvOptionsSdf()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies each box's Checked state into its WizardData flag. The port and URL boxes map to
        /// the plural flags skipSdfPorts and skipSdfUrls. Until this runs, WizardData keeps its
        /// earlier values, whatever the user has toggled.
        /// </summary>
        public void SaveSettings()
        {
            WizardData.skipSdfInternet   = skipSdfInternetCheckBox.Checked;
            WizardData.skipSdfLdf        = skipSdfLdfCheckBox.Checked;
            WizardData.skipSdfPorts      = skipSdfPortCheckBox.Checked;
            WizardData.skipSdfRsop       = skipSdfRsopCheckBox.Checked;
            WizardData.skipSdfScreenSaver= skipSdfScreenSaverCheckBox.Checked;
            WizardData.skipSdfUrls       = skipSdfUrlCheckBox.Checked;
            WizardData.skipSdfUsb        = skipSdfUsbCheckBox.Checked;
            WizardData.skipSdfWifi       = skipSdfWifiCheckBox.Checked;           
        }

        /// <summary>
        /// Mirror of SaveSettings that sets each box from its WizardData flag, using the same
        /// pairing of box and flag.
        /// </summary>
        public void LoadSettings()
        {
            skipSdfInternetCheckBox.Checked      = WizardData.skipSdfInternet;
            skipSdfLdfCheckBox.Checked           = WizardData.skipSdfLdf;
            skipSdfPortCheckBox.Checked          = WizardData.skipSdfPorts;
            skipSdfRsopCheckBox.Checked          = WizardData.skipSdfRsop;
            skipSdfScreenSaverCheckBox.Checked   = WizardData.skipSdfScreenSaver;
            skipSdfUrlCheckBox.Checked           = WizardData.skipSdfUrls;
            skipSdfUsbCheckBox.Checked           = WizardData.skipSdfUsb;
            skipSdfWifiCheckBox.Checked          = WizardData.skipSdfWifi;
        }

        private void checkAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Passes this control and true to the shared helper, so it covers every box on this
            // page.
            Helpers.CheckAll(this, true);
        }

        private void uncheckAllToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Same helper with false, so no box is held back on this page.
            Helpers.CheckAll(this, false);
        }

        /// <summary>
        /// components owns the context menu strip, which is created with it as container, so
        /// disposing it also releases the menu.
        /// </summary>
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
            this.skipSdfLdfCheckBox = new MyCheckBox();
            this.skipSdfInternetCheckBox = new MyCheckBox();
            this.skipSdfUsbCheckBox = new MyCheckBox();
            this.skipSdfScreenSaverCheckBox = new MyCheckBox();
            this.skipSdfRsopCheckBox = new MyCheckBox();
            this.skipSdfWifiCheckBox = new MyCheckBox();
            this.skipSdfUrlCheckBox = new MyCheckBox();
            this.skipSdfPortCheckBox = new MyCheckBox();
            this.notesLabel = new Label();
            this.optionsContextMenuStrip = new ContextMenuStrip(this.components);
            this.checkAllToolStripMenuItem1 = new ToolStripMenuItem();
            this.uncheckAllToolStripMenuItem1 = new ToolStripMenuItem();
            this.optionsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // skipSdfLdfCheckBox
            // 
            this.skipSdfLdfCheckBox.Appearance = Appearance.Button;
            this.skipSdfLdfCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfLdfCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfLdfCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfLdfCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfLdfCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfLdfCheckBox.Location = new Point(16, 292);
            this.skipSdfLdfCheckBox.Margin = new Padding(4);
            this.skipSdfLdfCheckBox.Name = "skipSdfLdfCheckBox";
            this.skipSdfLdfCheckBox.Size = new Size(460, 29);
            this.skipSdfLdfCheckBox.TabIndex = 46;
            this.skipSdfLdfCheckBox.Text = "Skip LDF Data";
            this.skipSdfLdfCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSdfInternetCheckBox
            // 
            this.skipSdfInternetCheckBox.Appearance = Appearance.Button;
            this.skipSdfInternetCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfInternetCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfInternetCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfInternetCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfInternetCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfInternetCheckBox.Location = new Point(16, 260);
            this.skipSdfInternetCheckBox.Margin = new Padding(4);
            this.skipSdfInternetCheckBox.Name = "skipSdfInternetCheckBox";
            this.skipSdfInternetCheckBox.Size = new Size(460, 29);
            this.skipSdfInternetCheckBox.TabIndex = 44;
            this.skipSdfInternetCheckBox.Text = "Skip Internet Accessibility";
            this.skipSdfInternetCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSdfUsbCheckBox
            // 
            this.skipSdfUsbCheckBox.Appearance = Appearance.Button;
            this.skipSdfUsbCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfUsbCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfUsbCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfUsbCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfUsbCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfUsbCheckBox.Location = new Point(16, 228);
            this.skipSdfUsbCheckBox.Margin = new Padding(4);
            this.skipSdfUsbCheckBox.Name = "skipSdfUsbCheckBox";
            this.skipSdfUsbCheckBox.Size = new Size(460, 29);
            this.skipSdfUsbCheckBox.TabIndex = 42;
            this.skipSdfUsbCheckBox.Text = "Skip USB Detection";
            this.skipSdfUsbCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSdfScreenSaverCheckBox
            // 
            this.skipSdfScreenSaverCheckBox.Appearance = Appearance.Button;
            this.skipSdfScreenSaverCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfScreenSaverCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfScreenSaverCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfScreenSaverCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfScreenSaverCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfScreenSaverCheckBox.Location = new Point(16, 196);
            this.skipSdfScreenSaverCheckBox.Margin = new Padding(4);
            this.skipSdfScreenSaverCheckBox.Name = "skipSdfScreenSaverCheckBox";
            this.skipSdfScreenSaverCheckBox.Size = new Size(460, 29);
            this.skipSdfScreenSaverCheckBox.TabIndex = 40;
            this.skipSdfScreenSaverCheckBox.Text = "Skip Screen Saver Settings";
            this.skipSdfScreenSaverCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSdfRsopCheckBox
            // 
            this.skipSdfRsopCheckBox.Appearance = Appearance.Button;
            this.skipSdfRsopCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfRsopCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfRsopCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfRsopCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfRsopCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfRsopCheckBox.Location = new Point(16, 164);
            this.skipSdfRsopCheckBox.Margin = new Padding(4);
            this.skipSdfRsopCheckBox.Name = "skipSdfRsopCheckBox";
            this.skipSdfRsopCheckBox.Size = new Size(460, 29);
            this.skipSdfRsopCheckBox.TabIndex = 38;
            this.skipSdfRsopCheckBox.Text = "Skip Policies (RSOP)";
            this.skipSdfRsopCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSdfWifiCheckBox
            // 
            this.skipSdfWifiCheckBox.Appearance = Appearance.Button;
            this.skipSdfWifiCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfWifiCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfWifiCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfWifiCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfWifiCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfWifiCheckBox.Location = new Point(16, 132);
            this.skipSdfWifiCheckBox.Margin = new Padding(4);
            this.skipSdfWifiCheckBox.Name = "skipSdfWifiCheckBox";
            this.skipSdfWifiCheckBox.Size = new Size(460, 29);
            this.skipSdfWifiCheckBox.TabIndex = 36;
            this.skipSdfWifiCheckBox.Text = "Skip Wifi Data";
            this.skipSdfWifiCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSdfUrlCheckBox
            // 
            this.skipSdfUrlCheckBox.Appearance = Appearance.Button;
            this.skipSdfUrlCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfUrlCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfUrlCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfUrlCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfUrlCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfUrlCheckBox.Location = new Point(16, 100);
            this.skipSdfUrlCheckBox.Margin = new Padding(4);
            this.skipSdfUrlCheckBox.Name = "skipSdfUrlCheckBox";
            this.skipSdfUrlCheckBox.Size = new Size(460, 29);
            this.skipSdfUrlCheckBox.TabIndex = 34;
            this.skipSdfUrlCheckBox.Text = "Skip URL Testing";
            this.skipSdfUrlCheckBox.UseVisualStyleBackColor = true;
            // 
            // skipSdfPortCheckBox
            // 
            this.skipSdfPortCheckBox.Appearance = Appearance.Button;
            this.skipSdfPortCheckBox.FlatAppearance.CheckedBackColor = SystemColors.Control;
            this.skipSdfPortCheckBox.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.skipSdfPortCheckBox.FlatAppearance.MouseOverBackColor = SystemColors.Control;
            this.skipSdfPortCheckBox.FlatStyle = FlatStyle.Flat;
            this.skipSdfPortCheckBox.Font = new Font("Calibri", 12.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.skipSdfPortCheckBox.Location = new Point(16, 67);
            this.skipSdfPortCheckBox.Margin = new Padding(4);
            this.skipSdfPortCheckBox.Name = "skipSdfPortCheckBox";
            this.skipSdfPortCheckBox.Size = new Size(460, 29);
            this.skipSdfPortCheckBox.TabIndex = 32;
            this.skipSdfPortCheckBox.Text = "Skip Port Testing";
            this.skipSdfPortCheckBox.UseVisualStyleBackColor = true;
            // 
            // notesLabel
            // 
            this.notesLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.notesLabel.BackColor = Color.White;
            this.notesLabel.Font = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.notesLabel.Location = new Point(12, 12);
            this.notesLabel.Margin = new Padding(4, 0, 4, 0);
            this.notesLabel.Name = "notesLabel";
            this.notesLabel.Size = new Size(669, 61);
            this.notesLabel.TabIndex = 28;
            this.notesLabel.Text = "These options are used for advanced troubleshooting. They are usually only used when working with a DalbeTro support engineer.";
            // 
            // optionsContextMenuStrip
            // 
            this.optionsContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.checkAllToolStripMenuItem1,
            this.uncheckAllToolStripMenuItem1});
            this.optionsContextMenuStrip.Name = "optionsContextMenuStrip";
            this.optionsContextMenuStrip.Size = new Size(183, 48);
            // 
            // checkAllToolStripMenuItem1
            // 
            this.checkAllToolStripMenuItem1.Name = "checkAllToolStripMenuItem1";
            this.checkAllToolStripMenuItem1.Size = new Size(182, 22);
            this.checkAllToolStripMenuItem1.Text = "Check All Options";
            this.checkAllToolStripMenuItem1.Click += new EventHandler(this.checkAllToolStripMenuItem1_Click);
            // 
            // uncheckAllToolStripMenuItem1
            // 
            this.uncheckAllToolStripMenuItem1.Name = "uncheckAllToolStripMenuItem1";
            this.uncheckAllToolStripMenuItem1.Size = new Size(182, 22);
            this.uncheckAllToolStripMenuItem1.Text = "Uncheck All Options";
            this.uncheckAllToolStripMenuItem1.Click += new EventHandler(this.uncheckAllToolStripMenuItem1_Click);
            // 
            // AdvOptionsSdf
            // 
            this.AutoScaleDimensions = new SizeF(8F, 19F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ContextMenuStrip = this.optionsContextMenuStrip;
            this.Controls.Add(this.skipSdfPortCheckBox);
            this.Controls.Add(this.skipSdfLdfCheckBox);
            this.Controls.Add(this.skipSdfInternetCheckBox);
            this.Controls.Add(this.notesLabel);
            this.Controls.Add(this.skipSdfUsbCheckBox);
            this.Controls.Add(this.skipSdfScreenSaverCheckBox);
            this.Controls.Add(this.skipSdfUrlCheckBox);
            this.Controls.Add(this.skipSdfRsopCheckBox);
            this.Controls.Add(this.skipSdfWifiCheckBox);
            this.Font = new Font("Calibri", 12F);
            this.Margin = new Padding(4);
            this.Name = "AdvOptionsSdf";
            this.Size = new Size(709, 338);
            this.optionsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
