/*
 * Shows the last page after data collection: a message, the output folder with a button that asks
 * MainForm to open it, and an optional button that loads the run's results database into a summary
 * dialog. The owner calls SetControls to fill in the folder, show or hide the summary button and
 * switch to the partial-data wording.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Xml.Serialization;
using NetworkDetective;

using ForensicData;
using Forensics.Collection;

using System.Data.SqlClient;
using Utility.ADHelper;
using System.DirectoryServices;
using System.Net.NetworkInformation;

using Utility.ServiceTools;
using NetworkDetective.Authentication;

using Forensics.ADTools;
using NetworkDetective.Forensics.Collection;

using Microsoft.SqlServer.Management.Smo;
using System.Management;

using Microsoft.Win32;


namespace DataCollectorGui.Screens
{
    public partial class FinishedScreen : UserControl
    {
        MainForm _mainForm;

        public FinishedScreen(MainForm mainForm)
        {
            InitializeComponent();

            _mainForm = mainForm;
            this.BackColor = System.Drawing.SystemColors.Window;

            // When either static MainForm flag is set, the designer's instruction text is replaced
            // with upload instructions; SetControls with wrapItUp can still overwrite it later.
            if (MainForm.forGdpr || MainForm.forBrivoLorHipaa)
            {
                msgLabel.Text = "Upload the scan files in the DalbeTro Tools Portal when prompted from the assessment To Do list.";
            }
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            _mainForm.OpenFolder();
        }

        /// <summary>
        /// wrapItUp swaps in a longer partial-data notice, so the label grows from 38 to 58 pixels
        /// high and the output panel moves from y=55 down to y=88 to keep the two from overlapping.
        /// </summary>
        public void SetControls(string folder, bool summaryButtonVisible, bool wrapItUp)
        {
            labelFinalOutput.Text = folder;
            summaryButton.Visible = summaryButtonVisible;

            if (wrapItUp)
            {
                outputPanel.Location = new System.Drawing.Point(15,88);
                msgLabel.Text = "The data collection process has been successfully ended, and file(s) with the partial data have been generated. Please be aware that reports created from this data may have missing sections or may otherwise contain incomplete information as the collection process did not fully finish.";
                msgLabel.Size = new System.Drawing.Size(381, 58);
            }
        }

        private void summaryButton_Click(object sender, EventArgs e)
        {
            string errMsg = "";
            ResultsSummaryForm reportForm = new ResultsSummaryForm();
            // The database path is the run screen's outfile plus ".s3db"; the dialog opens only if
            // LoadS3DB leaves errMsg empty, otherwise nothing is shown.
            reportForm.LoadS3DB(_mainForm.runScreen.outfile + ".s3db", ref errMsg);
            if (errMsg == "")
            {
                reportForm.BringToFront();
                this.SendToBack();
                reportForm.ShowDialog();
            }
        }
    }
}
