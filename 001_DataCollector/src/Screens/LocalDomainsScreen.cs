/*
 * Lets the user gather data either for every detected Active Directory domain or for a chosen
 * subset, and turns that choice into fields and command-line flags. SetDomains fills the list and
 * restores earlier picks from selectedDomains. ValidateControls writes the choice into
 * selectedDomains, domain and allDomains. AddFlags reads the list box directly, so it reflects the
 * current selection even if ValidateControls has not run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DataCollector.Screens
{
    public partial class LocalDomainsScreen : UserControl
    {
        MainForm _mainForm;

	    /// <summary>
	    /// Filled by ValidateControls and read back by SetDomains, so calling SetDomains again
	    /// keeps the domains picked before.
	    /// </summary>
	    public List<string> selectedDomains = new List<string>();
	    public string domain = "";
	    public bool allDomains = false;

        #region Delegates
        /// <summary>
        /// The list starts disabled because the "all" option is checked by default, and the two
        /// handlers keep that pairing.
        /// </summary>
        private void radioButtonDomainsAll_CheckedChanged(object sender, EventArgs e)
        {
            listBoxDetectedDomains.Enabled = false;
        }

        private void radioButtonDomainsSpecify_CheckedChanged(object sender, EventArgs e)
        {
            listBoxDetectedDomains.Enabled = true;
        }
        #endregion

        #region Constructors
        public LocalDomainsScreen(MainForm mainForm)
        {
            InitializeComponent();

            _mainForm = mainForm;
			this.BackColor = System.Drawing.SystemColors.Window;
        }
        #endregion

        #region Methods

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
                foreach (string s in listBoxDetectedDomains.SelectedItems)
                {
                    selectedDomains.Add(s);
                }
            }
            else
            {
                // In "all" mode every listed domain is copied, whatever is highlighted.
                allDomains = true;
                selectedDomains.Clear();
                foreach (string s in listBoxDetectedDomains.Items)
                {
                    selectedDomains.Add(s);
                }
            }
            // The list box is sorted, so domain is the first name in sorted order; it is "" when
            // nothing is listed.
            if (selectedDomains.Count > 0)
                domain = selectedDomains[0];
            else
                domain = "";

            return true;
        }

        public void SetDomains(string domains)
        {
            listBoxDetectedDomains.Items.Clear();
            // Split keeps blanks: "a.local, b.local" adds " b.local" with a leading space, and an
            // empty string adds one empty item.
            foreach (string domain in domains.Split(','))
                listBoxDetectedDomains.Items.Add(domain);

            for (int i = 0; i < listBoxDetectedDomains.Items.Count; i++)
            {
                string domain = listBoxDetectedDomains.Items[i].ToString();
                // Matching is exact and case-sensitive, so "A.local" does not reselect "a.local".
                if (selectedDomains.Contains(domain))
                    listBoxDetectedDomains.SelectedItems.Add(domain);
            }
        }

        /// <summary>
        /// Only "specify" mode adds flags. Picking a.local and b.local appends "-addomains" and
        /// then "a.local,b.local" as separate entries. "All" mode adds nothing.
        /// </summary>
        public void AddFlags(List<string> flags)
        {
            if(radioButtonDomainsSpecify.Checked)
            {
				if (listBoxDetectedDomains.SelectedItems.Count < 1)
					return;
                string tmp = "";
                foreach (string domain in listBoxDetectedDomains.SelectedItems)
                {
                    if (tmp != "")
                        tmp += ",";
                    tmp += domain;
                }

                if (tmp != "")
                {
                    flags.Add("-addomains");
                    flags.Add(tmp);
                }
            }
        }
        #endregion
    }
}
