namespace TalraTo
{
    /// <summary>
    ///  Store version info (prerelease, production)
    /// </summary>
    public static class Version
    {
        public static string version = "2022.04.18.01";
    }
}
