/*
 * Shows per-area status lines while data collection runs. SetScreen first marks each area as
 * waiting or not applicable from the run options and NdSettings skip flags. Status updates then
 * arrive as WM_COPYDATA window messages passed in through UpdateProgressWithMessage, which unpacks
 * the string and hands it to UpdateProgress to route to a label by its title. The cancel and
 * wrap-up buttons only set flags on MainForm and NetworkDetective, and SetNdfGeneration switches
 * the view to the final generation step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Utility;
using NetworkDetective2Dll;

namespace DataCollector.Screens
{
    public partial class ProgressScreen : UserControl
    {
        MainForm _mainForm;

		private Label sqlMsg;
		private Label elMsg;
		private LinkLabel cancelMbsaLinkLabel;
		private Label adMsg;
		private Label netMsg;
		private Button buttonCancel;
		private Label internetMsg;
		private Label labelMbsaWarning;
		private Label mbsaMsg;
		private Label label13;
		private Label label10;
		private Label label9;
		private Label label7;
		private Label label4;
		private Label label14;
		private Label sdcMsg;
		private Label label3;
		private Label ldcMsg;
		private Label label8;
		private Button wrapItUpButton;
		private Label ndfLabel;
		private ProgressBar ndfProgressBar;
		/// <summary>
		/// These two texts are the only starting states SetStartingText applies: navy
		/// "initializing..." or black "&lt;not applicable&gt;".
		/// </summary>
		private string startingText = "initializing...";
        private string naText = "<not applicable>";
		private Label dhcpMsg;
		private Label label2;
		private int mbsaItemsTotal = 0;
		private int mbsaItemsDone = 0;
		private int netItemsTotal = 0;
		private int netItemsDone = 0;

		public ProgressScreen(MainForm mainForm)
		{
			InitializeComponent();

			_mainForm = mainForm;
			this.BackColor = System.Drawing.SystemColors.Window;

            Reset();
		}

        /// <summary>
        /// Only raises the flag; nothing here stops running work directly.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _mainForm.cancelCollection = true;
        }

		private void cancelMbsaLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Runs on its own thread so the endless kill loop in CancelMbsa does not block the UI.
			Thread cancelMbsaThread = new Thread(new ThreadStart(CancelMbsa));
			cancelMbsaThread.Start();
		}

		private static void CancelMbsa()
		{
			// Never exits, killing any process named mbsacli every 250 ms for as long as the
			// program runs.
			while (true)
			{
				MyUtility.KillProcessByName("mbsacli");
				Thread.Sleep(250);
			}
		}

		public void SetScreen(bool ndc, bool ldc, bool sdc, bool sdcNet, bool wantMbsa)
		{
			if(!ldc)
				SetStartingText(ldcMsg, false);
			else
				SetStartingText(ldcMsg, true);
			if(!sdc)
				SetStartingText(sdcMsg, false);
			else
				SetStartingText(sdcMsg, true);


			// The AD line is not applicable when AD is skipped, when there is no domain, or when
			// neither ndc nor sdcNet is set.
			if (NdSettings.skipAd || _mainForm.credentialsScreen.noDomain || (!ndc && !sdcNet))			
				SetStartingText(adMsg, true);
            else
                SetStartingText(adMsg, false);

            if (NdSettings.skipEventlogs || !ndc)
                SetStartingText(elMsg, true);
            else
                SetStartingText(elMsg, false);

            // && binds tighter than ||, so Internet is not applicable when all three skips are
            // set, or when ndc is false. With only skipInternet set, it still shows
            // "initializing...".
            if (NdSettings.skipSpeedChecks && NdSettings.skipInternet && NdSettings.skipWhoIs || !ndc)
                SetStartingText(internetMsg, true);
            else
                SetStartingText(internetMsg, false);

            if (NdSettings.skipNetwork || !ndc)
                SetStartingText(netMsg, true);
            else
                SetStartingText(netMsg, false);

            if (NdSettings.skipSqlServers || !ndc)
                SetStartingText(sqlMsg, true);
            else
                SetStartingText(sqlMsg, false);

            if (NdSettings.skipDhcp || !ndc)
                SetStartingText(dhcpMsg, true);
            else
                SetStartingText(dhcpMsg, false);

            if (!wantMbsa || !ndc)
            {
				SetStartingText(mbsaMsg, true);
				cancelMbsaLinkLabel.Visible = false;
				labelMbsaWarning.Visible = false;
            }
            else
            {
				SetStartingText(mbsaMsg, false);
				labelMbsaWarning.Visible = false;
            }
		}

        public void Reset()
        {
        }

		public void UpdateProgressWithMessage(Message message)
		{
			try
			{
				IntPtr hWnd = (IntPtr)message.WParam;
				// Any other message type is ignored, and every exception is caught so a bad
				// message cannot escape into the caller's message handling.
				if (message.Msg == MainForm.WM_COPYDATA)
				{
					try
					{
						COPYDATASTRUCT cds = new COPYDATASTRUCT();
						Type mytype = cds.GetType();
						// The LParam points to a native COPYDATASTRUCT, and the marshaller reads
						// lpData as an ANSI null-terminated string.
						cds = (COPYDATASTRUCT)message.GetLParam(mytype);
						UpdateProgress(cds.lpData);
					}
					catch (Exception e)
					{
						Console.WriteLine(e.ToString());
					}
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// Pressing Cancel returns before either flag is set. Pressing OK sets both the
        /// NetworkDetective and MainForm flags.
        /// </summary>
        private void wrapItUpButton_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("This feature allows for the data collection process to be ended prematurely and for an output file to be generated from the partial data. Please be aware that reports created from this data may have missing sections or may otherwise contain incomplete information as the collection process did not fully finish.\n\nPressing OK will start the ‘Wrap it Up!’ process, and pressing CANCEL will allow the collector to continue operating.", "Confirmation- Wrap it Up!", MessageBoxButtons.OKCancel);
            if (result == DialogResult.Cancel)
                return;

            NetworkDetective.wrapItUp = true;
            _mainForm.wrapItUp = true;
        }

        /// <summary>
        /// Sequential layout with the same field order as the Win32 COPYDATASTRUCT, so GetLParam
        /// can copy the sender's data into it. cbData is not read here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        } ;

        /// <summary>
        /// The title is the text MyUtility.GetStringBefore returns for ":", and the data is the
        /// text GetStringAfter returns. If either comes back empty, the message is dropped. Titles
        /// must match exactly and case-sensitively; unknown titles are ignored.
        /// </summary>
        private void UpdateProgress(string msg)
        {
            try
            {
                if (msg == null)
                    return;

                string title = MyUtility.GetStringBefore(msg, ":");
                if (title == "")
                    return;
                string data = MyUtility.GetStringAfter(msg, ":");
                if (data == "")
                    return;

                if (title == "INTERNET")
                {
                    internetMsg.Text = data;
                    // Data beginning with "Completed" turns the line dark green. Any other text
                    // keeps the current colour, navy after SetStartingText.
                    if (data.StartsWith("Completed"))
                        internetMsg.ForeColor = Color.DarkGreen;
                }
                else if (title == "EL")
                {
                    elMsg.Text = data;
                    if (data.StartsWith("Completed"))
                        elMsg.ForeColor = Color.DarkGreen;
                }
                else if (title == "SQL")
                {
                    sqlMsg.Text = data;
                    if (data.StartsWith("Completed"))
                        sqlMsg.ForeColor = Color.DarkGreen;
                }
                else if (title == "NET")
                {
                    netMsg.Text = data;
                    if (data.StartsWith("Completed"))
                        netMsg.ForeColor = Color.DarkGreen;
                }
                else if (title == "MBSA")
                {
                    mbsaMsg.Text = data;
                    if (data.StartsWith("Completed"))
                        mbsaMsg.ForeColor = Color.DarkGreen;
                }
                else if (title == "AD")
                {
                    adMsg.Text = data;
                    if (data.StartsWith("Completed"))
                        adMsg.ForeColor = Color.DarkGreen;
                }
                else if (title == "DHCP")
                {
                    dhcpMsg.Text = data;
                    if (data.StartsWith("Completed"))
                        dhcpMsg.ForeColor = Color.DarkGreen;
                }
				else if (title == "LDC")
				{
					ldcMsg.Text = data;
					if (data.StartsWith("Completed"))
						ldcMsg.ForeColor = Color.DarkGreen;
				}
				else if (title == "SDC")
				{
					sdcMsg.Text = data;
					if (data.StartsWith("Completed"))
						sdcMsg.ForeColor = Color.DarkGreen;
				}
            }
            catch
            {
            }
        }

        /// <summary>
        /// isNA true shows the not-applicable text in black, and false shows the waiting text in
        /// navy.
        /// </summary>
        private void SetStartingText(Label label, bool isNA)
        {
            if (isNA)
            {
                label.Text = naText;
                label.ForeColor = Color.Black;
            }
            else
            {
                label.Text = startingText;
                label.ForeColor = Color.Navy;
            }
        }

        /// <summary>
        /// Hides the MBSA note because the NDF label and marquee bar use the same area of the
        /// screen.
        /// </summary>
        public void SetNdfGeneration()
        {
            labelMbsaWarning.Visible = false;
            ndfLabel.Visible = true;
            ndfProgressBar.Visible = true;
        }
	}
}
