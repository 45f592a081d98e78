using System.Windows.Forms;

namespace DataCollectorGuiV2
{
    static partial class Program
    {
        static partial void RunWizard()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(CollectionType.COLLECTION_TYPE_NORMAL));
        }
    }
}
