using System;

namespace NetworkAssessment.linux
{
    /// <summary>A mounted file system of a Linux computer (df), sizes in GB as text, capacity as "NN%".</summary>
    public class LinuxMountPoint
    {
        public string filesystem = "";
        public string mountedOn = "";
        public string totalGb = "";
        public string usedGb = "";
        public string availGb = "";
        public string capacity = "";

        /// <summary>
        /// The rule of Disk.IsLowDiskSpace: total receives the parsed size; up to 5 GB, low means at most a tenth
        /// is free; above 5 GB, low means under 0.5 GB free.
        /// </summary>
        public bool IsLowDiskSpace(ref double total)
        {
            double available = 0;
            Double.TryParse(totalGb, out total);
            Double.TryParse(availGb, out available);
            if (total <= 5)
                return available <= total / 10;
            return available < 0.5;
        }
    }
}
