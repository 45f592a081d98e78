/*
 * Rates how ready Windows XP machines are to be upgraded, using data held in an AssessmentData
 * store. AssessReadiness asks the store for computers whose os, registry version or caption
 * matches XP and keeps those with recent or no login. It scores each one's CPU, RAM, system-drive
 * free space and DirectX version in IsXpComputerUpgradeReady. It then files each computer under
 * the XpReadiness value that the computer's own GetXpReadiness returns. Data must be set, through
 * the constructor or the property, before AssessReadiness runs, and each run rebuilds the list,
 * the buckets and the counts.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Xpmra.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Xpmra.SQLite.Data
{
    public class Readiness
    {
        public AssessmentData Data { get; set; }
        /// <summary>
        /// Count of XP computers that passed the login filter in AssessReadiness, including ones
        /// that never logged in.
        /// </summary>
        public int XpComputersDiscovered { get; set; }
        /// <summary>
        /// Taken from the summary's 30-day login count, so it is not computed from the same filter
        /// as XpComputersDiscovered.
        /// </summary>
        public int TotalComputersDiscovered { get; set; }
        /// <summary>
        /// Size of the Unknown bucket after AssessReadiness has run.
        /// </summary>
        public int UnableToScan { get; set; }
        /// <summary>
        /// Holds the same ComputerReadiness objects that end up in ReadinessDictionary, since
        /// scoring updates them in place.
        /// </summary>
        public List<ComputerReadiness> XpComputers { get; set; }
        public Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>> ReadinessDictionary { get; set; }

        public Readiness()
        {
            // With this constructor Data stays null, so AssessReadiness throws until Data is
            // assigned.
            ReadinessDictionary = new Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>>();
        }

        public Readiness(AssessmentData data)
        {
            Data = data;
            ReadinessDictionary = new Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>>();
        }


        private bool IsXpComputer(Computer computer)
        {
            bool answer = false;

            // The match is case-sensitive, so "xp" would not count.
            if (computer.osBestValue.Contains("XP"))
            {
                answer = true;
            }



            return answer;
        }

        /// <summary>
        /// Pre-creates all six buckets so that reading one, such as Unknown for UnableToScan, works
        /// even when no computer falls into it.
        /// </summary>
        private void InitializeReadinessDictionary()
        {
            ReadinessDictionary = new Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>>();
            ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Excellent, new List<ComputerReadiness>());
            ReadinessDictionary.Add(ComputerReadiness.XpReadiness.VeryGood, new List<ComputerReadiness>());
            ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Good, new List<ComputerReadiness>());
            ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Fair, new List<ComputerReadiness>());
            ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Poor, new List<ComputerReadiness>());
            ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Unknown, new List<ComputerReadiness>());
        }

        /// <summary>
        /// Writes the four scores onto the passed object and returns that same instance rather than
        /// a copy; -1 marks data that was missing.
        /// </summary>
        private ComputerReadiness IsXpComputerUpgradeReady(ComputerReadiness cr)
        {
            ComputerReadiness answer = cr;

            var currentComputer = cr.Computer;

            #region Cpu Readiness
            if (currentComputer.Cpus.Count > 0)
            {
                // Only the first CPU is scored because of the break, e.g. 2400 MHz gives 4.
                foreach (var proc in currentComputer.Cpus)
                {
                    if (proc.MaxClockSpeed < 1000)
                    {
                        answer.CpuScore = 1;
                    }
                    else
                    {
                        answer.CpuScore = 4;
                    }

                    break;
                }

                if (currentComputer.Os != null)
                {
                    // Exact string compare adds 1 for DEP, so 2400 MHz with DEP scores 5; there is
                    // no bonus when no CPUs are listed.
                    if (currentComputer.Os.DepAvailable == "True")
                    {
                        answer.CpuScore = answer.CpuScore + 1;
                    }
                }
            }
            else
            {
                answer.CpuScore = -1;
            }
            #endregion

            #region Ram Readiness
            //if RAM is less than 1 GB it gets a 1
            //if RAM is at least 1 GB but less than 2 GB it gets a 4
            //if RAM is at least 2 GB it gets a 5
            if ((!string.IsNullOrEmpty(currentComputer.Ram)) && (currentComputer.Ram != "0"))
            {
                try
                {
                    // Ram is treated as megabytes, e.g. "1536" falls in the 1024–2047 band and
                    // scores 4.
                    var currentRam = Convert.ToInt32(currentComputer.Ram);
                    if (currentRam < 2048)
                    {
                        if (currentRam < 1024)
                        {
                            answer.RamScore = 1;
                        }
                        else
                        {
                            answer.RamScore = 4;
                        }
                    }
                    else
                    {
                        answer.RamScore = 5;
                    }
                }
                catch (Exception)
                {

                    // Text that cannot be parsed scores 1, not -1, unlike empty or "0".
                    answer.RamScore = 1;
                }
            }
            else
            {
                answer.RamScore = -1;
            }
            #endregion

            string systemDrive = "C:";
            try
            {
                if ((currentComputer.Os != null) && (!string.IsNullOrEmpty(currentComputer.Os.SystemDir)))
                {
                    // Takes the drive letter and colon from the system directory, e.g.
                    // "D:\WINDOWS" gives "D:"; if the text is shorter than two characters the
                    // Substring throws and "C:" is kept.
                    systemDrive = currentComputer.Os.SystemDir.Substring(0, 2);
                }
            }
            catch (Exception)
            {
                //default to C:
            }
            #region Free Disk Space
            //if free space on the system drive is at least 25 GB it gets 5
            //if it is at least 20 GB but < 25 GB it gets 4
            //if it is at least 16 GB but < 20 GB it gets 3
            //if it is < 16 GB it gets 1
            if ((currentComputer.Disks == null) || (currentComputer.Disks.Count == 0))
            {
                answer.DiskScore = -1;
            }
            else
            {
                bool foundDrive = false;
                foreach (var disk in currentComputer.Disks)
                {
                    // Plain case-sensitive string compare; only the first matching disk is scored.
                    if (disk.Drive == systemDrive)
                    {
                        foundDrive = true;
                        // Avail is read as gigabytes, e.g. 18.5 falls in the 16–20 band and scores
                        // 3.
                        decimal availableDiskSpace = Convert.ToDecimal(disk.Avail);

                        if (availableDiskSpace >= (decimal)25)
                        {
                            answer.DiskScore = 5;
                        }
                        else if (availableDiskSpace >= (decimal)20)
                        {
                            answer.DiskScore = 4;
                        }
                        else if (availableDiskSpace >= (decimal)16)
                        {
                            answer.DiskScore = 3;
                        }
                        else
                        {
                            answer.DiskScore = 1;
                        }
                        break;
                    }
                }

                if (!foundDrive)
                {
                    answer.DiskScore = -1;
                }
            }
            #endregion

            #region Video Readiness
            //If the DirectX major version is below 9, it is not compatible so it gets 1
            //Any other version gets a 5
            string dxVersion = currentComputer.directXVersion;
            var vParts = dxVersion.Split('.');
            if (vParts.Length > 0)
            {
                try
                {
                    // Only the major part counts, e.g. "9.0c" gives 9 and scores 5; an empty
                    // version string fails to parse and lands in the catch with -1.
                    var dxVers = Convert.ToInt32(vParts[0]);
                    if (dxVers < 9)
                    {
                        answer.VideoScore = 1;
                    }
                    else
                    {
                        answer.VideoScore = 5;
                    }
                }
                catch (Exception)
                {
                    answer.VideoScore = -1;
                }
            }
            else
            {
                answer.VideoScore = -1;
            }
            #endregion

            return answer;
        }

        public void AssessReadiness(DateTime runDate)
        {
            if (Data == null)
            {
                // Guards against running before an AssessmentData store has been supplied.
                throw new Exception("No Data to Assess");
            }

            // Both the list and the buckets are rebuilt here, so calling this again does not add
            // to a previous run's results.
            XpComputers = new List<ComputerReadiness>();

            InitializeReadinessDictionary();

            int xpComputerCount = 0;

            // The filter is passed as a SQL-style condition; the returned dictionary's values are
            // used as computer ids.
            var computers = Data.GetComputers("os like '%XP%' or osVersionFromRegistry like '%XP%' or caption like '%XP%'");

            foreach (var compId in computers.Values)
            {
                xpComputerCount++;

                // Only the Base parts are requested; ids with no details come back null and are
                // skipped.
                var comp = Data.GetComputerDetails(compId, AssessmentData.ComputerParts.Base);

                if (comp != null)
                {
                    // A computer is kept if it logged in within thirty days of runDate, has no
                    // login recorded, or has a login text containing "never" in any case.
                    if (comp.IsLoggedWithinThirtyDaysCount(runDate) || (comp.LastLogin == null) || (comp.LastLogin.ToUpper().IndexOf("NEVER") >= 0))
                    {
                        ComputerReadiness readiness = new ComputerReadiness
                        {
                            Computer = comp,
                            Domain = Data.GetDomainNameForComputerId(comp.Id, false)
                        };
                        XpComputers.Add(readiness);
                    }
                }
            }

            var summary = Data.GetSummaryInformation();

            TotalComputersDiscovered = summary.computersLoginWithinLast30Days;
            XpComputersDiscovered = XpComputers.Count;

            //Now build out info for each computer
            //As we go we will move the computers into their associated lists
            foreach (var xpComputer in XpComputers)
            {
                var updatedComputer = IsXpComputerUpgradeReady(xpComputer);
                var etlReadiness = updatedComputer.GetXpReadiness();
                // Covers any readiness value outside the six pre-created keys so the Add below
                // cannot fail.
                if (!ReadinessDictionary.ContainsKey(etlReadiness))
                {
                    ReadinessDictionary.Add(etlReadiness, new List<ComputerReadiness>());
                }
                ReadinessDictionary[etlReadiness].Add(updatedComputer);
            }

            // The Unknown key always exists here because InitializeReadinessDictionary ran earlier
            // in this method.
            UnableToScan = ReadinessDictionary[ComputerReadiness.XpReadiness.Unknown].Count;
        }

    }
}
