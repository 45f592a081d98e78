/*
 * Holds a Mac's hardware profile as raw strings: model, processor, core counts, cache, memory, bus
 * speed, firmware versions, serial number and UUID. Numeric values need parsing before any numeric
 * comparison.
 */
namespace NetworkAssessment
{
    public class MacHardware:Diffable
    {
        public string modelName = "";
        public string modelIdentifier = "";
        public string processorName = "";
        public string processorSpeed = "";
        public string numberOfProcessors = "";
        public string totalNumberOfCores = "";
        public string l2Cach = "";
        public string memory = "";
        public string busSpeed = "";
        public string bootROMVersion = "";
        public string smcVersion = "";
        public string serialNumber = "";
        public string hardwareUUID = "";
    }
}
