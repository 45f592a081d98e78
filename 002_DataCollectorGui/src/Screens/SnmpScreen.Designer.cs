namespace DataCollectorGui.Screens {
    partial class SnmpScreen {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label6 = new System.Windows.Forms.Label();
            this.importButton = new System.Windows.Forms.Button();
            this.defaultButton = new System.Windows.Forms.Button();
            this.pingableCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.timeoutTextBox = new System.Windows.Forms.TextBox();
            this.defaultLinkLabel = new System.Windows.Forms.LinkLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.clearButton = new System.Windows.Forms.Button();
            this.addLinkLabel = new System.Windows.Forms.LinkLabel();
            this.snmpListBox = new System.Windows.Forms.ListBox();
            this.addTextBox = new DataCollectorGui.WaterMarkTextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 14);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(370, 42);
            this.label6.TabIndex = 25;
            this.label6.Text = "SNMP community strings are used to try to determine information about devices det" +
    "ected during the IP Range scan. Enter any additional community strings used on t" +
    "his network.\r\n";
            // 
            // importButton
            // 
            this.importButton.Location = new System.Drawing.Point(146, 184);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(120, 23);
            this.importButton.TabIndex = 309;
            this.importButton.Text = "Import from Text File";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // defaultButton
            // 
            this.defaultButton.Location = new System.Drawing.Point(15, 184);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Size = new System.Drawing.Size(120, 23);
            this.defaultButton.TabIndex = 310;
            this.defaultButton.Text = "Reset to Default";
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // pingableCheckBox
            // 
            this.pingableCheckBox.AutoSize = true;
            this.pingableCheckBox.Location = new System.Drawing.Point(19, 45);
            this.pingableCheckBox.Name = "pingableCheckBox";
            this.pingableCheckBox.Size = new System.Drawing.Size(337, 17);
            this.pingableCheckBox.TabIndex = 0;
            this.pingableCheckBox.Text = "Only try SNMP against pingable devices. (faster but less accurate)";
            this.pingableCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "SNMP Timeout (seconds):";
            // 
            // timeoutTextBox
            // 
            this.timeoutTextBox.Location = new System.Drawing.Point(153, 19);
            this.timeoutTextBox.Name = "timeoutTextBox";
            this.timeoutTextBox.Size = new System.Drawing.Size(45, 20);
            this.timeoutTextBox.TabIndex = 2;
            this.timeoutTextBox.Text = "10";
            // 
            // defaultLinkLabel
            // 
            this.defaultLinkLabel.AutoSize = true;
            this.defaultLinkLabel.Location = new System.Drawing.Point(204, 22);
            this.defaultLinkLabel.Name = "defaultLinkLabel";
            this.defaultLinkLabel.Size = new System.Drawing.Size(63, 13);
            this.defaultLinkLabel.TabIndex = 3;
            this.defaultLinkLabel.TabStop = true;
            this.defaultLinkLabel.Text = "Use Default";
            this.defaultLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.defaultLinkLabel_LinkClicked);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.defaultLinkLabel);
            this.groupBox1.Controls.Add(this.timeoutTextBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.pingableCheckBox);
            this.groupBox1.Location = new System.Drawing.Point(15, 225);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(383, 70);
            this.groupBox1.TabIndex = 311;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Advanced SNMP Options";
            this.groupBox1.Visible = false;
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(277, 184);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(120, 23);
            this.clearButton.TabIndex = 312;
            this.clearButton.Text = "Clear All Entries";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // addLinkLabel
            // 
            this.addLinkLabel.AutoSize = true;
            this.addLinkLabel.Location = new System.Drawing.Point(372, 73);
            this.addLinkLabel.Name = "addLinkLabel";
            this.addLinkLabel.Size = new System.Drawing.Size(26, 13);
            this.addLinkLabel.TabIndex = 319;
            this.addLinkLabel.TabStop = true;
            this.addLinkLabel.Text = "Add";
            this.addLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.addLinkLabel_LinkClicked);
            // 
            // snmpListBox
            // 
            this.snmpListBox.FormattingEnabled = true;
            this.snmpListBox.Location = new System.Drawing.Point(15, 96);
            this.snmpListBox.Name = "snmpListBox";
            this.snmpListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.snmpListBox.Size = new System.Drawing.Size(382, 82);
            this.snmpListBox.TabIndex = 318;
            this.snmpListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.snmpListBox_KeyDown);
            // 
            // addTextBox
            // 
            this.addTextBox.Location = new System.Drawing.Point(15, 70);
            this.addTextBox.Name = "addTextBox";
            this.addTextBox.Size = new System.Drawing.Size(344, 20);
            this.addTextBox.TabIndex = 317;
            this.addTextBox.WaterMarkColor = System.Drawing.Color.Gray;
            this.addTextBox.WaterMarkText = "Read Community String";
            this.addTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.addTextBox_KeyDown);
            // 
            // SnmpScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.addLinkLabel);
            this.Controls.Add(this.snmpListBox);
            this.Controls.Add(this.addTextBox);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.label6);
            this.Name = "SnmpScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
