using System;
using System.Collections.Generic;
using System.IO;
using DataCollectorGuiV2.Wizard;
using Xunit;

namespace DataCollectorGuiV2.Tests
{
    public class WizardDataTests
    {
        // A settings file (.ndp) holds the wizard's choices as run-file lines: saved and loaded
        // back they give the same choices, and the password is kept only encrypted.
        [Fact]
        public void Settings_file_round_trips_the_choices_and_hides_the_password()
        {
            string file = Path.Combine(Path.GetTempPath(), "dcg2-" + Guid.NewGuid().ToString("N") + ".ndp");
            WizardData.ndfChecked = true; WizardData.cdfChecked = false; WizardData.sdfChecked = true; WizardData.sdfNetChecked = false;
            WizardData.outbase = "site1"; WizardData.outdir = Path.GetTempPath(); WizardData.comment = "first run";
            WizardData.credsUser = "CORP\\admin"; WizardData.credsPwd = "s3cret pass"; WizardData.credsDc = "dc1"; WizardData.isActiveDirectory = true;
            WizardData.ipRanges = new List<string>() { "10.0.0.1-10.0.0.9", "10.0.1.5" };
            WizardData.skipSdfUrls = true; WizardData.userControlTestPorn = false; WizardData.fileScannerPdf = false; WizardData.fileScannerPdfTimeout = 7;
            Assert.True(WizardData.SaveRuntimeSettingToFile(file));

            string text = File.ReadAllText(file);
            Assert.StartsWith("-scantype ndc,sdc", text);
            Assert.DoesNotContain("s3cret", text);

            WizardData.ndfChecked = false; WizardData.outbase = ""; WizardData.comment = ""; WizardData.credsPwd = ""; WizardData.ipRanges.Clear();
            WizardData.skipSdfUrls = false; WizardData.userControlTestPorn = true; WizardData.fileScannerPdf = true; WizardData.fileScannerPdfTimeout = 5;
            WizardData.LoadSettingFromFile(file);

            Assert.True(WizardData.ndfChecked && WizardData.sdfChecked && !WizardData.cdfChecked);
            Assert.Equal("site1", WizardData.outbase);
            Assert.Equal("first run", WizardData.comment);
            Assert.Equal("s3cret pass", WizardData.credsPwd);
            Assert.Equal(new[] { "10.0.0.1-10.0.0.9", "10.0.1.5" }, WizardData.ipRanges);
            Assert.True(WizardData.skipSdfUrls && WizardData.isActiveDirectory);
            Assert.False(WizardData.userControlTestPorn || WizardData.fileScannerPdf);
            Assert.Equal(7, WizardData.fileScannerPdfTimeout);
        }
    }
}
