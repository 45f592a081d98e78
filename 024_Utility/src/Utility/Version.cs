namespace Utility
{
    /// <summary>
    /// Feature switches of the collector build, as DataCollectorGui.Version (004) holds them.
    /// </summary>
    public static class Version
    {
        public static bool allowIdAgent = true;
    }
}
