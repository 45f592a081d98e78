/*
 * Final screen that shows where the output went and lets the user open that folder. MainForm
 * supplies the folder text through SetOutputFolder, and opening the folder is handed back to
 * MainForm.OpenFolder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SqlServerDataCollector.Screens
{
    public class FinishScreen : System.Windows.Forms.UserControl
    {
        private MainForm _mainForm;

        private System.Windows.Forms.Panel outputPanel;
        private System.Windows.Forms.Label outputLabel;
        private System.Windows.Forms.Label labelFinalOutput;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Label msgLabel;

        private System.ComponentModel.IContainer components = null;

        public FinishScreen(MainForm mainForm)
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _mainForm = mainForm;
        }

        private void buttonOpen_Click(object sender, System.EventArgs e)
        {
            // No path is passed, so the folder that opens depends on MainForm's own state, not on
            // the label text here.
            _mainForm.OpenFolder();
        }

        /// <summary>
        /// Replaces the "&lt;my output location&gt;" placeholder; the text is shown as given in a
        /// fixed-size label.
        /// </summary>
        public void SetOutputFolder(string folder)
        {
            labelFinalOutput.Text = folder;
        }

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.outputPanel = new System.Windows.Forms.Panel();
            this.outputLabel = new System.Windows.Forms.Label();
            this.labelFinalOutput = new System.Windows.Forms.Label();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.msgLabel = new System.Windows.Forms.Label();
            this.outputPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // outputPanel
            // 
            this.outputPanel.Controls.Add(this.outputLabel);
            this.outputPanel.Controls.Add(this.labelFinalOutput);
            this.outputPanel.Controls.Add(this.buttonOpen);
            this.outputPanel.Location = new System.Drawing.Point(15, 55);
            this.outputPanel.Name = "outputPanel";
            this.outputPanel.Size = new System.Drawing.Size(391, 76);
            this.outputPanel.TabIndex = 27;
            // 
            // outputLabel
            // 
            this.outputLabel.AutoSize = true;
            this.outputLabel.Location = new System.Drawing.Point(0, 0);
            this.outputLabel.Name = "outputLabel";
            this.outputLabel.Size = new System.Drawing.Size(129, 13);
            this.outputLabel.TabIndex = 23;
            this.outputLabel.Text = "Collect the output file from";
            // 
            // labelFinalOutput
            // 
            this.labelFinalOutput.Location = new System.Drawing.Point(0, 16);
            this.labelFinalOutput.Name = "labelFinalOutput";
            this.labelFinalOutput.Size = new System.Drawing.Size(367, 26);
            this.labelFinalOutput.TabIndex = 22;
            this.labelFinalOutput.Text = "<my output location>";
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(0, 48);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 21;
            this.buttonOpen.Text = "Open Folder";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // msgLabel
            // 
            this.msgLabel.Location = new System.Drawing.Point(12, 14);
            this.msgLabel.Name = "msgLabel";
            this.msgLabel.Size = new System.Drawing.Size(381, 38);
            this.msgLabel.TabIndex = 26;
            this.msgLabel.Text = "To prepare the report, launch the Report Builder tool where you will import this " +
    "zip of the \'ddf\' file to generate reports.";
            // 
            // FinishScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.outputPanel);
            this.Controls.Add(this.msgLabel);
            this.Name = "FinishScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.outputPanel.ResumeLayout(false);
            this.outputPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
