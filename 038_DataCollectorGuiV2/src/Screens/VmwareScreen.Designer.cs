namespace DataCollectorGuiV2.Screens
{
    partial class VmwareScreen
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VmwareScreen));
            this.clearButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.testButton = new System.Windows.Forms.Button();
            this.addLinkLabel = new System.Windows.Forms.LinkLabel();
            this.skipTestCheckBox = new System.Windows.Forms.CheckBox();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.ssoCheckBox = new System.Windows.Forms.CheckBox();
            this.bgw = new System.ComponentModel.BackgroundWorker();
            this.msgLabel = new System.Windows.Forms.Label();
            this.credsPanel = new System.Windows.Forms.Panel();
            this.hostTextBox = new Controls.WaterMarkTextBox();
            this.userTextBox = new Controls.WaterMarkTextBox();
            this.pwdTextBox = new Controls.WaterMarkTextBox();
            this.credsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(15, 308);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(120, 23);
            this.clearButton.TabIndex = 31;
            this.clearButton.Text = "Clear All Entries";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(397, 55);
            this.label1.TabIndex = 318;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // testButton
            // 
            this.testButton.Location = new System.Drawing.Point(141, 308);
            this.testButton.Name = "testButton";
            this.testButton.Size = new System.Drawing.Size(120, 23);
            this.testButton.TabIndex = 32;
            this.testButton.Text = "Test All Connections";
            this.testButton.UseVisualStyleBackColor = true;
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // addLinkLabel
            // 
            this.addLinkLabel.AutoSize = true;
            this.addLinkLabel.Location = new System.Drawing.Point(274, 53);
            this.addLinkLabel.Name = "addLinkLabel";
            this.addLinkLabel.Size = new System.Drawing.Size(102, 13);
            this.addLinkLabel.TabIndex = 10;
            this.addLinkLabel.TabStop = true;
            this.addLinkLabel.Text = "Add VMware Server";
            this.addLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.addLinkLabel_LinkClicked);
            // 
            // skipTestCheckBox
            // 
            this.skipTestCheckBox.AutoSize = true;
            this.skipTestCheckBox.Location = new System.Drawing.Point(0, 28);
            this.skipTestCheckBox.Name = "skipTestCheckBox";
            this.skipTestCheckBox.Size = new System.Drawing.Size(123, 17);
            this.skipTestCheckBox.TabIndex = 7;
            this.skipTestCheckBox.Text = "Skip connection test";
            this.skipTestCheckBox.UseVisualStyleBackColor = true;
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(15, 186);
            this.listView.Name = "listView";
            this.listView.ShowItemToolTips = true;
            this.listView.Size = new System.Drawing.Size(376, 116);
            this.listView.TabIndex = 319;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Host";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "User";
            this.columnHeader2.Width = 95;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Connection Verified";
            this.columnHeader4.Width = 105;
            // 
            // ssoCheckBox
            // 
            this.ssoCheckBox.AutoSize = true;
            this.ssoCheckBox.Location = new System.Drawing.Point(0, 49);
            this.ssoCheckBox.Name = "ssoCheckBox";
            this.ssoCheckBox.Size = new System.Drawing.Size(163, 17);
            this.ssoCheckBox.TabIndex = 6;
            this.ssoCheckBox.Text = "Enable SSO (Single Sign-On)";
            this.ssoCheckBox.UseVisualStyleBackColor = true;
            this.ssoCheckBox.Visible = false;
            // 
            // bgw
            // 
            this.bgw.WorkerReportsProgress = true;
            this.bgw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_DoWork);
            this.bgw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgw_ProgressChanged);
            this.bgw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_RunWorkerCompleted);
            // 
            // msgLabel
            // 
            this.msgLabel.AutoSize = true;
            this.msgLabel.ForeColor = System.Drawing.Color.Navy;
            this.msgLabel.Location = new System.Drawing.Point(12, 170);
            this.msgLabel.Name = "msgLabel";
            this.msgLabel.Size = new System.Drawing.Size(119, 13);
            this.msgLabel.TabIndex = 320;
            this.msgLabel.Text = "Testing connection to...";
            this.msgLabel.Click += new System.EventHandler(this.msgLabel_Click);
            // 
            // credsPanel
            // 
            this.credsPanel.Controls.Add(this.hostTextBox);
            this.credsPanel.Controls.Add(this.userTextBox);
            this.credsPanel.Controls.Add(this.ssoCheckBox);
            this.credsPanel.Controls.Add(this.pwdTextBox);
            this.credsPanel.Controls.Add(this.addLinkLabel);
            this.credsPanel.Controls.Add(this.skipTestCheckBox);
            this.credsPanel.Location = new System.Drawing.Point(15, 85);
            this.credsPanel.Name = "credsPanel";
            this.credsPanel.Size = new System.Drawing.Size(388, 71);
            this.credsPanel.TabIndex = 321;
            this.credsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.credsPanel_Paint);
            // 
            // hostTextBox
            // 
            this.hostTextBox.Location = new System.Drawing.Point(0, 0);
            this.hostTextBox.Name = "hostTextBox";
            this.hostTextBox.Size = new System.Drawing.Size(148, 20);
            this.hostTextBox.TabIndex = 5;
            this.hostTextBox.WaterMarkColor = System.Drawing.Color.Gray;
            this.hostTextBox.WaterMarkText = "Hostname or IP Address";
            this.hostTextBox.TextChanged += new System.EventHandler(this.hostTextBox_TextChanged);
            // 
            // userTextBox
            // 
            this.userTextBox.Location = new System.Drawing.Point(225, 0);
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.Size = new System.Drawing.Size(151, 20);
            this.userTextBox.TabIndex = 8;
            this.userTextBox.WaterMarkColor = System.Drawing.Color.Gray;
            this.userTextBox.WaterMarkText = "Username";
            this.userTextBox.TextChanged += new System.EventHandler(this.userTextBox_TextChanged);
            // 
            // pwdTextBox
            // 
            this.pwdTextBox.Location = new System.Drawing.Point(225, 26);
            this.pwdTextBox.Name = "pwdTextBox";
            this.pwdTextBox.Size = new System.Drawing.Size(151, 20);
            this.pwdTextBox.TabIndex = 9;
            this.pwdTextBox.UseSystemPasswordChar = true;
            this.pwdTextBox.WaterMarkColor = System.Drawing.Color.Gray;
            this.pwdTextBox.WaterMarkText = "Password";
            this.pwdTextBox.TextChanged += new System.EventHandler(this.pwdTextBox_TextChanged);
            this.pwdTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pwdTextBox_KeyDown);
            // 
            // VmwareScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.credsPanel);
            this.Controls.Add(this.msgLabel);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.label1);
            this.Name = "VmwareScreen";
            this.Size = new System.Drawing.Size(412, 347);
            this.Load += new System.EventHandler(this.VmwareScreen_Load);
            this.credsPanel.ResumeLayout(false);
            this.credsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button clearButton;
        private Controls.WaterMarkTextBox hostTextBox;
        private System.Windows.Forms.Label label1;
        private Controls.WaterMarkTextBox userTextBox;
        private Controls.WaterMarkTextBox pwdTextBox;
        private System.Windows.Forms.Button testButton;
        private System.Windows.Forms.LinkLabel addLinkLabel;
        private System.Windows.Forms.CheckBox skipTestCheckBox;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.CheckBox ssoCheckBox;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.ComponentModel.BackgroundWorker bgw;
        private System.Windows.Forms.Label msgLabel;
        private System.Windows.Forms.Panel credsPanel;
    }
}
