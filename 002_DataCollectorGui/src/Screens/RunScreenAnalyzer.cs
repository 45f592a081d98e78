/*
 * Shows one fixed message saying the analyzer is ready to start; the constructor only builds the
 * designer controls and doesn't use its MainForm argument.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollectorGui.Screens
{
    /// <summary>
    /// Summary description for RunScreenAnalyzer.
    /// </summary>
    public class RunScreenAnalyzer : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label15;

        private System.ComponentModel.IContainer components = null;

        public RunScreenAnalyzer(MainForm mainForm)
        {
            InitializeComponent();
        }



        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container needs explicit disposal here; the label is a child
            // control and is disposed by the base class with the control collection.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.label15 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(12, 14);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(386, 15);
            this.label15.TabIndex = 142;
            this.label15.Text = "Ready to run the analyzer. Press the Start button to begin.";
            // 
            // RunScreenAnalyzer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label15);
            this.Name = "RunScreenAnalyzer";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
