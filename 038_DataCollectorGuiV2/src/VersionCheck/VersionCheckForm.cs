using System;
using System.Drawing;
using System.Windows.Forms;
using Utility;

namespace VersionCheck
{
    /// <summary>
    /// Reads the latest version from the product's version text file (its first line) and tells
    /// whether this collector is current; when it is not, the link downloads the new installer.
    /// </summary>
    public class VersionCheckForm : Form
    {
        Label msgLabel = new Label();
        LinkLabel downloadLinkLabel = new LinkLabel();
        string exeUrl;

        public VersionCheckForm(string title, string txtUrl, string exeUrl, string version, int timeoutMs)
        {
            this.exeUrl = exeUrl;
            Text = title;
            Font = new Font("Calibri", 12F);
            Size = new Size(460, 200);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            msgLabel.Location = new Point(16, 16);
            msgLabel.Size = new Size(410, 70);
            downloadLinkLabel.Location = new Point(16, 100);
            downloadLinkLabel.AutoSize = true;
            downloadLinkLabel.Text = "Download the latest version";
            downloadLinkLabel.Visible = false;
            downloadLinkLabel.LinkClicked += (s, e) => System.Diagnostics.Process.Start(this.exeUrl);
            Controls.Add(msgLabel);
            Controls.Add(downloadLinkLabel);
            // checked once shown, so a caller's "Checking..." message stands until the answer replaces it
            Shown += (s, e) => { Refresh(); Check(txtUrl, version, timeoutMs); };
        }

        void Check(string txtUrl, string version, int timeoutMs)
        {
            string latest = "";
            string result = "";
            if (MyUtility.GetUrl(txtUrl, timeoutMs, ref result) && result.Trim() != "")
                latest = result.Trim().Split('\n')[0].Trim();

            System.Version current, newest;
            if (latest == "" || !System.Version.TryParse(latest, out newest) || !System.Version.TryParse(version, out current))
            {
                SetMsg("The latest version could not be read. This is version " + version + ".");
            }
            else if (newest > current)
            {
                SetMsg("A newer version (" + latest + ") is available. This is version " + version + ".");
                downloadLinkLabel.Visible = true;
            }
            else
            {
                SetMsg("This is the latest version (" + version + ").");
            }
        }

        public void SetMsg(string msg)
        {
            msgLabel.Text = msg;
        }
    }
}
