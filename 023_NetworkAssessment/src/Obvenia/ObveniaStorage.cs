using Newtonsoft.Json.Linq;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    /// <summary>A storage figure of a backup appliance, as the portal reports it: a size and its unit ("B", "KB", "MB", "GB", "TB", "PB").</summary>
    public class ObveniaStorage
    {
        public float Size { get; set; }
        public string Units { get; set; }

        public ObveniaStorage() { }
        public ObveniaStorage(JToken jt)
        {
            Size = JsonHelper.GetFloat(jt, "size");
            Units = JsonHelper.GetString(jt, "units");
        }

        /// <summary>The size in bytes (binary units); an unknown unit counts as bytes.</summary>
        public long GetTotalBytes()
        {
            int power;
            switch ((Units ?? "").Trim().ToUpperInvariant())
            {
                case "KB": power = 1; break;
                case "MB": power = 2; break;
                case "GB": power = 3; break;
                case "TB": power = 4; break;
                case "PB": power = 5; break;
                default: power = 0; break;
            }
            double bytes = Size;
            for (int i = 0; i < power; i++)
                bytes *= 1024;
            return (long)bytes;
        }
    }
}
