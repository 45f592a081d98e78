/*
 * Compares an older and a newer assessment snapshot and stores the differences on this object for
 * a quarterly report. DetermineChanges matches each new domain to an old one and passes the paired
 * computer, user and group lists to NetworkAssessmentDiffer. It then reads the DiffStatus values
 * on those same lists to fill the added, disabled and changed results. A second pass over the
 * saved old lists collects deleted computers and users. After that it counts disks by free-space
 * bucket for both snapshots and finds the lowest and highest NDT download speeds. The storage
 * dictionaries are filled with Dictionary.Add, so a second DetermineChanges call on the same
 * instance throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.SQLite.Qbr.Data
{
    /// <summary>
    /// Holds the results of one DetermineChanges run; each list is appended to rather than
    /// replaced.
    /// </summary>
    public class QuarterlyChange
    {
        public List<Computer> AddedComputers { get; set; }
        public List<Computer> RemovedComputers { get; set; }
        public List<SqlPrinter> AddedPrinters { get; set; }
        public List<SqlPrinter> RemovedPrinters { get; set; }
        public List<User> AddedUsers { get; set; }
        public List<User> RemovedUsers { get; set; }
        public List<Group> ChangedGroups { get; set; }
        public List<User> DisabledUsers { get; set; }

        /// <summary>
        /// Computers from the new snapshot with at least one disk under 10% free; the 10–100%
        /// bucket does not add a computer here.
        /// </summary>
        public List<Computer> ComputersWithAtRiskDrives { get; set; }
        /// <summary>
        /// Keys 1, 5, 10 and 100 are upper free-space bounds in percent; each value counts the
        /// disks that fall in that bucket.
        /// </summary>
        public Dictionary<int, int> OldStorageChartDictionary { get; set; }
        public Dictionary<int, int> NewStorageChartDictionary { get; set; }


        /// <summary>
        /// Each of these is the raw download text followed by the location in parentheses, or "N/A"
        /// when a snapshot has no NDT entries.
        /// </summary>
        public string NewNdtMax { get; set; }
        public string NewNdtMin { get; set; }
        public string OldNdtMax { get; set; }
        public string OldNdtMin { get; set; }

        /// <summary>
        /// Numeric differences, new minus old, of the parsed download values; they are 0 when
        /// either side is "N/A".
        /// </summary>
        public double MinNdtDelta { get; set; }
        public double MaxNdtDelta { get; set; }
        /// <summary>
        /// Every collection starts empty, so callers can read them without null checks; the NDT
        /// strings stay null until DetermineChanges sets them.
        /// </summary>
        public QuarterlyChange()
        {
            this.AddedComputers = new List<Computer>();
            this.RemovedComputers = new List<Computer>();
            this.AddedPrinters = new List<SqlPrinter>();
            this.RemovedPrinters = new List<SqlPrinter>();
            this.AddedUsers = new List<User>();
            this.RemovedUsers = new List<User>();
            this.ChangedGroups = new List<Group>();
            this.DisabledUsers = new List<User>();
            this.ComputersWithAtRiskDrives = new List<Computer>();
            this.OldStorageChartDictionary = new Dictionary<int, int>();
            this.NewStorageChartDictionary = new Dictionary<int, int>();
        }



        public void DetermineChanges(AssessmentData oldData, AssessmentData newData)
        {
            Dictionary<int, List<Computer>> oldComputersForDomains = new Dictionary<int, List<Computer>>();
            Dictionary<int, List<User>> oldUsersForDomains = new Dictionary<int, List<User>>();
            Dictionary<int, List<Group>> oldGroupsForDomains = new Dictionary<int, List<Group>>();

            // Printer dictionaries are fetched once here and flattened inside the domain loop,
            // because printers are compared across all entries rather than per domain.
            var newDict = newData.GetPrinters(true);
            var oldDict = oldData.GetPrinters(true);

            foreach (SqlDomain domain in newData.GetDomains())
            {
                // Pairs domains by whatever equality SqlDomain defines; a new domain with no old
                // match is skipped entirely, so none of its computers, users or groups are
                // reported.
                int index = oldData.domains.IndexOf(domain);

                if (index >= 0 && index < oldData.domains.Count)
                {
                    SqlDomain oldDomain = oldData.domains[index];
                    List<Computer> newComputers = newData.GetComputerDetailsByDomain(domain.id);
                    List<Computer> oldComputers = oldData.GetComputerDetailsByDomain(oldDomain.id);

                    // The differ takes its arguments as ref object, so the lists are assigned to
                    // object variables; the loop below then reads DiffStatus on the items of
                    // newComputers.
                    object obj1 = oldComputers;
                    object obj2 = newComputers;
                    NetworkAssessmentDiffer.ApplyDifference(ref obj1, ref obj2);

                    // Keeps the old list, now carrying diff statuses, so the pass over old domains
                    // can find deleted computers; if two new domains match the same old one, the
                    // first list is kept.
                    if (!oldComputersForDomains.ContainsKey(oldDomain.id))
                    {
                        oldComputersForDomains.Add(oldDomain.id, oldComputers);
                    }

                    foreach (Computer computer in newComputers)
                        if (computer.DiffStatus == Diffable.DiffStatusOptions.Added)
                            AddedComputers.Add(computer);


                    // This block does not depend on the current domain, so it uses every printer
                    // from both snapshots.
                    List<SqlPrinter> newPrinters = new List<SqlPrinter>();
                    foreach (var kvp in newDict)
                    {
                        newPrinters.AddRange(kvp.Value);
                    }
                    List<SqlPrinter> oldPrinters = new List<SqlPrinter>();
                    foreach (var kvp in oldDict)
                    {
                        oldPrinters.AddRange(kvp.Value);
                    }

                    // Printers match by Name only. For example, if old has names {A, B} and new
                    // has {B, C, C}, A is removed and C is added, and the GroupBy keeps just one
                    // C.
                    var printersToRemove = oldPrinters.Where(x => !newPrinters.Any(z => z.Name == x.Name)).ToList();
                    var printersToAdd = newPrinters.Where(x => !oldPrinters.Any(z => z.Name == x.Name)).ToList();
                    RemovedPrinters.AddRange(printersToRemove.GroupBy(x => x.Name).Select(y => y.First()).ToList());
                    AddedPrinters.AddRange(printersToAdd.GroupBy(x => x.Name).Select(y => y.First()).ToList());

                    // Users go through ApplyListDifference, unlike computers and groups, which use
                    // ApplyDifference.
                    List<User> newUsers = newData.GetUsersForDomain(domain.id);
                    List<User> oldUsers = oldData.GetUsersForDomain(oldDomain.id);
                    object obj5 = oldUsers;
                    object obj6 = newUsers;
                    NetworkAssessmentDiffer.ApplyListDifference(ref obj5, ref obj6);

                    if (!oldUsersForDomains.ContainsKey(oldDomain.id))
                    {
                        oldUsersForDomains.Add(oldDomain.id, oldUsers);
                    }

                    foreach (User user in newUsers)
                    {
                        if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
                            AddedUsers.Add(user);
                        else if (user.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        {
                            // A Changed user is counted as disabled only when the previous value
                            // was exactly "enabled" and the current one differs. "enabled" to
                            // "disabled" counts, but a previous "Enabled" does not, because the
                            // comparison is case-sensitive.
                            User extractedUser = (User)user.GetPreviousValue();
                            if (extractedUser.Enabled == "enabled" && user.Enabled != "enabled")
                            {
                                DisabledUsers.Add(user);
                            }
                        }
                    }

                    List<Group> newGroups = newData.GetGroupsForDomain(domain.id);
                    List<Group> oldGroups = oldData.GetGroupsForDomain(oldDomain.id);

                    object obj7 = oldGroups;
                    object obj8 = newGroups;
                    NetworkAssessmentDiffer.ApplyDifference(ref obj7, ref obj8);

                    if (!oldGroupsForDomains.ContainsKey(oldDomain.id))
                    {
                        oldGroupsForDomains.Add(oldDomain.id, oldGroups);
                    }

                    // Groups already marked Changed are taken as is. Any other status falls
                    // through to a member comparison against the previous value.
                    foreach (Group group in newGroups)
                    {
                        if (group.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        {
                            ChangedGroups.Add(group);
                        }
                        else
                        {
                            Group extractedGroup = (Group)group.GetPreviousValue();
                            // With no previous value there is nothing to compare, so the group is
                            // not reported.
                            if (group != null && extractedGroup != null)
                            {
                                // First a different member count marks the group as changed;
                                // otherwise any old member missing from the new list does. For
                                // example, old {a, b} and new {a, c} have equal counts, but b is
                                // missing, so the group is added once and the loop breaks.
                                if (group.Members.Count != extractedGroup.Members.Count)
                                {
                                    ChangedGroups.Add(group);
                                }
                                else
                                {
                                    foreach (User member in extractedGroup.Members)
                                    {
                                        if (!group.Members.Contains(member))
                                        {
                                            ChangedGroups.Add(group);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Deletions are read from the old lists saved above, so only old domains that had a
            // match in the new snapshot are checked.
            foreach (SqlDomain domain in oldData.GetDomains())
            {
                if (oldComputersForDomains.ContainsKey(domain.id))
                {
                    List<Computer> computers = oldComputersForDomains[domain.id];
                    if (computers != null)
                        foreach (Computer computer in computers)
                            if (computer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                RemovedComputers.Add(computer);
                }
                if (oldUsersForDomains.ContainsKey(domain.id))
                {
                    List<User> users = oldUsersForDomains[domain.id];
                    if (users != null)
                        foreach (User user in users)
                            if (user.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                                RemovedUsers.Add(user);
                }
            }

            // Must run before the increments below, because ++ on a key the dictionary does not
            // have throws KeyNotFoundException.
            InitializeStorageDictionaries();
            // code to gather computers with at risk drives
            foreach (SqlDomain domain in oldData.GetDomains())
            {
                // The old snapshot only feeds the chart counts; at-risk computers come from the
                // new snapshot alone.
                foreach (Computer csData in oldData.GetComputerDetailsByDomain(domain.id))
                {
                    foreach (Disk disk in csData.Disks)
                    {
                        try
                        {
                            // The value is treated as a fraction, and the first matching branch
                            // wins: 0.03 goes to key 5, 0.07 to key 10 and 0.5 to key 100. A value
                            // of 1 or more is not counted. A disk whose GetPercentAvailable throws
                            // is skipped silently.
                            double pct = disk.GetPercentAvailable();
                            if (pct < 0.01)
                            {
                                OldStorageChartDictionary[1]++;
                            }
                            else if (pct < 0.05)
                            {
                                OldStorageChartDictionary[5]++;
                            }
                            else if (pct < 0.10)
                            {
                                OldStorageChartDictionary[10]++;
                            }
                            else if (pct < 1)
                            {
                                OldStorageChartDictionary[100]++;
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            foreach (SqlDomain domain in newData.GetDomains())
            {
                foreach (Computer csData in newData.GetComputerDetailsByDomain(domain.id))
                {
                    // The flag limits each computer to one entry in ComputersWithAtRiskDrives,
                    // even when several of its disks are low.
                    bool added = false;
                    foreach (Disk disk in csData.Disks)
                    {
                        try
                        {
                            double pct = disk.GetPercentAvailable();
                            if (pct < 0.01)
                            {
                                NewStorageChartDictionary[1]++;
                                added = true;
                            }
                            else if (pct < 0.05)
                            {
                                NewStorageChartDictionary[5]++;
                                added = true;
                            }
                            else if (pct < 0.10)
                            {
                                NewStorageChartDictionary[10]++;
                                added = true;
                            }
                            else if (pct < 1)
                            {
                                NewStorageChartDictionary[100]++;
                            }
                        }
                        catch (Exception) { }
                    }
                    if (added)
                        ComputersWithAtRiskDrives.Add(csData);
                }
            }

            //Find min and max NDT
            double oldMinDownload = double.MaxValue;
            // Max starts at 0 and min at double.MaxValue, so the first parsed value sets both.
            double oldMaxDownload = 0;
            double newMinDownload = double.MaxValue;
            double newMaxDownload = 0;

            List<Ndt> oldNdts = oldData.GetNdtServer();
            List<Ndt> newNdts = newData.GetNdtServer();

            if (oldNdts != null && oldNdts.Count > 0)
            {
                foreach (Ndt n in oldNdts)
                {

                    string str = n.download;
                    string[] dlvals = str.Split(' ');
                    if (dlvals.Length > 1)
                    {
                        var converted = Convert.ToDouble(dlvals[0]);

                        if (converted < oldMinDownload)
                        {
                            oldMinDownload = converted;
                            // The strict comparison keeps the first entry among equal speeds. For
                            // example, "50 Mbit/s" at location X gives "50 Mbit/s (X)".
                            OldNdtMin = str + " (" + n.location + ")";
                        }
                        if (converted > oldMaxDownload)
                        {
                            oldMaxDownload = converted;
                            OldNdtMax = str + " (" + n.location + ")";
                        }
                    }
                }
            }
            else
            {
                // An empty or null list also resets both deltas, though they are only assigned
                // below when both sides have data.
                OldNdtMax = "N/A";
                OldNdtMin = "N/A";
                MinNdtDelta = 0;
                MaxNdtDelta = 0;
            }
            if (newNdts != null && newNdts.Count > 0)
            {
                foreach (Ndt n in newNdts)
                {
                    string str = n.download;
                    string[] dlvals = str.Split(' ');
                    if (dlvals.Length > 1)
                    {
                        // Same parsing and tie rule as the old snapshot loop.
                        var converted = Convert.ToDouble(dlvals[0]);
                        if (converted < newMinDownload)
                        {
                            newMinDownload = converted;
                            NewNdtMin = str + " (" + n.location + ")";
                        }
                        if (converted > newMaxDownload)
                        {
                            newMaxDownload = converted;
                            NewNdtMax = str + " (" + n.location + ")";
                        }
                    }
                }
            }
            else
            {
                NewNdtMax = "N/A";
                NewNdtMin = "N/A";
                MinNdtDelta = 0;
                MaxNdtDelta = 0;
            }

            // For example, a new max of 80 and an old max of 50 give a MaxNdtDelta of 30; a drop
            // gives a negative value.
            if (NewNdtMax != "N/A" && OldNdtMax != "N/A")
                MaxNdtDelta = newMaxDownload - oldMaxDownload;
            if (NewNdtMin != "N/A" && OldNdtMin != "N/A")
                MinNdtDelta = newMinDownload - oldMinDownload;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a key that already exists, so this must run
        /// only once per instance.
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
