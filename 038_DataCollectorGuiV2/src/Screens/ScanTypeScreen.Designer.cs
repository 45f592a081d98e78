namespace DataCollectorGuiV2.Screens
{
    partial class ScanTypeScreen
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

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.errPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.imgPictureBox = new System.Windows.Forms.PictureBox();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lcdRequiredLabel = new System.Windows.Forms.Label();
            this.sdcNetCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.sdcNetLabel = new System.Windows.Forms.Label();
            this.sdcCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.ldcCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.ldcInfoLabel = new System.Windows.Forms.Label();
            this.sdcLabel = new System.Windows.Forms.Label();
            this.ldcLabel = new System.Windows.Forms.Label();
            this.ndcLabel = new System.Windows.Forms.Label();
            this.instructionLabel = new System.Windows.Forms.Label();
            this.ndcCheckBox = new DataCollectorGuiV2.Controls.MyCheckBox();
            this.ndcInfoLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.securityLabel = new System.Windows.Forms.Label();
            this.errPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // errPanel
            // 
            this.errPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(228)))), ((int)(((byte)(227)))));
            this.errPanel.Controls.Add(this.panel1);
            this.errPanel.Controls.Add(this.pictureBox);
            this.errPanel.Controls.Add(this.label5);
            this.errPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.errPanel.Location = new System.Drawing.Point(0, 279);
            this.errPanel.Name = "errPanel";
            this.errPanel.Size = new System.Drawing.Size(630, 29);
            this.errPanel.TabIndex = 36;
            this.errPanel.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(59)))), ((int)(((byte)(3)))));
            this.panel1.Controls.Add(this.imgPictureBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(4, 29);
            this.panel1.TabIndex = 4;
            // 
            // imgPictureBox
            // 
            this.imgPictureBox.Location = new System.Drawing.Point(5, 0);
            this.imgPictureBox.Name = "imgPictureBox";
            this.imgPictureBox.Size = new System.Drawing.Size(24, 24);
            this.imgPictureBox.TabIndex = 0;
            this.imgPictureBox.TabStop = false;
            // 
            // pictureBox
            // 
            this.pictureBox.BackgroundImage = global::DataCollectorGuiV2.Properties.Resources.icons8_delete_50;
            this.pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox.Location = new System.Drawing.Point(23, 8);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(20, 20);
            this.pictureBox.TabIndex = 3;
            this.pictureBox.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Calibri", 14F);
            this.label5.Location = new System.Drawing.Point(55, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(205, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Please select a Scan Type.";
            // 
            // lcdRequiredLabel
            // 
            this.lcdRequiredLabel.AutoSize = true;
            this.lcdRequiredLabel.Font = new System.Drawing.Font("Calibri", 11F);
            this.lcdRequiredLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lcdRequiredLabel.Location = new System.Drawing.Point(256, 123);
            this.lcdRequiredLabel.Name = "lcdRequiredLabel";
            this.lcdRequiredLabel.Size = new System.Drawing.Size(252, 18);
            this.lcdRequiredLabel.TabIndex = 35;
            this.lcdRequiredLabel.Text = "(required with Security Data Collection)";
            // 
            // sdcNetCheckBox
            // 
            this.sdcNetCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.sdcNetCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.sdcNetCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.sdcNetCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.sdcNetCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sdcNetCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F);
            this.sdcNetCheckBox.Location = new System.Drawing.Point(25, 236);
            this.sdcNetCheckBox.Name = "sdcNetCheckBox";
            this.sdcNetCheckBox.Size = new System.Drawing.Size(22, 44);
            this.sdcNetCheckBox.TabIndex = 34;
            this.sdcNetCheckBox.UseVisualStyleBackColor = true;
            this.sdcNetCheckBox.CheckedChanged += new System.EventHandler(this.sdcNetCheckBox_CheckedChanged);
            // 
            // sdcNetLabel
            // 
            this.sdcNetLabel.Font = new System.Drawing.Font("Calibri", 11F);
            this.sdcNetLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.sdcNetLabel.Location = new System.Drawing.Point(53, 239);
            this.sdcNetLabel.Name = "sdcNetLabel";
            this.sdcNetLabel.Size = new System.Drawing.Size(557, 27);
            this.sdcNetLabel.TabIndex = 33;
            this.sdcNetLabel.Text = "Perform Network Scan. Required for Share Permissions.";
            this.sdcNetLabel.Click += new System.EventHandler(this.label9_Click);
            // 
            // sdcCheckBox
            // 
            this.sdcCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.sdcCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.sdcCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.sdcCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.sdcCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sdcCheckBox.Font = new System.Drawing.Font("Calibri", 15.75F);
            this.sdcCheckBox.Location = new System.Drawing.Point(5, 208);
            this.sdcCheckBox.Name = "sdcCheckBox";
            this.sdcCheckBox.Size = new System.Drawing.Size(22, 44);
            this.sdcCheckBox.TabIndex = 32;
            this.sdcCheckBox.UseVisualStyleBackColor = true;
            this.sdcCheckBox.CheckedChanged += new System.EventHandler(this.sdcCheckBox_CheckedChanged);
            // 
            // ldcCheckBox
            // 
            this.ldcCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.ldcCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.ldcCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.ldcCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.ldcCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ldcCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F);
            this.ldcCheckBox.Location = new System.Drawing.Point(5, 142);
            this.ldcCheckBox.Name = "ldcCheckBox";
            this.ldcCheckBox.Size = new System.Drawing.Size(22, 44);
            this.ldcCheckBox.TabIndex = 30;
            this.ldcCheckBox.UseVisualStyleBackColor = true;
            this.ldcCheckBox.CheckedChanged += new System.EventHandler(this.ldcCheckBox_CheckedChanged);
            // 
            // ldcInfoLabel
            // 
            this.ldcInfoLabel.Font = new System.Drawing.Font("Calibri", 11F);
            this.ldcInfoLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ldcInfoLabel.Location = new System.Drawing.Point(25, 142);
            this.ldcInfoLabel.Name = "ldcInfoLabel";
            this.ldcInfoLabel.Size = new System.Drawing.Size(605, 53);
            this.ldcInfoLabel.TabIndex = 29;
            this.ldcInfoLabel.Text = "Collect data on the computer. Typically used to augment data collection when remo" +
    "te protocols are not available.";
            this.ldcInfoLabel.Click += new System.EventHandler(this.label7_Click);
            // 
            // sdcLabel
            // 
            this.sdcLabel.AutoSize = true;
            this.sdcLabel.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Bold);
            this.sdcLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.sdcLabel.Location = new System.Drawing.Point(0, 184);
            this.sdcLabel.Name = "sdcLabel";
            this.sdcLabel.Size = new System.Drawing.Size(192, 23);
            this.sdcLabel.TabIndex = 28;
            this.sdcLabel.Text = "Security Data Collector";
            // 
            // ldcLabel
            // 
            this.ldcLabel.AutoSize = true;
            this.ldcLabel.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Bold);
            this.ldcLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ldcLabel.Location = new System.Drawing.Point(0, 121);
            this.ldcLabel.Name = "ldcLabel";
            this.ldcLabel.Size = new System.Drawing.Size(250, 23);
            this.ldcLabel.TabIndex = 27;
            this.ldcLabel.Text = "Local Computer Data Collector";
            // 
            // ndcLabel
            // 
            this.ndcLabel.AutoSize = true;
            this.ndcLabel.Font = new System.Drawing.Font("Calibri", 14F, System.Drawing.FontStyle.Bold);
            this.ndcLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ndcLabel.Location = new System.Drawing.Point(0, 70);
            this.ndcLabel.Name = "ndcLabel";
            this.ndcLabel.Size = new System.Drawing.Size(197, 23);
            this.ndcLabel.TabIndex = 26;
            this.ndcLabel.Text = "Network Data Collector";
            // 
            // instructionLabel
            // 
            this.instructionLabel.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instructionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.instructionLabel.Location = new System.Drawing.Point(0, 25);
            this.instructionLabel.Name = "instructionLabel";
            this.instructionLabel.Size = new System.Drawing.Size(630, 42);
            this.instructionLabel.TabIndex = 25;
            this.instructionLabel.Text = "Select one or more the collection process below to run. The amount of collectors " +
    "to run will affect run-time.";
            // 
            // ndcCheckBox
            // 
            this.ndcCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.ndcCheckBox.Checked = true;
            this.ndcCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ndcCheckBox.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.ndcCheckBox.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.ndcCheckBox.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.ndcCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ndcCheckBox.Font = new System.Drawing.Font("Calibri", 14.25F);
            this.ndcCheckBox.Location = new System.Drawing.Point(5, 91);
            this.ndcCheckBox.Name = "ndcCheckBox";
            this.ndcCheckBox.Size = new System.Drawing.Size(22, 22);
            this.ndcCheckBox.TabIndex = 24;
            this.ndcCheckBox.Text = " ";
            this.ndcCheckBox.UseVisualStyleBackColor = true;
            this.ndcCheckBox.CheckedChanged += new System.EventHandler(this.ndcCheckBox_CheckedChanged);
            // 
            // ndcInfoLabel
            // 
            this.ndcInfoLabel.Font = new System.Drawing.Font("Calibri", 11F);
            this.ndcInfoLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ndcInfoLabel.Location = new System.Drawing.Point(25, 91);
            this.ndcInfoLabel.Name = "ndcInfoLabel";
            this.ndcInfoLabel.Size = new System.Drawing.Size(605, 22);
            this.ndcInfoLabel.TabIndex = 23;
            this.ndcInfoLabel.Text = "Collect network-wide data using remote protocols. Required for Network Assessment" +
    "s.";
            this.ndcInfoLabel.Click += new System.EventHandler(this.label2_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Calibri", 16F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(298, 27);
            this.label4.TabIndex = 22;
            this.label4.Text = "Select type of scan to perform  ";
            // 
            // securityLabel
            // 
            this.securityLabel.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.securityLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.securityLabel.Location = new System.Drawing.Point(25, 208);
            this.securityLabel.Name = "securityLabel";
            this.securityLabel.Size = new System.Drawing.Size(605, 25);
            this.securityLabel.TabIndex = 37;
            this.securityLabel.Text = "Collect security data from the current computer perspective. Required for securit" +
    "y Assessments.";
            // 
            // ScanTypeScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ndcCheckBox);
            this.Controls.Add(this.securityLabel);
            this.Controls.Add(this.errPanel);
            this.Controls.Add(this.lcdRequiredLabel);
            this.Controls.Add(this.sdcNetCheckBox);
            this.Controls.Add(this.sdcNetLabel);
            this.Controls.Add(this.sdcCheckBox);
            this.Controls.Add(this.ldcCheckBox);
            this.Controls.Add(this.sdcLabel);
            this.Controls.Add(this.ldcLabel);
            this.Controls.Add(this.ndcLabel);
            this.Controls.Add(this.instructionLabel);
            this.Controls.Add(this.ndcInfoLabel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ldcInfoLabel);
            this.Name = "ScanTypeScreen";
            this.Size = new System.Drawing.Size(630, 308);
            this.errPanel.ResumeLayout(false);
            this.errPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label4;
        private Controls.MyCheckBox ndcCheckBox;
        private System.Windows.Forms.Label ndcInfoLabel;
        private System.Windows.Forms.Label instructionLabel;
        private System.Windows.Forms.Label ndcLabel;
        private System.Windows.Forms.Label ldcLabel;
        private System.Windows.Forms.Label sdcLabel;
        private Controls.MyCheckBox ldcCheckBox;
        private System.Windows.Forms.Label ldcInfoLabel;
        private Controls.MyCheckBox sdcCheckBox;
        private Controls.MyCheckBox sdcNetCheckBox;
        private System.Windows.Forms.Label sdcNetLabel;
        private System.Windows.Forms.Label lcdRequiredLabel;
        private System.Windows.Forms.Panel errPanel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox imgPictureBox;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label securityLabel;
    }
}
