/*
 * Compares two network assessment snapshots, an older and a newer one, and records the differences
 * in public lists, dictionaries and strings. DetermineChanges does all the work: it runs
 * NetworkAssessmentDiffer over the pair, collects added, removed and disabled items and changed
 * groups from the diff-marked models, buckets disk free space for each snapshot, and picks the
 * slowest and fastest NDT download readings with their deltas. The constructor must run first so
 * every collection exists. A second DetermineChanges call on the same instance throws, because
 * InitializeStorageDictionaries adds keys that already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace NetworkAssessment.Qbr.Data
{
    public class QuarterlyChange
    {
        public List<Computer> AddedComputers { get; set; }
        public List<Computer> RemovedComputers { get; set; }
        public List<Printer> AddedPrinters { get; set; }
        public List<Printer> RemovedPrinters { get; set; }
        public List<User> AddedUsers { get; set; }
        public List<User> RemovedUsers { get; set; }
        public List<Group> ChangedGroups { get; set; }
        public List<User> DisabledUsers { get; set;  }
        /// <summary>
        /// Computers in the newer snapshot with at least one disk under 10% free.
        /// </summary>
        public List<Computer> ComputersWithAtRiskDrives { get; set; }
        /// <summary>
        /// Disk counts by free-space band, keyed by the band's upper bound times 100: 1 (below
        /// 0.01), 5 (0.01 to below 0.05), 10 (0.05 to below 0.10), 100 (0.10 to below 1).
        /// </summary>
        public Dictionary<int, int> OldStorageChartDictionary { get; set; }
        public Dictionary<int, int> NewStorageChartDictionary { get; set; }
        /// <summary>
        /// Raw download text of the chosen reading plus its location in parentheses, such as "94.3
        /// Mbps (Office)", or "N/A" when that snapshot has no NDT entries.
        /// </summary>
        public string NewNdtMax { get; set; }
        public string NewNdtMin { get; set; }
        public string OldNdtMax { get; set; }
        public string OldNdtMin { get; set; }
        /// <summary>
        /// Newer minus older number parsed from the download text; stays 0.0 unless both snapshots
        /// had NDT entries.
        /// </summary>
        public double MinNdtDelta { get; set; }
        public double MaxNdtDelta { get; set; }

        /// <summary>
        /// Starts every collection empty so DetermineChanges can append and increment without null
        /// checks; the NDT strings stay null until DetermineChanges sets them.
        /// </summary>
        public QuarterlyChange()
        {
            AddedComputers = new List<Computer>();
            RemovedComputers = new List<Computer>();
            AddedPrinters = new List<Printer>();
            RemovedPrinters = new List<Printer>();
            AddedUsers = new List<User>();
            RemovedUsers = new List<User>();
            ChangedGroups = new List<Group>();
            DisabledUsers = new List<User>();
            ComputersWithAtRiskDrives = new List<Computer>();
            OldStorageChartDictionary = new Dictionary<int, int>();
            NewStorageChartDictionary = new Dictionary<int, int>();
        }

        public void DetermineChanges(NetworkAssessmentModel oldData, NetworkAssessmentModel newData)
        {
            // ApplyDifference takes ref object parameters, so the models go through object locals
            // and are cast back; the cast-back models are the ones whose items carry the
            // DiffStatus and GetPreviousValue data read below.
            object oldObj = oldData;
            object newObj = newData;
            NetworkAssessmentDiffer.ApplyDifference(ref oldObj, ref newObj);
            NetworkAssessmentModel diffOldAssessment = (NetworkAssessmentModel)oldObj;
            NetworkAssessmentModel diffNewAssessment = (NetworkAssessmentModel)newObj;

            // Additions and changes are read from the newer side, where such items exist;
            // deletions are read from the older side further down.
            foreach(Domain domain in diffNewAssessment.Domains)
            {
                foreach(Computer computer in domain.Computers)
                {
                    if (computer.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        this.AddedComputers.Add(computer);
                    }
                }

                foreach(Printer printer in domain.Printers)
                {
                    if (printer.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        this.AddedPrinters.Add(printer);
                    }
                }

                foreach(User user in domain.Users)
                {
                    if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        this.AddedUsers.Add(user);
                    }
                    if(user.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        // A Changed user counts as disabled only if the previous Enabled string
                        // was exactly "enabled" and the new one is anything else, so changes to
                        // other fields are ignored here.
                        User oldUser = (User)user.GetPreviousValue();
                        if(oldUser.Enabled == "enabled" && user.Enabled != "enabled")
                        {
                            this.DisabledUsers.Add(user);
                        }
                    }
                }

                foreach(Group group in domain.Groups)
                {
                    // A group marked Changed is listed directly. For any other group with a
                    // previous value, membership is compared: a different member count, or any old
                    // member that Contains cannot find in the new list, lists it once, and the
                    // break keeps further missing members from adding it again.
                    if(group.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        this.ChangedGroups.Add(group);
                    }
                    else
                    {
                        Group oldGroup = (Group)group.GetPreviousValue();
                        if(group != null && oldGroup != null)
                       {
                            if(group.Members.Count != oldGroup.Members.Count)
                            {
                                this.ChangedGroups.Add(group);
                            }
                            else
                            {
                                foreach(User oldUser in oldGroup.Members)
                                {
                                    if(!group.Members.Contains(oldUser))
                                    {
                                        this.ChangedGroups.Add(group);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach(Domain domain in diffOldAssessment.Domains)
            {
                foreach (Computer computer in domain.Computers)
                {
                    if (computer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        this.RemovedComputers.Add(computer);
                    }
                }

                foreach (Printer printer in domain.Printers)
                {
                    if (printer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        this.RemovedPrinters.Add(printer);
                    }
                }

                foreach (User user in domain.Users)
                {
                    if (user.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        this.RemovedUsers.Add(user);
                    }
                }
            }

            // The buckets need their four keys before the increments below, which would otherwise
            // throw KeyNotFoundException.
            InitializeStorageDictionaries();
            // Storage is measured on oldData and newData as passed in, across all their computers,
            // not only changed ones.
            foreach (Domain domain in oldData.Domains)
            {
                foreach (Computer c in domain.Computers)
                {
                    foreach (Disk disk in c.Disks)
                    {
                        // A disk whose GetPercentAvailable throws is skipped and counted in no
                        // band.
                        try
                        {
                            double pctAvailable = disk.GetPercentAvailable();
                            // Bands are checked lowest first, so each disk lands in one band: 0.03
                            // fails < 0.01, passes < 0.05 and counts under key 5. A value of 1 or
                            // more is not counted.
                            if (pctAvailable < 0.01) // <0.01 ~ critical
                            {
                                OldStorageChartDictionary[1]++;
                            }
                            else if (pctAvailable < 0.05) // <0.05 ~ very low
                            {
                                OldStorageChartDictionary[5]++;
                            }
                            else if (pctAvailable < 0.10) // <0.10 ~ low
                            {
                                OldStorageChartDictionary[10]++;
                            }
                            else if(pctAvailable < 1) // <1.00 ~ other
                            {
                                OldStorageChartDictionary[100]++;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            foreach(Domain domain in newData.Domains)
            {
                foreach(Computer c in domain.Computers)
                {
                    // Set by any disk below 0.10 free, so the computer is added once however many
                    // of its disks are low.
                    bool hasAtRiskDriveFlag = false;
                    foreach(Disk disk in c.Disks)
                    {
                        try 
                        {
                            double pctAvailable = disk.GetPercentAvailable();
                            if (pctAvailable < 0.01) // <0.01 ~ critical
                            {
                                NewStorageChartDictionary[1]++;
                                hasAtRiskDriveFlag = true;
                            }
                            else if (pctAvailable < 0.05) // <0.05 ~ very low
                            {
                                NewStorageChartDictionary[5]++;
                                hasAtRiskDriveFlag = true;
                            }
                            else if (pctAvailable < 0.10) // <0.10 ~ low
                            {
                                NewStorageChartDictionary[10]++;
                                hasAtRiskDriveFlag = true;
                            }
                            else if (pctAvailable < 1) // <1.00 ~ other
                            {
                                NewStorageChartDictionary[100]++;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    if(hasAtRiskDriveFlag)
                    {
                        ComputersWithAtRiskDrives.Add(c);
                    }
                }
            }

            // Minimums start at double.MaxValue and maximums at 0 so the first parsed reading
            // replaces both.
            double minPreviousSpeed = double.MaxValue;
            double maxPreviousSpeed = 0.0;
            double minFollowingSpeed = double.MaxValue;
            double maxFollowingSpeed = 0.0;    

            if(oldData.NdtList != null && oldData.NdtList.Count > 0)
            {
                foreach (Ndt ndt in oldData.NdtList)
                {
                    string downSpeedString = ndt.download;
                    string[] valueSplitBySpace = downSpeedString.Split(' ');
                    if (valueSplitBySpace.Length > 1)
                    {
                        double currMeasurement = Convert.ToDouble(valueSplitBySpace[0]);
                        if (currMeasurement < minPreviousSpeed)
                        {
                            minPreviousSpeed = currMeasurement;
                            OldNdtMin = downSpeedString + " (" + ndt.location + ")";
                        }
                        if (currMeasurement > maxPreviousSpeed)
                        {
                            maxPreviousSpeed = currMeasurement;
                            OldNdtMax = downSpeedString + " (" + ndt.location + ")";
                        }
                    }
                }
            }
            else
            {
                // An absent or empty list marks both strings "N/A", which also keeps the delta
                // calculations below from running.
                OldNdtMax = "N/A";
                OldNdtMin = "N/A";
                MinNdtDelta = 0.0;
                MaxNdtDelta = 0.0;
            }  

            if(newData.NdtList != null && newData.NdtList.Count > 0) 
            {
                foreach (Ndt ndt in newData.NdtList)
                {
                    string downSpeedString = ndt.download;
                    string[] valueSplitBySpace = downSpeedString.Split(' ');
                    if (valueSplitBySpace.Length > 1)
                    {
                        double currMeasurement = Convert.ToDouble(valueSplitBySpace[0]);
                        if (currMeasurement < minFollowingSpeed)
                        {
                            minFollowingSpeed = currMeasurement;
                            NewNdtMin = downSpeedString + " (" + ndt.location + ")";
                        }
                        if (currMeasurement > maxFollowingSpeed)
                        {
                            maxFollowingSpeed = currMeasurement;
                            NewNdtMax = downSpeedString + " (" + ndt.location + ")";
                        }
                    }
                }
            }
            else
            {
                NewNdtMax = "N/A";
                NewNdtMin = "N/A";
                MinNdtDelta = 0.0;
                MaxNdtDelta = 0.0;
            } 

            // Older max 90 and newer max 110 give MaxNdtDelta 20; a drop gives a negative value.
            if (NewNdtMax != "N/A" && OldNdtMax != "N/A")
            {
                MaxNdtDelta = maxFollowingSpeed - maxPreviousSpeed;
            }
            
            if (NewNdtMin != "N/A" && OldNdtMin != "N/A")
            {
                MinNdtDelta = minFollowingSpeed - minPreviousSpeed;
            }
        }

        /// <summary>
        /// Uses Add, so a second call on the same instance throws ArgumentException for the
        /// existing keys.
        /// </summary>
        private void InitializeStorageDictionaries()
        {
            OldStorageChartDictionary.Add(1, 0);
            OldStorageChartDictionary.Add(5, 0);
            OldStorageChartDictionary.Add(10, 0);
            OldStorageChartDictionary.Add(100, 0);
            NewStorageChartDictionary.Add(1, 0);
            NewStorageChartDictionary.Add(5, 0);
            NewStorageChartDictionary.Add(10, 0);
            NewStorageChartDictionary.Add(100, 0);
        }
    }
}
