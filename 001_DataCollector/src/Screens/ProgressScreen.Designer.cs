namespace DataCollector.Screens
{
    partial class ProgressScreen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.sqlMsg = new System.Windows.Forms.Label();
            this.elMsg = new System.Windows.Forms.Label();
            this.cancelMbsaLinkLabel = new System.Windows.Forms.LinkLabel();
            this.adMsg = new System.Windows.Forms.Label();
            this.netMsg = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.internetMsg = new System.Windows.Forms.Label();
            this.labelMbsaWarning = new System.Windows.Forms.Label();
            this.mbsaMsg = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.sdcMsg = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ldcMsg = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.wrapItUpButton = new System.Windows.Forms.Button();
            this.ndfLabel = new System.Windows.Forms.Label();
            this.ndfProgressBar = new System.Windows.Forms.ProgressBar();
            this.dhcpMsg = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // sqlMsg
            // 
            this.sqlMsg.AutoSize = true;
            this.sqlMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sqlMsg.Location = new System.Drawing.Point(105, 59);
            this.sqlMsg.Name = "sqlMsg";
            this.sqlMsg.Size = new System.Drawing.Size(85, 13);
            this.sqlMsg.TabIndex = 338;
            this.sqlMsg.Text = "<not applicable>";
            // 
            // elMsg
            // 
            this.elMsg.AutoSize = true;
            this.elMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.elMsg.Location = new System.Drawing.Point(105, 33);
            this.elMsg.Name = "elMsg";
            this.elMsg.Size = new System.Drawing.Size(85, 13);
            this.elMsg.TabIndex = 337;
            this.elMsg.Text = "<not applicable>";
            // 
            // cancelMbsaLinkLabel
            // 
            this.cancelMbsaLinkLabel.AutoSize = true;
            this.cancelMbsaLinkLabel.Location = new System.Drawing.Point(328, 163);
            this.cancelMbsaLinkLabel.Name = "cancelMbsaLinkLabel";
            this.cancelMbsaLinkLabel.Size = new System.Drawing.Size(73, 13);
            this.cancelMbsaLinkLabel.TabIndex = 336;
            this.cancelMbsaLinkLabel.TabStop = true;
            this.cancelMbsaLinkLabel.Text = "Cancel MBSA";
            this.cancelMbsaLinkLabel.Visible = false;
            this.cancelMbsaLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cancelMbsaLinkLabel_LinkClicked);
            // 
            // adMsg
            // 
            this.adMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.adMsg.Location = new System.Drawing.Point(105, 7);
            this.adMsg.Name = "adMsg";
            this.adMsg.Size = new System.Drawing.Size(298, 26);
            this.adMsg.TabIndex = 335;
            this.adMsg.Text = "<not applicable>";
            // 
            // netMsg
            // 
            this.netMsg.AutoSize = true;
            this.netMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netMsg.Location = new System.Drawing.Point(105, 137);
            this.netMsg.Name = "netMsg";
            this.netMsg.Size = new System.Drawing.Size(60, 13);
            this.netMsg.TabIndex = 334;
            this.netMsg.Text = "initializing...";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(143, 274);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(127, 23);
            this.buttonCancel.TabIndex = 325;
            this.buttonCancel.Text = "Cancel Data Collection";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // internetMsg
            // 
            this.internetMsg.AutoSize = true;
            this.internetMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.internetMsg.Location = new System.Drawing.Point(105, 85);
            this.internetMsg.Name = "internetMsg";
            this.internetMsg.Size = new System.Drawing.Size(60, 13);
            this.internetMsg.TabIndex = 333;
            this.internetMsg.Text = "initializing...";
            // 
            // labelMbsaWarning
            // 
            this.labelMbsaWarning.Location = new System.Drawing.Point(12, 239);
            this.labelMbsaWarning.Name = "labelMbsaWarning";
            this.labelMbsaWarning.Size = new System.Drawing.Size(389, 45);
            this.labelMbsaWarning.TabIndex = 332;
            this.labelMbsaWarning.Text = "Note: MBSA is an external program written by Microsoft. It can take 1-5 minutes per node to run. More than one node is checked at a time. Usually 256 nodes takes about 30 minutes.";
            // 
            // mbsaMsg
            // 
            this.mbsaMsg.AutoSize = true;
            this.mbsaMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mbsaMsg.Location = new System.Drawing.Point(105, 163);
            this.mbsaMsg.Name = "mbsaMsg";
            this.mbsaMsg.Size = new System.Drawing.Size(181, 13);
            this.mbsaMsg.TabIndex = 326;
            this.mbsaMsg.Text = "<either not installed or not set to run>";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(12, 59);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(70, 13);
            this.label13.TabIndex = 323;
            this.label13.Text = "SQL Servers:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(12, 85);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(46, 13);
            this.label10.TabIndex = 321;
            this.label10.Text = "Internet:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(12, 163);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(40, 13);
            this.label9.TabIndex = 319;
            this.label9.Text = "MBSA:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(12, 137);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(50, 13);
            this.label7.TabIndex = 317;
            this.label7.Text = "Network:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(12, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 13);
            this.label4.TabIndex = 315;
            this.label4.Text = "Active Directory:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(12, 33);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(57, 13);
            this.label14.TabIndex = 324;
            this.label14.Text = "Eventlogs:";
            // 
            // sdcMsg
            // 
            this.sdcMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sdcMsg.Location = new System.Drawing.Point(105, 215);
            this.sdcMsg.Name = "sdcMsg";
            this.sdcMsg.Size = new System.Drawing.Size(296, 26);
            this.sdcMsg.TabIndex = 342;
            this.sdcMsg.Text = "<not applicable>";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 215);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 13);
            this.label3.TabIndex = 340;
            this.label3.Text = "Security Collector:";
            // 
            // ldcMsg
            // 
            this.ldcMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ldcMsg.Location = new System.Drawing.Point(105, 189);
            this.ldcMsg.Name = "ldcMsg";
            this.ldcMsg.Size = new System.Drawing.Size(296, 26);
            this.ldcMsg.TabIndex = 346;
            this.ldcMsg.Text = "<not applicable>";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(12, 189);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 13);
            this.label8.TabIndex = 344;
            this.label8.Text = "Local Collector:";
            // 
            // wrapItUpButton
            // 
            this.wrapItUpButton.Location = new System.Drawing.Point(276, 274);
            this.wrapItUpButton.Name = "wrapItUpButton";
            this.wrapItUpButton.Size = new System.Drawing.Size(127, 23);
            this.wrapItUpButton.TabIndex = 347;
            this.wrapItUpButton.Text = "Wrap It Up";
            this.wrapItUpButton.UseVisualStyleBackColor = true;
            this.wrapItUpButton.Click += new System.EventHandler(this.wrapItUpButton_Click);
            // 
            // ndfLabel
            // 
            this.ndfLabel.AutoSize = true;
            this.ndfLabel.Location = new System.Drawing.Point(30, 239);
            this.ndfLabel.Name = "ndfLabel";
            this.ndfLabel.Size = new System.Drawing.Size(352, 13);
            this.ndfLabel.TabIndex = 348;
            this.ndfLabel.Text = "Please wait while the final NDF is generated, this can take a few minutes.";
            this.ndfLabel.Visible = false;
            // 
            // ndfProgressBar
            // 
            this.ndfProgressBar.Location = new System.Drawing.Point(83, 256);
            this.ndfProgressBar.Name = "ndfProgressBar";
            this.ndfProgressBar.Size = new System.Drawing.Size(242, 12);
            this.ndfProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.ndfProgressBar.TabIndex = 349;
            this.ndfProgressBar.Visible = false;
            // 
            // dhcpMsg
            // 
            this.dhcpMsg.AutoSize = true;
            this.dhcpMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dhcpMsg.Location = new System.Drawing.Point(105, 111);
            this.dhcpMsg.Name = "dhcpMsg";
            this.dhcpMsg.Size = new System.Drawing.Size(60, 13);
            this.dhcpMsg.TabIndex = 351;
            this.dhcpMsg.Text = "initializing...";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 350;
            this.label2.Text = "DHCP:";
            // 
            // ProgressScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ndfLabel);
            this.Controls.Add(this.adMsg);
            this.Controls.Add(this.dhcpMsg);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ndfProgressBar);
            this.Controls.Add(this.wrapItUpButton);
            this.Controls.Add(this.ldcMsg);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.sqlMsg);
            this.Controls.Add(this.elMsg);
            this.Controls.Add(this.cancelMbsaLinkLabel);
            this.Controls.Add(this.netMsg);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.internetMsg);
            this.Controls.Add(this.labelMbsaWarning);
            this.Controls.Add(this.mbsaMsg);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.sdcMsg);
            this.Name = "ProgressScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
