/*
 * Holds one static version string for the data collector.
 */
namespace DataCollector
{
    public static class Version
    {
        public static string version = "1.BETA.jan06-05";
    }
}
