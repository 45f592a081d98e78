using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using InstallerPortal;
using RemoteDataCollectorInstaller;
using RemoteDataCollectorInstaller.Controls;
using Utility;
using Xunit;

namespace RemoteDataCollectorInstaller.Tests
{
    // WinForms: run under a display (xvfb-run).
    public class InstallerTests
    {
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T found) return found;
                T inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        [Fact]
        public void WizardLogsInPicksConnectorAndRegisters()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rdci-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "accounts.txt"), "alice|s3cret|C-1|Main office|C-2|Branch office\n");
            PortalServer portal = PortalServer.Start(Path.Combine(dir, "accounts.txt"), 0);
            try
            {
                using (MainForm form = new MainForm())
                {
                    CredentialsControl credentials = Find<CredentialsControl>(form);
                    credentials.ws.Url = portal.Url;

                    Assert.Equal("", form.wc.OnNext());
                    Find<ServicesControl>(form).folderTextBox.Text = dir;
                    Assert.Equal("", form.wc.OnNext());

                    CommunicationControl communication = Find<CommunicationControl>(form);
                    communication.useProxyCheckBox.Checked = true;
                    communication.serverTextBox.Text = "proxy1";
                    communication.portTextBox.Text = "80a";
                    Assert.Equal("Screen Invalid", form.wc.OnNext());
                    communication.useProxyCheckBox.Checked = false;
                    Assert.Equal("", form.wc.OnNext());

                    credentials.userTextBox.Text = "alice";
                    credentials.pwdTextBox.Text = "wrong";
                    Assert.Equal("Screen Invalid", form.wc.OnNext());
                    Assert.Contains("not correct", credentials.errorLabel.Text);
                    credentials.pwdTextBox.Text = "s3cret";
                    Assert.Equal("", form.wc.OnNext());

                    ListBox connectors = Find<ConnectorIdControl>(form).connectorListBox;
                    Assert.Equal(new[] { "Main office (C-1)", "Branch office (C-2)" }, connectors.Items.Cast<object>().Select(o => o.ToString()));
                    connectors.SelectedIndex = 1;
                    Assert.Equal("", form.wc.OnNext());
                    Assert.Contains("Connector: Branch office (C-2)", Find<VerifyControl>(form).summaryTextBox.Text);

                    // Configure registers, writes the files and tries both services; there are no
                    // service programs here, so those steps end failed with the reason.
                    Assert.Equal("", form.wc.OnNext());
                    List<InstallTask> tasks = Find<ConfigureControl>(form).tasks;
                    string deviceId = tasks.Single(t => t.code == "register").msg;
                    Assert.Equal(32, deviceId.Length);
                    Assert.Equal("deviceid=" + deviceId, File.ReadAllText(Path.Combine(dir, "bin", "main.cfg")).Trim());
                    Assert.Equal("True", File.ReadAllText(Path.Combine(dir, "bin", "auto-update.txt")));
                    Assert.Equal(new[] { "no", "no" }, tasks.Where(t => t.code == "rdc" || t.code == "updater").Select(t => t.success));
                    Assert.Equal("Finish", form.wc.GetNextButton().Text);
                }
            }
            finally
            {
                portal.Stop();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ProxyFileHoldsTheSettingsAndTheEncryptedPassword()
        {
            IWebProxy before = WebRequest.DefaultWebProxy;
            string file = Path.GetTempFileName();
            try
            {
                CommunicationControl communication = new CommunicationControl();
                communication.useProxyCheckBox.Checked = true;
                communication.serverTextBox.Text = "proxy1";
                communication.portTextBox.Text = "8080";
                communication.userTextBox.Text = "bob";
                communication.pwdTextBox.Text = "p@ss=1";
                Assert.True(communication.OnNext());

                MainForm.WriteProxyFile(file);
                Dictionary<string, string> values = File.ReadAllLines(file).ToDictionary(l => MyUtility.GetStringBefore(l, "="), l => MyUtility.GetStringAfter(l, "="));
                Assert.Equal("true", values["useproxy"]);
                Assert.Equal("proxy1", values["host"]);
                Assert.Equal("8080", values["port"]);
                Assert.Equal("bob", values["user"]);
                Assert.NotEqual("p@ss=1", values["epwd"]);
                Assert.Equal("p@ss=1", EncryptionUtil.Decrypt(values["epwd"]));
            }
            finally
            {
                WebRequest.DefaultWebProxy = before;
                File.Delete(file);
            }
        }
    }
}
