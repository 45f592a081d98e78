/*
 * Groups machines from a NetworkAssessmentModel whose OS string contains XP by readiness level.
 * AssessReadiness counts active domain computers and every non-AD scan toward a total, and wraps
 * each XP machine in a ComputerReadiness. Each wrapped machine then gets CPU, RAM, disk and video
 * scores, and ComputerReadiness.GetXpReadiness picks its list in ReadinessDictionary.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Xpmra.Data
{
    public class Readiness
    {
        /// <summary>
        /// The parameterless constructor leaves this null, and AssessReadiness then throws before
        /// changing any other state.
        /// </summary>
        public NetworkAssessmentModel Data { get; set; }
        public Int32 XpComputersDiscovered { get; set; }
        public Int32 TotalComputersDiscovered { get; set; }
        public Int32 UnableToScan { get; set; }
        public List<ComputerReadiness> XpComputers { get; set; }
        /// <summary>
        /// After AssessReadiness, this holds a list for each of the six levels, including empty
        /// ones, so any level can be indexed without a key check.
        /// </summary>
        public Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>> ReadinessDictionary { get; set; }
        public Readiness()
        {
            ReadinessDictionary = new Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>>();
        }
        public Readiness(NetworkAssessmentModel data)
        { 
            this.Data = data;
            ReadinessDictionary = new Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>>();
        }
        private bool IsXpComputer(Computer computer)
        {
            // This is a case-sensitive substring test; a null osBestValue throws.
            bool ret = computer.osBestValue.Contains("XP");
            return ret;
        }
        private void InitializeReadinessDictionary()
        {
            this.ReadinessDictionary = new Dictionary<ComputerReadiness.XpReadiness, List<ComputerReadiness>>();
            this.ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Excellent, new List<ComputerReadiness>());
            this.ReadinessDictionary.Add(ComputerReadiness.XpReadiness.VeryGood, new List<ComputerReadiness>());
            this.ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Good, new List<ComputerReadiness>());
            this.ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Fair, new List<ComputerReadiness>());
            this.ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Poor, new List<ComputerReadiness>());
            this.ReadinessDictionary.Add(ComputerReadiness.XpReadiness.Unknown, new List<ComputerReadiness>());
        }
        /// <summary>
        /// Writes scores into the passed object and returns that same object. A score of -1 marks
        /// missing data, which GetScoreReadiness maps to Unknown. GetXpReadiness averages only when
        /// no score is negative, so one -1 yields Unknown unless another score of 0 or 1 forces
        /// Poor.
        /// </summary>
        private ComputerReadiness IsXpComputerUpgradeReady(ComputerReadiness cr)
        {
            ComputerReadiness ready = cr;
            Computer computer = cr.Computer;
            //CPU
            if(computer.Cpus.Count > 0)
            {
                // Only the first CPU counts: a speed under 1000 scores 1, otherwise 4. DEP adds
                // one, so 2400 with DEP scores 5 and 800 with DEP scores 2.
                foreach(Cpu cpu in computer.Cpus)
                {
                    if(cpu.MaxClockSpeed < 1000)
                    {
                        ready.CpuScore = 1;
                    }
                    else
                    {
                        ready.CpuScore = 4;
                    }
                    break; //we just want to use the first cpu.
                }
                if (computer.Os != null)
                {
                    // The text must be exactly True; a null Os skips the bonus.
                    if (computer.Os.DepAvailable == "True")
                    {
                        ready.CpuScore++;
                    }
                }
            }
            else
            {
                ready.CpuScore = -1;
            }
            //RAM
            if (!string.IsNullOrEmpty(computer.Ram))
            {
                try
                {
                    // For example, 1536 scores 4, 4096 scores 5 and 512 scores 1. Text that is not
                    // an integer also scores 1 rather than -1.
                    int ram = Convert.ToInt32(computer.Ram);
                    if (ram >= 2048)
                    {
                        ready.RamScore = 5;
                    }
                    else if (ram >= 1024)
                    {
                        ready.RamScore = 4;
                    }
                    else
                    {
                        ready.RamScore = 1;
                    }
                }
                catch (Exception)
                {
                    ready.RamScore = 1;
                }
            }
            else
            {
                ready.RamScore = -1;
            }
            //DISK
            string drive = "C:";
            try
            {
                if(computer.Os != null && !string.IsNullOrEmpty(computer.Os.SystemDir))
                {
                    // "D:\Windows" selects D:. A SystemDir shorter than two characters throws and
                    // is swallowed, which keeps C:.
                    drive = computer.Os.SystemDir.Substring(0, 2);
                }
            }
            catch(Exception)
            {
            }
            if(computer.Disks == null || computer.Disks.Count == 0)
            {
                ready.DiskScore = -1;
            }
            else
            {
                Boolean found = false;
                foreach (Disk disk in computer.Disks)
                {
                    if (disk.Drive == drive)
                    {
                        found = true;
                        // For example, 30 scores 5, 22 scores 4, 18 scores 3, and anything under
                        // 16 scores 1.
                        Decimal availSpace = Convert.ToDecimal(disk.Avail);
                        if(availSpace >= 25)
                        {
                            ready.DiskScore = 5;
                        }
                        else if(availSpace >= 20)
                        {
                            ready.DiskScore = 4;
                        }
                        else if(availSpace >= 16)
                        {
                            ready.DiskScore = 3;
                        }
                        else
                        {
                            ready.DiskScore = 1;
                        }
                        break; //We only want the System Dir drive
                    }
                }
                // Disks exist but none is the system drive, so disk data counts as missing.
                if(!found)
                {
                    ready.DiskScore = -1;
                }
            }
            //Video
            string vidStr = computer.directXVersion;
            // Only the text before the first dot is used. "9.0c" scores 5, "8.1" scores 1, and a
            // non-integer first part scores -1.
            string[] vidArr = vidStr.Split('.');
            if (vidArr.Length > 0)
            {
                try
                {
                    int verNum = Convert.ToInt32(vidArr[0]);
                    if (verNum >= 9)
                    {
                        ready.VideoScore = 5;
                    }
                    else
                    {
                        ready.VideoScore = 1;
                    }
                }
                catch (Exception)
                {
                    ready.VideoScore = -1;
                }
            }
            else
            {
                ready.VideoScore = -1;
            }
            return ready;
        }
        public void AssessReadiness(DateTime runDate)
        {
            if (this.Data == null)
                throw new Exception("No Data to Assess");
            this.XpComputers = new List<ComputerReadiness>();
            // Recreating the dictionary means a repeated call starts from empty lists and does not
            // add to an earlier run.
            InitializeReadinessDictionary(); // We need to primer the dictionary for later Scanning and Summarizing
            int total = 0;
            foreach (Domain d in Data.Domains)
            {
                foreach (Computer computer in d.Computers)
                {
                    // A computer is kept if it logged in within thirty days of runDate, or if
                    // LastLogin is null or contains "never" in any casing. Only kept computers
                    // count.
                    if (computer.IsLoggedWithinThirtyDaysCount(runDate) || computer.LastLogin == null || computer.LastLogin.ToUpper().IndexOf("NEVER") >= 0) //ignore inactive computers
                    {
                        total++;
                        if (IsXpComputer(computer)) //if the Computer is running XP, then add it to our XP computer list for further processing
                        {
                            ComputerReadiness cr = new ComputerReadiness();
                            cr.Computer = computer;
                            cr.Domain = d.Name;
                            XpComputers.Add(cr);
                        }
                    }
                }
            }

            var nonAdScans = Data.GetNonAdDevices();
            foreach (var scan in nonAdScans)
            {
                // Every non-AD scan is counted before the null check, even one without a Windows
                // computer, and none of them pass through the activity filter.
                total++;
                Computer computer = scan.WindowsComputer;

                if (computer == null)
                    continue;

                if (IsXpComputer(computer)) //if the Computer is running XP, then add it to our XP computer list for further processing
                {
                    ComputerReadiness cr = new ComputerReadiness();
                    cr.Computer = computer;
                    cr.Domain = string.Empty;
                    XpComputers.Add(cr);
                }
            }
            // Each XP machine is counted in this total, so XpComputersDiscovered never exceeds it.
            TotalComputersDiscovered = total;
            XpComputersDiscovered = XpComputers.Count;
            //Scan for readiness and put into Computer Readiness container
            foreach (ComputerReadiness cr in XpComputers)
            {
                // crf is the same object as cr, now carrying scores. For example, 4, 5, 3 and 5
                // average 4.25, which is VeryGood.
                ComputerReadiness crf = IsXpComputerUpgradeReady(cr);
                ComputerReadiness.XpReadiness xpr = crf.GetXpReadiness();
                if(!ReadinessDictionary.ContainsKey(xpr))
                {
                    ReadinessDictionary.Add(xpr, new List<ComputerReadiness>());
                }
                ReadinessDictionary[xpr].Add(crf);
            }
        }
    }
}
