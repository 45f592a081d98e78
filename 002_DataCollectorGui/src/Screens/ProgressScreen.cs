/*
 * Shows live progress for each data-collection section and lets the user cancel or end collection
 * early. The constructor builds one ProgressControl row per section. SetScreen then shows or hides
 * each row from the chosen collectors and the NdSettings skip flags. While collection runs,
 * WM_COPYDATA messages arrive through UpdateProgressWithMessage. Their text, in the form
 * "SECTION:status", is split and routed by UpdateProgress to the matching row. The Cancel and Wrap
 * It Up buttons only raise flags on MainForm or DataCollection for the running collection to act
 * on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using NetworkDetective;
using Utility;

namespace DataCollectorGui.Screens
{
	/// <summary>
	/// Summary description for ProgressScreen.
	/// </summary>
	public class ProgressScreen : System.Windows.Forms.UserControl
	{
		#region Windows Controls
		//==============================

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button wrapItUpButton;
		private System.Windows.Forms.Label ndfLabel;
		private System.Windows.Forms.ProgressBar ndfProgressBar;
		private System.Windows.Forms.Panel newPanel;

		//==============================
		#endregion

		private MainForm _mainForm = null;

		/// <summary>
		/// Shown in navy on every section row that will run, until its first real status message
		/// replaces it.
		/// </summary>
		string startingText = "initializing...";
		string naText = "<not applicable>";

        /// <summary>
        /// Rows created in BuildPanels, one per collection section; UpdateProgress addresses each
        /// one by its section key.
        /// </summary>
        Controls.ProgressControl pcSdc = null;
        Controls.ProgressControl pcLdc = null;
        Controls.ProgressControl pcNet = null;
        Controls.ProgressControl pcDhcp = null;
        Controls.ProgressControl pcInternet = null;
        Controls.ProgressControl pcSql = null;
        Controls.ProgressControl pcEl = null;
        Controls.ProgressControl pcAd = null;
        Controls.ProgressControl pcVMware = null;

		int netItemsTotal = 0;
		int netItemsDone = 0;




		private System.ComponentModel.IContainer components = null;

		public ProgressScreen(MainForm mainForm)
		{
			// InitializeComponent must run first because BuildPanels adds the rows to newPanel,
			// which is created there.
			InitializeComponent();

			_mainForm = mainForm;
			this.BackColor = SystemColors.Window;

            BuildPanels();
			Reset();
		}

		/// <summary>
		/// Only raises a flag on the main form; nothing is stopped here, and the screen stays as it
		/// is.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			_mainForm.cancelCollection = true;
		}



		/// <summary>
		/// Decides per section whether its row shows "initializing..." or is hidden as not
		/// applicable. Every row is reset on each call, so calling it again for a new run clears
		/// earlier status text.
		/// </summary>
		public void SetScreen(bool ndc, bool ldc, bool sdc, bool sdcNet, bool wantVMware)
		{
			if (ldc)
			{
                SetStartingText(pcLdc, false);
			}
			else
			{
                SetStartingText(pcLdc, true);
			}

			if (sdc)
			{
                SetStartingText(pcSdc, false);
			}
			else
			{
                SetStartingText(pcSdc, true);
			}

			// Active Directory is shown only when it isn't skipped, the credentials screen has a
			// domain, and either the network collector or the sdcNet option is on.
			if ((NdSettings.skipAd == false && _mainForm.credentialsScreen.noDomain == false) && (ndc || sdcNet))
			{
                SetStartingText(pcAd, false);
			}
			else
			{
                SetStartingText(pcAd, true);
			}

			if (NdSettings.skipEventlogs == false && ndc)
			{
                SetStartingText(pcEl, false);
			}
			else
			{
                SetStartingText(pcEl, true);
			}

			// The Internet row is hidden only when all four of these checks are skipped. Otherwise
			// it follows ndc like the other network-collector rows.
			if (NdSettings.skipSpeedChecks == true && NdSettings.skipInternet == true && NdSettings.skipWhoIs == true && NdSettings.skipIdAgent == true)
			{
                SetStartingText(pcInternet, true);
            }
			else
			{
                if (ndc)
                {
                    SetStartingText(pcInternet, false);
                }
                else
                {
                    SetStartingText(pcInternet, true);
                }
			}

			if (NdSettings.skipNetwork == false && ndc)
			{
                SetStartingText(pcNet, false);
			}
			else
			{
                SetStartingText(pcNet, true);
			}

			if (NdSettings.skipSqlServers == false && ndc)
			{
                SetStartingText(pcSql, false);
			}
			else
			{
                SetStartingText(pcSql, true);
			}

			if (NdSettings.skipDhcp == false && ndc)
			{
                SetStartingText(pcDhcp, false);
			}
			else
			{
                SetStartingText(pcDhcp, true);
			}

            // VMware isn't handled by SetStartingText, so the row's text is set directly only when
            // it is shown.
            if(wantVMware && !NdSettings.skipVMware)
            {
                pcVMware.Visible = true;
                pcVMware.SetMsg("initializing...", Color.Navy);
            }
            else
            {
                pcVMware.Visible = false;
            }



            // Runs last so its hiding overrides any row the checks above made visible.
            if (MainForm.forBdr) SetForBdr();
		}



		public void Reset()
		{
		}



		/// <summary>
		/// The sender passes a COPYDATASTRUCT pointer in lParam. GetLParam marshals it into the
		/// struct, converting lpData from an ANSI string. Any failure is swallowed so a bad message
		/// can't break the UI thread.
		/// </summary>
		public void UpdateProgressWithMessage(Message message)
		{
			try
			{
				int i = (int) message.WParam;
				if(message.Msg == 0x004A) // WM_COPYDATA
				{
					try
					{
						COPYDATASTRUCT cds = new COPYDATASTRUCT();
						Type mytype = cds.GetType();
						cds = (COPYDATASTRUCT) message.GetLParam(mytype);
						UpdateProgress(cds.lpData);
					}
					catch(Exception err)
					{
						Console.WriteLine(err.ToString());
					}
				}
			}
			catch
			{
			}
		}



        /// <summary>
        /// Field order and types must match the native layout read from lParam; lpData is marshaled
        /// as a null-terminated ANSI string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)] // Sequential is necessary
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

		private void wrapItUpButton_Click(object sender, System.EventArgs e)
		{
			// Pressing Cancel (or Escape, which closes the box with Cancel) returns with both
			// flags left unchanged.
			DialogResult dr = MessageBox.Show("This feature allows for the data collection process to be ended prematurely and for an output file to be generated from the partial data. Please be aware that reports created from this data may have missing sections or may otherwise contain incomplete information as the collection process did not fully finish.\n\nPressing OK will start the ‘Wrap it Up!’ process, and pressing CANCEL will allow the collector to continue operating.", "Confirmation- Wrap it Up!", MessageBoxButtons.OKCancel, MessageBoxIcon.None);
			if (dr == DialogResult.Cancel) return;
			// Sets both the static collection flag and the main form's own flag.
			DataCollection.wrapItUp = true;
			_mainForm.wrapItUp = true;
		}



		/// <summary>
		/// Splits the message at ":" into a section key and status text. For "NET:scanning" the key
		/// "NET" selects pcNet and "scanning" is shown in black. A null message, an empty key,
		/// empty text or an unknown key changes nothing, and exceptions are swallowed.
		/// </summary>
		private void UpdateProgress(string msg)
		{
			try
			{
				if (msg == null) return;

				string section = MyUtility.GetStringBefore(msg, ":");
				if (section == "") return;

				string text = MyUtility.GetStringAfter(msg, ":");
				if (text == "") return;

                if (section == "INTERNET")
                {
                    pcInternet.SetMsg(text, Color.Black);
				}
				else if (section == "EL")
				{
                    pcEl.SetMsg(text, Color.Black);
				}
				else if (section == "SQL")
				{
                    pcSql.SetMsg(text, Color.Black);
				}
				else if (section == "NET")
				{
                    pcNet.SetMsg(text, Color.Black);
				}
				else if (section == "AD")
				{
                    pcAd.SetMsg(text, Color.Black);
				}
				else if (section == "DHCP")
				{
                    pcDhcp.SetMsg(text, Color.Black);
				}
				else if (section == "LDC")
				{
                    pcLdc.SetMsg(text, Color.Black);
				}
				else if (section == "SDC")
				{
                    pcSdc.SetMsg(text, Color.Black);
				}
                else if (section == "VMWARE")
                {
                    pcVMware.SetMsg(text, Color.Black);
                }
			}
			catch
			{
			}
		}



        /// <summary>
        /// A not-applicable row gets naText but is also hidden, so that text is never seen; a row
        /// that will run is shown with startingText in navy.
        /// </summary>
        private void SetStartingText(Controls.ProgressControl pc, bool isNA)
        {
            if(isNA)
            {
                pc.SetMsg(naText, Color.Black);
                pc.Visible = false;
            }
            else
            {
                pc.SetMsg(startingText, Color.Navy);
                pc.Visible = true;
            }
        }



		/// <summary>
		/// Label-based variant of SetStartingText that only changes text and colour, never
		/// visibility.
		/// </summary>
		private void SetStartingTextOrg(System.Windows.Forms.Label label, bool isNA)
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
        /// Reveals the marquee label and bar that the designer hides; nothing on this screen hides
        /// them again.
        /// </summary>
        public void SetNdfGeneration()
        {
            ndfLabel.Visible = true;
            ndfProgressBar.Visible = true;
        }



        /// <summary>
        /// Hides the sections that don't apply in forBdr mode; SetScreen calls it after its own
        /// visibility choices.
        /// </summary>
        public void SetForBdr()
        {
            pcEl.Visible = false;
            pcSql.Visible = false;
            pcDhcp.Visible = false;
            pcSdc.Visible = false;
            pcVMware.Visible = false;
        }



        /// <summary>
        /// Each row is docked to the top of newPanel. Docked controls stack in reverse of the order
        /// added, so Active Directory ends up topmost and VMware at the bottom.
        /// </summary>
        private void BuildPanels()
        {
            pcVMware = new Controls.ProgressControl("VMware:", "");
            pcVMware.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcVMware);

            pcSdc = new Controls.ProgressControl("Security Collector:", "");
            pcSdc.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcSdc);

            pcLdc = new Controls.ProgressControl("Local Collector:", "");
            pcLdc.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcLdc);

            pcNet = new Controls.ProgressControl("Network:", "");
            pcNet.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcNet);

            pcDhcp = new Controls.ProgressControl("DHCP:", "");
            pcDhcp.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcDhcp);

            pcInternet = new Controls.ProgressControl("Internet:", "");
            pcInternet.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcInternet);

            pcSql = new Controls.ProgressControl("SQL Servers:", "");
            pcSql.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcSql);

            pcEl = new Controls.ProgressControl("Eventlogs:", "");
            pcEl.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcEl);

            pcAd = new Controls.ProgressControl("Active Directory:", "");
            pcAd.Dock = System.Windows.Forms.DockStyle.Top;
            this.newPanel.Controls.Add(pcAd);
        }




		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonCancel = new System.Windows.Forms.Button();
            this.wrapItUpButton = new System.Windows.Forms.Button();
            this.ndfLabel = new System.Windows.Forms.Label();
            this.ndfProgressBar = new System.Windows.Forms.ProgressBar();
            this.newPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(143, 307);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(127, 23);
            this.buttonCancel.TabIndex = 325;
            this.buttonCancel.Text = "Cancel Data Collection";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // wrapItUpButton
            // 
            this.wrapItUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.wrapItUpButton.Location = new System.Drawing.Point(276, 307);
            this.wrapItUpButton.Name = "wrapItUpButton";
            this.wrapItUpButton.Size = new System.Drawing.Size(127, 23);
            this.wrapItUpButton.TabIndex = 347;
            this.wrapItUpButton.Text = "Wrap It Up";
            this.wrapItUpButton.UseVisualStyleBackColor = true;
            this.wrapItUpButton.Click += new System.EventHandler(this.wrapItUpButton_Click);
            // 
            // ndfLabel
            // 
            this.ndfLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ndfLabel.AutoSize = true;
            this.ndfLabel.Location = new System.Drawing.Point(30, 267);
            this.ndfLabel.Name = "ndfLabel";
            this.ndfLabel.Size = new System.Drawing.Size(352, 13);
            this.ndfLabel.TabIndex = 348;
            this.ndfLabel.Text = "Please wait while the final NDF is generated, this can take a few minutes.";
            this.ndfLabel.Visible = false;
            // 
            // ndfProgressBar
            // 
            this.ndfProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ndfProgressBar.Location = new System.Drawing.Point(83, 284);
            this.ndfProgressBar.Name = "ndfProgressBar";
            this.ndfProgressBar.Size = new System.Drawing.Size(242, 12);
            this.ndfProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.ndfProgressBar.TabIndex = 349;
            this.ndfProgressBar.Visible = false;
            // 
            // newPanel
            // 
            this.newPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.newPanel.Location = new System.Drawing.Point(12, 2);
            this.newPanel.Name = "newPanel";
            this.newPanel.Size = new System.Drawing.Size(397, 276);
            this.newPanel.TabIndex = 353;
            // 
            // ProgressScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ndfLabel);
            this.Controls.Add(this.ndfProgressBar);
            this.Controls.Add(this.wrapItUpButton);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.newPanel);
            this.Name = "ProgressScreen";
            this.Size = new System.Drawing.Size(412, 336);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
