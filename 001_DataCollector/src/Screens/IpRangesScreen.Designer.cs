namespace DataCollector.Screens
{
    partial class IpRangesScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IpRangesScreen));
            this.label3 = new System.Windows.Forms.Label();
            this.dgv = new System.Windows.Forms.DataGridView();
            this.defaultButton = new System.Windows.Forms.Button();
            this.importButton = new System.Windows.Forms.Button();
            this.minimalImpactCheckBox = new System.Windows.Forms.CheckBox();
            this.clearButton = new System.Windows.Forms.Button();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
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
            // dgv
            // 
            this.dgv.AllowUserToResizeColumns = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgv.Location = new System.Drawing.Point(12, 84);
            this.dgv.Name = "dgv";
            this.dgv.RowHeadersVisible = false;
            this.dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv.Size = new System.Drawing.Size(388, 115);
            this.dgv.TabIndex = 306;
            // 
            // defaultButton
            // 
            this.defaultButton.Location = new System.Drawing.Point(12, 205);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Size = new System.Drawing.Size(120, 23);
            this.defaultButton.TabIndex = 307;
            this.defaultButton.Text = "Reset to Default";
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // importButton
            // 
            this.importButton.Location = new System.Drawing.Point(146, 205);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(120, 23);
            this.importButton.TabIndex = 308;
            this.importButton.Text = "Import from Text File";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // minimalImpactCheckBox
            // 
            this.minimalImpactCheckBox.Location = new System.Drawing.Point(12, 253);
            this.minimalImpactCheckBox.Name = "minimalImpactCheckBox";
            this.minimalImpactCheckBox.Size = new System.Drawing.Size(379, 34);
            this.minimalImpactCheckBox.TabIndex = 309;
            this.minimalImpactCheckBox.Text = "Perform minimal impact scan (reduced number of threads for less network impact but" +
    " longer scan time)";
            this.minimalImpactCheckBox.UseVisualStyleBackColor = true;
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(280, 205);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(120, 23);
            this.clearButton.TabIndex = 310;
            this.clearButton.Text = "Clear All Entries";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Starting IP Address";
            this.Column1.Name = "Column1";
            this.Column1.Width = 184;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Ending IP Address";
            this.Column2.Name = "Column2";
            // 
            // IpRangesScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.minimalImpactCheckBox);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.dgv);
            this.Controls.Add(this.label3);
            this.Name = "IpRangesScreen";
            this.Size = new System.Drawing.Size(412, 303);
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.Button defaultButton;
        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.CheckBox minimalImpactCheckBox;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
    }
}
