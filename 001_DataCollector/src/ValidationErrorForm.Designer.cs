namespace DataCollector
{
    partial class ValidationErrorForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.topLabel = new System.Windows.Forms.Label();
            this.ndcErrorLabel = new System.Windows.Forms.Label();
            this.bottomLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.ldcErrorLabel = new System.Windows.Forms.Label();
            this.sdcErrorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // topLabel
            // 
            this.topLabel.AutoSize = true;
            this.topLabel.Location = new System.Drawing.Point(12, 9);
            this.topLabel.Name = "topLabel";
            this.topLabel.Size = new System.Drawing.Size(384, 13);
            this.topLabel.TabIndex = 0;
            this.topLabel.Text = "During validation of your collection, we discovered the following potential issues:";
            // 
            // ndcErrorLabel
            // 
            this.ndcErrorLabel.AutoSize = true;
            this.ndcErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ndcErrorLabel.Location = new System.Drawing.Point(12, 32);
            this.ndcErrorLabel.Name = "ndcErrorLabel";
            this.ndcErrorLabel.Size = new System.Drawing.Size(374, 13);
            this.ndcErrorLabel.TabIndex = 1;
            this.ndcErrorLabel.Text = "No computers were found in the scan result from the Network Data Collection.";
            this.ndcErrorLabel.Visible = false;
            // 
            // bottomLabel
            // 
            this.bottomLabel.AutoSize = true;
            this.bottomLabel.Location = new System.Drawing.Point(12, 101);
            this.bottomLabel.Name = "bottomLabel";
            this.bottomLabel.Size = new System.Drawing.Size(464, 13);
            this.bottomLabel.TabIndex = 2;
            this.bottomLabel.Text = "There may have been an error during data collection or you may not have sufficient permissions.  ";
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(202, 139);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // ldcErrorLabel
            // 
            this.ldcErrorLabel.AutoSize = true;
            this.ldcErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ldcErrorLabel.Location = new System.Drawing.Point(12, 55);
            this.ldcErrorLabel.Name = "ldcErrorLabel";
            this.ldcErrorLabel.Size = new System.Drawing.Size(360, 13);
            this.ldcErrorLabel.TabIndex = 4;
            this.ldcErrorLabel.Text = "No computers were found in the scan result from the Local Data Collection.";
            this.ldcErrorLabel.Visible = false;
            // 
            // sdcErrorLabel
            // 
            this.sdcErrorLabel.AutoSize = true;
            this.sdcErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.sdcErrorLabel.Location = new System.Drawing.Point(12, 78);
            this.sdcErrorLabel.Name = "sdcErrorLabel";
            this.sdcErrorLabel.Size = new System.Drawing.Size(372, 13);
            this.sdcErrorLabel.TabIndex = 5;
            this.sdcErrorLabel.Text = "No computers were found in the scan result from the Security Data Collection.";
            this.sdcErrorLabel.Visible = false;
            // 
            // ValidationErrorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(479, 174);
            this.Controls.Add(this.sdcErrorLabel);
            this.Controls.Add(this.ldcErrorLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.bottomLabel);
            this.Controls.Add(this.ndcErrorLabel);
            this.Controls.Add(this.topLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ValidationErrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Error Detected";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label topLabel;
        private System.Windows.Forms.Label ndcErrorLabel;
        private System.Windows.Forms.Label bottomLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label ldcErrorLabel;
        private System.Windows.Forms.Label sdcErrorLabel;
    }
}
