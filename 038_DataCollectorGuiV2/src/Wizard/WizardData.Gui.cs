using System.ComponentModel;

namespace DataCollectorGuiV2.Wizard
{
    public static partial class WizardData
    {
        public static MainForm mainForm = null;
        public static BackgroundWorker collectionBgw = null;
    }
}
