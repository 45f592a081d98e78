using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections.Generic;

using Forensics.WMIControl;
using Forensics.ADTools;
using Utility;


namespace DataCollectorGui.Screens
{
    public partial class LocalDomainsScreen : UserControl
    {
        MainForm _mainForm;

        public List<string> selectedDomains = new List<string>();
        public string domain = "";
        public bool allDomains = false;
        public LocalDomainsScreen(MainForm mainForm)
        {
            InitializeComponent();

            _mainForm = mainForm;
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
                // ALL mode copies every listed domain into selectedDomains, although AddFlags
                // writes no domain flag for this mode.
                allDomains = true;
                selectedDomains.Clear();
                foreach (string domain in listBoxDetectedDomains.Items)
                    selectedDomains.Add(domain);
            }

            // The list box is Sorted, so domain is the alphabetically first chosen domain. In ALL
            // mode with nothing detected, validation still passes and domain is "".
            if (selectedDomains.Count > 0) domain = selectedDomains[0];
            else domain = "";

            return true;
        }

        public void SetDomains(string domains)
        {
            listBoxDetectedDomains.Items.Clear();

            string[] parts = domains.Split(new char[] { ',' });
            foreach (string domain in parts) listBoxDetectedDomains.Items.Add(domain);

            // Earlier selections are restored by value after the refill, because Sorted moves
            // items away from their input order. Names no longer present are simply not selected.
            for (int i = 0; i < listBoxDetectedDomains.Items.Count; i++)
            {
                string domain = listBoxDetectedDomains.Items[i].ToString();
                if (selectedDomains.Contains(domain)) listBoxDetectedDomains.SelectedItems.Add(domain);
            }

        }

        public void AddFlags(List<string> flags)
        {
            // Only the specific-domain mode writes -addomains, and it reads the list box's current
            // selection rather than selectedDomains.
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
    }
}
