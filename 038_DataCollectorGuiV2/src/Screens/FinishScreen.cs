/*
 * Shows the wizard's last screen, with one of three stacked panels chosen by how the collection
 * ended, plus follow-up actions. OnShow relabels Next as Done and puts WizardData.outdir into both
 * location labels. It then shows the canceled panel, the wrap-up panel or the success panel. Both
 * Open buttons share one handler that opens the output directory. Review Results loads the outbase
 * ".s3db" file into a summary form, and Start Again asks the wizard engine to restart.
 */
using System;
using System.Windows.Forms;
using DataCollectorGuiV2.Wizard;
using DataCollectorGuiV2.ResultSummary;
using DataCollectorGuiV2.Properties;

namespace DataCollectorGuiV2.Screens
{
    public class FinishScreen : WizardScreen
    {
		#region Winform Designer generated code
		private Panel successPanel;
		private Panel canceledPanel;
		private Label msgLabel;
		private Panel outputPanel;
		private Label outputLabel;
		private Label locationLabel;
		private Label label1;
		private Panel wrapUpPanel;
		private Label label4;
		private Button openButton;
		private Button reviewButton;
		private Panel panel1;
		private Button open2Button;
		private Label label2;
		private Label location2Label;
		private Button startAgainButton;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FinishScreen()
        {
            InitializeComponent();
            screenTitle = "Finish";
            image = Resources.flag_pennant;

            // The designer lays the panels out at y 0, 264 and 479. Moving all three to the origin
            // makes them overlap, so only the one OnShow leaves visible is seen.
            successPanel.Location = new System.Drawing.Point(0, 0);
			canceledPanel.Location = new System.Drawing.Point(0, 0);
			wrapUpPanel.Location = new System.Drawing.Point(0, 0);
        }

        public override bool OnShow()
        {
            wizardEngine.SetNextButtonText("Done");
            wizardEngine.SetNextButton(true, true);
            wizardEngine.SetBackButton(false, true);
            locationLabel.Text = WizardData.outdir;
			location2Label.Text = WizardData.outdir;

			// Cancellation is tested first, so a run flagged both canceled and wrapped up shows
			// the canceled panel. Success is shown only when neither flag is set.
			if (WizardData.cancelCollection)
			{
				canceledPanel.Visible = true;
				successPanel.Visible = false;
				wrapUpPanel.Visible = false;
			}
			else if (WizardData.wrapItUp)
			{
				canceledPanel.Visible = false;
				successPanel.Visible = false;
				wrapUpPanel.Visible = true;
			}
			else
			{
				canceledPanel.Visible = false;
				successPanel.Visible = true;
				wrapUpPanel.Visible = false;
			}

			Visible = true;
			BringToFront();

            return base.OnShow();
        }

        public override bool OnNext()
        {
            return false;
        }

		private void openButton_Click(object sender, EventArgs e)
		{
			// Process.Start on a directory path opens it through the shell. open2Button is wired
			// to this same handler.
			System.Diagnostics.Process.Start(WizardData.outdir);
		}

		private void reviewButton_Click(object sender, EventArgs e)
		{
			// LoadS3DB reports failure through the ref string. The form is shown only while error
			// stays empty; otherwise nothing appears. For example, an outbase of "run1" loads
			// "run1.s3db".
			string error = "";
			ResultsSummaryForm reviewForm = new ResultsSummaryForm();
			reviewForm.LoadS3DB(WizardData.outbase + ".s3db", ref error);
			if (error == "")
			{
				reviewForm.BringToFront();
				// ShowDialog blocks until the review form closes, and this screen is sent behind
				// it meanwhile.
				SendToBack();
				reviewForm.ShowDialog();
			}
		}

