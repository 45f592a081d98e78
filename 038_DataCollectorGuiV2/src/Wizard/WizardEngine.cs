using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataCollectorGuiV2.Controls;
using DataCollectorGuiV2.Screens;
using DataCollectorGuiV2.Screens.ScanTypeScreens;

namespace DataCollectorGuiV2.Wizard
{
    /// <summary>
    /// Runs the wizard's screens in the order they were added: shows one at a time in the wizard
    /// panel, lists the steps of the chosen scan types in the steps panel, and drives Back/Next.
    /// Which screens take part follows the scan types chosen on the first screen (LoadScreens).
    /// </summary>
    public class WizardEngine
    {
        Panel wizardPanel;
        MyPanel stepsPanel;
        Button backButton;
        Button nextButton;
        Label titleLabel;

        List<WizardScreen> screens = new List<WizardScreen>();
        List<WizardScreen> activeScreens = new List<WizardScreen>();
        int current = 0;

        public bool loadingSettings = false;

        public WizardEngine(Panel wizard, MyPanel steps, Button back, Button next, Label title)
        {
            wizardPanel = wizard;
            stepsPanel = steps;
            backButton = back;
            nextButton = next;
            titleLabel = title;
        }

        public void AddScreen(WizardScreen screen)
        {
            screen.wizardEngine = this;
            screens.Add(screen);
        }

        public void InitAllScreens()
        {
            foreach (WizardScreen screen in screens)
            {
                screen.Visible = false;
                screen.Dock = DockStyle.Fill;
                wizardPanel.Controls.Add(screen);
            }
            LoadScreens(true);
            current = 0;
            ShowCurrent();
        }

        public WizardScreen CurrentScreen
        {
            get { return activeScreens.Count > 0 ? activeScreens[current] : null; }
        }

        /// <summary>Picks the screens of the chosen scan types; all of them (before a choice) when forStart.</summary>
        public void LoadScreens(bool forStart)
        {
            activeScreens.Clear();
            foreach (WizardScreen screen in screens)
            {
                if (forStart || IsWanted(screen)) activeScreens.Add(screen);
            }
        }

        bool IsWanted(WizardScreen screen)
        {
            bool net = WizardData.ndfChecked || WizardData.sdfNetChecked || MainForm.forAnalyzer || MainForm.forCmAnalyzer;
            if (screen is LocalDomainsScreen) return net && WizardData.isActiveDirectory && !WizardData.skipAd;
            if (screen is ActiveDirectoryScreen || screen is ScanCredentialsScreen || screen is IpRangesScreen) return net;
            if (screen is ExternalDomainsScreen || screen is SnmpScreen || screen is VmwareScreen) return WizardData.ndfChecked;
            if (screen is ScanOptionsScreen) return WizardData.ndfChecked || WizardData.sdfChecked;
            if (screen is UserControlTestsScreen) return WizardData.sdfChecked;
            if (screen is FileScannerScreen) return WizardData.cdfChecked && !WizardData.isCM_GRC;
            return true;
        }

        public void OnNext()
        {
            WizardScreen screen = CurrentScreen;
            if (screen == null) return;
            if (!screen.OnNext()) return;
            if (!screen.OnFinish()) return;
            // the first screen may have changed which screens follow
            int index = activeScreens.IndexOf(screen);
            if (index < 0 || index + 1 >= activeScreens.Count) return;
            screen.Visible = false;
            current = index + 1;
            ShowCurrent();
        }

        public void OnBack()
        {
            if (current == 0) return;
            CurrentScreen.Visible = false;
            current--;
            // a screen left backwards may have changed what the screens before it show
            if (current == 0) LoadScreens(false);
            ShowCurrent();
        }

        /// <summary>Starts again from the first screen, keeping what was chosen.</summary>
        public void Restart()
        {
            if (CurrentScreen != null) CurrentScreen.Visible = false;
            WizardData.cancelCollection = false;
            WizardData.wrapItUp = false;
            WizardData.wrapUpFinished = false;
            current = 0;
            ShowCurrent();
        }

        /// <summary>Refreshes every screen from WizardData, after settings were loaded.</summary>
        public void LoadSettings()
        {
            loadingSettings = true;
            try
            {
                foreach (WizardScreen screen in screens) screen.LoadSettings();
            }
            finally
            {
                loadingSettings = false;
            }
            if (CurrentScreen != null) CurrentScreen.OnShow();
        }

        public void LoadCmGrcSettings(List<string> flags)
        {
            foreach (WizardScreen screen in screens)
            {
                ScanTypeScreen scanType = screen as ScanTypeScreen;
                if (scanType != null && scanType.VariantScreen is ComplianceManangerGRCTypeScreen)
                    ((ComplianceManangerGRCTypeScreen)scanType.VariantScreen).LoadCmGrcSettings(flags);
            }
        }

        /// <summary>On the scan-type screen the steps list only that screen until the types are chosen.</summary>
        public void SetForScanTypeScreen()
        {
            LoadScreens(false);
            ShowSteps(new List<WizardScreen>() { CurrentScreen });
        }

        public void SetStepsForSelectedScanTypes()
        {
            ShowSteps(activeScreens);
        }

        public void SetBackButton(bool visible, bool enabled)
        {
            backButton.Visible = visible;
            backButton.Enabled = enabled;
        }

        public void SetNextButton(bool visible, bool enabled)
        {
            nextButton.Visible = visible;
            nextButton.Enabled = enabled;
        }

        public void SetNextButtonText(string text)
        {
            nextButton.Text = text;
        }

        void ShowCurrent()
        {
            WizardScreen screen = CurrentScreen;
            if (screen == null) return;
            screen.Visible = true;
            screen.BringToFront();
            screen.OnShow();
            titleLabel.Text = screen.screenTitle;
            HighlightStep(screen);
        }

        void ShowSteps(List<WizardScreen> list)
        {
            stepsPanel.Controls.Clear();
            int y = 0;
            foreach (WizardScreen screen in list)
            {
                if (screen == null) continue;
                StepControl step = new StepControl(screen.screenTitle);
                step.Tag = screen;
                step.Location = new Point(0, y);
                step.Size = new Size(stepsPanel.Width, 31);
                step.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                stepsPanel.Controls.Add(step);
                y += 31;
            }
            HighlightStep(CurrentScreen);
        }

        void HighlightStep(WizardScreen screen)
        {
            foreach (Control c in stepsPanel.Controls)
            {
                StepControl step = c as StepControl;
                if (step != null) step.Selected = step.Tag == screen;
            }
        }
    }
}
