namespace DataCollectorGui.Screens
{
    partial class VmwareScreenCredsOnly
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
            this.label1 = new System.Windows.Forms.Label();
            this.credsPanel = new System.Windows.Forms.Panel();
            this.addCredLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.userTextBox = new WaterMarkTextBox();
            this.pwdTextBox = new WaterMarkTextBox();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.clearButton = new System.Windows.Forms.Button();
            this.testButton = new System.Windows.Forms.Button();
            this.credsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(397, 55);
            this.label1.TabIndex = 319;
            this.label1.Text = "Enter credentials for any VMware servers you have on your network. If you are using a non-standard port, specify in the form \"hostname:port\".";
            // 
            // credsPanel
            // 
            this.credsPanel.Controls.Add(this.addCredLinkLabel);
            this.credsPanel.Controls.Add(this.label3);
            this.credsPanel.Controls.Add(this.label2);
            this.credsPanel.Controls.Add(this.userTextBox);
            this.credsPanel.Controls.Add(this.pwdTextBox);
            this.credsPanel.Location = new System.Drawing.Point(15, 57);
            this.credsPanel.Name = "credsPanel";
            this.credsPanel.Size = new System.Drawing.Size(388, 56);
            this.credsPanel.TabIndex = 325;
            // 
            // addCredLinkLabel
            // 
            this.addCredLinkLabel.AutoSize = true;
            this.addCredLinkLabel.Location = new System.Drawing.Point(221, 32);
            this.addCredLinkLabel.Name = "addCredLinkLabel";
            this.addCredLinkLabel.Size = new System.Drawing.Size(76, 13);
            this.addCredLinkLabel.TabIndex = 21;
            this.addCredLinkLabel.TabStop = true;
            this.addCredLinkLabel.Text = "Add Credential";
            this.addCredLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.addCredLinkLabel_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Password:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Username:";
            // 
            // userTextBox
            // 
            this.userTextBox.Location = new System.Drawing.Point(64, 3);
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.Size = new System.Drawing.Size(148, 20);
            this.userTextBox.TabIndex = 10;
            this.userTextBox.WaterMarkColor = System.Drawing.Color.Gray;
            this.userTextBox.WaterMarkText = "Username";
            this.userTextBox.TextChanged += new System.EventHandler(this.userTextBox_TextChanged_1);
            this.userTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.userTextBox_KeyDown);
            // 
            // pwdTextBox
            // 
            this.pwdTextBox.Location = new System.Drawing.Point(64, 29);
            this.pwdTextBox.Name = "pwdTextBox";
            this.pwdTextBox.Size = new System.Drawing.Size(151, 20);
            this.pwdTextBox.TabIndex = 15;
            this.pwdTextBox.UseSystemPasswordChar = true;
            this.pwdTextBox.WaterMarkColor = System.Drawing.Color.Gray;
            this.pwdTextBox.WaterMarkText = "Password";
            this.pwdTextBox.TextChanged += new System.EventHandler(this.pwdTextBox_TextChanged);
            this.pwdTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pwdTextBox_KeyDown);
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.Location = new System.Drawing.Point(15, 119);
            this.listView.Name = "listView";
            this.listView.ShowItemToolTips = true;
            this.listView.Size = new System.Drawing.Size(376, 172);
            this.listView.TabIndex = 323;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Username";
            this.columnHeader2.Width = 370;
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(15, 297);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(120, 23);
            this.clearButton.TabIndex = 322;
            this.clearButton.Text = "Clear All Entries";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click_1);
            // 
            // testButton
            // 
            this.testButton.Location = new System.Drawing.Point(141, 297);
            this.testButton.Name = "testButton";
            this.testButton.Size = new System.Drawing.Size(120, 23);
            this.testButton.TabIndex = 326;
            this.testButton.Text = "Test Credentials";
            this.testButton.UseVisualStyleBackColor = true;
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // VmwareScreenCredsOnly
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.credsPanel);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.label1);
            this.Name = "VmwareScreenCredsOnly";
            this.Size = new System.Drawing.Size(412, 347);
            this.credsPanel.ResumeLayout(false);
            this.credsPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel credsPanel;
        private System.Windows.Forms.LinkLabel addCredLinkLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private WaterMarkTextBox userTextBox;
        private WaterMarkTextBox pwdTextBox;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button testButton;
    }
}
