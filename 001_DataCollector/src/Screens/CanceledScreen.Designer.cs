namespace DataCollector.Screens
{
    partial class CanceledScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CanceledScreen));
            this.label21 = new System.Windows.Forms.Label();
            this.buttonStartAgain = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(12, 14);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(381, 44);
            this.label21.TabIndex = 19;
            this.label21.Text = resources.GetString("label21.Text");
            // 
            // buttonStartAgain
            // 
            this.buttonStartAgain.Location = new System.Drawing.Point(15, 76);
            this.buttonStartAgain.Name = "buttonStartAgain";
            this.buttonStartAgain.Size = new System.Drawing.Size(75, 23);
            this.buttonStartAgain.TabIndex = 18;
            this.buttonStartAgain.Text = "Start Again";
            this.buttonStartAgain.UseVisualStyleBackColor = true;
            this.buttonStartAgain.Click += new System.EventHandler(this.buttonStartAgain_Click);
            // 
            // CanceledScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label21);
            this.Controls.Add(this.buttonStartAgain);
            this.Name = "CanceledScreen";
            this.Size = new System.Drawing.Size(412, 303);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Button buttonStartAgain;
    }
}
