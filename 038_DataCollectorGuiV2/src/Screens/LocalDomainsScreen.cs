/*
 * Lets the user gather data for all Active Directory domains found in the forest or only for
 * chosen ones. OnShow refills the list from WizardData.detectedDomains and reselects the names
 * kept in selectedDomains, OnNext validates and records the choice, and OnFinish turns it into an
 * "-addomains" flag whose parsed list is stored in WizardData.adDomains. LoadSettings reads
 * adDomains back to pick the radio button and the names to reselect.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections.Generic;

using Utility;


using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Screens
{
    public partial class LocalDomainsScreen : WizardScreen
    {
        MainForm _mainForm;

        public List<string> selectedDomains = new List<string>();
        public string domain = "";
        public bool allDomains = false;
        public LocalDomainsScreen()
        {
            InitializeComponent();

            _mainForm = WizardData.mainForm;
            this.BackColor = System.Drawing.SystemColors.Window;
        }

        private void radioButtonDomainsAll_CheckedChanged(object sender, EventArgs e)
        {
            listBoxDetectedDomains.Enabled = false;
        }

        private void radioButtonDomainsSpecify_CheckedChanged(object sender, EventArgs e)
        {
            listBoxDetectedDomains.Enabled = true;
        }

        /// <summary>
        /// Specify mode needs at least one selected domain and keeps just those; all mode copies
        /// every listed domain. The domain field ends up as the first entry, or empty when none are
        /// listed.
        /// </summary>
        public bool ValidateControls()
        {
            if (radioButtonDomainsSpecify.Checked)
            {
                allDomains = false;
                if (listBoxDetectedDomains.SelectedIndices.Count < 1)
                {
                    _mainForm.ShowError("Nothing Selected", "You must select at lease one of the domains in the list!");
                    return false;
                }
                selectedDomains.Clear();
                foreach (string domain in listBoxDetectedDomains.SelectedItems)
                    selectedDomains.Add(domain);

            }
            else
            {
                allDomains = true;
                selectedDomains.Clear();
                foreach (string domain in listBoxDetectedDomains.Items)
                    selectedDomains.Add(domain);
            }

            if (selectedDomains.Count > 0) domain = selectedDomains[0];
            else domain = "";

            return true;
        }

        /// <summary>
        /// Selection is restored by name, so the sorted order of the list box does not matter; an
        /// empty input string still yields one empty entry, since Split returns a single empty
        /// element.
        /// </summary>
        public void SetDomains(string domains)
        {
            listBoxDetectedDomains.Items.Clear();

            string[] parts = domains.Split(new char[] { ',' });
            foreach (string domain in parts) listBoxDetectedDomains.Items.Add(domain);

            for (int i = 0; i < listBoxDetectedDomains.Items.Count; i++)
            {
                string domain = listBoxDetectedDomains.Items[i].ToString();
                if (selectedDomains.Contains(domain)) listBoxDetectedDomains.SelectedItems.Add(domain);
            }

        }

        /// <summary>
        /// Only specify mode produces a flag, so choosing all domains leaves adDomains empty, which
        /// LoadSettings then reads back as the all-domains choice.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            if (radioButtonDomainsSpecify.Checked)
            {
                if (listBoxDetectedDomains.SelectedItems.Count < 1) return;
                string allDomains = "";
                foreach (string domain in listBoxDetectedDomains.SelectedItems)
                {
                    if (allDomains != "") allDomains += ",";
                    allDomains += domain;
                }
                if (allDomains != "")
                {
                    flags.Add("-addomains");
                    flags.Add(allDomains);
                }
            }


        }
    
        #region Wizard Functions

        public override bool OnShow()
        {
            screenTitle = "Local Domains";
            SetDomains(string.Join(",", WizardData.detectedDomains));
            return base.OnShow();
        }

        public override bool OnNext()
        {
            return ValidateControls();
        }

        public override bool OnFinish()
        {
            List<string> flags = new List<string>();
            AddFlags(flags);
            WizardData.adDomains = MyUtility.ArgGetList(flags, "-addomains");
            return base.OnFinish();
        }

        public override void LoadSettings()
        {
            selectedDomains = new List<string>(WizardData.adDomains);
            // Any saved domain implies specify mode, and an empty saved list means all domains.
            radioButtonDomainsSpecify.Checked = selectedDomains.Count > 0;
            radioButtonDomainsAll.Checked = selectedDomains.Count == 0;
            base.LoadSettings();
        }

        #endregion
}
}
