namespace DataCollectorGuiV2.Screens
{
    partial class IpRangesScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button defaultButton;
        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.CheckBox minimalImpactCheckBox;
        private System.Windows.Forms.Button clearButton;
        private Controls.WaterMarkTextBox addTextBox;
        private System.Windows.Forms.ListBox ipListBox;
        private System.Windows.Forms.LinkLabel addLinkLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IpRangesScreen));
            this.label3 = new System.Windows.Forms.Label();
            this.defaultButton = new System.Windows.Forms.Button();
            this.importButton = new System.Windows.Forms.Button();
            this.minimalImpactCheckBox = new System.Windows.Forms.CheckBox();
            this.clearButton = new System.Windows.Forms.Button();
            this.ipListBox = new System.Windows.Forms.ListBox();
            this.addLinkLabel = new System.Windows.Forms.LinkLabel();
            this.addTextBox = new Controls.WaterMarkTextBox();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(379, 56);
            this.label3.TabIndex = 304;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // defaultButton
            // 
            this.defaultButton.Location = new System.Drawing.Point(15, 200);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Size = new System.Drawing.Size(120, 23);
            this.defaultButton.TabIndex = 307;
            this.defaultButton.Text = "Reset to Default";
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // importButton
            // 
            this.importButton.Location = new System.Drawing.Point(143, 200);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(120, 23);
            this.importButton.TabIndex = 308;
            this.importButton.Text = "Import from Text File";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // minimalImpactCheckBox
            // 
            this.minimalImpactCheckBox.Location = new System.Drawing.Point(15, 252);
            this.minimalImpactCheckBox.Name = "minimalImpactCheckBox";
            this.minimalImpactCheckBox.Size = new System.Drawing.Size(379, 34);
            this.minimalImpactCheckBox.TabIndex = 309;
            this.minimalImpactCheckBox.Text = "Perform minimal impact scan (reduced number of threads for less network impact bu" +
    "t longer scan time)";
            this.minimalImpactCheckBox.UseVisualStyleBackColor = true;
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(271, 200);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(120, 23);
            this.clearButton.TabIndex = 310;
            this.clearButton.Text = "Clear All Entries";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // ipListBox
            // 
            this.ipListBox.FormattingEnabled = true;
            this.ipListBox.Location = new System.Drawing.Point(15, 99);
            this.ipListBox.Name = "ipListBox";
            this.ipListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.ipListBox.Size = new System.Drawing.Size(376, 95);
            this.ipListBox.TabIndex = 312;
            this.ipListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ipListBox_KeyDown);
            // 
            // addLinkLabel
            // 
            this.addLinkLabel.AutoSize = true;
            this.addLinkLabel.Location = new System.Drawing.Point(365, 76);
            this.addLinkLabel.Name = "addLinkLabel";
            this.addLinkLabel.Size = new System.Drawing.Size(26, 13);
            this.addLinkLabel.TabIndex = 313;
            this.addLinkLabel.TabStop = true;
            this.addLinkLabel.Text = "Add";
            this.addLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.addLinkLabel_LinkClicked);
            // 
            // addTextBox
            // 
            this.addTextBox.Location = new System.Drawing.Point(15, 73);
            this.addTextBox.Name = "addTextBox";
            this.addTextBox.Size = new System.Drawing.Size(344, 20);
            this.addTextBox.TabIndex = 311;
            this.addTextBox.WaterMarkColor = System.Drawing.Color.Gray;
            this.addTextBox.WaterMarkText = "Single IP or IP Range (example: 192.168.0.0-192.168.0.255)";
            this.addTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.addTextBox_KeyDown);
            // 
            // IpRangesScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.addLinkLabel);
            this.Controls.Add(this.ipListBox);
            this.Controls.Add(this.addTextBox);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.minimalImpactCheckBox);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.label3);
            this.Name = "IpRangesScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
