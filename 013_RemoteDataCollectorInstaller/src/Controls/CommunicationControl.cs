using System.Net;
using System.Windows.Forms;
using RemoteDataCollectorInstaller.GenericWizard;

namespace RemoteDataCollectorInstaller.Controls
{
    /// <summary>
    /// How the collector reaches the portal: directly, or through a web proxy (host, port and an
    /// optional user). The proxy also carries the wizard's own portal calls.
    /// </summary>
    public class CommunicationControl : WizardScreen
    {
        public CheckBox useProxyCheckBox = new CheckBox();
        public TextBox serverTextBox, portTextBox, userTextBox, pwdTextBox;
        public Label errorLabel;

        public CommunicationControl()
        {
            InitWizardScreen("Communication", "Communication Settings", "Communication");
            ScreenLayout.AddLabel(this, "The collector talks to the portal over HTTPS (port 443).", 10);
            useProxyCheckBox.Text = "Use a proxy server";
            useProxyCheckBox.Location = new System.Drawing.Point(10, 40);
            useProxyCheckBox.Width = 300;
            Controls.Add(useProxyCheckBox);
            serverTextBox = ScreenLayout.AddField(this, "Proxy server:", 70);
            portTextBox = ScreenLayout.AddField(this, "Port:", 100);
            userTextBox = ScreenLayout.AddField(this, "User (optional):", 130);
            pwdTextBox = ScreenLayout.AddField(this, "Password:", 160, true);
            errorLabel = ScreenLayout.AddErrorLabel(this, 200);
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
            SharedData.useProxy = useProxyCheckBox.Checked;
            if (!SharedData.useProxy)
                return true;

            int port;
            if (serverTextBox.Text.Trim() == "" || !int.TryParse(portTextBox.Text.Trim(), out port) || port < 1 || port > 65535)
            {
                errorLabel.Text = "Enter the proxy server and a port number (1-65535).";
                return false;
            }

            SharedData.proxyServer = serverTextBox.Text.Trim();
            SharedData.proxyPort = portTextBox.Text.Trim();
            SharedData.proxyPortInt = port;
            SharedData.proxyUser = userTextBox.Text.Trim();
            SharedData.proxyPwd = pwdTextBox.Text;

            WebProxy proxy = new WebProxy(SharedData.proxyServer, port);
            if (SharedData.proxyUser != "")
                proxy.Credentials = new NetworkCredential(SharedData.proxyUser, SharedData.proxyPwd);
            WebRequest.DefaultWebProxy = proxy;
            return true;
        }
    }
}
