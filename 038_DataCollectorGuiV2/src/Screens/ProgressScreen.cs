/*
 * Runs one data collection pass as a wizard screen and shows a status row for each enabled
 * collector. OnShow picks the rows from the WizardData options, stores the BackgroundWorker in
 * WizardData.collectionBgw and starts it. bgw_DoWork starts the collections and then polls
 * CollectionManager every 2 seconds until it zips the output, stops everything, or, after a
 * wrap-up request, waits for the collectors to finish their wrap-up. The two button handlers only
 * set flags, and the polling loop acts on them. When the worker returns, the screen hides its
 * status panel and advances the wizard.
 */
using DataCollectorGuiV2.Wizard;
using NetworkDetective;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DataCollectorGuiV2.Screens
{
    public partial class ProgressScreen : DataCollectorGuiV2.Wizard.WizardScreen
    {
        /// <summary>
        /// The rows are built once in the constructor and reused on every OnShow, so a row that is
        /// shown again keeps the last status text and colour it had.
        /// </summary>
        ListViewItem lviSdc = null; 
        ListViewItem lviLdc = null;
        ListViewItem lviNet = null;
        ListViewItem lviDhcp = null;
        ListViewItem lviInternet = null;
        ListViewItem lviSql = null;
        ListViewItem lviEl = null;
        ListViewItem lviAd = null;
        ListViewItem lviVMware = null;

        /// <summary>
        /// The keys are the prefixes that progress messages carry before the colon. UpdateProgress
        /// finds the row to change through this map.
        /// </summary>
        Dictionary<String, ListViewItem> lviMapping = new Dictionary<String, ListViewItem>();

        /// <summary>
        /// This is set only by the worker, after the wrap-up calls. It switches the polling loop
        /// into the branch that waits for every collector to stop.
        /// </summary>
        private bool wrapUpInProgress = false;
        /// <summary>
        /// Only bgw_ProgressChanged takes this lock.
        /// </summary>
        private object bgwLock = new object();

        public ProgressScreen()
        {            
            InitializeComponent();
            screenTitle = "Collection Progress";            

            lviSdc = new ListViewItem(new String[] { "Security Collector:", "Initializing..." });
            lviLdc = new ListViewItem(new String[] { "Local Collector:", "Initializing..." });
            lviNet = new ListViewItem(new String[] { "Network:", "Initializing..." });
            lviDhcp = new ListViewItem(new String[] { "DHCP:", "Initializing..." });
            lviInternet = new ListViewItem(new String[] { "Internet:", "Initializing..." });
            lviSql = new ListViewItem(new String[] { "SQL Servers:", "Initializing..." });
            lviEl = new ListViewItem(new String[] { "Eventlogs:", "Initializing..." });
            lviAd = new ListViewItem(new String[] { "Active Directory:", "Initializing..." });
            lviVMware = new ListViewItem(new String[] { "VMware:", "Initializing..." });

            
            lviMapping.Add("SDC", lviSdc);
            lviMapping.Add("LDC", lviLdc);
            lviMapping.Add("NET", lviNet);
            lviMapping.Add("DHCP", lviDhcp);
            lviMapping.Add("INTERNET", lviInternet);
            lviMapping.Add("SQL", lviSql);
            lviMapping.Add("EL", lviEl);
            lviMapping.Add("AD", lviAd);
            lviMapping.Add("VMWARE", lviVMware);            

            // UseItemStyleForSubItems must be false, or the status column's ForeColor would be
            // ignored. Status text starts navy, and UpdateProgress turns it dark green on
            // "Completed".
            foreach (ListViewItem lvi in lviMapping.Values)
            {
                lvi.UseItemStyleForSubItems = false;
                lvi.SubItems[1].ForeColor = Color.Navy;
            }         
        }


        /// <summary>
        /// Wrap-up must be confirmed first. The worker picks up WizardData.wrapItUp on its next
        /// poll, so the collectors may keep running for up to about 2 seconds after OK is pressed.
        /// </summary>
        private void wrapButton_Click(object sender, EventArgs e)
        {
            DialogResult r = System.Windows.Forms.MessageBox.Show("This feature allows for the data collection process to be ended prematurely and for an output file to be generated from the partial data. Please be aware that reports created from this data may have missing sections or may otherwise contain incomplete information as the collection process did not fully finish.\n\nPressing OK will start the \u2018Wrap it Up!\u2019 process, and pressing CANCEL will allow the collector to continue operating.", "Confirmation- Wrap it Up!", MessageBoxButtons.OKCancel);

            if (r == DialogResult.Cancel) return;

            screenTitle = "Wrapping Up Data Collection";
            runningLabel.Text = "Wrapping up data collection, please be patient...";            
            NetworkDetective.DataCollection.wrapItUp = true;

            wrapUpPanel.Visible = true;

            WizardData.wrapItUp = true;
        }

        /// <summary>
        /// Cancelling only raises the flag. The worker reads it on its next poll and then calls
        /// StopEverything without zipping, whether it is in normal mode or wrap-up mode.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            WizardData.cancelCollection = true;
        }

        public override bool OnShow()
        {
            wizardEngine.SetNextButton(true, false);
            wizardEngine.SetBackButton(false, false);

            screenTitle = "Collection Progress";
            wrapUpPanel.Visible = false;
            progressListView.Items.Clear();

            // Rows are added in a fixed order, and most of them need ndfChecked. The Active
            // Directory row also needs the target to be Active Directory.
            if (WizardData.ndfChecked && !WizardData.skipAd && WizardData.isActiveDirectory)
            {
                progressListView.Items.Add(lviAd);
            }

            if (WizardData.ndfChecked && !WizardData.skipEventlogs)
            {
                progressListView.Items.Add(lviEl);
            }            

            if (WizardData.ndfChecked && !WizardData.skipSqlServers)
            {
                progressListView.Items.Add(lviSql);
            }

            // The && covers the whole parenthesis, so ndfChecked is always required. For example,
            // with skipInternet true and skipWhoIs false, the row is shown. With both skips true,
            // it is shown only if skipIdAgent is false.
            if(WizardData.ndfChecked && (!(WizardData.skipInternet && WizardData.skipWhoIs) || !WizardData.skipIdAgent))
            {
                progressListView.Items.Add(lviInternet);
            }

            if (WizardData.ndfChecked && !WizardData.skipDhcp)
            {
                progressListView.Items.Add(lviDhcp);
            }

            
            if (WizardData.ndfChecked && !WizardData.skipNetwork)
            {
                progressListView.Items.Add(lviNet);
            }

            if (WizardData.cdfChecked)
            {
                progressListView.Items.Add(lviLdc);
            }        

            if (WizardData.sdfChecked)
            {
                progressListView.Items.Add(lviSdc);
            }

            // The VMware row also needs at least one configured server. An empty vmwareServers
            // list hides it.
            if (WizardData.ndfChecked && !WizardData.skipVMware && WizardData.vmwareServers.Count > 0)
            {
                progressListView.Items.Add(lviVMware);
            }

            runningPanel.Visible = true;
            runningLabel.Text = "Collection in progress, please be patient...";

            WizardData.collectionBgw = bgw;

            // RunWorkerAsync throws InvalidOperationException if the worker is still busy from an
            // earlier run.
            bgw.RunWorkerAsync();

            return base.OnShow();
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread after DoWork returns or throws. e is not
        /// inspected, so the wizard advances in every case.
        /// </summary>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            runningPanel.Visible = false;

            WizardData.mainForm.SimulateNext();

            wizardEngine.OnNext();
        }

        /// <summary>
        /// After starting the collections, the loop has two modes. In normal mode it sleeps while
        /// any collector runs and no flag is set. Otherwise it reports progress 0. Then it zips the
        /// output only when neither cancel nor wrap-up is set, and stops unless wrap-up was
        /// requested. A wrap-up request sets wrapUpInProgress and asks the collectors to wrap up.
        /// Later polls then wait until the ndc, ldc and sdc running flags are all false, zip, and
        /// stop. For example, a wrap-up pressed mid-run skips the first zip, calls WrapItUp, and
        /// zips a few polls later once all three report stopped.
        /// </summary>
        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            List<String> flags = WizardData.GetRuntimeFlags();

            CollectionManager.StartCollections(WizardData.ndfChecked || WizardData.sdfNetChecked,
                WizardData.cdfChecked || MainForm.forPii, WizardData.sdfChecked, "run.ndp", "",
                WizardData.runForHipaa, WizardData.runPciScanType,
                WizardData.runForHipaaDeep, WizardData.runForBdr, WizardData.runForPci, WizardData.fileScannerPii,
                WizardData.runGdprScanType, WizardData.runBrivoLorHipaaScanType, WizardData.runBrivoLorScanType, 
                !WizardData.fileScannerPdf, !WizardData.fileScannerZip, WizardData.fileScannerPdfTimeout, 
                WizardData.runEncryptedScan, flags);
                
            while (true)
            {
                try
                {
                    CollectionStatus collectionStatus = CollectionManager.GetCollectionStatus();

                    if (wrapUpInProgress == true)
                    {
                        if (collectionStatus.ndcRunning == false && collectionStatus.ldcRunning == false && collectionStatus.sdcRunning == false)
                        {
                           // Once set, wrapUpFinished stays true; nothing here clears it.
                           WizardData.wrapUpFinished = true;
                        }

                        if (WizardData.cancelCollection || WizardData.wrapUpFinished)
                        {
                            if (!WizardData.cancelCollection)
                            {
                                // The cancel check is repeated here, so a cancel that arrives
                                // during wrap-up skips the zip.
                                CollectionManager.FinalZipAndCopy(WizardData.outdir, WizardData.outbase, WizardData.localName,
                                    WizardData.ndfChecked || WizardData.sdfNetChecked, WizardData.cdfChecked || WizardData.fileScannerPii, WizardData.sdfChecked,
                                    WizardData.runForHipaa, WizardData.runPciScanType,
                                    WizardData.runGdprScanType, WizardData.runBrivoLorHipaaScanType, WizardData.runBrivoLorScanType, WizardData.isCM_GRC);
                            }

                            CollectionManager.StopEverything();
                            return;
                        }
                        else Thread.Sleep(2000);

                        continue;
                    }
                    else
                    {
                        // The loop waits only while a collector is running and neither flag is
                        // set. If a flag is set, or all collectors are done, control falls through
                        // to finishing.
                        if (collectionStatus.ndcRunning || collectionStatus.ldcRunning || collectionStatus.sdcRunning)
                        {
                            if (WizardData.cancelCollection == false && WizardData.wrapItUp == false)
                            {
                                Thread.Sleep(2000);
                                continue;
                            }
                        }

                        try
                        {
                            // Progress 0 only changes the status label. It is the only report this
                            // worker raises.
                            bgw.ReportProgress(0);
                            
                            if (!WizardData.cancelCollection && !WizardData.wrapItUp)
                            {
                                CollectionManager.FinalZipAndCopy(WizardData.outdir, WizardData.outbase, WizardData.localName,
                                    WizardData.ndfChecked || WizardData.sdfNetChecked, WizardData.cdfChecked || MainForm.forPii, WizardData.sdfChecked,
                                    WizardData.runForHipaa, WizardData.runPciScanType,
                                    WizardData.runGdprScanType, WizardData.runBrivoLorHipaaScanType, WizardData.runBrivoLorScanType, 
                                    WizardData.isCM_GRC);
                            }

                            if (WizardData.wrapItUp)
                            {
                                wrapUpInProgress = true;

                                if(WizardData.ndfChecked || WizardData.cdfChecked)
                                {
                                    // Network and local collection share one wrap-up call, and
                                    // security collection has its own. The loop then continues
                                    // into wrap-up mode after the sleep below.
                                    NetworkDetective.DataCollection.WrapItUp();
                                }

                                if (WizardData.sdfChecked) SecurityDetective.DataCollection.WrapItUp();
                            }
                            else
                            {
                                CollectionManager.StopEverything();
                                return;
                            }
                        }
                        catch { }
                    }
                }
                catch { }

                // This sleep also follows a wrap-up request and any exception caught by the outer
                // catch.
                Thread.Sleep(2000);
                
            }
        }

        /// <summary>
        /// The handler runs on the UI thread. Percentage 0 resets the label text. Percentage 1
        /// expects a string in UserState; a non-string throws on the cast and is swallowed. Any
        /// other percentage is ignored.
        /// </summary>
        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lock (bgwLock)
            {
                try
                {
                    if (e.ProgressPercentage == 0)
                    {
                        runningLabel.Text = "Please wait while the final data file is generated, this can take a few minutes.";
                        return;
                    }
                    else if (e.ProgressPercentage == 1)
                    {
                        String msg = (String)e.UserState;
                        UpdateProgress(msg);

                        return;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The message is split at the colon with the MyUtility helpers, and the left part selects
        /// a row through lviMapping. For example, if "SQL:Completed" yields "SQL" and "Completed",
        /// the SQL row reads "Completed" and turns dark green.
        /// </summary>
        private void UpdateProgress(String msg)
        {
            try
            {
                // A null message, an empty part, or a key that is not in the map leaves every row
                // unchanged. The lookup is case-sensitive.
                if (msg == null) return;

                String lviName = Utility.MyUtility.GetStringBefore(msg, ":");
                if (lviName == "") return;

                String lviText = Utility.MyUtility.GetStringAfter(msg, ":");
                if (lviText == "") return;

                if (lviMapping.ContainsKey(lviName))
                {
                    lviMapping[lviName].SubItems[1].Text = lviText;
                    // Only text starting with "Completed" changes the colour. Nothing in this file
                    // sets a row back to navy.
                    if (lviText.StartsWith("Completed"))
                    {
                        lviMapping[lviName].SubItems[1].ForeColor = Color.DarkGreen;
                    }
                }
            }
            catch { }
        }
    }
}
