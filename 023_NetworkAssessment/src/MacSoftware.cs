/*
 * Holds a Mac's system software profile as text: OS and kernel versions, boot volume and mode,
 * computer and user names, and memory and kernel flags.
 */
namespace NetworkAssessment
{
    public class MacSoftware:Diffable
    {
        public string systemVersion = "";
        public string kernelVersion = "";
        public string bootVolume = "";
        public string bootMode = "";
        public string computerName = "";
        public string userName = "";
        public string secureVirtualMemory = "";
        public string sixtyFourBitKernelAndExtensions = "";
    }
}
