/*
 * Reads screen-saver lock settings for the current user and a machine-wide inactivity timeout from
 * the registry, and writes them into an XML report. GetData fills the seven static string fields,
 * and AddXml later copies them into a "screensaver" element, so GetData has to run first or the
 * report holds only empty strings. GetData reads from three registry locations, each in its own
 * try block, so a failure in one is logged and the others still run. Every value passes through
 * GetCleanValue, which turns DWORD and string values into text.
 */
using Microsoft.Win32;
using System;
using System.Xml;

namespace SecurityDetective
{
    static class ScreenSaverDetection
    {
        /// <summary>
        /// Shared state between GetData and AddXml; an empty string means the value was absent, of
        /// another type or unreadable. These three come from the user's own Control Panel\Desktop
        /// key.
        /// </summary>
        public static string screenSaverIsSecure = "";
        public static string screenSaveTimeOut = "";
        public static string scrnsaveExe = "";
        /// <summary>
        /// The GP fields hold the same three value names read from the user's policy key, so the
        /// two sets can be compared side by side.
        /// </summary>
        public static string screenSaverIsSecureGP = "";
        public static string screenSaveTimeOutGP = "";
        public static string scrnsaveExeGP = "";
        /// <summary>
        /// Read from HKLM, not the user hive, and written under the localMachine element.
        /// </summary>
        public static string inactivityTimeoutSecs = "";

        /// <summary>
        /// Returns the named value as text and never null: a DWORD such as 600 becomes "600", a
        /// string comes back unchanged, and a missing value, empty string, other value type or
        /// registry error gives "".
        /// </summary>
        static string GetCleanValue(RegistryKey key, string value)
        {
            string result = "";

            try
            {
                // Handle type differences: some keys may be sz (string) or dword (int)
                var raw = key.GetValue(value);
                // A missing value makes raw null, which fails this test and falls into the string
                // branch below.
                if (raw is int)
                {
                    // For dword values, just return the numeric string
                    result = raw.ToString() ?? "";
                }
                else
                {
                    // Default to string handling for sz values
                    result = key.GetValue(value) as string;
                    // Replaces null with "" so callers can log and concatenate the result without
                    // null checks.
                    if (string.IsNullOrEmpty(result))
                    {
                        result = "";
                    }
                }
            }
            catch
            {
                // Swallow exceptions to avoid breaking callers if registry access fails
            }

            return result;
        }

