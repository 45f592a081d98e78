/*
 * Compares the two newest assessments in a sorted list and collects what changed between them for
 * a Word report. The first method finds computers present in only one of the two assessments and
 * groups their names by domain role and operating system. The second method works only on
 * computers that have major applications in both scans. It sorts each application change into
 * installed, updated or removed, then merges all versions of an application into one entry per
 * name. Both methods return their results through ref parameters and write into the Word document
 * only when a local debug flag is switched on.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    public partial class ClientProgressReport
    {
        /// <summary>
        /// Finds computers that appear in only one of the last two assessments and groups their
        /// names by (domain role, OS) pair, added ones from the current assessment and removed ones
        /// from the archived one. Names are appended to the dictionaries passed in, so entries
        /// already present in them are extended rather than replaced.
        /// </summary>
        public static void PopulateAddedRemovedTypeOsKvpComputerNamesDict(WordDocument doc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, ref Dictionary<KeyValuePair<string, string>, List<string>> addedTypeOsKvpKeyAndComputerNamesDict, ref Dictionary<KeyValuePair<string, string>, List<string>> removedTypeOsKvpKeyAndComputerNamesDict)
        {
            // The list must be sorted oldest to newest and hold at least two assessments: the last
            // is treated as current and the one before it as archived; with fewer than two, the
            // index is out of range and List throws ArgumentOutOfRangeException.
            ClientProgressAssessment currentAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
            ClientProgressAssessment archivedAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];

            List<ClientProgressDomainComputer> filteredAddedComputers = new List<ClientProgressDomainComputer>();
            List<ClientProgressDomainComputer> filteredRemovedComputers = new List<ClientProgressDomainComputer>();

            // Hard-coded off; when set to true, the method writes its intermediate lists into the
            // Word document as plain, bold and italic paragraphs.
            bool debug = false;

            if (debug)
            {
                AddParaItalics(doc, archivedAssessment.ArchivedProjectRow.Assessment.Label);
                AddParaBold(doc, "PREVIOUS COMPUTERS");

                foreach (ClientProgressDomainComputer clientProgressDomainComputer in archivedAssessment.DomainComputersList)
                {
                    // The debug listing uses the domain's Name, while the names stored in the
                    // result dictionaries use the domain's ShortName.
                    AddPara(doc, clientProgressDomainComputer.ClientProgressDomain.Name + "\\" + clientProgressDomainComputer.ClientProgressComputer.Name);
                }

                AddEmptyPara(doc);

                AddParaItalics(doc, currentAssessment.ArchivedProjectRow.Assessment.Label);
                AddParaBold(doc, "CURRENT COMPUTERS");

                foreach (ClientProgressDomainComputer clientProgressDomainComputer in currentAssessment.DomainComputersList)
                {
                    AddPara(doc, clientProgressDomainComputer.ClientProgressDomain.Name + "\\" + clientProgressDomainComputer.ClientProgressComputer.Name);
                }
            }

            // A computer counts as added when the current assessment has it and the archived one
            // does not; the match itself is decided by HasCurrentComputerInPreviousAssessment.
            foreach (ClientProgressDomainComputer clientProgressDomainComputer in currentAssessment.DomainComputersList)
            {
                if (HasCurrentComputerInPreviousAssessment(clientProgressDomainComputer, archivedAssessment))
                {
                    // do nothing.
                }
                else
                {
                    filteredAddedComputers.Add(clientProgressDomainComputer);
                }
            }

            // The mirror check: a computer in the archived assessment with no match in the current
            // one counts as removed.
            foreach (ClientProgressDomainComputer clientProgressDomainComputer in archivedAssessment.DomainComputersList)
            {
                if (HasPreviousComputerInCurrentAssessment(clientProgressDomainComputer, currentAssessment))
                {
                    // do nothing.
                }
                else
                {
                    filteredRemovedComputers.Add(clientProgressDomainComputer);
                }
            }

            // Distinct domain roles and OS strings, kept separately for added and removed
            // computers, are later combined into the pair keys.
            List<string> addedDomainRoleList = new List<string>();
            List<string> addedOsList = new List<string>();
            List<string> removedDomainRoleList = new List<string>();
            List<string> removedOsList = new List<string>();

            foreach (ClientProgressDomainComputer clientProgressDomainComputer in filteredAddedComputers)
            {
                if (!addedDomainRoleList.Contains(clientProgressDomainComputer.ClientProgressComputer.DomainRole))
                {
                    addedDomainRoleList.Add(clientProgressDomainComputer.ClientProgressComputer.DomainRole);
                }
            }

            foreach (ClientProgressDomainComputer clientProgressDomainComputer in filteredAddedComputers)
            {
                // The OS of an added computer is looked up in the current assessment's scan data,
                // since that is the scan that contains the computer.
                string os = AssessmentData.GetBestComputerOs(currentAssessment.CurrentNetworkScanData, clientProgressDomainComputer.ClientProgressComputer.Id);

                if (!addedOsList.Contains(os))
                {
                    addedOsList.Add(os);
                }
            }

            foreach (ClientProgressDomainComputer clientProgressDomainComputer in filteredRemovedComputers)
            {
                if (!removedDomainRoleList.Contains(clientProgressDomainComputer.ClientProgressComputer.DomainRole))
                {
                    removedDomainRoleList.Add(clientProgressDomainComputer.ClientProgressComputer.DomainRole);
                }
            }

            foreach (ClientProgressDomainComputer clientProgressDomainComputer in filteredRemovedComputers)
            {
                // A removed computer exists only in the archived scan, so its OS is looked up in
                // the archived assessment's scan data.
                string os = AssessmentData.GetBestComputerOs(archivedAssessment.CurrentNetworkScanData, clientProgressDomainComputer.ClientProgressComputer.Id);

                if (!removedOsList.Contains(os))
                {
                    removedOsList.Add(os);
                }
            }

            // Sorting here sets the order of the pair lists below: pairs are produced role by
            // role, and within each role OS by OS.
            addedDomainRoleList.Sort();
            addedOsList.Sort();
            removedDomainRoleList.Sort();
            removedOsList.Sort();

            List<KeyValuePair<string, string>> uniqueAddedTypeOsKvpList = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> uniqueRemovedTypeOsKvpList = new List<KeyValuePair<string, string>>();

            // Every distinct role is paired with every distinct OS, so pairs with no matching
            // computer are included here. For example, roles R1, R2 and OSes OsA, OsB give four
            // pairs. If only R1/OsA and R2/OsB occur on real computers, only those two pairs get a
            // dictionary entry below.
            foreach (string addedDomainRole in addedDomainRoleList)
            {
                foreach (string addedOs in addedOsList)
                {
                    KeyValuePair<string, string> typeOsKvp = new KeyValuePair<string, string>(addedDomainRole, addedOs);

                    if (!uniqueAddedTypeOsKvpList.Contains(typeOsKvp))
                    {
                        uniqueAddedTypeOsKvpList.Add(typeOsKvp);
                    }
                }
            }

            foreach (string removedDomainRole in removedDomainRoleList)
            {
                foreach (string removedOs in removedOsList)
                {
                    KeyValuePair<string, string> typeOsKvp = new KeyValuePair<string, string>(removedDomainRole, removedOs);

                    if (!uniqueRemovedTypeOsKvpList.Contains(typeOsKvp))
                    {
                        uniqueRemovedTypeOsKvpList.Add(typeOsKvp);
                    }
                }
            }

            // For each pair, the added computers are scanned and the ones whose role and OS both
            // equal the pair are collected. A pair that matches nothing never gets a key, so the
            // dictionary holds no empty lists.
            foreach (KeyValuePair<string, string> typeOsKvp in uniqueAddedTypeOsKvpList)
            {
                foreach (ClientProgressDomainComputer clientProgressDomainComputer in filteredAddedComputers)
                {
                    // The OS is recomputed for every pair-and-computer combination rather than
                    // cached, so GetBestComputerOs runs once per pair for each added computer.
                    string os = AssessmentData.GetBestComputerOs(currentAssessment.CurrentNetworkScanData, clientProgressDomainComputer.ClientProgressComputer.Id);

                    if (clientProgressDomainComputer.ClientProgressComputer.DomainRole.Equals(typeOsKvp.Key) && os.Equals(typeOsKvp.Value))
                    {
                        // Stored names take the form ShortName\ComputerName, with a single
                        // backslash in the resulting string.
                        string computerName = clientProgressDomainComputer.ClientProgressDomain.ShortName + "\\" + clientProgressDomainComputer.ClientProgressComputer.Name; 

                        if (debug)
                        {
                            AddPara(doc, clientProgressDomainComputer.ClientProgressComputer.DomainRole + " | " + os + " | " + computerName);
                        }

                        // The key is created on the first matching computer; later matches append
                        // to its list in the order the computers appear in filteredAddedComputers.
                        if (!addedTypeOsKvpKeyAndComputerNamesDict.ContainsKey(typeOsKvp))
                        {
                            addedTypeOsKvpKeyAndComputerNamesDict.Add(typeOsKvp, new List<string>() { computerName });
                        }
                        else
                        {
                            addedTypeOsKvpKeyAndComputerNamesDict[typeOsKvp].Add(computerName);
                        }
                    }
                }

                if (debug)
                {
                    if (addedTypeOsKvpKeyAndComputerNamesDict.ContainsKey(typeOsKvp))
                    {
                        AddPara(doc, addedTypeOsKvpKeyAndComputerNamesDict[typeOsKvp].Count.ToString());
                        AddPara(doc, String.Join(", ", addedTypeOsKvpKeyAndComputerNamesDict[typeOsKvp]));
                    }
                }
            }

            // Same grouping for removed computers, filling the removed dictionary from the
            // archived assessment's data.
            foreach (KeyValuePair<string, string> typeOsKvp in uniqueRemovedTypeOsKvpList)
            {
                foreach (ClientProgressDomainComputer clientProgressDomainComputer in filteredRemovedComputers)
                {
                    // As above, the archived scan data supplies the OS for removed computers.
                    string os = AssessmentData.GetBestComputerOs(archivedAssessment.CurrentNetworkScanData, clientProgressDomainComputer.ClientProgressComputer.Id);

                    if (clientProgressDomainComputer.ClientProgressComputer.DomainRole.Equals(typeOsKvp.Key) && os.Equals(typeOsKvp.Value))
                    {
                        string computerName = clientProgressDomainComputer.ClientProgressDomain.ShortName + "\\" + clientProgressDomainComputer.ClientProgressComputer.Name;

                        if (debug)
                        {
                            AddPara(doc, clientProgressDomainComputer.ClientProgressComputer.DomainRole + " | " + os + " | " + computerName);
                        }

                        if (!removedTypeOsKvpKeyAndComputerNamesDict.ContainsKey(typeOsKvp))
                        {
                            removedTypeOsKvpKeyAndComputerNamesDict.Add(typeOsKvp, new List<string>() { computerName });
                        }
                        else
                        {
                            removedTypeOsKvpKeyAndComputerNamesDict[typeOsKvp].Add(computerName);
                        }
                    }
                }

                if (debug)
                {
                    if (removedTypeOsKvpKeyAndComputerNamesDict.ContainsKey(typeOsKvp))
                    {
                        AddPara(doc, removedTypeOsKvpKeyAndComputerNamesDict[typeOsKvp].Count.ToString());
                        AddPara(doc, String.Join(", ", removedTypeOsKvpKeyAndComputerNamesDict[typeOsKvp]));
                    }
                }
            }
        }

        /// <summary>
        /// Builds per-application change data between the last two assessments. Only computers that
        /// appear in both scans' major-application data are compared. For each one, every
        /// application name and version is classed as installed, updated or removed. The caller's
        /// list is then replaced with one entry per application name, sorted by name, and
        /// totalComputersCompared is set to the number of computers compared.
        /// </summary>
        public static void PopulateApplicationChangesAppDataListAndTotalComparedComputers(WordDocument doc, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, 
            ref List<ApplicationData> currentAndPreviousAppDataList, ref decimal totalComputersCompared)
        {
            // Same precondition as the method above: at least two assessments, sorted so the
            // newest is last.
            ClientProgressAssessment currentAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
            ClientProgressAssessment archivedAssessment = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];

            // Each value in these dictionaries carries an application Name, a decimal Version and
            // the computerList it was found on; the rest of the method uses only those three.
            Dictionary<string, ApplicationAnyOs> currentAssessmentMajorApps = currentAssessment.CurrentNetworkScanData.GetMajorAppsAnyOs();
            Dictionary<string, ApplicationAnyOs> archivedAssessmentMajorApps = archivedAssessment.CurrentNetworkScanData.GetMajorAppsAnyOs();

            // All three debug flags are hard-coded off; they only add diagnostic paragraphs to the
            // document and do not change the computed results.
            bool debug = false;
            bool debug2 = false;

            if (debug)
            {
                AddParaBold(doc, "CURRENT");
            }

            // These two loops have an effect only when debug is on, and then they just print each
            // dictionary key.
            foreach (KeyValuePair<string, ApplicationAnyOs> kvp in currentAssessmentMajorApps)
            {
                string keyName = kvp.Key;
                ApplicationAnyOs applicationAnyOs = kvp.Value;

                if (debug)
                {
                    AddPara(doc, kvp.Key);
                }
            }

            if (debug)
            {
                AddParaBold(doc, "CURRENT");
            }

            foreach (KeyValuePair<string, ApplicationAnyOs> kvp in archivedAssessmentMajorApps)
            {
                string keyName = kvp.Key;
                ApplicationAnyOs applicationAnyOs = kvp.Value;

                if (debug)
                {
                    AddPara(doc, kvp.Key);
                }
            }

            // Maps computer name to the list of (application name, version) pairs found on that
            // computer in each scan.
            Dictionary<string, List<KeyValuePair<string, decimal>>> currentAssessmentAppNameAndVersionKvpListByComputerDict = new Dictionary<string, List<KeyValuePair<string, decimal>>>();
            Dictionary<string, List<KeyValuePair<string, decimal>>> archivedAssessmentAppNameAndVersionKvpListByComputerDict = new Dictionary<string, List<KeyValuePair<string, decimal>>>();

            foreach (KeyValuePair<string, ApplicationAnyOs> kvp in currentAssessmentMajorApps)
            {
                // Turns the data around from application-to-computers into
                // computer-to-applications. A computer gets a key only if at least one major
                // application lists it.
                foreach (string computerName in kvp.Value.computerList)
                {
                    if (currentAssessmentAppNameAndVersionKvpListByComputerDict.ContainsKey(computerName))
                    {
                        currentAssessmentAppNameAndVersionKvpListByComputerDict[computerName].Add(new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version));
                    }
                    else
                    {
                        currentAssessmentAppNameAndVersionKvpListByComputerDict.Add(computerName, new List<KeyValuePair<string, decimal>>() { new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version) });
                    }
                }
            }

            foreach (KeyValuePair<string, ApplicationAnyOs> kvp in archivedAssessmentMajorApps)
            {
                foreach (string computerName in kvp.Value.computerList)
                {
                    if (archivedAssessmentAppNameAndVersionKvpListByComputerDict.ContainsKey(computerName))
                    {
                        archivedAssessmentAppNameAndVersionKvpListByComputerDict[computerName].Add(new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version));
                    }
                    else
                    {
                        archivedAssessmentAppNameAndVersionKvpListByComputerDict.Add(computerName, new List<KeyValuePair<string, decimal>>() { new KeyValuePair<string, decimal>(kvp.Value.Name, kvp.Value.Version) });
                    }
                }
            }

            // Collects computers that have a key in only one of the two maps, from both
            // directions, so that only computers present in both scans are compared.
            List<string> computerNamesToRemove = new List<string>();

            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in archivedAssessmentAppNameAndVersionKvpListByComputerDict)
            {
                if (currentAssessmentAppNameAndVersionKvpListByComputerDict.ContainsKey(kvp.Key))
                {
                    // do nothing
                }
                else
                {
                    computerNamesToRemove.Add(kvp.Key);

                    if (debug2)
                    {
                        AddParaRedBold(doc, "NOT IN PREVIOUS " + kvp.Key);
                    }
                }
            }

            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kvp in currentAssessmentAppNameAndVersionKvpListByComputerDict)
            {
                if (archivedAssessmentAppNameAndVersionKvpListByComputerDict.ContainsKey(kvp.Key))
                {
                    // do nothing
                }
                else
                {
                    computerNamesToRemove.Add(kvp.Key);

                    if (debug2)
                    {
                        AddParaRedBold(doc, "NOT IN CURRENT " + kvp.Key);
                    }
                }
            }

            // After this loop the current and archived maps have exactly the same set of keys. The
            // indexer lookups in the classification loops below rely on that and would throw
            // KeyNotFoundException otherwise.
            foreach (string computerName in computerNamesToRemove)
            {
                // Dictionary.Remove deletes the key in one call, so each while loop runs at most
                // once. A name listed twice in computerNamesToRemove is harmless.
                while (currentAssessmentAppNameAndVersionKvpListByComputerDict.ContainsKey(computerName))
                {
                    currentAssessmentAppNameAndVersionKvpListByComputerDict.Remove(computerName);
                }

                while (archivedAssessmentAppNameAndVersionKvpListByComputerDict.ContainsKey(computerName))
                {
                    archivedAssessmentAppNameAndVersionKvpListByComputerDict.Remove(computerName);
                }
            }

            // Counts computers present in both scans after filtering. Computers with no major
            // applications in either scan are not counted.
            totalComputersCompared = currentAssessmentAppNameAndVersionKvpListByComputerDict.Count;

            // Adds one ApplicationData per distinct name and version found on the compared
            // computers, first from the current scan and then from the archived one. It appends to
            // whatever the caller's list already holds, and HasApplicationData skips combinations
            // already in it.
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kv in currentAssessmentAppNameAndVersionKvpListByComputerDict)
            {
                foreach (KeyValuePair<string, decimal> kvp in kv.Value)
                {
                    string appName = kvp.Key;
                    decimal appVersion = kvp.Value;

                    ApplicationData appData = new ApplicationData(appName, appVersion);

                    if (!ApplicationData.HasApplicationData(currentAndPreviousAppDataList, appName, appVersion))
                    {
                        currentAndPreviousAppDataList.Add(appData);
                    }
                }
            }

            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kv in archivedAssessmentAppNameAndVersionKvpListByComputerDict)
            {
                foreach (KeyValuePair<string, decimal> kvp in kv.Value)
                {
                    string appName = kvp.Key;
                    decimal appVersion = kvp.Value;

                    ApplicationData appData = new ApplicationData(appName, appVersion);

                    if (!ApplicationData.HasApplicationData(currentAndPreviousAppDataList, appName, appVersion))
                    {
                        currentAndPreviousAppDataList.Add(appData);
                    }
                }
            }

            // This diagnostic block sorts the working list by name and prints only the entries
            // whose version is -1.
            if (debug2)
            {
                currentAndPreviousAppDataList = currentAndPreviousAppDataList.OrderBy(o => o.Name).ToList();

                AddEmptyPara(doc);
                AddParaBold(doc, "ALL APP NAMES + VERSIONS FOR CURRENT START");
                AddEmptyPara(doc);

                foreach (ApplicationData appData in currentAndPreviousAppDataList)
                {
                    if (appData.Version == Decimal.MinusOne)
                    {
                        AddPara(doc, appData.Name);
                    }
                }

                AddEmptyPara(doc);
                AddParaBold(doc, "ALL APP NAMES + VERSIONS FOR CURRENT END");
                AddEmptyPara(doc);
            }

            // Classifies each application on each compared computer. A name and version that also
            // appear on the same computer in the archived scan is unchanged. Otherwise the
            // computer goes to UpdatedComputers if the archived scan had the same name at a lower
            // version, and to InstalledComputers in every other case, including downgrades.
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kv in currentAssessmentAppNameAndVersionKvpListByComputerDict)
            {
                string computerName = kv.Key;

                foreach (KeyValuePair<string, decimal> currentAssessmentAppNameAndVersionKvp in kv.Value)
                {
                    // KeyValuePair equality compares both the name and the decimal version, so
                    // only an exact name-and-version match on the same computer counts as
                    // unchanged.
                    if (archivedAssessmentAppNameAndVersionKvpListByComputerDict[computerName].Contains(currentAssessmentAppNameAndVersionKvp))
                    {
                        // Already matching perfectly, do nothing.
                    }
                    else
                    {
                        // Set when any archived entry on this computer has the same name with a
                        // lower version than the current one.
                        bool foundNewerVersion = false;

                        foreach (KeyValuePair<string, decimal> archivedAssessmentAppNameAndVersionKvp in archivedAssessmentAppNameAndVersionKvpListByComputerDict[computerName])
                        {
                            if (archivedAssessmentAppNameAndVersionKvp.Key.Equals(currentAssessmentAppNameAndVersionKvp.Key))
                            {
                                // An archived version of -1 never counts as older. With current
                                // 2.0 and archived -1, the computer is recorded as installed
                                // rather than updated.
                                if (archivedAssessmentAppNameAndVersionKvp.Value != -1)
                                {
                                    if (currentAssessmentAppNameAndVersionKvp.Value > archivedAssessmentAppNameAndVersionKvp.Value)
                                    {
                                        foundNewerVersion = true;
                                    }
                                }
                            }
                        }

                        // Every entry that matches the name and version gets the computer. Entries
                        // in the list are unique by name and version, so this normally hits one
                        // entry.
                        if (foundNewerVersion)
                        {
                            foreach (ApplicationData appData in currentAndPreviousAppDataList)
                            {
                                if (appData.Name.Equals(currentAssessmentAppNameAndVersionKvp.Key))
                                {
                                    if (appData.Version.Equals(currentAssessmentAppNameAndVersionKvp.Value))
                                    {
                                        appData.UpdatedComputers.Add(computerName);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same lookup, but the loop stops at the first matching entry.
                            foreach (ApplicationData appData in currentAndPreviousAppDataList)
                            {
                                if (appData.Name.Equals(currentAssessmentAppNameAndVersionKvp.Key))
                                {
                                    if (appData.Version.Equals(currentAssessmentAppNameAndVersionKvp.Value))
                                    {
                                        appData.InstalledComputers.Add(computerName);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // REMOVED - go thru previous
            foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kv in archivedAssessmentAppNameAndVersionKvpListByComputerDict)
            {
                // Records removals. Each application version that is on a compared computer in the
                // archived scan but not in the current one adds that computer to the matching
                // entry's RemovedComputers. At this stage an update from 1.0 to 2.0 also leaves
                // the computer listed as removed for 1.0; the clean-up below takes that out.
                string computerName = kv.Key;

                foreach (KeyValuePair<string, decimal> archivedAssessmentAppNameAndVersionKvp in kv.Value)
                {
                    // The indexer cannot fail here, because both maps were reduced to the same set
                    // of computer names.
                    if (currentAssessmentAppNameAndVersionKvpListByComputerDict[computerName].Contains(archivedAssessmentAppNameAndVersionKvp))
                    {
                        // do nothing
                    }
                    else
                    {
                        // Does this orphan app name+version exist in currentList?
                        // If it exists, do nothing because it is a new install or updated install.  If it does NOT exist, then it is a Removed.
                        // This is true for UPDATED, INSTALLED, or REMOVED cases.  This is necessary for UPDATED and INSTALLED CLEAN-UP too!
                        foreach (ApplicationData appData in currentAndPreviousAppDataList)
                        {
                            // Matching is on exact name and version, and the loop stops at the
                            // first hit, so one computer is recorded once per archived version.
                            if (appData.Name.Equals(archivedAssessmentAppNameAndVersionKvp.Key))
                            {
                                if (appData.Version.Equals(archivedAssessmentAppNameAndVersionKvp.Value))
                                {
                                    appData.RemovedComputers.Add(computerName);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Update CLEAN-UP happens after removed list is complete
            // This makes it possible for updating clean-up to see what is REALLY happening by comparing one pair of numbers on ONE row
            foreach (ApplicationData appData in currentAndPreviousAppDataList)
            {
                // For each computer marked updated on some version, the computer is taken out of
                // RemovedComputers on every lower version of the same name. Example: PC1 had App
                // 1.0 and now has App 2.0. App 2.0 holds PC1 as updated and App 1.0 holds PC1 as
                // removed. Here PC1 is dropped from App 1.0's removed list, so the change counts
                // as one update and not also as a removal.
                foreach (string updatedComputerName in appData.UpdatedComputers)
                {
                    foreach (ApplicationData newerAppData in currentAndPreviousAppDataList)
                    {
                        if (newerAppData.Name.Equals(appData.Name))
                        {
                            // Only strictly lower versions are cleaned. An entry with the same
                            // version is untouched, and a -1 version is lower than any positive
                            // one.
                            if (newerAppData.Version < appData.Version)
                            {
                                // The loop deletes every occurrence of the name, not just the
                                // first, because List.Remove takes out a single item per call.
                                while (newerAppData.RemovedComputers.Contains(updatedComputerName))
                                {
                                    newerAppData.RemovedComputers.Remove(updatedComputerName);
                                }
                            }
                        }
                    }
                }
            }

            // COMBINE ALL ENTRIES THAT HAVE THE SAME NAME, REGARDLESS OF VERSION
            List<string> currentAndPreviousUniqueAppNameList = new List<string>();

            // Distinct application names, in the order their first version appears in the working
            // list.
            foreach (ApplicationData appData in currentAndPreviousAppDataList)
            {
                if (!currentAndPreviousUniqueAppNameList.Contains(appData.Name))
                {
                    currentAndPreviousUniqueAppNameList.Add(appData.Name);
                }
            }

            List<ApplicationData> consolidatedAppDataList = new List<ApplicationData>();

            // Merges every version of an application into one entry per name, with version -1, by
            // concatenating the installed, updated and removed lists without removing duplicates.
            // The entry is created at the first version that has at least one computer in any
            // list, and later versions merge into it. A name whose versions all have empty lists
            // never appears in the result.
            foreach (string uniqueAppName in currentAndPreviousUniqueAppNameList)
            {
                foreach(ApplicationData appData in currentAndPreviousAppDataList)
                {
                    if (appData.Name.Equals(uniqueAppName))
                    {
                        // Looks up the merged entry by name only, ignoring version, so all
                        // versions of one name land in the same object.
                        if (ApplicationData.HasApplicationDataByNameOnly(consolidatedAppDataList, uniqueAppName))
                        {
                            ApplicationData consolidatedAppDataByNameOnly = ApplicationData.GetApplicationDataByNameOnly(consolidatedAppDataList, uniqueAppName);
                            consolidatedAppDataByNameOnly.InstalledComputers.AddRange(appData.InstalledComputers);
                            consolidatedAppDataByNameOnly.UpdatedComputers.AddRange(appData.UpdatedComputers);
                            consolidatedAppDataByNameOnly.RemovedComputers.AddRange(appData.RemovedComputers);

                        }
                        else
                        {
                            // The merged entry always gets version -1, whatever versions were
                            // combined into it.
                            ApplicationData consolidatedAppDataByNameOnly = new ApplicationData(uniqueAppName, Decimal.MinusOne);
                            consolidatedAppDataByNameOnly.InstalledComputers.AddRange(appData.InstalledComputers);
                            consolidatedAppDataByNameOnly.UpdatedComputers.AddRange(appData.UpdatedComputers);
                            consolidatedAppDataByNameOnly.RemovedComputers.AddRange(appData.RemovedComputers);

                            // Versions with no installed, updated or removed computers are not
                            // used to start an entry, so unchanged applications drop out here.
                            if (consolidatedAppDataByNameOnly.InstalledComputers.Count > 0 || consolidatedAppDataByNameOnly.UpdatedComputers.Count > 0 || consolidatedAppDataByNameOnly.RemovedComputers.Count > 0)
                            {
                                consolidatedAppDataList.Add(consolidatedAppDataByNameOnly);
                            }
                        }
                    }
                }
            }

            // When on, prints one line per merged entry with its installed, updated and removed
            // counts.
            bool debug3 = false;

            if (debug3)
            {
                foreach (ApplicationData consolidatedAppData in consolidatedAppDataList)
                {
                    AddParaRedBold(doc, consolidatedAppData.Name + " " + consolidatedAppData.Version + " I: " + consolidatedAppData.InstalledComputers.Count + " U: " + consolidatedAppData.UpdatedComputers.Count + " R: " + consolidatedAppData.RemovedComputers.Count);
                }
            }

            // Diagnostic dump of every per-version entry that has at least one change. Version -1
            // entries are printed without a version label.
            if (debug2)
            {
                currentAndPreviousAppDataList = currentAndPreviousAppDataList.OrderBy(o => o.Name).ToList();

                AddEmptyPara(doc);
                AddParaBold(doc, "ALL APP NAMES + VERSIONS + INSTALLED + UPDATED + REMOVED START");
                AddEmptyPara(doc);

                foreach (ApplicationData currentAndPreviousAppData in currentAndPreviousAppDataList)
                {
                    if (currentAndPreviousAppData.InstalledComputers.Count > 0 || currentAndPreviousAppData.UpdatedComputers.Count > 0 || currentAndPreviousAppData.RemovedComputers.Count > 0)
                    {
                        if (currentAndPreviousAppData.Version == Decimal.MinusOne)
                        {
                            AddPara(doc, currentAndPreviousAppData.Name + "    INSTALLED: " + currentAndPreviousAppData.InstalledComputers.Count + " " + String.Join(", ", currentAndPreviousAppData.InstalledComputers) + "    UPDATED: " + currentAndPreviousAppData.UpdatedComputers.Count + " " + String.Join(", ", currentAndPreviousAppData.UpdatedComputers) + "    REMOVED: " + currentAndPreviousAppData.RemovedComputers.Count + " " + String.Join(", ", currentAndPreviousAppData.RemovedComputers));
                        }
                        else
                        {
                            AddPara(doc, currentAndPreviousAppData.Name + "    VERSION: " + currentAndPreviousAppData.Version + "    INSTALLED: " + currentAndPreviousAppData.InstalledComputers.Count + " " + String.Join(", ", currentAndPreviousAppData.InstalledComputers) + "    UPDATED: " + currentAndPreviousAppData.UpdatedComputers.Count + " " + String.Join(", ", currentAndPreviousAppData.UpdatedComputers) + "    REMOVED: " + currentAndPreviousAppData.RemovedComputers.Count + " " + String.Join(", ", currentAndPreviousAppData.RemovedComputers));
                        }
                    }
                }

                AddEmptyPara(doc);
                AddParaBold(doc, "ALL APP NAMES + VERSIONS + INSTALLED + UPDATED + REMOVED END");
                AddEmptyPara(doc);
            }

            // Replaces the caller's list with the merged entries sorted by name. The per-version
            // entries, including any the caller passed in, are not returned.
            currentAndPreviousAppDataList = consolidatedAppDataList.OrderBy(o => o.Name).ToList();

            // Diagnostic dump of the filtered per-computer application lists for both scans, with
            // the number of computers in each.
            if (debug2)
            {
                AddParaItalics(doc, "CURRENT");
                AddParaItalics(doc, currentAssessmentAppNameAndVersionKvpListByComputerDict.Count.ToString());

                foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kv in currentAssessmentAppNameAndVersionKvpListByComputerDict)
                {
                    AddParaBold(doc, kv.Key);

                    foreach (KeyValuePair<string, decimal> currentKvp in kv.Value)
                    {
                        AddPara(doc, currentKvp.Key + " " + currentKvp.Value); 
                    }
                }

                AddParaItalics(doc, "PREVIOUS");
                AddParaItalics(doc, archivedAssessmentAppNameAndVersionKvpListByComputerDict.Count.ToString());

                foreach (KeyValuePair<string, List<KeyValuePair<string, decimal>>> kv in archivedAssessmentAppNameAndVersionKvpListByComputerDict)
                {
                    AddParaBold(doc, kv.Key);

                    foreach (KeyValuePair<string, decimal> currentKvp in kv.Value)
                    {
                        AddPara(doc, currentKvp.Key + " " + currentKvp.Value);
                    }
                }
            }
        }
    }
}
