/*
 * Shows why the run failed in a red label that MainForm sets through SetFailureReason, and offers
 * a button that asks MainForm to start again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace SqlServerDataCollector.Screens
{
    public class FailedScreen : System.Windows.Forms.UserControl
    {
        private MainForm _mainform;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label failureLabel;

        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Button buttonStartAgain;

        private System.ComponentModel.IContainer components = null;

        public FailedScreen(MainForm mainform)
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _mainform = mainform;
        }

        private void buttonStartAgain_Click(object sender, System.EventArgs e)
        {
            // Restarting is left entirely to MainForm; this screen has no state of its own to
            // reset.
            _mainform.Restart();
        }

        /// <summary>
        /// Replaces the "Unknown" placeholder; the label fills its fixed group box, so long reasons
        /// wrap inside that area instead of resizing the screen.
        /// </summary>
        public void SetFailureReason(string reason)
        {
            failureLabel.Text = reason;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FailedScreen));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.failureLabel = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.buttonStartAgain = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.failureLabel);
            this.groupBox1.Location = new System.Drawing.Point(12, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(378, 100);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reason for Failure";
            // 
            // failureLabel
            // 
            this.failureLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.failureLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.failureLabel.ForeColor = System.Drawing.Color.Red;
            this.failureLabel.Location = new System.Drawing.Point(3, 16);
            this.failureLabel.Name = "failureLabel";
            this.failureLabel.Size = new System.Drawing.Size(372, 81);
            this.failureLabel.TabIndex = 25;
            this.failureLabel.Text = "Unknown";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(9, 130);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(381, 44);
            this.label21.TabIndex = 28;
            this.label21.Text = resources.GetString("label21.Text");
            // 
            // buttonStartAgain
            // 
            this.buttonStartAgain.Location = new System.Drawing.Point(12, 186);
            this.buttonStartAgain.Name = "buttonStartAgain";
            this.buttonStartAgain.Size = new System.Drawing.Size(75, 23);
            this.buttonStartAgain.TabIndex = 27;
            this.buttonStartAgain.Text = "Start Again";
            this.buttonStartAgain.UseVisualStyleBackColor = true;
            this.buttonStartAgain.Click += new System.EventHandler(this.buttonStartAgain_Click);
            // 
            // FailedScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.buttonStartAgain);
            this.Name = "FailedScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
