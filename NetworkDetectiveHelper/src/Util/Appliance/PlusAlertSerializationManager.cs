using System.IO;
using System.Xml.Serialization;

namespace NetworkDetectiveHelper.Util.Appliance
{
    public class PlusAlertSerializationManager
    {
        public static PlusAlerts BytesToPlusAlerts(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                return (PlusAlerts)new XmlSerializer(typeof(PlusAlerts)).Deserialize(ms);
            }
        }

    }
}
