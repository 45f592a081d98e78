using System.Drawing;
using System.Windows.Forms;
using DataCollectorGuiV2.Controls;
using DataCollectorGuiV2.Wizard;

namespace DataCollectorGuiV2.Forms
{
    /// <summary>
    /// The advanced options: network collector skips, security collector skips and the NDT
    /// speed-check servers, one tab each. The speed-check tab follows the network tab's
    /// "skip speed checks" box (EnableSpeedChecks).
    /// </summary>
    public class AdvancedForm : Form
    {
        TabControl tabs = new TabControl();
        TabPage ndfPage = new TabPage("Network Data Collector");
        TabPage sdfPage = new TabPage("Security Data Collector");
        TabPage speedPage = new TabPage("Speed Checks");
        AdvOptionsSdf advOptionsSdf;
        AdvOptionsSpeedChecks advOptionsSpeedChecks;
        AdvOptionsNdf advOptionsNdf;

        public AdvancedForm()
        {
            Text = "Advanced Options";
            Font = new Font("Calibri", 11F);
            BackColor = Color.White;
            Size = new Size(640, 420);

            advOptionsSdf = new AdvOptionsSdf();
            advOptionsSpeedChecks = new AdvOptionsSpeedChecks();
            advOptionsNdf = new AdvOptionsNdf(this);
            foreach (Control c in new Control[] { advOptionsNdf, advOptionsSdf, advOptionsSpeedChecks }) c.Dock = DockStyle.Fill;
            ndfPage.Controls.Add(advOptionsNdf);
            sdfPage.Controls.Add(advOptionsSdf);
            speedPage.Controls.Add(advOptionsSpeedChecks);
            speedPage.AutoScroll = true;

            tabs.Dock = DockStyle.Fill;
            Controls.Add(tabs);
            ShowPages();
        }

        /// <summary>Shows the tabs of the collectors chosen on the scan-type screen.</summary>
        public void ShowPages()
        {
            // page by page: under Mono, taking away the page that holds the focused box (as Clear does) throws
            ShowPage(ndfPage, WizardData.ndfChecked || !WizardData.sdfChecked, 0);
            ShowPage(sdfPage, WizardData.sdfChecked, tabs.TabPages.Contains(ndfPage) ? 1 : 0);
            ShowPage(speedPage, (WizardData.ndfChecked || !WizardData.sdfChecked) && speedPage.Enabled, tabs.TabPages.Count);
        }

        void ShowPage(TabPage page, bool show, int index)
        {
            if (!show) tabs.TabPages.Remove(page);
            else if (!tabs.TabPages.Contains(page)) tabs.TabPages.Insert(index, page);
        }

        public void EnableSpeedChecks(bool enable)
        {
            speedPage.Enabled = enable;
            if (advOptionsNdf != null) ShowPages();
        }

        public void LoadSettings()
        {
            advOptionsNdf.LoadSettings();
            advOptionsSdf.LoadSettings();
            advOptionsSpeedChecks.LoadSettings();
            ShowPages();
        }

        public void SaveSettings()
        {
            advOptionsNdf.SaveSettings();
            advOptionsSdf.SaveSettings();
            advOptionsSpeedChecks.SaveSettings();
        }
    }
}
