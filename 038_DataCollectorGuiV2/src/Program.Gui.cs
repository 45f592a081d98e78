using System;
using System.Configuration;
using System.Windows.Forms;

namespace DataCollectorGuiV2
{
    static partial class Program
    {
        /// <summary>The wizard of the product that DataCollectorGuiV2.exe.config names (CollectionType; default: the network collector).</summary>
        static partial void RunWizard()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string type = ConfigurationManager.AppSettings["CollectionType"];
            Application.Run(new MainForm(String.IsNullOrEmpty(type) ? CollectionType.COLLECTION_TYPE_NORMAL : (CollectionType)Enum.Parse(typeof(CollectionType), type)));
        }
    }
}