		private void startAgainButton_Click(object sender, EventArgs e)
		{
			wizardEngine.Restart();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishScreen));
			this.successPanel = new System.Windows.Forms.Panel();
			this.outputPanel = new System.Windows.Forms.Panel();
			this.reviewButton = new System.Windows.Forms.Button();
			this.openButton = new System.Windows.Forms.Button();
			this.outputLabel = new System.Windows.Forms.Label();
			this.locationLabel = new System.Windows.Forms.Label();
			this.msgLabel = new System.Windows.Forms.Label();
			this.canceledPanel = new System.Windows.Forms.Panel();
			this.startAgainButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.wrapUpPanel = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.open2Button = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.location2Label = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.successPanel.SuspendLayout();
			this.outputPanel.SuspendLayout();
			this.canceledPanel.SuspendLayout();
			this.wrapUpPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// successPanel
			// 
			this.successPanel.Controls.Add(this.outputPanel);
			this.successPanel.Controls.Add(this.msgLabel);
			this.successPanel.Location = new System.Drawing.Point(0, 0);
			this.successPanel.Name = "successPanel";
			this.successPanel.Size = new System.Drawing.Size(627, 229);
			this.successPanel.TabIndex = 0;
			// 
			// outputPanel
			// 
			this.outputPanel.Controls.Add(this.reviewButton);
			this.outputPanel.Controls.Add(this.openButton);
			this.outputPanel.Controls.Add(this.outputLabel);
			this.outputPanel.Controls.Add(this.locationLabel);
			this.outputPanel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.outputPanel.Location = new System.Drawing.Point(4, 65);
			this.outputPanel.Name = "outputPanel";
			this.outputPanel.Size = new System.Drawing.Size(620, 161);
			this.outputPanel.TabIndex = 31;
			// 
			// reviewButton
			// 
			this.reviewButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			this.reviewButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.reviewButton.Location = new System.Drawing.Point(0, 118);
			this.reviewButton.Name = "reviewButton";
			this.reviewButton.Size = new System.Drawing.Size(138, 40);
			this.reviewButton.TabIndex = 33;
			this.reviewButton.Text = "Review Results";
			this.reviewButton.UseVisualStyleBackColor = false;
			this.reviewButton.Visible = false;
			this.reviewButton.Click += new System.EventHandler(this.reviewButton_Click);
			// 
			// openButton
			// 
			this.openButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			this.openButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.openButton.Location = new System.Drawing.Point(0, 55);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(138, 40);
			this.openButton.TabIndex = 32;
			this.openButton.Text = "Open";
			this.openButton.UseVisualStyleBackColor = false;
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// 
			// outputLabel
			// 
			this.outputLabel.AutoSize = true;
			this.outputLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.outputLabel.Location = new System.Drawing.Point(0, 0);
			this.outputLabel.Name = "outputLabel";
			this.outputLabel.Size = new System.Drawing.Size(183, 19);
			this.outputLabel.TabIndex = 23;
			this.outputLabel.Text = "Collect the output file from";
			// 
			// locationLabel
			// 
			this.locationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.locationLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.locationLabel.Location = new System.Drawing.Point(0, 18);
			this.locationLabel.Name = "locationLabel";
			this.locationLabel.Size = new System.Drawing.Size(620, 38);
			this.locationLabel.TabIndex = 22;
			this.locationLabel.Text = "<my output location>";
			// 
			// msgLabel
			// 
			this.msgLabel.Font = new System.Drawing.Font("Calibri", 12F);
			this.msgLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.msgLabel.Location = new System.Drawing.Point(0, 8);
			this.msgLabel.Name = "msgLabel";
			this.msgLabel.Size = new System.Drawing.Size(627, 43);
			this.msgLabel.TabIndex = 29;
			this.msgLabel.Text = "To prepare the report, launch the Report Builder tool where you will import this " +
    "collection file to generate reports.";
			// 
			// canceledPanel
			// 
			this.canceledPanel.Controls.Add(this.startAgainButton);
			this.canceledPanel.Controls.Add(this.label1);
			this.canceledPanel.Location = new System.Drawing.Point(0, 264);
			this.canceledPanel.Name = "canceledPanel";
			this.canceledPanel.Size = new System.Drawing.Size(627, 186);
			this.canceledPanel.TabIndex = 1;
			// 
			// startAgainButton
			// 
			this.startAgainButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			this.startAgainButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.startAgainButton.Location = new System.Drawing.Point(0, 91);
			this.startAgainButton.Name = "startAgainButton";
			this.startAgainButton.Size = new System.Drawing.Size(138, 40);
			this.startAgainButton.TabIndex = 34;
			this.startAgainButton.Text = "Start Again";
			this.startAgainButton.UseVisualStyleBackColor = false;
			this.startAgainButton.Click += new System.EventHandler(this.startAgainButton_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Calibri", 12F);
			this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(627, 67);
			this.label1.TabIndex = 30;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// wrapUpPanel
			// 
			this.wrapUpPanel.Controls.Add(this.panel1);
			this.wrapUpPanel.Controls.Add(this.label4);
			this.wrapUpPanel.Location = new System.Drawing.Point(0, 479);
			this.wrapUpPanel.Name = "wrapUpPanel";
			this.wrapUpPanel.Size = new System.Drawing.Size(627, 221);
			this.wrapUpPanel.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.open2Button);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.location2Label);
			this.panel1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panel1.Location = new System.Drawing.Point(4, 105);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(620, 104);
			this.panel1.TabIndex = 32;
			// 
			// open2Button
			// 
			this.open2Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			this.open2Button.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.open2Button.Location = new System.Drawing.Point(0, 55);
			this.open2Button.Name = "open2Button";
			this.open2Button.Size = new System.Drawing.Size(138, 40);
			this.open2Button.TabIndex = 32;
			this.open2Button.Text = "Open";
			this.open2Button.UseVisualStyleBackColor = false;
			this.open2Button.Click += new System.EventHandler(this.openButton_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(183, 19);
			this.label2.TabIndex = 23;
			this.label2.Text = "Collect the output file from";
			// 
			// location2Label
			// 
			this.location2Label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.location2Label.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.location2Label.Location = new System.Drawing.Point(0, 15);
			this.location2Label.Name = "location2Label";
			this.location2Label.Size = new System.Drawing.Size(616, 42);
			this.location2Label.TabIndex = 22;
			this.location2Label.Text = "<my output location>";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Calibri", 12F);
			this.label4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.label4.Location = new System.Drawing.Point(0, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(627, 94);
			this.label4.TabIndex = 29;
			this.label4.Text = resources.GetString("label4.Text");
			// 
			// FinishScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.successPanel);
			this.Controls.Add(this.wrapUpPanel);
			this.Controls.Add(this.canceledPanel);
			this.Name = "FinishScreen";
			this.Size = new System.Drawing.Size(630, 713);
			this.successPanel.ResumeLayout(false);
			this.outputPanel.ResumeLayout(false);
			this.outputPanel.PerformLayout();
			this.canceledPanel.ResumeLayout(false);
			this.wrapUpPanel.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
    }
