namespace DataCollectorGuiV2.Screens
{
    partial class LocalDomainsScreen
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton radioButtonDomainsSpecify;
        private System.Windows.Forms.RadioButton radioButtonDomainsAll;
        private System.Windows.Forms.ListBox listBoxDetectedDomains;
        private System.Windows.Forms.Label label16;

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
            this.radioButtonDomainsSpecify = new System.Windows.Forms.RadioButton();
            this.radioButtonDomainsAll = new System.Windows.Forms.RadioButton();
            this.listBoxDetectedDomains = new System.Windows.Forms.ListBox();
            this.label16 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // radioButtonDomainsSpecify
            // 
            this.radioButtonDomainsSpecify.AutoSize = true;
            this.radioButtonDomainsSpecify.Location = new System.Drawing.Point(17, 79);
            this.radioButtonDomainsSpecify.Name = "radioButtonDomainsSpecify";
            this.radioButtonDomainsSpecify.Size = new System.Drawing.Size(285, 17);
            this.radioButtonDomainsSpecify.TabIndex = 134;
            this.radioButtonDomainsSpecify.Text = "Gather information for only the domains selected below.";
            this.radioButtonDomainsSpecify.UseVisualStyleBackColor = true;
            this.radioButtonDomainsSpecify.CheckedChanged += new System.EventHandler(this.radioButtonDomainsSpecify_CheckedChanged);
            // 
            // radioButtonDomainsAll
            // 
            this.radioButtonDomainsAll.AutoSize = true;
            this.radioButtonDomainsAll.Checked = true;
            this.radioButtonDomainsAll.Location = new System.Drawing.Point(17, 52);
            this.radioButtonDomainsAll.Name = "radioButtonDomainsAll";
            this.radioButtonDomainsAll.Size = new System.Drawing.Size(256, 17);
            this.radioButtonDomainsAll.TabIndex = 133;
            this.radioButtonDomainsAll.TabStop = true;
            this.radioButtonDomainsAll.Text = "Gather information for ALL the domains detected.";
            this.radioButtonDomainsAll.UseVisualStyleBackColor = true;
            this.radioButtonDomainsAll.CheckedChanged += new System.EventHandler(this.radioButtonDomainsAll_CheckedChanged);
            // 
            // listBoxDetectedDomains
            // 
            this.listBoxDetectedDomains.Enabled = false;
            this.listBoxDetectedDomains.FormattingEnabled = true;
            this.listBoxDetectedDomains.Location = new System.Drawing.Point(51, 108);
            this.listBoxDetectedDomains.Name = "listBoxDetectedDomains";
            this.listBoxDetectedDomains.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxDetectedDomains.Size = new System.Drawing.Size(262, 95);
            this.listBoxDetectedDomains.Sorted = true;
            this.listBoxDetectedDomains.TabIndex = 132;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(12, 14);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(381, 31);
            this.label16.TabIndex = 131;
            this.label16.Text = "Below is a list of the detected domains in the current forest of Active Directory" +
    ".";
            // 
            // LocalDomainsScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonDomainsSpecify);
            this.Controls.Add(this.radioButtonDomainsAll);
            this.Controls.Add(this.listBoxDetectedDomains);
            this.Controls.Add(this.label16);
            this.Name = "LocalDomainsScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
