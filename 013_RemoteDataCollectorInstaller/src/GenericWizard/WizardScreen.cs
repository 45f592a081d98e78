/*
 * Base class for one wizard page. GenericWizardControl calls its virtual hooks during navigation,
 * and a subclass returns false from a hook to block the move. InitWizardScreen must run before the
 * page is added, because it sets the name and titles and creates sectionLabel, the side-panel
 * label that the host docks in its screens panel and restyles as the current page changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RemoteDataCollectorInstaller.GenericWizard
{
    public class WizardScreen : UserControl
    {
        /// <summary>
        /// Shared by all pages; OnBack, OnFinish and ShowScreenByIndex restore labels to
        /// normalFont.
        /// </summary>
        public static Font normalFont = new Font("Microsoft Sans Serif", 9, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        public static Font boldFont = new Font("Microsoft Sans Serif", 9, FontStyle.Bold, GraphicsUnit.Point, (byte)0);

        public string screenName { get; set; }
        public string screenTitle { get; set; }
        public string sideTitle { get; set; }
        public GenericWizardControl wizardControl { get; set; }
        public Label sectionLabel { get; set; }
        public bool screenCompleted = false;
        /// <summary>
        /// touched is set whenever the page is displayed.
        /// </summary>
        public bool touched = false;
        /// <summary>
        /// false hides the side label and makes navigation pass over the page without calling
        /// OnShow.
        /// </summary>
        public bool isOption = true;
        /// <summary>
        /// A skipped page is passed over by navigation and left out of the host's OnStart and
        /// Finish passes.
        /// </summary>
        public bool skip = false;

        public WizardScreen()
        {
        }

        public virtual bool OnNext()
        {
            return true;
        }

        public virtual bool OnBack()
        {
            return true;
        }

        public virtual bool OnShow()
        {
            return true;
        }

        /// <summary>
        /// Resets the label font; an override that does not call base leaves the font unchanged.
        /// </summary>
        public virtual bool OnFinish()
        {
            sectionLabel.Font = normalFont;
            return true;
        }

        public virtual bool OnStart()
        {
            return true;
        }

        public virtual void OnClose()
        { }

        /// <summary>
        /// Passes this page to the host's SetActiveScreen.
        /// </summary>
        public virtual void Button_Click(object sender, System.EventArgs e)
        {
            Button btn = sender as Button;
            wizardControl.SetActiveScreen(this);
        }

        /// <summary>
        /// One text serves as name, page title and side title.
        /// </summary>
        public virtual void InitWizardScreen(string text)
        {
            InitWizardScreen(text, text);
        }

        public virtual void InitWizardScreen(string sectionText, string screenText)
        {
            InitWizardScreen(sectionText, screenText, screenText);
        }

        /// <summary>
        /// The label starts disabled until the host's EnableButton enables it. Because it is docked
        /// to the top, only its height of 38 takes effect and its width follows the panel.
        /// </summary>
        public virtual void InitWizardScreen(string sectionText, string screenText, string sideText)
        {
            screenName = sectionText;
            screenTitle = screenText;
            sideTitle = sideText;

            sectionLabel = new Label();
            sectionLabel.Text = sectionText;
            sectionLabel.Dock = DockStyle.Top;
            sectionLabel.BackColor = System.Drawing.Color.White;
            sectionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            sectionLabel.Font = normalFont;
            sectionLabel.ImageAlign = ContentAlignment.MiddleLeft;
            sectionLabel.Location = new System.Drawing.Point(0, 0);
            sectionLabel.Size = new System.Drawing.Size(156, 38);
            sectionLabel.TextAlign = ContentAlignment.MiddleLeft;
            sectionLabel.Enabled = false;
            sectionLabel.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Index -1 shows no image and indents the text by two spaces; any other index takes the
        /// image from the host's image list and indents by five spaces so the text clears the icon.
        /// </summary>
        public virtual void SetImageIndex(int index)
        {
            if (index == -1)
            {
                sectionLabel.Text = "  " + sideTitle;
            }
            else
            {
                sectionLabel.Text = "     " + sideTitle;
            }
            sectionLabel.ImageIndex = index;
        }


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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
