/*
 * Turns a plain-text macOS system report, held in one string, into a MacComputer object. Parse
 * runs eight section parsers in a fixed order over the same buffer. Each one fills its own part of
 * the shared MacComputer. Some pull single "Label: value" pairs; others cut a block out between
 * two headings and walk it line by line to build the lists of network interfaces, memory banks,
 * apps and mount points. All text lookups go through the NetworkAssessmentParser helpers, so every
 * block parser depends on its start and end headings appearing in the report.
 */
using System;

namespace NetworkAssessment
{
    internal static class MacParser
    {
        /// <summary>
        /// An exception in any section parser is written to the console and skips every parser
        /// after it, so the returned object may be only partly filled. The caller always gets a
        /// MacComputer back, never null and never an exception.
        /// </summary>
        public static MacComputer Parse(String buf)
        {
            MacComputer mc = new MacComputer();

            try
            {
                ParseHardware(mc, buf);
                ParseSoftware(mc, buf);
                ParseDiagnostics(mc, buf);
                ParseNetwork(mc, buf);
                ParseMemory(mc, buf);
                ParseFirewall(mc, buf);
                ParseApps(mc, buf);
                ParseDf(mc, buf);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            return mc;
        }
        /// <summary>
        /// Each field is the text between its label and the next newline, with surrounding spaces
        /// trimmed. The labels include their colon and qualifier, so "Serial Number (system):" is a
        /// different key from the memory banks' "Serial Number:".
        /// </summary>
        public static void ParseHardware(MacComputer computer, String buf)
        {
            computer.hardware.modelName = NetworkAssessmentParser.GetStringBetween(buf, "Model Name:", "\n").Trim();
            computer.hardware.modelIdentifier = NetworkAssessmentParser.GetStringBetween(buf, "Model Identifier:", "\n").Trim();
            computer.hardware.processorName = NetworkAssessmentParser.GetStringBetween(buf, "Processor Name:", "\n").Trim();
            computer.hardware.processorSpeed = NetworkAssessmentParser.GetStringBetween(buf, "Processor Speed:", "\n").Trim();
            computer.hardware.numberOfProcessors = NetworkAssessmentParser.GetStringBetween(buf, "Number Of Processors:", "\n").Trim();
            computer.hardware.totalNumberOfCores = NetworkAssessmentParser.GetStringBetween(buf, "Total Number Of Cores:", "\n").Trim();
            computer.hardware.l2Cach = NetworkAssessmentParser.GetStringBetween(buf, "L2 Cache:", "\n").Trim();
            computer.hardware.memory = NetworkAssessmentParser.GetStringBetween(buf, "Memory:", "\n").Trim();
            computer.hardware.busSpeed = NetworkAssessmentParser.GetStringBetween(buf, "Bus Speed:", "\n").Trim();
            computer.hardware.bootROMVersion = NetworkAssessmentParser.GetStringBetween(buf, "Boot ROM Version:", "\n").Trim();
            computer.hardware.smcVersion = NetworkAssessmentParser.GetStringBetween(buf, "SMC Version (system):", "\n").Trim();
            computer.hardware.serialNumber = NetworkAssessmentParser.GetStringBetween(buf, "Serial Number (system):", "\n").Trim();
            computer.hardware.hardwareUUID = NetworkAssessmentParser.GetStringBetween(buf, "Hardware UUID:", "\n").Trim();
        }
        /// <summary>
        /// Reads the operating-system fields the same way as ParseHardware: the text after each
        /// label up to the end of its line, trimmed.
        /// </summary>
        public static void ParseSoftware(MacComputer computer, String buf)
        {
            computer.software.systemVersion = NetworkAssessmentParser.GetStringBetween(buf, "System Version:", "\n").Trim();
            computer.software.kernelVersion = NetworkAssessmentParser.GetStringBetween(buf, "Kernel Version:", "\n").Trim();
            computer.software.bootVolume = NetworkAssessmentParser.GetStringBetween(buf, "Boot Volume:", "\n").Trim();
            computer.software.bootMode = NetworkAssessmentParser.GetStringBetween(buf, "Boot Mode:", "\n").Trim();
            computer.software.computerName = NetworkAssessmentParser.GetStringBetween(buf, "Computer Name:", "\n").Trim();
            computer.software.userName = NetworkAssessmentParser.GetStringBetween(buf, "User Name:", "\n").Trim();
            computer.software.secureVirtualMemory = NetworkAssessmentParser.GetStringBetween(buf, "Secure Virtual Memory:", "\n").Trim();
            computer.software.sixtyFourBitKernelAndExtensions = NetworkAssessmentParser.GetStringBetween(buf, "64-bit Kernel and Extensions:", "\n").Trim();
        }
        /// <summary>
        /// Reads only the last diagnostics run and its result, each taken up to the end of its
        /// line.
        /// </summary>
        public static void ParseDiagnostics(MacComputer computer, String buf)
        {
            computer.diagnostics.lastRun = NetworkAssessmentParser.GetStringBetween(buf, "Last Run:", "\n").Trim();
            computer.diagnostics.result = NetworkAssessmentParser.GetStringBetween(buf, "Result:", "\n").Trim();
        }
        /// <summary>
        /// Builds one MacNetwork per interface from the text between the Network heading and the
        /// Software heading. The markers start with a newline, so they match only where the heading
        /// begins a line. A line starting with "Type:" opens a new interface. Every other attribute
        /// branch requires an open interface, so lines before the first "Type:" are ignored.
        /// </summary>
        public static void ParseNetwork(MacComputer computer, String buf)
        {
            String networkBlock = NetworkAssessmentParser.GetStringBetween(buf, "\nNetwork:", "\nSoftware:").Trim();

            MacNetwork network = null;
            String[] lines = networkBlock.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                String line = lines[i].Trim();
                if (line.StartsWith("Type:"))
                {
                    // Stores the finished interface before starting the next one, so two
                    // interfaces are kept apart even when no blank line separates them.
                    if (network != null) computer.networkList.Add(network);
                    network = new MacNetwork();
                    network.type = NetworkAssessmentParser.GetStringAfter(line, "Type:").Trim();
                }
                else if (network != null && line.StartsWith("Hardware:"))
                {
                    network.hardware = NetworkAssessmentParser.GetStringAfter(line, "Hardware:").Trim();
                }
                else if (network != null && line.StartsWith("BSD Device Name:"))
                {
                    network.bsdDeviceName = NetworkAssessmentParser.GetStringAfter(line, "BSD Device Name:").Trim();
                }
                else if (network != null && line.StartsWith("Has IP Assigned:"))
                {
                    network.hasIpAssigned = NetworkAssessmentParser.GetStringAfter(line, "Has IP Assigned:").Trim();
                }
                else if (network != null && line.StartsWith("IPv4:"))
                {
                    // Consumes the IPv4 sub-block using the outer index i and stops at a blank
                    // line or an "IPv6:" line. The outer loop's i++ then skips that stopping line,
                    // so a blank line that ends the IPv4 block never reaches the blank-line
                    // branch. The interface therefore stays open until the next "Type:" line or
                    // the end of the block.
                    for (; i < lines.Length; i++)
                    {
                        line = lines[i].Trim();
                        if (line == "" || line.StartsWith("IPv6:"))
                        {
                            break;
                        }
                        if (line.StartsWith("Addresses:")) network.ipV4Addresses = NetworkAssessmentParser.GetStringAfter(line, "Addresses:").Trim();
                        else if (line.StartsWith("Configuration Method:")) network.ipV4ConfigurationMethod = NetworkAssessmentParser.GetStringAfter(line, "Configuration Method:").Trim();
                        else if (line.StartsWith("Interface Name:")) network.ipV4InterfaceName = NetworkAssessmentParser.GetStringAfter(line, "Interface Name:").Trim();
                        else if (line.StartsWith("Router:")) network.ipV4Router = NetworkAssessmentParser.GetStringAfter(line, "Router:").Trim();
                        else if (line.StartsWith("Subnet Masks:")) network.ipV4SubnetMasks = NetworkAssessmentParser.GetStringAfter(line, "Subnet Masks:").Trim();

                    }
                }
                else if (line == "")
                {
                    // A blank line closes the current interface. Attribute lines after it are
                    // ignored until another "Type:" line appears.
                    if (network != null) computer.networkList.Add(network);
                    network = null;
                }
            }

            // Stores the last interface, which has no blank line or "Type:" line after it to close
            // it.
            if (network != null) computer.networkList.Add(network);
        }
        /// <summary>
        /// Builds the memory bank list from the text between the Memory heading and the Power
        /// heading. A line starting with "BANK" opens a bank named by the text before its colon;
        /// for example, "BANK 0/DIMM0:" gives "BANK 0/DIMM0". The attribute lines that follow fill
        /// that bank until the next "BANK" line. Unlike ParseNetwork, blank lines do not close a
        /// bank.
        /// </summary>
        public static void ParseMemory(MacComputer computer, String buf)
        {
            String memoryBlock = NetworkAssessmentParser.GetStringBetween(buf, "\nMemory:", "\nPower:").Trim();

            MacMemoryBank mb = null;
            String[] lines = memoryBlock.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                String line = lines[i].Trim();
                if (line.StartsWith("BANK"))
                {
                    if (mb != null) { computer.memoryBankList.Add(mb); }
                    mb = new MacMemoryBank();
                    mb.name = NetworkAssessmentParser.GetStringBefore(line, ":").Trim();
                }
                else if (mb != null && line.StartsWith("Manufacturer:"))
                {
                    mb.manufacturer = NetworkAssessmentParser.GetStringAfter(line, "Manufacturer:").Trim();
                }
                else if (mb != null && line.StartsWith("Part Number:"))
                {
                    mb.partNumber = NetworkAssessmentParser.GetStringAfter(line, "Part Number:").Trim();
                }
                else if (mb != null && line.StartsWith("Serial Number:"))
                {
                    mb.serialNumber = NetworkAssessmentParser.GetStringAfter(line, "Serial Number:").Trim();
                }
                else if (mb != null && line.StartsWith("Size:"))
                {
                    mb.size = NetworkAssessmentParser.GetStringAfter(line, "Size:").Trim();
                }
                else if (mb != null && line.StartsWith("Speed:"))
                {
                    mb.speed = NetworkAssessmentParser.GetStringAfter(line, "Speed:").Trim();
                }
                else if (mb != null && line.StartsWith("Status:"))
                {
                    mb.status = NetworkAssessmentParser.GetStringAfter(line, "Status:").Trim();
                }
                else if (mb != null && line.StartsWith("Type:"))
                {
                    mb.type = NetworkAssessmentParser.GetStringAfter(line, "Type:").Trim();
                }
            }

