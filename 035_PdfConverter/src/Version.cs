/*
 * Holds the version string that Program prints when run with -v.
 */
namespace PdfConverter
{
    public static class Version
    {
        public static string version = "2024.09.17.01";
    }
}