        /// <summary>
        /// Builds screensaver &gt; (three user values, fromGP &gt; three policy values,
        /// localMachine &gt; inactivityTimeoutSecs) under parentNode. Elements are created from
        /// xmlDoc, so parentNode must belong to that document; any exception is swallowed, leaving
        /// whatever elements were already appended.
        /// </summary>
        public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode)
        {
            try
            {
                XmlElement screensaverNode = xmlDoc.CreateElement("screensaver");
                // Attached before its children are filled, so a failure partway through still
                // leaves a partial screensaver element in the tree.
                parentNode.AppendChild(screensaverNode);

                XmlElement node1;
                XmlText text1;

                XmlElement node2;

                XmlElement node3;

                XmlText text2;
                XmlText text3;

                // node1 and text1 are reused for each entry; every CreateElement call returns a
                // new node, so earlier ones stay in the tree.
                node1 = xmlDoc.CreateElement("screenSaverIsSecure");
                screensaverNode.AppendChild(node1);
                text1 = xmlDoc.CreateTextNode(screenSaverIsSecure);
                node1.AppendChild(text1);

                node1 = xmlDoc.CreateElement("screenSaveTimeOut");
                screensaverNode.AppendChild(node1);
                text1 = xmlDoc.CreateTextNode(screenSaveTimeOut);
                node1.AppendChild(text1);

                node1 = xmlDoc.CreateElement("scrnsaveExe");
                screensaverNode.AppendChild(node1);
                text1 = xmlDoc.CreateTextNode(scrnsaveExe);
                node1.AppendChild(text1);

                // The child names here repeat the user-level ones; only the fromGP parent tells a
                // reader which source a value came from.
                node2 = xmlDoc.CreateElement("fromGP");
                screensaverNode.AppendChild(node2);

                node3 = xmlDoc.CreateElement("screenSaverIsSecure");
                node2.AppendChild(node3);
                text2 = xmlDoc.CreateTextNode(screenSaverIsSecureGP);
                node3.AppendChild(text2);

                node3 = xmlDoc.CreateElement("screenSaveTimeOut");
                node2.AppendChild(node3);
                text2 = xmlDoc.CreateTextNode(screenSaveTimeOutGP);
                node3.AppendChild(text2);

                node3 = xmlDoc.CreateElement("scrnsaveExe");
                node2.AppendChild(node3);
                text2 = xmlDoc.CreateTextNode(scrnsaveExeGP);
                node3.AppendChild(text2);

                // Groups the machine-scope value apart from the two per-user sets.
                node2 = xmlDoc.CreateElement("localMachine");
                screensaverNode.AppendChild(node2);

                node3 = xmlDoc.CreateElement("inactivityTimeoutSecs");
                node2.AppendChild(node3);
                text3 = xmlDoc.CreateTextNode(inactivityTimeoutSecs);
                node3.AppendChild(text3);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills the static fields from three places in turn: the user's desktop settings, the
        /// user's policy desktop settings, then HKLM system policies. The hive is opened by the
        /// local machine name through OpenRemoteBaseKey in each section, and each section closes
        /// its subkey before its hive.
        /// </summary>
        public static void GetData()
        {
            // Screen saver (local)
            try
            {
                string computerName = Environment.MachineName;

                DataCollection.log.Write("ScreenSaverDetection (local): Getting hive key...", 0, true, true);
                // Open remote HKCU hive for target machine
                RegistryKey hkcuHive = RegistryKey.OpenRemoteBaseKey(RegistryHive.CurrentUser, computerName);
                // Guards the hive handle; on failure only a log line is written and the fields
                // keep their earlier values.
                if (hkcuHive != null)
                {
                    DataCollection.log.Write("ScreenSaverDetection (local): Getting sub key...", 0, true, true);
                    // Primary desktop settings for the logged-in user (Control Panel\Desktop)
                    RegistryKey desktopSubKey = hkcuHive.OpenSubKey(@"Control Panel\Desktop", false);

                    // OpenSubKey gives null when the key is absent; the three fields are then left
                    // as they were, which is "" on a first run.
                    if (desktopSubKey != null)
                    {
                        DataCollection.log.Write("ScreenSaverDetection (local): Getting is secure value...", 0, true, true);
                        // Each read is followed by a log line with the cleaned value, so an empty
                        // entry in the log means missing or unreadable.
                        screenSaverIsSecure = GetCleanValue(desktopSubKey, "ScreenSaverIsSecure");
                        DataCollection.log.Write("Value: " + screenSaverIsSecure, 0, true, true);

                        DataCollection.log.Write("ScreenSaverDetection (local): Getting time out value...", 0, true, true);
                        screenSaveTimeOut = GetCleanValue(desktopSubKey, "ScreenSaveTimeOut");
                        DataCollection.log.Write("Value: " + screenSaveTimeOut, 0, true, true);

                        DataCollection.log.Write("ScreenSaverDetection (local): Getting exe value...", 0, true, true);
                        scrnsaveExe = GetCleanValue(desktopSubKey, "SCRNSAVE.EXE");
                        DataCollection.log.Write("Value: " + scrnsaveExe, 0, true, true);

                        DataCollection.log.Write("ScreenSaverDetection (local): Closing subkey...", 0, true, true);
                        desktopSubKey.Close();
                    }
                    else
                    {
                        DataCollection.log.Write("ScreenSaverDetection (local): Failed to open sub key.", 0, true, true);
                    }

                    DataCollection.log.Write("ScreenSaverDetection (local): Closing hive key...", 0, true, true);
                    hkcuHive.Close();
                }
                else
                {
                    DataCollection.log.Write("ScreenSaverDetection (local): Failed to open hive key.", 0, true, true);
                }
            }
            catch (Exception e)
            {
                // The full exception text is logged and the method goes on to the policy section.
                DataCollection.log.Write("ScreenSaverDetection (local): " + e.ToString(), 0, true, true);
            }

            // Screen saver from Group Policy
            try
            {
                string computerName = Environment.MachineName;

                DataCollection.log.Write("ScreenSaverDetection (gp): Getting hive key...", 0, true, true);
                // Open remote HKCU hive for target machine
                RegistryKey hkcuHive = RegistryKey.OpenRemoteBaseKey(RegistryHive.CurrentUser, computerName);
                if (hkcuHive != null)
                {

                    DataCollection.log.Write("ScreenSaverDetection (gp): Getting sub key...", 0, true, true);
                    // This key exists only when a policy has set the values; on machines without
                    // such a policy the GP fields stay empty.
                    RegistryKey gpDesktopSubKey = hkcuHive.OpenSubKey(@"Software\Policies\Microsoft\Windows\Control Panel\Desktop", false);

                    if (gpDesktopSubKey != null)
                    {
                        DataCollection.log.Write("ScreenSaverDetection (gp): Getting is secure value...", 0, true, true);
                        screenSaverIsSecureGP = GetCleanValue(gpDesktopSubKey, "ScreenSaverIsSecure");
                        DataCollection.log.Write("Value: " + screenSaverIsSecureGP, 0, true, true);

                        DataCollection.log.Write("ScreenSaverDetection (gp): Getting time out value...", 0, true, true);
                        screenSaveTimeOutGP = GetCleanValue(gpDesktopSubKey, "ScreenSaveTimeOut");
                        DataCollection.log.Write("Value: " + screenSaveTimeOutGP, 0, true, true);

                        DataCollection.log.Write("ScreenSaverDetection (gp): Getting exe value...", 0, true, true);
                        scrnsaveExeGP = GetCleanValue(gpDesktopSubKey, "SCRNSAVE.EXE");
                        DataCollection.log.Write("Value: " + scrnsaveExeGP, 0, true, true);

                        DataCollection.log.Write("ScreenSaverDetection (gp): Closing subkey...", 0, true, true);
                        gpDesktopSubKey.Close();
                    }
                    else
                    {
                        DataCollection.log.Write("ScreenSaverDetection (gp): Failed to open sub key.", 0, true, true);
                    }

                    DataCollection.log.Write("ScreenSaverDetection (gp): Closing hive key...", 0, true, true);
                    hkcuHive.Close();

                }
                else
                {
                    DataCollection.log.Write("ScreenSaverDetection (gp): Failed to open hive key.", 0, true, true);
                }
            }
            catch (Exception e)
            {
                // Logged the same way as the local section; the HKLM section below still runs.
                DataCollection.log.Write("ScreenSaverDetection (gp): " + e.ToString(), 0, true, true);
            }

            // Computer inactivity
            try
            {
                string computerName = Environment.MachineName;

                DataCollection.log.Write("ScreenSaverDetection (InactivityTimeoutSecs): Getting hive key...", 0, true, true);
                // Open remote HKLM hive for target machine
                RegistryKey hkcuHive = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, computerName);
                if (hkcuHive != null)
                {

                    DataCollection.log.Write("ScreenSaverDetection (InactivityTimeoutSecs): Getting sub key...", 0, true, true);
                    // System policy key under HKLM; the variable name ieSubKey is kept as it
                    // stands, but the key opened is Policies\System.
                    RegistryKey ieSubKey = hkcuHive.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\System", false);

                    if (ieSubKey != null)
                    {
                        DataCollection.log.Write("ScreenSaverDetection (InactivityTimeoutSecs): Getting InactivityTimeoutSecs value...", 0, true, true);
                        // Unlike the other values, this result is not written to the log, so only
                        // a failure to open a key shows up there.
                        inactivityTimeoutSecs = GetCleanValue(ieSubKey, "InactivityTimeoutSecs");

                        ieSubKey.Close();
                    }
                    else
                    {
                        DataCollection.log.Write("ScreenSaverDetection (InactivityTimeoutSecs): Failed to open sub key.", 0, true, true);
                    }

                    DataCollection.log.Write("ScreenSaverDetection (InactivityTimeoutSecs): Closing hive key...", 0, true, true);
                    hkcuHive.Close();

                }
                else
                {
                    DataCollection.log.Write("ScreenSaverDetection (InactivityTimeoutSecs): Failed to open hive key.", 0, true, true);
                }
            }
            catch (Exception e)
            {
                // Last section; the exception is logged and GetData returns normally, so callers
                // never see registry errors.
                DataCollection.log.Write("ScreenSaverDetection (InactivityTimeoutSecs): " + e.ToString(), 0, true, true);
            }

        }
    }
}
