/*
 * Shows the closing screen of a collection run: a message, the folder holding the output, a button
 * that asks the main form to open that folder, and a button that loads the run's result database
 * into a summary dialog. The owner calls SetControls to fill in the folder and, for a run that was
 * stopped early, to swap in a warning about partial data.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DataCollector.Screens {
    public class FinishedScreen : System.Windows.Forms.UserControl {
        private System.Windows.Forms.Label msgLabel;
        private System.Windows.Forms.Button summaryButton;
        private System.Windows.Forms.Panel outputPanel;
        private System.Windows.Forms.Label outputLabel;
        private System.Windows.Forms.Label labelFinalOutput;
        private System.Windows.Forms.Button buttonOpen;
        private MainForm _mainForm;
        protected override void Dispose( bool disposing ) {
            if( disposing && components != null) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent() {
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
            this.outputPanel.Controls.Add( this.outputLabel );
            this.outputPanel.Controls.Add( this.labelFinalOutput );
            this.outputPanel.Controls.Add( this.buttonOpen );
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
            this.Controls.Add( this.outputPanel );
            this.Controls.Add( this.summaryButton );
            this.Controls.Add( this.msgLabel );
            this.Name = "FinishedScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.outputPanel.ResumeLayout( false );
            this.outputPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components = null;
        public FinishedScreen(MainForm mainForm) {
            InitializeComponent();
            _mainForm = mainForm;
            BackColor = SystemColors.Window;
        }

        private void buttonOpen_Click( object sender, System.EventArgs e ) {
            _mainForm.OpenFolder();
        }

        /// <summary>
        /// Setting wrapItUp moves the output panel from y=55 down to y=88 and grows the message
        /// label from 38 to 58 pixels tall, so the longer partial-data text (14+58=72) ends above
        /// the panel.
        /// </summary>
        public void SetControls( string folder, bool summaryButtonVisible, bool wrapItUp ) {
            labelFinalOutput.Text = folder;

            summaryButton.Visible = summaryButtonVisible;
            if( wrapItUp ) {
                outputPanel.Location = new Point( 15, 88 );
                msgLabel.Text = "The data collection process has been successfully ended, and file(s) with the partial data have been generated. " +
                    "Please be aware that reports created from this data may have missing sections or may otherwise contain incomplete information as " +
                    "the collection process did not fully finish.";
                msgLabel.Size = new Size( 381, 58 );
            }

        }

        private void summaryButton_Click(object sender, System.EventArgs e) {

            // LoadS3DB reports failure through err, so the dialog opens only when err is still
            // empty.
            string err = "";
            ResultsSummaryForm sf = new ResultsSummaryForm();
            // The database sits next to the run screen's output file, so an outfile of
            // "C:\out\run1" is read from "C:\out\run1.s3db".
            sf.LoadS3DB( _mainForm.runScreen.outfile + ".s3db", ref err );
            if( err == "" ) {
                sf.BringToFront();
                SendToBack();
                sf.ShowDialog();
            }
        }
    }
}
