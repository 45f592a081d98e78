/*
 * Small fixed-size dialog that reports a validation problem with the collected data, using the
 * static texts set in InitializeComponent, and closes on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SqlServerDataCollector
{
    public class ValidationErrorForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button okButton;

        private System.Windows.Forms.Label bottomLabel;
        private System.Windows.Forms.Label ndcErrorLabel;
        private System.Windows.Forms.Label topLabel;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Takes the main form only for its icon; no message text is passed in, so the issue it
        /// shows is always the one set in InitializeComponent.
        /// </summary>
        public ValidationErrorForm(MainForm mf)
        {
            InitializeComponent();
            this.Icon = mf.Icon;
        }
        private void okButton_Click(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.bottomLabel = new System.Windows.Forms.Label();
            this.ndcErrorLabel = new System.Windows.Forms.Label();
            this.topLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(202, 93);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 13;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // bottomLabel
            // 
            this.bottomLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bottomLabel.AutoSize = true;
            this.bottomLabel.Location = new System.Drawing.Point(12, 55);
            this.bottomLabel.Name = "bottomLabel";
            this.bottomLabel.Size = new System.Drawing.Size(464, 13);
            this.bottomLabel.TabIndex = 12;
            this.bottomLabel.Text = "There may have been an error during data collection or you may not have sufficien" +
    "t permissions.  ";
            // 
            // ndcErrorLabel
            // 
            this.ndcErrorLabel.AutoSize = true;
            this.ndcErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.ndcErrorLabel.Location = new System.Drawing.Point(12, 32);
            this.ndcErrorLabel.Name = "ndcErrorLabel";
            this.ndcErrorLabel.Size = new System.Drawing.Size(215, 13);
            this.ndcErrorLabel.TabIndex = 11;
            this.ndcErrorLabel.Text = "No databases were found in the scan result.";
            // 
            // topLabel
            // 
            this.topLabel.AutoSize = true;
            this.topLabel.Location = new System.Drawing.Point(12, 9);
            this.topLabel.Name = "topLabel";
            this.topLabel.Size = new System.Drawing.Size(384, 13);
            this.topLabel.TabIndex = 10;
            this.topLabel.Text = "During validation of your collection, we discovered the following potential issu" +
    "es:";
            // 
            // ValidationErrorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(479, 128);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.bottomLabel);
            this.Controls.Add(this.ndcErrorLabel);
            this.Controls.Add(this.topLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ValidationErrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ValidationErrorForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
