/*
 * Program entry point that passes the command-line arguments unchanged to the collection manager.
 */
namespace PciCmdLine
{
    class Program
    {
        static void Main(string[] args)
        {
            DataCollectorGuiV2.CollectionManager.StartCollectionsFromCmdLine(args, false, true);
        }
    }
}
