/*
 * Shows a fixed message for the cancelled state, with one button that hands control back to the
 * owning MainForm to begin again. The screen keeps no state beyond the form reference it is given
 * at construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace SqlServerDataCollector.Screens
{
    public class CanceledScreen : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Owning form; every action on this screen goes through it.
        /// </summary>
        private MainForm _mainform;

        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Button buttonStartAgain;

        private System.ComponentModel.IContainer components = null;

        public CanceledScreen(MainForm mainform)
        {
            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _mainform = mainform;
        }

        private void buttonStartAgain_Click(object sender, System.EventArgs e)
        {
            // Restart is MainForm's job, so what "start again" resets is decided there.
            _mainform.Restart();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanceledScreen));
            this.label21 = new System.Windows.Forms.Label();
            this.buttonStartAgain = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(12, 14);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(381, 44);
            this.label21.TabIndex = 23;
            this.label21.Text = resources.GetString("label21.Text");
            // 
            // buttonStartAgain
            // 
            this.buttonStartAgain.Location = new System.Drawing.Point(15, 72);
            this.buttonStartAgain.Name = "buttonStartAgain";
            this.buttonStartAgain.Size = new System.Drawing.Size(75, 23);
            this.buttonStartAgain.TabIndex = 22;
            this.buttonStartAgain.Text = "Start Again";
            this.buttonStartAgain.UseVisualStyleBackColor = true;
            this.buttonStartAgain.Click += new System.EventHandler(this.buttonStartAgain_Click);
            // 
            // CanceledScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label21);
            this.Controls.Add(this.buttonStartAgain);
            this.Name = "CanceledScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
        }
    }
}
