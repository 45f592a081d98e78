namespace DataCollectorGuiV2.Screens
{
    partial class ProgressScreen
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wrapButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.progressListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.bgw = new System.ComponentModel.BackgroundWorker();
            this.runningPanel = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.runningLabel = new System.Windows.Forms.Label();
            this.wrapUpPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.runningPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.wrapUpPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // wrapButton
            // 
            this.wrapButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.wrapButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wrapButton.Location = new System.Drawing.Point(437, 214);
            this.wrapButton.Name = "wrapButton";
            this.wrapButton.Size = new System.Drawing.Size(190, 40);
            this.wrapButton.TabIndex = 21;
            this.wrapButton.Text = "Wrap It Up";
            this.wrapButton.UseVisualStyleBackColor = false;
            this.wrapButton.Click += new System.EventHandler(this.wrapButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.cancelButton.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(241, 214);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(190, 40);
            this.cancelButton.TabIndex = 22;
            this.cancelButton.Text = "Cancel Data Collection";
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // progressListView
            // 
            this.progressListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.progressListView.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.progressListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.progressListView.HideSelection = false;
            this.progressListView.Location = new System.Drawing.Point(0, 0);
            this.progressListView.Name = "progressListView";
            this.progressListView.Size = new System.Drawing.Size(627, 208);
            this.progressListView.TabIndex = 23;
            this.progressListView.UseCompatibleStateImageBehavior = false;
            this.progressListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 471;
            // 
            // bgw
            // 
            this.bgw.WorkerReportsProgress = true;
            this.bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_DoWork);
            this.bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgw_ProgressChanged);
            this.bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_RunWorkerCompleted);
            // 
            // runningPanel
            // 
            this.runningPanel.BackColor = System.Drawing.Color.White;
            this.runningPanel.Controls.Add(this.pictureBox2);
            this.runningPanel.Controls.Add(this.runningLabel);
            this.runningPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.runningPanel.Location = new System.Drawing.Point(0, 260);
            this.runningPanel.Name = "runningPanel";
            this.runningPanel.Size = new System.Drawing.Size(630, 48);
            this.runningPanel.TabIndex = 31;
            this.runningPanel.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Image = global::DataCollectorGuiV2.Properties.Resources.ajax_loader;
            this.pictureBox2.Location = new System.Drawing.Point(23, 14);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(20, 20);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 3;
            this.pictureBox2.TabStop = false;
            // 
            // runningLabel
            // 
            this.runningLabel.AutoSize = true;
            this.runningLabel.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.runningLabel.ForeColor = System.Drawing.Color.Navy;
            this.runningLabel.Location = new System.Drawing.Point(55, 13);
            this.runningLabel.Name = "runningLabel";
            this.runningLabel.Size = new System.Drawing.Size(512, 19);
            this.runningLabel.TabIndex = 0;
            this.runningLabel.Text = "Please wait while the final data file is generated, this can take a few minutes.";
            // 
            // wrapUpPanel
            // 
            this.wrapUpPanel.Controls.Add(this.label1);
            this.wrapUpPanel.Location = new System.Drawing.Point(0, 0);
            this.wrapUpPanel.Name = "wrapUpPanel";
            this.wrapUpPanel.Size = new System.Drawing.Size(627, 208);
            this.wrapUpPanel.TabIndex = 32;
            this.wrapUpPanel.Visible = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(624, 49);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please wait while data collection is ended and output files are generated. This p" +
    "rocess may take a few minutes.";
            // 
            // ProgressScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.wrapUpPanel);
            this.Controls.Add(this.progressListView);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.wrapButton);
            this.Controls.Add(this.runningPanel);
            this.Name = "ProgressScreen";
            this.Size = new System.Drawing.Size(630, 308);
            this.runningPanel.ResumeLayout(false);
            this.runningPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.wrapUpPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button wrapButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ListView progressListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.ComponentModel.BackgroundWorker bgw;
        private System.Windows.Forms.Panel runningPanel;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label runningLabel;
        private System.Windows.Forms.Panel wrapUpPanel;
        private System.Windows.Forms.Label label1;
    }
}
