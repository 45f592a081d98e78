namespace DataCollectorGui.Screens
{
    partial class FinishedScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label msgLabel;
        private System.Windows.Forms.Button summaryButton;
        private System.Windows.Forms.Panel outputPanel;
        private System.Windows.Forms.Label outputLabel;
        private System.Windows.Forms.Label labelFinalOutput;
        private System.Windows.Forms.Button buttonOpen;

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
            this.msgLabel = new System.Windows.Forms.Label();
            this.summaryButton = new System.Windows.Forms.Button();
            this.outputPanel = new System.Windows.Forms.Panel();
            this.outputLabel = new System.Windows.Forms.Label();
            this.labelFinalOutput = new System.Windows.Forms.Label();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.outputPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // msgLabel
            // 
            this.msgLabel.Location = new System.Drawing.Point(12, 14);
            this.msgLabel.Name = "msgLabel";
            this.msgLabel.Size = new System.Drawing.Size(381, 38);
            this.msgLabel.TabIndex = 21;
            this.msgLabel.Text = "To prepare the report, launch the Report Builder tool where you will import this collection file to generate reports.";
            // 
            // summaryButton
            // 
            this.summaryButton.Location = new System.Drawing.Point(18, 267);
            this.summaryButton.Name = "summaryButton";
            this.summaryButton.Size = new System.Drawing.Size(146, 23);
            this.summaryButton.TabIndex = 22;
            this.summaryButton.Text = "Review Results Summary";
            this.summaryButton.UseVisualStyleBackColor = true;
            this.summaryButton.Click += new System.EventHandler(this.summaryButton_Click);
            // 
            // outputPanel
            // 
            this.outputPanel.Controls.Add(this.outputLabel);
            this.outputPanel.Controls.Add(this.labelFinalOutput);
            this.outputPanel.Controls.Add(this.buttonOpen);
            this.outputPanel.Location = new System.Drawing.Point(15, 55);
            this.outputPanel.Name = "outputPanel";
            this.outputPanel.Size = new System.Drawing.Size(391, 76);
            this.outputPanel.TabIndex = 23;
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
            // FinishedScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.outputPanel);
            this.Controls.Add(this.summaryButton);
            this.Controls.Add(this.msgLabel);
            this.Name = "FinishedScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.outputPanel.ResumeLayout(false);
            this.outputPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