            // Stores the final bank, since no later "BANK" line exists to push it.
            if (mb != null) computer.memoryBankList.Add(mb);
        }
        /// <summary>
        /// Looks up the three firewall settings only inside the slice between the Firewall and
        /// Locations headings, not in the whole report. Generic labels such as "Mode:" are read
        /// from that slice.
        /// </summary>
        public static void ParseFirewall(MacComputer computer, String buf)
        {
            String firewallBlock = NetworkAssessmentParser.GetStringBetween(buf, "\nFirewall:", "\nLocations:");

            computer.firewall.firewallLogging = NetworkAssessmentParser.GetStringBetween(firewallBlock, "Firewall Logging:", "\n").Trim();
            computer.firewall.mode = NetworkAssessmentParser.GetStringBetween(firewallBlock, "Mode:", "\n").Trim();
            computer.firewall.stealthMode = NetworkAssessmentParser.GetStringBetween(firewallBlock, "Stealth Mode:", "\n").Trim();
        }
        /// <summary>
        /// Lists apps from everything after the "Applications:" heading. Each entry is expected to
        /// be a name line ending in a colon, followed by attribute lines. A "Location:" line adds
        /// an app only when its path starts with /Applications/. That app uses the name and version
        /// most recently captured at a "Version:" line.
        /// </summary>
        public static void ParseApps(MacComputer computer, String buf)
        {
            String appsBlock = NetworkAssessmentParser.GetStringAfter(buf, "Applications:").Trim();

            String previousLine = "";
            String currentVersion = "";
            String currentName = "";

            String[] lines = appsBlock.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                String line = lines[i].Trim();
                if (line.StartsWith("Version:"))
                {
                    currentVersion = NetworkAssessmentParser.GetStringAfter(line, "Version:").Trim();
                    // The name comes from the last non-blank line before "Version:". For example,
                    // the line "Safari:" gives "Safari".
                    currentName = NetworkAssessmentParser.GetStringBefore(previousLine, ":");
                }
                else if (line.StartsWith("Location:"))
                {
                    String currentLocation = NetworkAssessmentParser.GetStringAfter(line, "Location:").Trim();
                    if (currentLocation.StartsWith("/Applications/"))
                    {
                        MacApp app = new MacApp();
                        app.name = currentName;
                        app.version = currentVersion;
                        app.location = currentLocation;
                        computer.appList.Add(app);
                    }
                }
                // Blank lines do not replace previousLine, so a blank line between an app's name
                // line and its "Version:" line does not lose the name.
                if (!string.IsNullOrEmpty(line))
                    previousLine = line;
            }
        }
        /// <summary>
        /// Reads df-style rows from the text between the "Mounted on" column header and the
        /// "Ifconfig Output:" heading. A row is kept only when it splits into exactly six fields
        /// and its first field starts with "/". This skips header text, filesystems not named by a
        /// path, and rows whose mount path contains a space. The three size columns pass through
        /// BytesToGbString; capacity and mount point are kept as text.
        /// </summary>
        public static void ParseDf(MacComputer computer, String buf)
        {
            String dfBlock = NetworkAssessmentParser.GetStringBetween(buf, "Mounted on", "Ifconfig Output:");
            String[] lines = dfBlock.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                // Removing empty entries makes any run of spaces act as one separator. Tabs are
                // not treated as separators.
                string[] parts = lines[i].Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 6)
                {
                    continue;
                }
                if (!parts[0].StartsWith("/"))
                {
                    continue;
                }
                MacMountPoint mp = new MacMountPoint();
                mp.filesystem = parts[0];
                mp.totalGb = BytesToGbString(parts[1]);
                mp.usedGb = BytesToGbString(parts[2]);
                mp.availGb = BytesToGbString(parts[3]);
                mp.capacity = parts[4];
                mp.mountedOn = parts[5];
                computer.mountPointList.Add(mp);
            }
        }
        /// <summary>
        /// Divides the parsed integer by 1048576 (2^20) and rounds to a whole number. For example,
        /// "5242880" gives "5". Math.Round rounds halves to even, so "3670016" (3.5) gives "4" and
        /// "2621440" (2.5) gives "2". Text that is not an integer fails TryParse, which leaves 0,
        /// so the result is "0".
        /// </summary>
        public static String BytesToGbString (String strVal)
        {
            long lVal;
            double dVal;
            String rslt;
            try
            {
                lVal = 0;
                dVal = 0;
                long.TryParse(strVal, out lVal);
                dVal = ((double)lVal) / 1048576.0;
                dVal = Math.Round(dVal, 0);
                rslt = "" + dVal;
            }
            catch
            {
                rslt = "0";
            }
            return rslt;
        }
    }
}
