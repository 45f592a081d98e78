namespace ExchangeDataCollector
{
    public static class Version
    {
        public static string version = "1.0";
    }
}
