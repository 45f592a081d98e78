using System;

namespace NetworkAssessment.Xpmra.Data
{
    /// <summary>
    /// This class is simply a Computer Object with Readiness information.
    /// There are four properties of readiness that the Computer is evaluated on:
    ///     - Cpu
    ///     - Disk
    ///     - Ram
    ///     - Video
    /// </summary>
    public class ComputerReadiness
    {
        public int CpuScore { get; set; }
        public int RamScore { get; set; }
        public int DiskScore { get; set; }
        public int VideoScore { get; set; }
        public string Domain { get; set; }
        public Computer Computer { get; set; }
        /// <summary>
        /// Use Constructor to zero-out all scores
        /// </summary>
        public ComputerReadiness()
        {
            this.CpuScore = 0;
            this.RamScore = 0;
            this.DiskScore = 0;
            this.VideoScore = 0;
        }
        /// <summary>
        /// Calculates and Returns Overall XP Readiness
        /// </summary>
        /// <returns></returns>
        public XpReadiness GetXpReadiness()
        {
            XpReadiness ret = XpReadiness.Unknown;
            // Any single Poor area makes the whole machine Poor regardless of the average, so one
            // weak component cannot be hidden by strong ones.
            if(GetCpuReadiness() == XpReadiness.Poor ||
               GetRamReadiness() == XpReadiness.Poor ||
               GetDiskReadiness() == XpReadiness.Poor ||
               GetVideoReadiness() == XpReadiness.Poor)
            {
                return XpReadiness.Poor;
            }
            else if(CpuScore >= 0 && RamScore >= 0 && DiskScore >= 0 && VideoScore >= 0)
            {
                // Averaged as Decimal so a mean like 3.75 (scores 5,4,3,3 total 15) is not
                // truncated; 3.75 falls in Good.
                Decimal total = ((Decimal)this.CpuScore + (Decimal)this.RamScore + (Decimal)this.DiskScore + (Decimal)this.VideoScore);
                Decimal avg = total / 4;
                // Only a perfect average of 5 is Excellent, which needs every area scored 5.
                if (avg == 5)
                {
                    ret = XpReadiness.Excellent;
                }
                else if (avg >= 4)
                {
                    ret = XpReadiness.VeryGood;
                }
                else if (avg >= 3)
                {
                    ret = XpReadiness.Good;
                }
                else if (avg >= 2)
                {
                    ret = XpReadiness.Fair;
                }
                else if (avg >= 0)
                {
                    ret = XpReadiness.Poor;
                }
            }
            return ret;
        }
        /// <summary>
        /// Maps one area score to a level: 5 Excellent, 4 VeryGood, 3 Good, 2 Fair, 0 or 1 Poor;
        /// negative scores stay Unknown.
        /// </summary>
        private XpReadiness GetScoreReadiness(int score)
        {
            XpReadiness ret = XpReadiness.Unknown;
            if (score == 5)
            {
                ret = XpReadiness.Excellent;
            }
            else if (score >= 4)
            {
                ret = XpReadiness.VeryGood;
            }
            else if (score >= 3)
            {
                ret = XpReadiness.Good;
            }
            else if (score >= 2)
            {
                ret = XpReadiness.Fair;
            }
            else if (score >= 0)
            {
                ret = XpReadiness.Poor;
            }
            return ret;
        }
        /// <summary>
        /// Calculates and Returns Cpu Readiness
        /// </summary>
        /// <returns></returns>
        public XpReadiness GetCpuReadiness()
        {
            return GetScoreReadiness(CpuScore);
        }
        /// <summary>
        /// Calculates and Returns Ram Readiness
        /// </summary>
        /// <returns></returns>
        public XpReadiness GetRamReadiness()
        {
            return GetScoreReadiness(RamScore);
        }
        /// <summary>
        /// Calculates and Returns Disk Readiness
        /// </summary>
        /// <returns></returns>
        public XpReadiness GetDiskReadiness()
        {
            return GetScoreReadiness(DiskScore);
        }
        /// <summary>
        /// Calculates and Returns Video Readiness
        /// </summary>
        /// <returns></returns>
        public XpReadiness GetVideoReadiness()
        {
            return GetScoreReadiness(VideoScore);
        }
        /// <summary>
        /// enum indicating the level of Severity
        /// </summary>
        public enum XpReadiness
        {
            Poor,
            Fair,
            Good,
            VeryGood,
            Excellent,
            Unknown
        }
    }
}
