using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SqlServerDataCollector;
using SqlServerDataCollector.Screens;
using Utility;
using Xunit;

namespace SqlServerDetective.Tests
{
    // WinForms: run under a display (xvfb-run).
    [Collection("in-process collector")]
    public class WizardTests
    {
        [Fact]
        public void CredentialsSettingsRoundTrip()
        {
            using (MainForm form = new MainForm())
            {
                CredentialsScreen screen = new CredentialsScreen(form);
                screen.LoadSettings(new List<string> { "-server", "SQL1\\INST", "-port", "1444", "-auth", "sql", "-user", "auditor", "-epwd", EncryptionUtil.Encrypt("p w") });
                Assert.True(screen.ValidateControls());
                List<string> settings = new List<string>();
                screen.GetSettings(ref settings);
                Assert.Equal(new[] { "-user", "auditor", "-epwd2" }, settings.GetRange(0, 3));
                Assert.Equal("p w", EncryptionUtil.DecryptFIPS(settings[3]));
                Assert.Equal(new[] { "-server", "SQL1\\INST", "-port", "1444", "-auth", "sql" }, settings.GetRange(4, 6));

                // Windows authentication leaves out the user and the password
                screen.LoadSettings(new List<string> { "-server", "SQL2", "-port", "1433", "-auth", "Windows" });
                Assert.True(screen.ValidateControls());
                settings.Clear();
                screen.GetSettings(ref settings);
                Assert.Equal(new[] { "-server", "SQL2", "-port", "1433", "-auth", "windows" }, settings);
            }
        }

        [Fact]
        public void WizardTestsTheConnectionThenCollectsToDdf()
        {
            string outdir = SsdcTests.NewDir();
            using (SqlTdsServer.SqlServerStandIn server = SsdcTests.StandIn())
            using (MainForm form = new MainForm())
            {
                form.Show();
                Func<string, Control> find = name => form.Controls.Find(name, true)[0];
                find("serverTextBox").Text = "127.0.0.1";
                find("portTextBox").Text = server.Port.ToString();
                find("pwdTextBox").Text = "wrong";
                form.MoveNext();
                Pump(() => find("statusLabel").Text == "CONNECTION FAILED!");
                Assert.Contains("Login failed for user 'sa'.", find("errorTextBox").Text);

                find("pwdTextBox").Text = "Secr3t pw";
                form.MoveNext();
                Pump(() => find("stepLabel").Text == "Collect Data");
                find("outdirTextBox").Text = outdir;
                find("outbaseTextBox").Text = "wizard1";
                form.MoveNext();
                Pump(() => find("stepLabel").Text == "Finished");
                Assert.True(File.Exists(Path.Combine(outdir, "wizard1.ddf")));
            }
        }

        private static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            Assert.True(done());
        }
    }
}
