/*
 * Entry point that passes the command-line arguments unchanged to StartCollectionsFromCmdLine.
 */
namespace HipaaCmdLine
{
    class Program
    {
        static void Main(string[] args)
        {
            DataCollectorGuiV2.CollectionManager.StartCollectionsFromCmdLine(args, true, false);
        }
    }
}
