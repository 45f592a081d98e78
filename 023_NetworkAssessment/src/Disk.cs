/*
 * Describes one drive of an assessed machine, with its sizes kept as strings. It is matched
 * between runs by Drive and offers two checks on free space.
 */
using System;
using System.IO;

namespace NetworkAssessment
{
    public class Disk : Diffable
    {
        public string SubstPath { get; set; }
        public string Filesystem { get; set; }
        public string Drive { get; set; }
        public string Total { get; set; }
        public string Avail { get; set; }
        public string VolumeSerialNumber { get; set; }
        public string VolumeName { get; set; }
        public string DriveType { get; set; }

        public Disk()
        {
            VolumeSerialNumber = "";
            VolumeName = "";
        }

        /// <summary>
        /// Returns Avail divided by Total, rounded to two places: 25 of 100 gives 0.25. Text that
        /// fails to convert returns 0; a zero Total does not throw, because double division gives
        /// infinity or NaN.
        /// </summary>
        public double GetPercentAvailable()
        {
            double diskSpaceUsed = 0;
            try
            {
                // Calculate percentage of available disk
                double diskTotal = Convert.ToDouble(Total);
                double diskAvailable = Convert.ToDouble(Avail);
                diskSpaceUsed = diskAvailable / diskTotal;
                diskSpaceUsed = Math.Round(diskSpaceUsed, 2);
            }
            catch (Exception)
            {
            }

            return diskSpaceUsed;
        }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Drive" };
        }

        /// <summary>
        /// Writes the parsed Total back through total. Up to 5, space is low when Avail is at most
        /// a tenth of Total, so 0.3 of 4 is low. Above 5, space is low only when Avail is under
        /// 0.5. Unparsable values count as 0, so two empty strings give true.
        /// </summary>
        public bool IsLowDiskSpace(ref double total)
        {
            double available = 0;

            Double.TryParse(Total, out total);
            Double.TryParse(Avail, out available);

            if (total <= 5)
            {
                if (available <= (total) / 10)
                {
                    return true;
                }
            }
            else
            {
                if (available < 0.5)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
