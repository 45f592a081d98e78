/*
 * Describes one Mac memory slot's size, type, speed, status and part details as text. available
 * starts false.
 */
namespace NetworkAssessment
{
    public class MacMemoryBank:Diffable
    {
        public string name = "";
        public string size = "";
        public string type = "";
        public string speed = "";
        public string status = "";
        public string manufacturer = "";
        public string partNumber = "";
        public string serialNumber = "";
        public bool available = false;
    }
}
