/*
 * Builds an XML report of a scan run from the static DataCollection settings and results, then
 * writes it to disk either encrypted or as base64. DoOutput and DoOutputForWifi each open their
 * own progress log, write a skeleton file holding only an empty Root element, and pass its path to
 * DoOutputMain or DoOutputMainWifi. Those methods load the skeleton, append run metadata and
 * per-module sections, and serialize the tree through CustomXmlWriter into a string, which is then
 * encoded and written to the output file. If the UTF-8 pass throws, the same work is retried once
 * from a UTF-16 skeleton. Progress lines go to the generation logs through the NdfLog overloads,
 * and startUtc, set when the class is first touched, is the base for the elapsed-seconds figure.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Xml;
using System.Threading;

namespace SecurityDetective
{
    public static class OutputXml
    {
        /// <summary>
        /// Progress log of the security run, opened by DoOutput. The four-argument NdfLog writes
        /// only here and returns at once while it is null. After DoOutput closes it, later writes
        /// throw inside NdfLog and are swallowed, so nothing is logged.
        /// </summary>
        private static TextWriter ndfTw;
        /// <summary>
        /// Progress log of the wifi run, opened by DoOutputForWifi and handed explicitly to the
        /// five-argument NdfLog.
        /// </summary>
        private static TextWriter ndfTwWifi;

        /// <summary>
        /// Start of the timed span. This class assigns it only in the static constructor, so
        /// elapsedSeconds counts from the first use of the class, not from the DoOutput call.
        /// </summary>
        public static DateTime startUtc;
        /// <summary>
        /// End of the timed span. DoOutputMain overwrites it just before it computes
        /// elapsedSeconds.
        /// </summary>
        public static DateTime endUtc;

        /// <summary>
        /// Both fields start at the same instant, so their difference is about zero until
        /// DoOutputMain sets endUtc.
        /// </summary>
        static OutputXml()
        {
            startUtc = DateTime.UtcNow;
            endUtc = DateTime.UtcNow;
        }

        /// <summary>
        /// Writes the security report. outdir is only passed through; the skeleton, the .sdf file
        /// and the generation log all go under DataCollection.workdir.
        /// </summary>
        public static void DoOutput(string outdir, string outbase, string logfile)
        {
            // A StreamWriter created from a path replaces any earlier generation log. It is opened
            // outside the try, so a failure to create it reaches the caller and no report is
            // attempted.
            ndfTw = new StreamWriter(DataCollection.workdir + "\\securityDetectiveGeneration.txt");
            try
            {
                NdfLog("Start", 0, true, true);
                NdfLog("Outbase: " + outbase, 0, true, true);
                NdfLog("CWD: " + Directory.GetCurrentDirectory(), 0, true, true);

                // For example, an outbase of "scan1" gives workdir\scan1.sdf.xml as the skeleton
                // path.
                string xmlFile = DataCollection.workdir + "\\" + outbase + ".sdf.xml";
                var xmlWriter = new XmlTextWriter(xmlFile, Encoding.UTF8);
                xmlWriter.Formatting = Formatting.Indented;
                // Closing the writer ends the still-open Root element. The file then holds the
                // declaration and one empty Root, which DoOutputMain loads back and fills.
                xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                xmlWriter.WriteStartElement("Root");
                xmlWriter.Close();

                // Becomes true only when the UTF-8 pass finishes without throwing; true means the
                // UTF-16 retry is skipped.
                bool useUnicode = false;
                try
                {
                    DoOutputMain(outdir, outbase, logfile, xmlFile);
                    useUnicode = true;
                }
                catch (Exception e)
                {
                    // The failure goes to utf8-error.txt in the current directory, not to ndfTw.
                    // The generation log shows only how far the checkpoints got.
                    Utility.MyUtility.QuickLog(e.ToString(), ".", "utf8-error.txt");
                }
                if (!useUnicode)
                {
                    try
                    {
                        // The fallback skeleton has no directory part, so it resolves against the
                        // current working directory rather than workdir. DoOutputMain saves or
                        // deletes the XML copy at this same path.
                        xmlFile = outbase + ".xml";
                        // Encoding.Unicode is UTF-16 little-endian, which matches the declaration
                        // written next.
                        xmlWriter = new XmlTextWriter(xmlFile, Encoding.Unicode);
                        xmlWriter.Formatting = Formatting.Indented;
                        xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-16'");
                        xmlWriter.WriteStartElement("Root");
                        xmlWriter.Close();
                        // The retry repeats the whole build: every module's AddXml, the two-second
                        // sleep and the rewrite of the .sdf file. Its elapsedSeconds therefore
                        // includes the time spent in the failed first pass.
                        DoOutputMain(outdir, outbase, logfile, xmlFile);
                    }
                    catch (Exception e)
                    {
                        Utility.MyUtility.QuickLog(e.ToString(), ".", "utf16-error.txt");
                    }
                }
                // Reached whenever the skeleton was written, because both passes catch their own
                // exceptions.
                NdfLog("End", 0, true, true);
            }
            catch (Exception e)
            {
                // Only failures outside the two passes land here, such as an error while writing
                // the UTF-8 skeleton; in that case neither pass runs.
                NdfLog(e.ToString(), 0, true, true);
            }
            // Runs after the try and its catch, so the log is closed on success and on failure
            // alike.
            ndfTw.Flush();
            ndfTw.Close();
        }

        /// <summary>
        /// Builds the line as indent spaces plus s, optionally prefixes a local timestamp, and
        /// writes it with or without a newline. For example, ("x", 2, true, true) writes the
        /// timestamp, ": ", two spaces, then "x". Every exception is swallowed, so logging can
        /// never abort report generation. The flush after each call keeps the file current if the
        /// process stops early.
        /// </summary>
        public static void NdfLog(string s, int indent, bool withNewline, bool withTimestamp)
        {
            try
            {
                if (ndfTw == null)
                {
                    return;
                }
                string tmp = "";
                for (int x = 0; x < indent; x++)
                {
                    tmp += " ";
                }
                tmp += s;
                if (withTimestamp)
                {
                    // DateTime.Now.ToString() uses local time in the current culture's format,
                    // unlike startUtc and endUtc, which are UTC.
                    s = DateTime.Now.ToString() + ": " + tmp;
                }
                else
                {
                    s = tmp;
                }
                if (withNewline)
                {
                    ndfTw.WriteLine(s);
                }
                else
                {
                    ndfTw.Write(s);
                }
                ndfTw.Flush();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same formatting as the overload above, but it writes to the given writer; the wifi run
        /// passes ndfTwWifi.
        /// </summary>
        public static void NdfLog(string s, int indent, bool withNewline, bool withTimestamp, TextWriter tw)
        {
            try
            {
                if (tw == null)
                {
                    return;
                }
                string tmp = "";
                for (int x = 0; x < indent; x++)
                {
                    tmp += " ";
                }
                tmp += s;
                if (withTimestamp)
                {
                    s = DateTime.Now.ToString() + ": " + tmp;
                }
                else
                {
                    s = tmp;
                }
                if (withNewline)
                {
                    tw.WriteLine(s);
                }
                else
                {
                    tw.Write(s);
                }
                tw.Flush();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the skeleton at xmlFile and produces the .sdf output. Any exception not caught
        /// inside, for example from Load, a module's AddXml or serialization, ends this pass, and
        /// DoOutput then retries in UTF-16 or gives up. The order of the AppendChild calls sets the
        /// element order in the output.
        /// </summary>
        public static void DoOutputMain(string outdir, string outbase, string logfile, string xmlFile)
        {
            NdfLog("Checkpoint: Start Main", 0, true, true);
            XmlDocument xmlDoc = new XmlDocument();
            // Reads the skeleton that DoOutput has just written, in the encoding its declaration
            // names.
            xmlDoc.Load(xmlFile);
            NdfLog("Checkpoint: Main 1", 0, true, true);

            // DocumentElement is the Root element of the skeleton. Most metadata goes under the
            // SecurityDetective child, but guid and wrapItUp are appended to Root itself.
            XmlNode xmlRoot = xmlDoc.DocumentElement;
            XmlElement xmlSdf = xmlDoc.CreateElement("SecurityDetective");
            xmlRoot.AppendChild(xmlSdf);

            XmlElement xmlDllVersion = xmlDoc.CreateElement("Dll_Version");
            xmlSdf.AppendChild(xmlDllVersion);
            XmlText xmlDllVersionText = xmlDoc.CreateTextNode(DataCollection.version);
            xmlDllVersion.AppendChild(xmlDllVersionText);

            XmlElement xmlProtocol = xmlDoc.CreateElement("protocol");
            xmlSdf.AppendChild(xmlProtocol);
            XmlText xmlProtocolText = xmlDoc.CreateTextNode(DataCollection.protocol);
            xmlProtocol.AppendChild(xmlProtocolText);

            XmlElement xmlDateOfRun = xmlDoc.CreateElement("Run_date");
            xmlSdf.AppendChild(xmlDateOfRun);
            // runDate.ToString() uses the current culture's format; the two formatted strings that
            // follow come from DataCollection as they are.
            XmlText xmlDateOfRunText = xmlDoc.CreateTextNode(DataCollection.runDate.ToString());
            xmlDateOfRun.AppendChild(xmlDateOfRunText);

            XmlElement xmlDateFormatted = xmlDoc.CreateElement("runDateFormatted");
            xmlSdf.AppendChild(xmlDateFormatted);
            XmlText xmlDateFormattedText = xmlDoc.CreateTextNode(DataCollection.runDateFormatted);
            xmlDateFormatted.AppendChild(xmlDateFormattedText);

            XmlElement xmlDateFormattedUtc = xmlDoc.CreateElement("runDateFormattedUtc");
            xmlSdf.AppendChild(xmlDateFormattedUtc);
            XmlText xmlDateFormattedUtcText = xmlDoc.CreateTextNode(DataCollection.runDateFormattedUtc);
            xmlDateFormattedUtc.AppendChild(xmlDateFormattedUtcText);

            XmlElement xmlTimezone = xmlDoc.CreateElement("timezone");
            xmlSdf.AppendChild(xmlTimezone);
            XmlText xmlTimezoneText = xmlDoc.CreateTextNode(TimeZoneInfo.Local.Id);
            xmlTimezone.AppendChild(xmlTimezoneText);

            // This guid sits directly under Root, beside SecurityDetective. The same value is
            // repeated inside scanStats further down.
            XmlElement xmlGuid1 = xmlDoc.CreateElement("guid");
            xmlRoot.AppendChild(xmlGuid1);
            XmlText xmlGuidText1 = xmlDoc.CreateTextNode(DataCollection.guid);
            xmlGuid1.AppendChild(xmlGuidText1);

            XmlElement xmlCulture = xmlDoc.CreateElement("culture");
            xmlSdf.AppendChild(xmlCulture);
            XmlText xmlCultureText = xmlDoc.CreateTextNode(CultureInfo.CurrentCulture.Name);
            xmlCulture.AppendChild(xmlCultureText);

            XmlElement xmlComment = xmlDoc.CreateElement("comment");
            xmlSdf.AppendChild(xmlComment);
            XmlText xmlCommentText = xmlDoc.CreateTextNode(DataCollection.runDescription);
            xmlComment.AppendChild(xmlCommentText);

            // Also appended to Root rather than SecurityDetective; the value is
            // DataCollection.wrapItUp converted with ToString.
            XmlElement xmlWrapItUp = xmlDoc.CreateElement("wrapItUp");
            xmlRoot.AppendChild(xmlWrapItUp);
            XmlText xmlWrapItUpText = xmlDoc.CreateTextNode(DataCollection.wrapItUp.ToString());
            xmlWrapItUp.AppendChild(xmlWrapItUpText);

            // ran-as takes username, domain and machine from Environment, and ipaddresses, os,
            // identity and the admin flag from DataCollection.
            XmlElement xmlAsRunBy = xmlDoc.CreateElement("ran-as");
            xmlSdf.AppendChild(xmlAsRunBy);
            XmlElement xmlAsRunByUsername = xmlDoc.CreateElement("username");
            xmlAsRunBy.AppendChild(xmlAsRunByUsername);
            XmlText xmlAsRunByUsernameText = xmlDoc.CreateTextNode(Environment.UserName);
            xmlAsRunByUsername.AppendChild(xmlAsRunByUsernameText);
            XmlElement xmlAsRunByUserdomain = xmlDoc.CreateElement("userdomain");
            xmlAsRunBy.AppendChild(xmlAsRunByUserdomain);
            XmlText xmlAsRunByUserdomainText = xmlDoc.CreateTextNode(Environment.UserDomainName);
            xmlAsRunByUserdomain.AppendChild(xmlAsRunByUserdomainText);
            XmlElement xmlAsRunByMachine = xmlDoc.CreateElement("machine");
            xmlAsRunBy.AppendChild(xmlAsRunByMachine);
            XmlText xmlAsRunByMachineText = xmlDoc.CreateTextNode(Environment.MachineName);
            xmlAsRunByMachine.AppendChild(xmlAsRunByMachineText);
            XmlElement xmlAsRunByIpAddr = xmlDoc.CreateElement("ipaddresses");
            xmlAsRunBy.AppendChild(xmlAsRunByIpAddr);
            XmlText xmlAsRunByIpAddrText = xmlDoc.CreateTextNode(DataCollection.ipaddresses);
            xmlAsRunByIpAddr.AppendChild(xmlAsRunByIpAddrText);
            XmlElement xmlAsRunByOs = xmlDoc.CreateElement("os");
            xmlAsRunBy.AppendChild(xmlAsRunByOs);
            XmlText xmlAsRunByOsText = xmlDoc.CreateTextNode(DataCollection.os);
            xmlAsRunByOs.AppendChild(xmlAsRunByOsText);
            XmlElement xmlAsRunByIdentity = xmlDoc.CreateElement("identity");
            xmlAsRunBy.AppendChild(xmlAsRunByIdentity);
            XmlText xmlAsRunByIdentityText = xmlDoc.CreateTextNode(DataCollection.fullIdentity);
            xmlAsRunByIdentity.AppendChild(xmlAsRunByIdentityText);
            XmlElement xmlAsRunByHasAdminRights = xmlDoc.CreateElement("hasAdminRights");
            xmlAsRunBy.AppendChild(xmlAsRunByHasAdminRights);
            // bool.ToString yields "True" or "False", unlike the "yes"/"no" text that AddYesNo
            // writes for run-options.
            XmlText xmlAsRunByHasAdminRightsText = xmlDoc.CreateTextNode(DataCollection.hasAdminRights.ToString());
            xmlAsRunByHasAdminRights.AppendChild(xmlAsRunByHasAdminRightsText);

            XmlElement xmlScanStats = xmlDoc.CreateElement("scanStats");
            xmlSdf.AppendChild(xmlScanStats);
            XmlElement xmlGuid2 = xmlDoc.CreateElement("guid");
            xmlScanStats.AppendChild(xmlGuid2);
            XmlText xmlGuidText2 = xmlDoc.CreateTextNode(DataCollection.guid);
            xmlGuid2.AppendChild(xmlGuidText2);
            XmlElement xmlScanType = xmlDoc.CreateElement("scanType");
            xmlScanStats.AppendChild(xmlScanType);
            XmlText xmlScanTypeText = xmlDoc.CreateTextNode("sdf");
            xmlScanType.AppendChild(xmlScanTypeText);
            // The two-second pause comes before endUtc is taken, so it is counted in
            // elapsedSeconds.
            Thread.Sleep(2000);
            endUtc = DateTime.UtcNow;
            TimeSpan ss = endUtc.Subtract(startUtc);
            XmlElement xmlScanElapsedSeconds = xmlDoc.CreateElement("elapsedSeconds");
            xmlScanStats.AppendChild(xmlScanElapsedSeconds);
            // Math.Round with no mode rounds halves to even. An interval of 47.6 s gives "48",
            // while 2.5 s gives "2".
            XmlText xmlScanElapsedSecondsText = xmlDoc.CreateTextNode(Math.Round(ss.TotalSeconds, 0).ToString());
            xmlScanElapsedSeconds.AppendChild(xmlScanElapsedSecondsText);
            // The element variable is reused for a second "os" element inside scanStats. Its text
            // comes from SqliteOutput.GetOs(), not DataCollection.os, which fills ran-as/os.
            xmlScanElapsedSeconds = xmlDoc.CreateElement("os");
            xmlScanStats.AppendChild(xmlScanElapsedSeconds);
            xmlScanElapsedSecondsText = xmlDoc.CreateTextNode(SqliteOutput.GetOs());
            xmlScanElapsedSeconds.AppendChild(xmlScanElapsedSecondsText);

            // optionsPassed
            XmlElement xmlOptionsGiven = xmlDoc.CreateElement("run-options");
            // Each option flag becomes a child whose text is "yes" or "no", in the order listed.
            xmlSdf.AppendChild(xmlOptionsGiven);
            AddYesNo(xmlDoc, xmlOptionsGiven, "nolog", DataCollection.nolog);
            AddYesNo(xmlDoc, xmlOptionsGiven, "testports", DataCollection.testPorts);
            AddYesNo(xmlDoc, xmlOptionsGiven, "testurls", DataCollection.testUrls);
            AddYesNo(xmlDoc, xmlOptionsGiven, "policies", DataCollection.policies);
            AddYesNo(xmlDoc, xmlOptionsGiven, "screensaver", DataCollection.screensaver);
            AddYesNo(xmlDoc, xmlOptionsGiven, "usb", DataCollection.usb);
            AddYesNo(xmlDoc, xmlOptionsGiven, "wifi", DataCollection.wifi);
            AddYesNo(xmlDoc, xmlOptionsGiven, "internet", DataCollection.internet);
            AddYesNo(xmlDoc, xmlOptionsGiven, "skipentertainment", DataCollection.skipentertainment);
            AddYesNo(xmlDoc, xmlOptionsGiven, "skipporn", DataCollection.skipporn);
            AddYesNo(xmlDoc, xmlOptionsGiven, "skipshareware", DataCollection.skipshareware);
            AddYesNo(xmlDoc, xmlOptionsGiven, "skipsocialmedia", DataCollection.skipsocialmedia);
            AddYesNo(xmlDoc, xmlOptionsGiven, "skipwarez", DataCollection.skipwarez);
            AddYesNo(xmlDoc, xmlOptionsGiven, "skipwebmail", DataCollection.skipwebmail);
            AddYesNo(xmlDoc, xmlOptionsGiven, "frompush", DataCollection.fromPush);
            // The two abds values are stored as text. They are also the condition for including
            // abds.log among the logs below.
            XmlElement xmlAbdsSiteKey = xmlDoc.CreateElement("abdsSiteKey");
            xmlOptionsGiven.AppendChild(xmlAbdsSiteKey);
            XmlText xmlAbdsSiteKeyText = xmlDoc.CreateTextNode(DataCollection.abdsSiteKey);
            xmlAbdsSiteKey.AppendChild(xmlAbdsSiteKeyText);
            XmlElement xmlAbdsScanId = xmlDoc.CreateElement("abdsScanId");
            xmlOptionsGiven.AppendChild(xmlAbdsScanId);
            XmlText xmlAbdsScanIdText = xmlDoc.CreateTextNode(DataCollection.abdsScanId);
            xmlAbdsScanId.AppendChild(xmlAbdsScanIdText);

            NdfLog("Checkpoint: Main 2", 0, true, true);
            // Each module appends its own section under SecurityDetective only when its flag is
            // set, and the call order fixes the section order. None of these calls is wrapped in a
            // try, so a module that throws ends this pass.
            if (DataCollection.testPorts) TestOutboundPorts.AddXml(ref xmlDoc, xmlSdf);
            NdfLog("Checkpoint: Main 3", 0, true, true);
            if (DataCollection.testUrls) TestUrls.AddXml(ref xmlDoc, xmlSdf);
            NdfLog("Checkpoint: Main 4", 0, true, true);
            if (DataCollection.policies) PoliciesDetection.AddXml(ref xmlDoc, xmlSdf);
            NdfLog("Checkpoint: Main 4a", 0, true, true);
            if (DataCollection.screensaver) ScreenSaverDetection.AddXml(ref xmlDoc, xmlSdf);
            NdfLog("Checkpoint: Main 4b", 0, true, true);
            if (DataCollection.usb) UsbDetection.AddXml(ref xmlDoc, xmlSdf);
            NdfLog("Checkpoint: Main 4c", 0, true, true);
            if (DataCollection.internet) InternetConnection.AddXml(ref xmlDoc, xmlSdf);
            NdfLog("Checkpoint: Main 4d", 0, true, true);

            // logs
            if (!DataCollection.nolog)
            {
                // Each log is read in its own try, so one unreadable file does not drop the
                // others. The log and logName elements are appended before the read, so a failed
                // read still leaves a log entry with its name and an empty data element.
                try
                {
                    XmlElement xmlLogs = xmlDoc.CreateElement("logs");
                    xmlSdf.AppendChild(xmlLogs);
                    try
                    {
                        string logName = "securityDetectiveUrls.log";
                        XmlElement log = xmlDoc.CreateElement("log");
                        xmlLogs.AppendChild(log);
                        XmlElement logNameEl = xmlDoc.CreateElement("logName");
                        log.AppendChild(logNameEl);
                        XmlText logNameText = xmlDoc.CreateTextNode(logName);
                        logNameEl.AppendChild(logNameText);
                        logNameEl = xmlDoc.CreateElement("data");
                        log.AppendChild(logNameEl);
                        // The file is read from workdir. Its text is wrapped in CDATA so that
                        // markup characters in the log stay literal instead of being parsed.
                        string data = Utility.MyUtility.QuickRead2(DataCollection.workdir + "\\" + logName, "");
                        XmlCDataSection cdataSection = xmlDoc.CreateCDataSection(data);
                        logNameEl.AppendChild(cdataSection);
                    }
                    catch (Exception e)
                    {
                        NdfLog(e.ToString(), 0, true, true);
                    }
                    try
                    {
                        string logName = "securityDetectivePorts.log";
                        XmlElement log = xmlDoc.CreateElement("log");
                        xmlLogs.AppendChild(log);
                        XmlElement logNameEl = xmlDoc.CreateElement("logName");
                        log.AppendChild(logNameEl);
                        XmlText logNameText = xmlDoc.CreateTextNode(logName);
                        logNameEl.AppendChild(logNameText);
                        logNameEl = xmlDoc.CreateElement("data");
                        log.AppendChild(logNameEl);
                        string data = Utility.MyUtility.QuickRead2(DataCollection.workdir + "\\" + logName, "");
                        XmlCDataSection cdataSection = xmlDoc.CreateCDataSection(data);
                        logNameEl.AppendChild(cdataSection);
                    }
                    catch (Exception e)
                    {
                        NdfLog(e.ToString(), 0, true, true);
                    }
                    try
                    {
                        string logName = "securityDetectivePolicies.log";
                        XmlElement log = xmlDoc.CreateElement("log");
                        xmlLogs.AppendChild(log);
                        XmlElement logNameEl = xmlDoc.CreateElement("logName");
                        log.AppendChild(logNameEl);
                        XmlText logNameText = xmlDoc.CreateTextNode(logName);
                        logNameEl.AppendChild(logNameText);
                        logNameEl = xmlDoc.CreateElement("data");
                        log.AppendChild(logNameEl);
                        string data = Utility.MyUtility.QuickRead2(DataCollection.workdir + "\\" + logName, "");
                        XmlCDataSection cdataSection = xmlDoc.CreateCDataSection(data);
                        logNameEl.AppendChild(cdataSection);
                    }
                    catch (Exception e)
                    {
                        NdfLog(e.ToString(), 0, true, true);
                    }
                    try
                    {
                        // The fourth entry uses the caller's logfile name, also resolved under
                        // workdir.
                        string logName = logfile;
                        XmlElement log = xmlDoc.CreateElement("log");
                        xmlLogs.AppendChild(log);
                        XmlElement logNameEl = xmlDoc.CreateElement("logName");
                        log.AppendChild(logNameEl);
                        XmlText logNameText = xmlDoc.CreateTextNode(logName);
                        logNameEl.AppendChild(logNameText);
                        logNameEl = xmlDoc.CreateElement("data");
                        log.AppendChild(logNameEl);
                        string data = Utility.MyUtility.QuickRead2(DataCollection.workdir + "\\" + logName, "");
                        XmlCDataSection cdataSection = xmlDoc.CreateCDataSection(data);
                        logNameEl.AppendChild(cdataSection);
                    }
                    catch (Exception e)
                    {
                        NdfLog(e.ToString(), 0, true, true);
                    }
                    // abds.log is added only when both the site key and the scan id are non-empty
                    // strings.
                    if (DataCollection.abdsSiteKey != "" && DataCollection.abdsScanId != "")
                    {
                        try
                        {
                            string logName = "abds.log";
                            XmlElement log = xmlDoc.CreateElement("log");
                            xmlLogs.AppendChild(log);
                            XmlElement logNameEl = xmlDoc.CreateElement("logName");
                            log.AppendChild(logNameEl);
                            XmlText logNameText = xmlDoc.CreateTextNode(logName);
                            logNameEl.AppendChild(logNameText);
                            logNameEl = xmlDoc.CreateElement("data");
                            log.AppendChild(logNameEl);
                            string data = Utility.MyUtility.QuickRead2(DataCollection.workdir + "\\" + logName, "");
                            XmlCDataSection cdataSection = xmlDoc.CreateCDataSection(data);
                            logNameEl.AppendChild(cdataSection);
                        }
                        catch (Exception e)
                        {
                            NdfLog(e.ToString(), 0, true, true);
                        }
                    }
                }
                catch (Exception e)
                {
                    NdfLog(e.ToString(), 0, true, true);
                }
            }

            // Serializes the finished tree into sb1 through CustomXmlWriter, which removes
            // characters that cannot be encoded as UTF-8 from element text. sb1 is the only source
            // for both the saved XML copy and the encoded output.
            StringBuilder sb1 = new StringBuilder();
            StringWriter sw1 = new StringWriter(sb1);
            CustomXmlWriter cw = new CustomXmlWriter(sw1);
            // XmlTextWriter refuses CDATA text that contains the sequence "]]>", so a log
            // containing it makes this call throw and ends the pass.
            xmlDoc.WriteTo(cw);
            cw.Flush();
            cw.Close();
            sw1.Flush();
            sw1.Close();
            NdfLog("Checkpoint: Main 5", 0, true, true);

            // With savexml, the serialized string is parsed again and saved over the skeleton
            // path, so the plain XML stays on disk. Otherwise the skeleton file is deleted and
            // only the encoded output remains.
            if (DataCollection.savexml)
            {
                XmlDocument xmlDoc2 = new XmlDocument();
                xmlDoc2.LoadXml(sb1.ToString());
                xmlDoc2.Save(xmlFile);
            }
            else File.Delete(xmlFile);
            NdfLog("Checkpoint: Main 6", 0, true, true);

            // b64Only selects plain base64 through B64Text; otherwise the text goes through
            // EncryptFIPS.
            string str = "";
            if (DataCollection.b64Only)
            {
                str = Utility.MyUtility.B64Text(sb1.ToString());
            }
            else
            {
                str = Utility.EncryptionUtil.EncryptFIPS(sb1.ToString());
            }

            // The output always goes to workdir\outbase.sdf, even on the UTF-16 retry whose
            // skeleton lives in the current directory. CreateText creates the file or overwrites
            // an existing one.
            string sdfFile = DataCollection.workdir + "\\" + outbase + ".sdf";
            FileInfo f = new FileInfo(sdfFile);
            StreamWriter w = f.CreateText();
            w.Write(str);
            w.Close();
            NdfLog("Checkpoint: Main 7", 0, true, true);

            NdfLog("Checkpoint: Main End", 0, true, true);
        }

        /// <summary>
        /// Appends an element named elementName whose text is "yes" when val is true and "no"
        /// otherwise. CreateElement throws if elementName is not a valid XML name.
        /// </summary>
        public static void AddYesNo(XmlDocument xmlDoc, XmlElement parent, string elementName, bool val)
        {
            XmlElement xmlSolVersion = xmlDoc.CreateElement(elementName);
            parent.AppendChild(xmlSolVersion);
            XmlText xmlSolVersionText = null;
            if (val) xmlSolVersionText = xmlDoc.CreateTextNode("yes");
            else xmlSolVersionText = xmlDoc.CreateTextNode("no");
            xmlSolVersion.AppendChild(xmlSolVersionText);
        }

        /// <summary>
        /// Same two-pass flow as DoOutput, but it logs to wifiGeneration.txt through ndfTwWifi. The
        /// skeleton and the .wdf output go under outdir instead of workdir.
        /// </summary>
        public static void DoOutputForWifi(string outdir, string outbase, string logfile)
        {
            ndfTwWifi = new StreamWriter(DataCollection.workdir + "\\wifiGeneration.txt");
            try
            {
                NdfLog("Start", 0, true, true, ndfTwWifi);
                NdfLog("Outbase: " + outbase, 0, true, true, ndfTwWifi);
                NdfLog("CWD: " + Directory.GetCurrentDirectory(), 0, true, true, ndfTwWifi);

                // For example, outdir "C:\out" and outbase "scan1" give C:\out\scan1.wdf.xml.
                string xmlFile = outdir + "\\" + outbase + ".wdf.xml";
                var xmlWriter = new XmlTextWriter(xmlFile, Encoding.UTF8);
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                xmlWriter.WriteStartElement("Root");
                xmlWriter.Close();

                bool useUnicode = false;
                try
                {
                    DoOutputMainWifi(outdir, outbase, logfile, xmlFile);
                    useUnicode = true;
                }
                catch (Exception e)
                {
                    // Failures share utf8-error.txt and utf16-error.txt in the current directory
                    // with the security run.
                    Utility.MyUtility.QuickLog(e.ToString(), ".", "utf8-error.txt");
                }
                if (!useUnicode)
                {
                    try
                    {
                        // The fallback uses the same outbase + ".xml" name in the current
                        // directory as DoOutput's fallback.
                        xmlFile = outbase + ".xml";
                        xmlWriter = new XmlTextWriter(xmlFile, Encoding.Unicode);
                        xmlWriter.Formatting = Formatting.Indented;
                        xmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-16'");
                        xmlWriter.WriteStartElement("Root");
                        xmlWriter.Close();
                        DoOutputMainWifi(outdir, outbase, logfile, xmlFile);
                    }
                    catch (Exception e)
                    {
                        Utility.MyUtility.QuickLog(e.ToString(), ".", "utf16-error.txt");
                    }
                }
                NdfLog("End", 0, true, true, ndfTwWifi);
            }
            catch (Exception e)
            {
                NdfLog(e.ToString(), 0, true, true, ndfTwWifi);
            }
            ndfTwWifi.Flush();
            ndfTwWifi.Close();
        }
        /// <summary>
        /// Writes the same header block as DoOutputMain under a WifiDetective element, with guid
        /// and wrapItUp again at Root level. There are no scanStats, run-options or logs sections.
        /// Serialization and the savexml handling match DoOutputMain.
        /// </summary>
        public static void DoOutputMainWifi(string outdir, string outbase, string logfile, string xmlFile)
        {
            NdfLog("Checkpoint: Start Main", 0, true, true, ndfTwWifi);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(xmlFile);
            NdfLog("Checkpoint: Main 1", 0, true, true, ndfTwWifi);

            XmlNode xmlRoot = xmlDoc.DocumentElement;
            XmlElement xmlSdf = xmlDoc.CreateElement("WifiDetective");
            xmlRoot.AppendChild(xmlSdf);

            XmlElement xmlDllVersion = xmlDoc.CreateElement("Dll_Version");
            xmlSdf.AppendChild(xmlDllVersion);
            XmlText xmlDllVersionText = xmlDoc.CreateTextNode(DataCollection.version);
            xmlDllVersion.AppendChild(xmlDllVersionText);

            XmlElement xmlProtocol = xmlDoc.CreateElement("protocol");
            xmlSdf.AppendChild(xmlProtocol);
            XmlText xmlProtocolText = xmlDoc.CreateTextNode(DataCollection.protocol);
            xmlProtocol.AppendChild(xmlProtocolText);

            XmlElement xmlDateOfRun = xmlDoc.CreateElement("Run_date");
            xmlSdf.AppendChild(xmlDateOfRun);
            XmlText xmlDateOfRunText = xmlDoc.CreateTextNode(DataCollection.runDate.ToString());
            xmlDateOfRun.AppendChild(xmlDateOfRunText);

            XmlElement xmlDateFormatted = xmlDoc.CreateElement("runDateFormatted");
            xmlSdf.AppendChild(xmlDateFormatted);
            XmlText xmlDateFormattedText = xmlDoc.CreateTextNode(DataCollection.runDateFormatted);
            xmlDateFormatted.AppendChild(xmlDateFormattedText);

            XmlElement xmlDateFormattedUtc = xmlDoc.CreateElement("runDateFormattedUtc");
            xmlSdf.AppendChild(xmlDateFormattedUtc);
            XmlText xmlDateFormattedUtcText = xmlDoc.CreateTextNode(DataCollection.runDateFormattedUtc);
            xmlDateFormattedUtc.AppendChild(xmlDateFormattedUtcText);

            XmlElement xmlTimezone = xmlDoc.CreateElement("timezone");
            xmlSdf.AppendChild(xmlTimezone);
            XmlText xmlTimezoneText = xmlDoc.CreateTextNode(TimeZoneInfo.Local.Id);
            xmlTimezone.AppendChild(xmlTimezoneText);

            XmlElement xmlGuid1 = xmlDoc.CreateElement("guid");
            xmlRoot.AppendChild(xmlGuid1);
            XmlText xmlGuidText1 = xmlDoc.CreateTextNode(DataCollection.guid);
            xmlGuid1.AppendChild(xmlGuidText1);

            XmlElement xmlCulture = xmlDoc.CreateElement("culture");
            xmlSdf.AppendChild(xmlCulture);
            XmlText xmlCultureText = xmlDoc.CreateTextNode(CultureInfo.CurrentCulture.Name);
            xmlCulture.AppendChild(xmlCultureText);

            XmlElement xmlComment = xmlDoc.CreateElement("comment");
            xmlSdf.AppendChild(xmlComment);
            XmlText xmlCommentText = xmlDoc.CreateTextNode(DataCollection.runDescription);
            xmlComment.AppendChild(xmlCommentText);

            XmlElement xmlWrapItUp = xmlDoc.CreateElement("wrapItUp");
            xmlRoot.AppendChild(xmlWrapItUp);
            XmlText xmlWrapItUpText = xmlDoc.CreateTextNode(DataCollection.wrapItUp.ToString());
            xmlWrapItUp.AppendChild(xmlWrapItUpText);

            XmlElement xmlAsRunBy = xmlDoc.CreateElement("ran-as");
            xmlSdf.AppendChild(xmlAsRunBy);
            XmlElement xmlAsRunByUsername = xmlDoc.CreateElement("username");
            xmlAsRunBy.AppendChild(xmlAsRunByUsername);
            XmlText xmlAsRunByUsernameText = xmlDoc.CreateTextNode(Environment.UserName);
            xmlAsRunByUsername.AppendChild(xmlAsRunByUsernameText);
            XmlElement xmlAsRunByUserdomain = xmlDoc.CreateElement("userdomain");
            xmlAsRunBy.AppendChild(xmlAsRunByUserdomain);
            XmlText xmlAsRunByUserdomainText = xmlDoc.CreateTextNode(Environment.UserDomainName);
            xmlAsRunByUserdomain.AppendChild(xmlAsRunByUserdomainText);
            XmlElement xmlAsRunByMachine = xmlDoc.CreateElement("machine");
            xmlAsRunBy.AppendChild(xmlAsRunByMachine);
            XmlText xmlAsRunByMachineText = xmlDoc.CreateTextNode(Environment.MachineName);
            xmlAsRunByMachine.AppendChild(xmlAsRunByMachineText);
            XmlElement xmlAsRunByIpAddr = xmlDoc.CreateElement("ipaddresses");
            xmlAsRunBy.AppendChild(xmlAsRunByIpAddr);
            XmlText xmlAsRunByIpAddrText = xmlDoc.CreateTextNode(DataCollection.ipaddresses);
            xmlAsRunByIpAddr.AppendChild(xmlAsRunByIpAddrText);
            XmlElement xmlAsRunByOs = xmlDoc.CreateElement("os");
            xmlAsRunBy.AppendChild(xmlAsRunByOs);
            XmlText xmlAsRunByOsText = xmlDoc.CreateTextNode(DataCollection.os);
            xmlAsRunByOs.AppendChild(xmlAsRunByOsText);
            XmlElement xmlAsRunByIdentity = xmlDoc.CreateElement("identity");
            xmlAsRunBy.AppendChild(xmlAsRunByIdentity);
            XmlText xmlAsRunByIdentityText = xmlDoc.CreateTextNode(DataCollection.fullIdentity);
            xmlAsRunByIdentity.AppendChild(xmlAsRunByIdentityText);
            XmlElement xmlAsRunByHasAdminRights = xmlDoc.CreateElement("hasAdminRights");
            xmlAsRunBy.AppendChild(xmlAsRunByHasAdminRights);
            XmlText xmlAsRunByHasAdminRightsText = xmlDoc.CreateTextNode(DataCollection.hasAdminRights.ToString());
            xmlAsRunByHasAdminRights.AppendChild(xmlAsRunByHasAdminRightsText);

            NdfLog("Checkpoint: Main 2", 0, true, true, ndfTwWifi);
            // Wifi sections are added only when DataCollection.wifi is set, with WifiDetection
            // before WifiEvents. An exception from either ends this pass.
            if (DataCollection.wifi) {
                WifiDetection.AddXml(ref xmlDoc, xmlSdf);
                WifiEvents.AddXml(ref xmlDoc, xmlSdf);
            }
            NdfLog("Checkpoint: Main 4", 0, true, true, ndfTwWifi);

            StringBuilder sb1 = new StringBuilder();
            StringWriter sw1 = new StringWriter(sb1);
            CustomXmlWriter cw = new CustomXmlWriter(sw1);
            xmlDoc.WriteTo(cw);
            cw.Flush();
            cw.Close();
            sw1.Flush();
            sw1.Close();
            NdfLog("Checkpoint: Main 5", 0, true, true, ndfTwWifi);

            if (DataCollection.savexml)
            {
                XmlDocument xmlDoc2 = new XmlDocument();
                xmlDoc2.LoadXml(sb1.ToString());
                xmlDoc2.Save(xmlFile);
            }
            else File.Delete(xmlFile);
            NdfLog("Checkpoint: Main 6", 0, true, true, ndfTwWifi);

            // This path always uses Encrypt; b64Only and EncryptFIPS are not consulted here. The
            // result is written to outdir\outbase.wdf, created or overwritten.
            string str = Utility.EncryptionUtil.Encrypt(sb1.ToString());
            string sdfFile = outdir + "\\" + outbase + ".wdf";
            FileInfo f = new FileInfo(sdfFile);
            StreamWriter w = f.CreateText();
            w.Write(str);
            w.Close();
            NdfLog("Checkpoint: Main End", 0, true, true, ndfTwWifi);
        }

        /// <summary>
        /// An XmlTextWriter that filters string content before writing; its three constructors
        /// simply pass through to the base writer.
        /// </summary>
        public class CustomXmlWriter : XmlTextWriter
        {
            public CustomXmlWriter(TextWriter writer) : base(writer) { }
            public CustomXmlWriter(Stream stream, Encoding encoding) : base(stream, encoding) { }
            public CustomXmlWriter(string file, Encoding encoding) : base(file, encoding) { }

            /// <summary>
            /// XmlDocument.WriteTo sends element text through this override. CDATA sections are
            /// written through a different writer method and are not filtered here.
            /// </summary>
            public override void WriteString(string text)
            {
                var sourceEncoding = Encoding.GetEncoding("UTF-8", new EncoderReplacementFallback(""), new DecoderReplacementFallback(""));
                byte[] stringBytes = sourceEncoding.GetBytes(text);
                string safeUTF8String = sourceEncoding.GetString(stringBytes);
                base.WriteString(safeUTF8String);
            }
        }
    }
}
