using System.Collections.Generic;
using SqlServerDataCollector;
using SqlServerDataCollector.Screens;
using Utility;
using Xunit;

namespace SqlServerDetective.Tests
{
    // WinForms: run under a display (xvfb-run).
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
    }
}
