/*
 * Hosts an ordered list of WizardScreen pages inside wizardPanel, with each page's side label
 * stacked in screensPanel, and moves between pages by index when the Back, Next and Cancel buttons
 * are clicked. AddScreen registers a page and gives it a back reference. OnNext, OnBack and
 * ShowScreenByIndex then walk the list, asking each page's virtual hooks whether it may be left or
 * shown, and pass over pages that are not options, are marked skip, or refuse OnShow. screenIndex
 * holds the visible page, and the static movingBackwards flag sets the direction in which
 * passed-over pages are stepped through. The keyed sharedData dictionary lets pages hand values to
 * one another and to navigation, where NextScreenIndex and BackScreenIndex override the default
 * one-step move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RemoteDataCollectorInstaller.Controls;

namespace RemoteDataCollectorInstaller.GenericWizard
{
    public partial class GenericWizardControl : UserControl
    {
        /// <summary>
        /// OnCancel is raised from cancelButton_Click, and OnFinish from nextButton_Click once
        /// every non-skipped page has accepted OnFinish.
        /// </summary>
        public event EventHandler OnCancel;
        public event EventHandler OnFinish;
        /// <summary>
        /// Raised from cancelDropDownButton_Click, which swallows any exception thrown by the
        /// handlers.
        /// </summary>
        public event EventHandler OnStatusCancel;
        /// <summary>
        /// The instance created here is replaced by a new one in the constructor, which is the one
        /// placed in wizardPanel.
        /// </summary>
        public InitializingControl initializingControl = new InitializingControl();

        /// <summary>
        /// Pages in the order they were added; every index used by navigation and by
        /// NextScreenIndex/BackScreenIndex is a position in this list.
        /// </summary>
        List<WizardScreen> screens = new List<WizardScreen>();
        List<Label> sideLabels = new List<Label>();
        /// <summary>
        /// -1 means no page has been shown yet; OnNext treats it as 0.
        /// </summary>
        int screenIndex = -1;
        /// <summary>
        /// Every access goes through lock (sharedData).
        /// </summary>
        Dictionary<string, object> sharedData = new Dictionary<string, object>();
        /// <summary>
        /// Background of the current page's side label; HideAllScreens resets every label to white
        /// before a new page is marked.
        /// </summary>
        System.Drawing.Color menuSelectedColor = System.Drawing.ColorTranslator.FromHtml("#e0ffff");

        /// <summary>
        /// ResetAll runs before any page exists, so here it only empties the collections; the
        /// initializing control then fills wizardPanel and sits beneath the pages that are added
        /// and brought to the front later.
        /// </summary>
        public GenericWizardControl()
        {
            InitializeComponent();

            ResetAll();
            initializingControl = new InitializingControl();
            initializingControl.Dock = DockStyle.Fill;
            wizardPanel.Controls.Add(initializingControl);
            wizardPanel.Visible = true;
        }

        /// <summary>
        /// BringToFront is needed because pages added later sit above this control in z-order.
        /// </summary>
        public void ShowInitializingControl(bool show)
        {
            initializingControl.Visible = show;
            if (show)
                initializingControl.BringToFront();
        }

        public void ResetAll()
        {
            sharedData.Clear();
            RemoveAllScreens();
        }

        /// <summary>
        /// Resetting screenIndex to -1 makes the next OnNext start from page 0.
        /// </summary>
        public void RemoveAllScreens()
        {
            foreach (WizardScreen ws in screens)
                wizardPanel.Controls.Remove(ws);

            screens.Clear();
            sideLabels.Clear();
            screenIndex = -1;
        }

        /// <summary>
        /// Keeps screens[0] and drops the rest; any exception is swallowed, e.g. with an empty list
        /// RemoveRange(1, -1) throws and the method simply returns.
        /// </summary>
        public void RemoveAllScreensButFirst()
        {
            try
            {
                for (int i = 1; i < screens.Count; i++)
                    wizardPanel.Controls.Remove(screens[i]);

                screens.RemoveRange(1, screens.Count - 1);
                if (sideLabels != null && sideLabels.Count > 0)
                    sideLabels.RemoveRange(1, screens.Count - 1);
            }
            catch
            { }
        }

        /// <summary>
        /// InitWizardScreen must have been called on the page first, because screenName and
        /// sectionLabel come from it. Returns an error text for an empty name and "" otherwise,
        /// including when a later step throws.
        /// </summary>
        public string AddScreen(WizardScreen screen)
        {
            if (String.IsNullOrEmpty(screen.screenName))
                return "Screen name cannot be null or empty.";

            try
            {
                screen.wizardControl = this;
                screens.Add(screen);

                wizardPanel.Controls.Add(screen);
                screensPanel.Controls.Add(screen.sectionLabel);
                screen.Visible = true;

                // Index -1 means no image; the label text gets a two-space indent before the image
                // list is attached.
                screen.SetImageIndex(-1);
                screen.sectionLabel.ImageList = imageList1;
            }
            catch { }
            return "";
        }

        /// <summary>
        /// The current page must accept OnNext (otherwise "Screen Invalid") and then OnFinish
        /// (otherwise "" with no move). The target is screenIndex + 1 unless a page stored
        /// NextScreenIndex; that key is used once and the current index is saved as BackScreenIndex
        /// so Back returns here. E.g. on page 1 with NextScreenIndex = 4, page 4 is shown and
        /// BackScreenIndex = 1.
        /// </summary>
        public string OnNext()
        {
            movingBackwards = false;
            if (screenIndex < 0)
                screenIndex = 0;

            WizardScreen ws = screens[screenIndex];
            if (!ws.OnNext())
                return "Screen Invalid";

            if (!ws.OnFinish())
                return "";

            int index = screenIndex + 1;
            object obj = GetSharedData("NextScreenIndex");
            if (obj != null)
            {
                index = (int)obj;
                RemoveSharedData("NextScreenIndex");
                SetSharedData("BackScreenIndex", screenIndex);
            }

            return ShowScreenByIndex(index);
        }

        /// <summary>
        /// Expects a page to be showing. Before moving, the page being left gets a disabled,
        /// normal-font label with no image. A stored BackScreenIndex is used once, in place of
        /// screenIndex - 1.
        /// </summary>
        public string OnBack()
        {
            movingBackwards = true;
            WizardScreen ws = screens[screenIndex];
            if (!ws.OnBack())
                return "Screen Invalid";

            ws.SetImageIndex(-1);
            ws.sectionLabel.Enabled = false;
            ws.sectionLabel.Font = WizardScreen.normalFont;

            int index = screenIndex - 1;
            object obj = GetSharedData("BackScreenIndex");
            if (obj != null)
            {
                index = (int)obj;
                RemoveSharedData("BackScreenIndex");
            }

            return ShowScreenByIndex(index);
        }

        public void HideAllScreens()
        {
            foreach (WizardScreen ws in screens)
            {
                ws.sectionLabel.BackColor = Color.White;
                ws.Visible = false;
            }
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            OnBack();
        }

        /// <summary>
        /// Matches screenName exactly and case-sensitively, and enables only the first match.
        /// </summary>
        public void EnableButton(string name)
        {
            foreach (WizardScreen ws in screens)
            {
                if (ws.screenName == name)
                {
                    ws.sectionLabel.Enabled = true;
                    break;
                }
            }
        }

        public void DisableAllButtons()
        {
            foreach (WizardScreen ws in screens)
            {
                ws.sectionLabel.Enabled = false;
            }
        }
        public void SetWizardButtons(bool back, bool next, bool cancel)
        {
            backButton.Enabled = back;
            nextButton.Enabled = next;
            cancelButton.Enabled = cancel;
        }

        /// <summary>
        /// Top-docked labels stack by z-order, so sending each label to the back from the last
        /// index down reverses them: [A,B,C] becomes [A,B,C], then [A,C,B], then [C,B,A].
        /// </summary>
        public void ReverseButtons()
        {
            for (int i = screensPanel.Controls.Count - 1; i >= 0; i--)
            {
                Control tempControl = screensPanel.Controls[i];
                if (tempControl is Label)
                {
                    tempControl.SendToBack();
                }
            }
        }

        /// <summary>
        /// The result of ShowScreenByIndex is discarded, so a failure still returns "".
        /// </summary>
        public string ShowFirstScreen()
        {
            if (screens.Count < 1)
                return "No screens loaded.";

            ShowScreenByIndex(0);
            return "";
        }

        /// <summary>
        /// Hides everything first, then passes over non-option pages by recursing one step in the
        /// current direction without touching them. A skipped page, or one whose OnShow returns
        /// false, is also passed over; going forward it must first accept OnFinish. An index
        /// outside the list throws inside the try and comes back as the exception message.
        /// Recursive results are dropped and "" is returned. E.g. going forward from page 1 when
        /// page 2 is not an option, page 3 is shown and screenIndex becomes 3.
        /// </summary>
        public string ShowScreenByIndex(int index)
        {
            try
            {
                HideAllScreens();
                WizardScreen ws = screens[index];

                if (!ws.isOption)
                {
                    if (movingBackwards)
                    {
                        ShowScreenByIndex(index - 1);
                    }
                    else
                    {
                        ShowScreenByIndex(index + 1);
                    }
                    return "";
                }

                ws.touched = true;
                ws.sectionLabel.BackColor = menuSelectedColor;

                if (ws.skip || !ws.OnShow())
                {
                    if (movingBackwards)
                    {
                        ws.sectionLabel.Font = WizardScreen.normalFont;
                        ShowScreenByIndex(index - 1);
                    }
                    else
                    {
                        if (!ws.OnFinish())
                            return "";

                        ShowScreenByIndex(index + 1);
                    }
                    return "";
                }

                topLabel.Text = ws.screenTitle;
                ws.Visible = true;
                ws.BringToFront();
                ws.Focus();

                // screenIndex changes only when a page is actually displayed.
                screenIndex = index;
                SetControls();
                this.Invalidate();
                this.Parent.Invalidate();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }

        /// <summary>
        /// Compares names case-insensitively and shows the first match; returns "Screen name does
        /// not exist." when none matches.
        /// </summary>
        public string ShowScreenByName(string screenName)
        {
            try
            {
                int i = 0;
                foreach (WizardScreen ws in screens)
                {
                    if (ws.screenName.ToLower() == screenName.ToLower())
                        return ShowScreenByIndex(i);

                    i++;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "Screen name does not exist.";
        }

        void SetControls()
        {
        }

        /// <summary>
        /// 81 is the 75-pixel button width plus a 6-pixel gap. With Cancel at X = 826, showing it
        /// puts Next at 745 and Back at 664; hiding it moves Next to 826 and Back to 745. It acts
        /// only when visibility changes, so repeated calls do not shift the buttons again.
        /// </summary>
        public void ShowCancelButton(bool show)
        {
            if (show && !cancelButton.Visible)
            {
                cancelButton.Visible = true;

                Point cancelLoc = cancelButton.Location;
                Point nextLoc = new Point(cancelLoc.X - 81, cancelLoc.Y);
                nextButton.Location = nextLoc;

                Point backLoc = new Point(nextLoc.X - 81, nextLoc.Y);
                backButton.Location = backLoc;
            }
            else if (!show && cancelButton.Visible)
            {
                cancelButton.Visible = false;

                Point cancelLoc = cancelButton.Location;
                Point nextLoc = cancelLoc;
                nextButton.Location = nextLoc;

                Point backLoc = new Point(nextLoc.X - 81, nextLoc.Y);
                backButton.Location = backLoc;
            }
        }

        public Button GetBackButton()
        {
            return backButton;
        }
        public Button GetNextButton()
        {
            return nextButton;
        }
        public Button GetCancelButton()
        {
            return cancelButton;
        }

        public void SetBackButtonText(string text)
        {
            backButton.Text = text;
        }

        public void SetBackButtonAppearance(bool visible, bool enabled)
        {
            backButton.Visible = visible;
            backButton.Enabled = enabled;
        }

        public void SetNextButtonText(string text)
        {
            nextButton.Text = text;
        }

        public void SetNextButtonAppearance(bool visible, bool enabled)
        {
            nextButton.Visible = visible;
            nextButton.Enabled = enabled;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            OnCancel(sender, e);
        }

        /// <summary>
        /// Adds the key or overwrites its value.
        /// </summary>
        public void SetSharedData(string key, object obj)
        {
            lock (sharedData)
            {
                if (sharedData.ContainsKey(key))
                    sharedData[key] = obj;
                else
                    sharedData.Add(key, obj);
            }
        }

        /// <summary>
        /// A missing key and a stored null both return null.
        /// </summary>
        public object GetSharedData(string key)
        {
            lock (sharedData)
            {
                if (sharedData.ContainsKey(key))
                    return sharedData[key];
            }

            return null;
        }

        /// <summary>
        /// Removing a missing key does nothing.
        /// </summary>
        public object RemoveSharedData(string key)
        {
            lock (sharedData)
            {
                if (sharedData.ContainsKey(key))
                {
                    sharedData.Remove(key);
                }
            }
            return null;
        }

        private void cancelDropDownButton_Click(object sender, EventArgs e)
        {
            try
            {
                OnStatusCancel(sender, e);
            }
            catch { }
        }

        /// <summary>
        /// Cancel is left as it is.
        /// </summary>
        public void EnableWizardControls(bool enable)
        {
            wizardPanel.Enabled = enable;
            backButton.Enabled = enable;
            nextButton.Enabled = enable;
        }

        /// <summary>
        /// Calls OnStart on each non-skipped page in list order and ignores the results.
        /// </summary>
        public void OnStart()
        {
            for (int i = 0; i < screens.Count; i++)
            {
                WizardScreen ws = screens[i];
                if (ws.skip)
                    continue;

                ws.OnStart();
            }
        }

        private void startOverButton_Click(object sender, EventArgs e)
        {
            ShowScreenByIndex(0);
        }

        /// <summary>
        /// Back stays visible but disabled. If the last page is passed over, the forward step
        /// leaves the list and the resulting message is discarded.
        /// </summary>
        public void ShowLastScreen()
        {
            ShowScreenByIndex(screens.Count - 1);
            SetBackButtonAppearance(true, false);
        }

        /// <summary>
        /// Finish is detected by the button text, so the text must be set to exactly "Finish"
        /// through SetNextButtonText. The first non-skipped page that refuses OnFinish stops the
        /// finish; after that the current page must also accept OnNext before OnFinish is raised.
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            if (nextButton.Text == "Finish")
            {
                foreach (WizardScreen ws in screens)
                {
                    if (ws.skip)
                        continue;

                    if (!ws.OnFinish())
                        return;
                }

                WizardScreen ws1 = screens[screenIndex];
                if (!ws1.OnNext())
                    return;

                OnFinish(sender, e);
            }
            else
                OnNext();
        }

        /// <summary>
        /// Finds the page by reference and shows its index only if it is not already the current
        /// one.
        /// </summary>
        public void SetActiveScreen(WizardScreen ws)
        {
            int i = 0;
            foreach (WizardScreen ws2 in screens)
            {
                if (ws2 == ws)
                {
                    if (screenIndex != i)
                    {
                        ShowScreenByIndex(i);
                    }
                }
                else
                {
                    if (!ws.OnFinish())
                        return;
                }
                i++;
            }
        }

        // This function calls the OnClose function on each page.
        public void OnClose()
        {
            try
            {
                foreach(WizardScreen ws in screens)
                {
                    // Each page's OnClose has its own try, so a page that throws does not stop
                    // later pages from closing.
                    try
                    {
                        ws.OnClose();
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Acts on the page at screenIndex, so a page must be showing.
        /// </summary>
        public void SetSectionLabelFont(Font font)
        {
            WizardScreen ws = screens[screenIndex];
            ws.sectionLabel.Font = font;
        }

        /// <summary>
        /// Matches on label Text, trimmed and case-insensitively, because SetImageIndex pads
        /// sideTitle with leading spaces. Every matching control is changed.
        /// </summary>
        public void SetScreensPanelVisible2(string screenName, bool visible)
        {
            foreach (Control ctrl in screensPanel.Controls)
            {
                if (ctrl.Text.Trim().ToLower() == screenName.Trim().ToLower())
                {
                    ctrl.Visible = visible;
                }
            }
            screensPanel.Invalidate();
        }

        /// <summary>
        /// Only the first page whose trimmed name matches case-insensitively is changed. A page set
        /// as not an option has its label hidden, and ShowScreenByIndex passes over it.
        /// </summary>
        public void SetScreenAsOption(string screenName, bool isOption)
        {
            try
            {
                foreach (WizardScreen ws in screens)
                {
                    if (ws.screenName.Trim().ToLower() == screenName.Trim().ToLower())
                    {
                        ws.isOption = isOption;
                        ws.sectionLabel.Visible = isOption;
                        break;
                    }
                }
            }
            catch { }
            screensPanel.Invalidate();
        }
    }
}
