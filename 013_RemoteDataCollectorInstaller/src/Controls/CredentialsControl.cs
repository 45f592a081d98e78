using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RemoteDataCollectorInstaller.GenericWizard;
using RemoteDataCollectorInstaller.fmit_na_ws;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// Portal login: the user name and password must be accepted by the web service, which then
    /// lists the account's connectors for the next screen.
    /// </summary>
    public class CredentialsControl : WizardScreen
    {
        public fmit_na_ws.fmit_na_ws ws;
        public TextBox userTextBox, pwdTextBox;
        public Label errorLabel;

        public CredentialsControl(fmit_na_ws.fmit_na_ws ws)
        {
            this.ws = ws;
            InitWizardScreen("Credentials", "Portal Credentials", "Credentials");
            ScreenLayout.AddLabel(this, "Enter the user name and password of your portal account.", 10);
            userTextBox = ScreenLayout.AddField(this, "User name:", 40);
            pwdTextBox = ScreenLayout.AddField(this, "Password:", 70, true);
            errorLabel = ScreenLayout.AddErrorLabel(this, 110);
        }

        public override bool OnShow()
        {
            wizardControl.EnableButton(screenName);
            wizardControl.SetWizardButtons(true, true, true);
            return true;
        }

        public override bool OnNext()
        {
            errorLabel.Text = "";
            string user = userTextBox.Text.Trim();
            if (user == "" || pwdTextBox.Text == "")
            {
                errorLabel.Text = "Enter your user name and password.";
                return false;
            }

            try
            {
                Cursor = Cursors.WaitCursor;
                if (!ws.ValidateUser(user, pwdTextBox.Text))
                {
                    errorLabel.Text = "The user name or password is not correct.";
                    return false;
                }

                SharedData.connectorList = new List<Connector>(ws.GetConnectorsForUser(user, pwdTextBox.Text) ?? new Connector[0]);
            }
            catch (Exception ex)
            {
                errorLabel.Text = "Could not reach the portal: " + ex.Message;
                return false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (SharedData.connectorList.Count == 0)
            {
                errorLabel.Text = "This account has no connectors. Create one in the portal first.";
                return false;
            }

            SharedData.ndUser = user;
            SharedData.ndPwd = pwdTextBox.Text;
            return true;
        }
    }
}
