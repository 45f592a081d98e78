/*
 * Reads assessment records from the SQLite database held in db and turns them into values for
 * reports. These include per-computer logon events split into interactive, remote and network
 * lists, per-user totals built from those lists, MAC-to-address mappings gathered from several NIC
 * and scan tables, and network mask and CIDR strings for computers. GetLogonEventsForComputer
 * produces LogonEvent lists that GetRowsForLogonEvents sums into HistoryReportRow entries keyed by
 * lowercased user. GetMacAddressMapping fills the shared macAddressMapping field through
 * AddMacAddresses, which keeps the first entry seen for each normalized MAC, so the order in which
 * tables are read decides which host wins. The netmask readers pass their raw values through the
 * static GetNetMaskAndCIDR, and the other static helpers translate interface type numbers and
 * split address strings.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using NetworkAssessment.Security.SQLite.Data;
using NetworkDetectiveHelper;
using NetworkAssessment.Util;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Retrieves the logon events for a given computer from the events database.
        /// </summary>
        /// <param name="onlyMostRecent5000">If true and the computer has at least the user limit of events, only the most recent ones are read.</param>
        /// <param name="computerId">Id of the computer whose events will be retrieved.</param>
        /// <param name="onlyFailedAttempts">If true, only failed logon attempts will be returned.</param>
        /// <param name="interactiveEvents">Receives the interactive logon events.</param>
        /// <param name="remoteEvents">Receives the remote logon events.</param>
        /// <param name="networkEvents">Receives the network logon events.</param>
        /// <param name="had5000">Set to true when the user limit of events was reached.</param>
        public void GetLogonEventsForComputer (bool onlyMostRecent5000, Int32 computerId, bool onlyFailedAttempts, ref List<LogonEvent> interactiveEvents,
            ref List<LogonEvent> remoteEvents, ref List<LogonEvent> networkEvents, ref bool had5000)
        {
            // The ref lists are replaced with new instances rather than cleared, so any list the
            // caller passed in is left untouched and the caller ends up holding three fresh lists.
            interactiveEvents = new List<LogonEvent>();
            remoteEvents = new List<LogonEvent>();
            networkEvents = new List<LogonEvent>();
            // Default query: every logon row for the computer except event 4648, restricted to the
            // listed logon types or to rows whose type is the text 'empty' and whose process name
            // ends with winlogon.exe. Results are ordered by domain, then account, ignoring case.
            String command = "select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, id from logonEvents where computerId = " + computerId.ToString() + " and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')) order by accountDomain COLLATE NOCASE, accountName COLLATE NOCASE";
            // For failed attempts only, the same filter also drops event ids 528, 540 and 4624,
            // the three ids that the reading loop below treats as not failed.
            if (onlyFailedAttempts)
                command = "select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, id from logonEvents where computerId = " + computerId.ToString() + " and eventId <> 528 and eventId <> 540 and eventId <> 4624 and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')) order by accountDomain COLLATE NOCASE, accountName COLLATE NOCASE";

            // had5000 is assigned only inside this branch; when onlyMostRecent5000 is false it
            // keeps whatever value the caller passed in.
            if (onlyMostRecent5000)
            {
                // A separate count query decides whether the cap applies; it receives the same
                // onlyFailedAttempts flag as the query variant chosen above.
                int count = GetLogonEventsForComputerCount(computerId, onlyFailedAttempts);
                // The flag compares against USER_BEHAVIOR_ANALYSIS_USER_LIMIT, while the capped
                // query below uses the literal 5000, so the threshold and the row limit are
                // separate values that must be changed together.
                had5000 = count >= USER_BEHAVIOR_ANALYSIS_USER_LIMIT;
                if (had5000)
                {
                    // Capped query: the same filters, ordered by newestTime cast as date in
                    // descending order, keeping at most 5000 rows. newestTime is selected here so
                    // the ordering can use it; the outer query below drops it again.
                    String baseCommand = "select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, id, newestTime from logonEvents where computerId = " + computerId.ToString() + " and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')) order by CAST(newestTime as date) desc limit 5000";
                    if (onlyFailedAttempts)
                    {
                        baseCommand = "select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, id, newestTime from logonEvents where computerId = " + computerId.ToString() + " and eventId <> 528 and eventId <> 540 and eventId <> 4624 and eventId <> 4648 and (logonType = 2 or logonType = 3 or logonType = 7 or logonType = 8 or logonType = 9 or logonType = 10 or logonType = 11 or (logonType = 'empty' and processName like '%winlogon.exe')) order by CAST(newestTime as date) desc limit 5000";
                    }
                    // The capped set is wrapped in an outer select that returns the same eight
                    // columns as the uncapped query and restores the domain-then-account ordering,
                    // so the reading loop does not depend on which variant ran. Example: with 7000
                    // matching rows, the 5000 with the latest newestTime are kept and then
                    // re-sorted by name.
                    command = "select accountName, accountDomain, logonType, count, countLastDay, countLastWeek, eventId, id from (" + baseCommand +
                        ") order by accountDomain COLLATE NOCASE, accountName COLLATE NOCASE";
                }
            }


            DataTable table = new DataTable();
            String error = db.GetDataTable(command, ref table);
            // Columns are read by position, 0 through 7, which matches the select list of every
            // variant built above; reordering any select list requires updating these indexes.
            foreach (DataRow row in table.Rows)
            {
                LogonEvent le = new LogonEvent();
                le.AccountName = SQLiteDatabase.GetStringFromDataRow(row, 0);
                // The stored domain is shortened through ReplaceDomainNameWithShortName against
                // the list from GetDomains, which is requested again for every row.
                le.accountDomain = ReplaceDomainNameWithShortName(SQLiteDatabase.GetStringFromDataRow(row, 1), GetDomains());
                le.logonType = SQLiteDatabase.GetStringFromDataRow(row, 2);
                le.Count = SQLiteDatabase.GetIntFromDataRow(row, 3);
                le.countLastDay = SQLiteDatabase.GetIntFromDataRow(row, 4);
                le.countLastWeek = SQLiteDatabase.GetIntFromDataRow(row, 5);
                le.eventId = SQLiteDatabase.GetIntFromDataRow(row, 6);
                le.Id = SQLiteDatabase.GetIntFromDataRow(row, 7);
                // Rows admitted by the winlogon.exe clause carry the text 'empty' as their type;
                // relabeling them as 10 lets the failed test below accept them and sends them to
                // the remote list.
                if (le.logonType == "empty")
                    le.logonType = "10";
                // An event is marked failed when its id is not 528, 540 or 4624 and its type is
                // one of the seven accepted strings, so for those types the outcome depends only
                // on the event id. Example: id 4625 with type 3 is failed; id 4624 with type 3 is
                // not.
                if (le.eventId != 528 && le.eventId != 540 && le.eventId != 4624 && (le.logonType == "2" || le.logonType == "3" || le.logonType == "10" || le.logonType == "7" || le.logonType == "8" || le.logonType == "9" || le.logonType == "11"))
                {
                    le.failed = true;
                }

                // Types 2, 7 and 11 go to the interactive list, 10 (including relabeled winlogon
                // rows) to remote, and 3, 8 and 9 to network; a row whose type text matches none
                // of these strings is dropped. Each list keeps the domain-then-account order of
                // the query.
                if (le.logonType == "2" || le.logonType == "7" || le.logonType =="11")
                    interactiveEvents.Add(le);
                else if (le.logonType == "10")
                    remoteEvents.Add(le);
                else if (le.logonType == "3" || le.logonType == "8" || le.logonType == "9")
                    networkEvents.Add(le);
            }
        }

        /// <summary>
        /// Transform logon events into dictionaryu of HistoryReportRow's organized by username.
        /// This is a static method so AssessmentData doesn't have to exist to access it.
        /// </summary>
        /// <param name="eventList">The list of logon events to transform.</param>
        /// <returns>The transformed list.</returns>
        public static SortedDictionary<string, HistoryReportRow> GetRowsForLogonEvents(List<LogonEvent> eventList, AssessmentData data)
        {
            // Keyed by the lowercased user name, so names differing only in case merge into one
            // row, and the result enumerates in key order.
            SortedDictionary<string, HistoryReportRow> rows = new SortedDictionary<string, HistoryReportRow>();

            foreach (LogonEvent logonEvent in eventList)
            {
                // The key text is the short domain name, a backslash and the account, or the bare
                // account when the short name is empty. Example: a domain mapped to CORP with
                // account bob gives CORP\bob. data must be non-null because its GetDomains
                // supplies the domain list.
                String user = AssessmentData.ReplaceDomainNameWithShortName(logonEvent.accountDomain,data.GetDomains());
                if (user != "")
                    user += "\\";
                user += logonEvent.AccountName;
                // Accounts that NdHelper.IsSystemUser reports as system users are skipped before
                // any row is created, so they contribute to no totals.
                if (NdHelper.IsSystemUser(user,""))
                    continue;
                HistoryReportRow row = null;
                // The first event seen for a user creates the row and fixes Username with that
                // event's casing; later events with the same lowercased key reuse that row.
                if (!rows.ContainsKey(user.ToLower()))
                {
                    row = new HistoryReportRow();
                    row.Username = user;
                    if (NdHelper.IsSystemUser(user,""))
                    {
                        continue;
                    }
                    rows.Add(user.ToLower(), row);
                }
                // Counts are added rather than assigned because one user can have several
                // LogonEvent entries in the same list, for example for different types or event
                // ids.
                row = rows[user.ToLower()];
                // The failed flag set by GetLogonEventsForComputer chooses which three totals
                // grow. Example: for CORP\bob, a success event with Count 5, countLastDay 1,
                // countLastWeek 3 and a failed one with Count 2, 0, 2 give OverallSuccessfulLogins
                // 5, SuccessfulLogins24Hours 1, SuccessfulLogins7Days 3, OverallFailedLogins 2,
                // FailedLogins24Hours 0 and FailedLogins7Days 2.
                if (logonEvent.failed)
                {
                    row.OverallFailedLogins += logonEvent.Count;
                    row.FailedLogins24Hours += logonEvent.countLastDay;
                    row.FailedLogins7Days += logonEvent.countLastWeek;
                }
                else
                {
                    row.OverallSuccessfulLogins += logonEvent.Count;
                    row.SuccessfulLogins24Hours += logonEvent.countLastDay;
                    row.SuccessfulLogins7Days += logonEvent.countLastWeek;
                }
            }

            return rows;
        }

        /// <summary>
        /// Translates a MIB-II interface type number, given as decimal text, into its symbolic name
        /// for the values 1 through 272 listed in the chain below.
        /// </summary>
        public static String GetMib2InterfaceType(String ifnum)
        {
            // Matching is exact string comparison with no trimming or parsing, so " 6", "06", "0"
            // or any number above 272 fall through every test and are returned unchanged; a null
            // argument matches nothing and comes back as null.
            if (ifnum == "1")
                return "other";
            else if (ifnum == "2")
                return "regular1822";
            else if (ifnum == "3")
                return "hdh1822";
            else if (ifnum == "4")
                return "ddnX25";
            else if (ifnum == "5")
                return "rfc877x25";
            else if (ifnum == "6")
                return "ethernetCsmacd";
            else if (ifnum == "7")
                return "iso88023Csmacd";
            else if (ifnum == "8")
                return "iso88024TokenBus";
            else if (ifnum == "9")
                return "iso88025TokenRing";
            else if (ifnum == "10")
                return "iso88026Man";
            else if (ifnum == "11")
                return "starLan";
            else if (ifnum == "12")
                return "proteon10Mbit";
            else if (ifnum == "13")
                return "proteon80Mbit";
            else if (ifnum == "14")
                return "hyperchannel";
            else if (ifnum == "15")
                return "fddi";
            else if (ifnum == "16")
                return "lapb";
            else if (ifnum == "17")
                return "sdlc";
            else if (ifnum == "18")
                return "ds1";
            else if (ifnum == "19")
                return "e1";
            else if (ifnum == "20")
                return "basicISDN";
            else if (ifnum == "21")
                return "primaryISDN";
            else if (ifnum == "22")
                return "propPointToPointSerial";
            else if (ifnum == "23")
                return "ppp";
            else if (ifnum == "24")
                return "softwareLoopback";
            else if (ifnum == "25")
                return "eon";
            else if (ifnum == "26")
                return "ethernet3Mbit";
            else if (ifnum == "27")
                return "nsip";
            else if (ifnum == "28")
                return "slip";
            else if (ifnum == "29")
                return "ultra";
            else if (ifnum == "30")
                return "ds3";
            else if (ifnum == "31")
                return "sip";
            else if (ifnum == "32")
                return "frameRelay";
            else if (ifnum == "33")
                return "rs232";
            else if (ifnum == "34")
                return "para";
            else if (ifnum == "35")
                return "arcnet";
            else if (ifnum == "36")
                return "arcnetPlus";
            else if (ifnum == "37")
                return "atm";
            else if (ifnum == "38")
                return "miox25";
            else if (ifnum == "39")
                return "sonet";
            else if (ifnum == "40")
                return "x25ple";
            else if (ifnum == "41")
                return "iso88022llc";
            else if (ifnum == "42")
                return "localTalk";
            else if (ifnum == "43")
                return "smdsDxi";
            else if (ifnum == "44")
                return "frameRelayService";
            else if (ifnum == "45")
                return "v35";
            else if (ifnum == "46")
                return "hssi";
            else if (ifnum == "47")
                return "hippi";
            else if (ifnum == "48")
                return "modem";
            else if (ifnum == "49")
                return "aal5";
            else if (ifnum == "50")
                return "sonetPath";
            else if (ifnum == "51")
                return "sonetVT";
            else if (ifnum == "52")
                return "smdsIcip";
            else if (ifnum == "53")
                return "propVirtual";
            else if (ifnum == "54")
                return "propMultiplexor";
            else if (ifnum == "55")
                return "ieee80212";
            else if (ifnum == "56")
                return "fibreChannel";
            else if (ifnum == "57")
                return "hippiInterface";
            else if (ifnum == "58")
                return "frameRelayInterconnect";
            else if (ifnum == "59")
                return "aflane8023";
            else if (ifnum == "60")
                return "aflane8025";
            else if (ifnum == "61")
                return "cctEmul";
            else if (ifnum == "62")
                return "fastEther";
            else if (ifnum == "63")
                return "isdn";
            else if (ifnum == "64")
                return "v11";
            else if (ifnum == "65")
                return "v36";
            else if (ifnum == "66")
                return "g703at64k";
            else if (ifnum == "67")
                return "g703at2mb";
            else if (ifnum == "68")
                return "qllc";
            else if (ifnum == "69")
                return "fastEtherFX";
            else if (ifnum == "70")
                return "channel";
            else if (ifnum == "71")
                return "ieee80211";
            else if (ifnum == "72")
                return "ibm370parChan";
            else if (ifnum == "73")
                return "escon";
            else if (ifnum == "74")
                return "dlsw";
            else if (ifnum == "75")
                return "isdns";
            else if (ifnum == "76")
                return "isdnu";
            else if (ifnum == "77")
                return "lapd";
            else if (ifnum == "78")
                return "ipSwitch";
            else if (ifnum == "79")
                return "rsrb";
            else if (ifnum == "80")
                return "atmLogical";
            else if (ifnum == "81")
                return "ds0";
            else if (ifnum == "82")
                return "ds0Bundle";
            else if (ifnum == "83")
                return "bsc";
            else if (ifnum == "84")
                return "async";
            else if (ifnum == "85")
                return "cnr";
            else if (ifnum == "86")
                return "iso88025Dtr";
            else if (ifnum == "87")
                return "eplrs";
            else if (ifnum == "88")
                return "arap";
            else if (ifnum == "89")
                return "propCnls";
            else if (ifnum == "90")
                return "hostPad";
            else if (ifnum == "91")
                return "termPad";
            else if (ifnum == "92")
                return "frameRelayMPI";
            else if (ifnum == "93")
                return "x213";
            else if (ifnum == "94")
                return "adsl";
            else if (ifnum == "95")
                return "radsl";
            else if (ifnum == "96")
                return "sdsl";
            else if (ifnum == "97")
                return "vdsl";
            else if (ifnum == "98")
                return "iso88025CRFPInt";
            else if (ifnum == "99")
                return "myrinet";
            else if (ifnum == "100")
                return "voiceEM";
            else if (ifnum == "101")
                return "voiceFXO";
            else if (ifnum == "102")
                return "voiceFXS";
            else if (ifnum == "103")
                return "voiceEncap";
            else if (ifnum == "104")
                return "voiceOverIp";
            else if (ifnum == "105")
                return "atmDxi";
            else if (ifnum == "106")
                return "atmFuni";
            else if (ifnum == "107")
                return "atmIma";
            else if (ifnum == "108")
                return "pppMultilinkBundle";
            else if (ifnum == "109")
                return "ipOverCdlc";
            else if (ifnum == "110")
                return "ipOverClaw";
            else if (ifnum == "111")
                return "stackToStack";
            else if (ifnum == "112")
                return "virtualIpAddress";
            else if (ifnum == "113")
                return "mpc";
            else if (ifnum == "114")
                return "ipOverAtm";
            else if (ifnum == "115")
                return "iso88025Fiber";
            else if (ifnum == "116")
                return "tdlc";
            else if (ifnum == "117")
                return "gigabitEthernet";
            else if (ifnum == "118")
                return "hdlc";
            else if (ifnum == "119")
                return "lapf";
            else if (ifnum == "120")
                return "v37";
            else if (ifnum == "121")
                return "x25mlp";
            else if (ifnum == "122")
                return "x25huntGroup";
            else if (ifnum == "123")
                return "transpHdlc";
            else if (ifnum == "124")
                return "interleave";
            else if (ifnum == "125")
                return "fast";
            else if (ifnum == "126")
                return "ip";
            else if (ifnum == "127")
                return "docsCableMaclayer";
            else if (ifnum == "128")
                return "docsCableDownstream";
            else if (ifnum == "129")
                return "docsCableUpstream";
            else if (ifnum == "130")
                return "a12MppSwitch";
            else if (ifnum == "131")
                return "tunnel";
            else if (ifnum == "132")
                return "coffee";
            else if (ifnum == "133")
                return "ces";
            else if (ifnum == "134")
                return "atmSubInterface";
            else if (ifnum == "135")
                return "l2vlan";
            else if (ifnum == "136")
                return "l3ipvlan";
            else if (ifnum == "137")
                return "l3ipxvlan";
            else if (ifnum == "138")
                return "digitalPowerline";
            else if (ifnum == "139")
                return "mediaMailOverIp";
            else if (ifnum == "140")
                return "dtm";
            else if (ifnum == "141")
                return "dcn";
            else if (ifnum == "142")
                return "ipForward";
            else if (ifnum == "143")
                return "msdsl";
            else if (ifnum == "144")
                return "ieee1394";
            else if (ifnum == "145")
                return "if-gsn";
            else if (ifnum == "146")
                return "dvbRccMacLayer";
            else if (ifnum == "147")
                return "dvbRccDownstream";
            else if (ifnum == "148")
                return "dvbRccUpstream";
            else if (ifnum == "149")
                return "atmVirtual";
            else if (ifnum == "150")
                return "mplsTunnel";
            else if (ifnum == "151")
                return "srp";
            else if (ifnum == "152")
                return "voiceOverAtm";
            else if (ifnum == "153")
                return "voiceOverFrameRelay";
            else if (ifnum == "154")
                return "idsl";
            else if (ifnum == "155")
                return "compositeLink";
            else if (ifnum == "156")
                return "ss7SigLink";
            else if (ifnum == "157")
                return "propWirelessP2P";
            else if (ifnum == "158")
                return "frForward";
            else if (ifnum == "159")
                return "rfc1483";
            else if (ifnum == "160")
                return "usb";
            else if (ifnum == "161")
                return "ieee8023adLag";
            else if (ifnum == "162")
                return "bgppolicyaccounting";
            else if (ifnum == "163")
                return "frf16MfrBundle";
            else if (ifnum == "164")
                return "h323Gatekeeper";
            else if (ifnum == "165")
                return "h323Proxy";
            else if (ifnum == "166")
                return "mpls";
            else if (ifnum == "167")
                return "mfSigLink";
            else if (ifnum == "168")
                return "hdsl2";
            else if (ifnum == "169")
                return "shdsl";
            else if (ifnum == "170")
                return "ds1FDL";
            else if (ifnum == "171")
                return "pos";
            else if (ifnum == "172")
                return "dvbAsiIn";
            else if (ifnum == "173")
                return "dvbAsiOut";
            else if (ifnum == "174")
                return "plc";
            else if (ifnum == "175")
                return "nfas";
            else if (ifnum == "176")
                return "tr008";
            else if (ifnum == "177")
                return "gr303RDT";
            else if (ifnum == "178")
                return "gr303IDT";
            else if (ifnum == "179")
                return "isup";
            else if (ifnum == "180")
                return "propDocsWirelessMaclayer";
            else if (ifnum == "181")
                return "propDocsWirelessDownstream";
            else if (ifnum == "182")
                return "propDocsWirelessUpstream";
            else if (ifnum == "183")
                return "hiperlan2";
            else if (ifnum == "184")
                return "propBWAp2Mp";
            else if (ifnum == "185")
                return "sonetOverheadChannel";
            else if (ifnum == "186")
                return "digitalWrapperOverheadChannel";
            else if (ifnum == "187")
                return "aal2";
            else if (ifnum == "188")
                return "radioMAC";
            else if (ifnum == "189")
                return "atmRadio";
            else if (ifnum == "190")
                return "imt";
            else if (ifnum == "191")
                return "mvl";
            else if (ifnum == "192")
                return "reachDSL";
            else if (ifnum == "193")
                return "frDlciEndPt";
            else if (ifnum == "194")
                return "atmVciEndPt";
            else if (ifnum == "195")
                return "opticalChannel";
            else if (ifnum == "196")
                return "opticalTransport";
            else if (ifnum == "197")
                return "propAtm";
            else if (ifnum == "198")
                return "voiceOverCable";
            else if (ifnum == "199")
                return "infiniband";
            else if (ifnum == "200")
                return "teLink";
            else if (ifnum == "201")
                return "q2931";
            else if (ifnum == "202")
                return "virtualTg";
            else if (ifnum == "203")
                return "sipTg";
            else if (ifnum == "204")
                return "sipSig";
            else if (ifnum == "205")
                return "docsCableUpstreamChannel";
            else if (ifnum == "206")
                return "econet";
            else if (ifnum == "207")
                return "pon155";
            else if (ifnum == "208")
                return "pon622";
            else if (ifnum == "209")
                return "bridge";
            else if (ifnum == "210")
                return "linegroup";
            else if (ifnum == "211")
                return "voiceEMFGD";
            else if (ifnum == "212")
                return "voiceFGDEANA";
            else if (ifnum == "213")
                return "voiceDID";
            else if (ifnum == "214")
                return "mpegTransport";
            else if (ifnum == "215")
                return "sixToFour";
            else if (ifnum == "216")
                return "gtp";
            else if (ifnum == "217")
                return "pdnEtherLoop1";
            else if (ifnum == "218")
                return "pdnEtherLoop2";
            else if (ifnum == "219")
                return "opticalChannelGroup";
            else if (ifnum == "220")
                return "homepna";
            else if (ifnum == "221")
                return "gfp";
            else if (ifnum == "222")
                return "ciscoISLvlan";
            else if (ifnum == "223")
                return "actelisMetaLOOP";
            else if (ifnum == "224")
                return "fcipLink";
            else if (ifnum == "225")
                return "rpr";
            else if (ifnum == "226")
                return "qam";
            else if (ifnum == "227")
                return "lmp";
            else if (ifnum == "228")
                return "cblVectaStar";
            else if (ifnum == "229")
                return "docsCableMCmtsDownstream";
            else if (ifnum == "230")
                return "adsl2";
            else if (ifnum == "231")
                return "macSecControlledIF";
            else if (ifnum == "232")
                return "macSecUncontrolledIF";
            else if (ifnum == "233")
                return "aviciOpticalEther";
            else if (ifnum == "234")
                return "atmbond";
            else if (ifnum == "235")
                return "voiceFGDOS";
            else if (ifnum == "236")
                return "mocaVersion1";
            else if (ifnum == "237")
                return "ieee80216WMAN";
            else if (ifnum == "238")
                return "adsl2plus";
            else if (ifnum == "239")
                return "dvbRcsMacLayer";
            else if (ifnum == "240")
                return "dvbTdm";
            else if (ifnum == "241")
                return "dvbRcsTdma";
            else if (ifnum == "242")
                return "x86Laps";
            else if (ifnum == "243")
                return "wwanPP";
            else if (ifnum == "244")
                return "wwanPP2";
            else if (ifnum == "245")
                return "voiceEBS";
            else if (ifnum == "246")
                return "ifPwType";
            else if (ifnum == "247")
                return "ilan";
            else if (ifnum == "248")
                return "pip";
            else if (ifnum == "249")
                return "aluELP";
            else if (ifnum == "250")
                return "gpon";
            else if (ifnum == "251")
                return "vdsl2";
            else if (ifnum == "252")
                return "capwapDot11Profile";
            else if (ifnum == "253")
                return "capwapDot11Bss";
            else if (ifnum == "254")
                return "capwapWtpVirtualRadio";
            else if (ifnum == "255")
                return "bits";
            else if (ifnum == "256")
                return "docsCableUpstreamRfPort";
            else if (ifnum == "257")
                return "cableDownstreamRfPort";
            else if (ifnum == "258")
                return "vmwareVirtualNic";
            else if (ifnum == "259")
                return "ieee802154";
            else if (ifnum == "260")
                return "otnOdu";
            else if (ifnum == "261")
                return "otnOtu";
            else if (ifnum == "262")
                return "ifVfiType";
            else if (ifnum == "263")
                return "g9981";
            else if (ifnum == "264")
                return "g9982";
            else if (ifnum == "265")
                return "g9983";
            else if (ifnum == "266")
                return "aluEpon";
            else if (ifnum == "267")
                return "aluEponOnu";
            else if (ifnum == "268")
                return "aluEponPhysicalUni";
            else if (ifnum == "269")
                return "aluEponLogicalLink";
            else if (ifnum == "270")
                return "aluGponOnu";
            else if (ifnum == "271")
                return "aluGponPhysicalUni";
            else if (ifnum == "272")
                return "vmwareNicTeam";
            else
                return ifnum;
        }
        /// <summary>
        /// Constructs a Map of all known MAC addreses to their associated IP addresses
        /// and hostnames, based on records in the database.
        /// </summary>
        /// <returns>Mapping of all available records</returns>
        public Dictionary<String, MacAddressMap> GetMacAddressMapping()
        {
            // macAddressMapping is a field shared across calls and serves as a cache: once any
            // source has added an entry, later calls return the same dictionary without querying.
            // If every source produced nothing, it stays empty and the queries run again on the
            // next call. Callers receive the field itself, so changes they make are seen by later
            // calls.
            if (macAddressMapping.Count > 0)
            {
                return macAddressMapping;
            }

            // Each source is read in its own try block with an empty catch, so an exception in one
            // source ends only that source and the next still runs. Because AddMacAddresses keeps
            // the first entry for a MAC, this source, Windows NIC rows joined to the computer
            // name, takes precedence over every later one.
            try
            {
                DataTable table = new DataTable();
                // Empty MACs and the literal 'unknown' are filtered here in SQL; AddMacAddresses
                // repeats the check, ignoring case, for sources that do not filter both.
                db.GetDataTable("select b.name, a.ipAddresses, a.macAddress from nics as a join computers as b on (a.computerId = b.id) where macAddress <> '' and macAddress not like 'unknown'", ref table);
                foreach (DataRow r in table.Rows)
                {
                    String hostname = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    String ip = SQLiteDatabase.GetStringFromDataRow(r, 1);
                    String mac = SQLiteDatabase.GetStringFromDataRow(r, 2);

                    AddMacAddresses(mac, ip, hostname, macAddressMapping);
                }
            }
            catch { }

            try
            {
                DataTable table = new DataTable();
                // Scan records come second and only fill MACs not already found on a NIC row; this
                // query drops empty MACs but leaves 'unknown' values for AddMacAddresses to
                // reject.
                db.GetDataTable("select hostname, ip, macAddress from scanRecords where macAddress <> ''", ref table);
                foreach (DataRow r in table.Rows)
                {
                    String hostname = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    String ip = SQLiteDatabase.GetStringFromDataRow(r, 1);
                    String mac = SQLiteDatabase.GetStringFromDataRow(r, 2);

                    AddMacAddresses(mac, ip, hostname, macAddressMapping);
                }
            }
            catch { }

            // Third source: MAC-to-IP pairs stored in mibIpToMac. Each distinct MAC triggers its
            // own query for that MAC's distinct IP addresses, so this source issues one extra
            // query per MAC.
            try
            {
                DataTable table = new DataTable();

                db.GetDataTable("select distinct mac from mibIpToMac", ref table);

                foreach (DataRow r in table.Rows)
                {
                    String mac = SQLiteDatabase.GetStringFromDataRow(r, "mac");
                    List<String> ipAddresses = new List<string>();
                    DataTable macTable = new DataTable();
                    // Single quotes in the MAC are doubled before it is placed inside the quoted
                    // SQL literal, and a null MAC becomes an empty literal.
                    db.GetDataTable("select distinct ip from mibIpToMac where mac = '" + (mac ?? "").Replace("'", "''") + "'", ref macTable);

                    foreach (DataRow row in macTable.Rows)
                    {
                        String ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                        ipAddresses.Add(ip);
                    }

                    String fullIpList = String.Join(", ", ipAddresses);

                    String hostname = "";

                    List<String> hostnames = new List<string>();

                    GetHostnamesFromIp(fullIpList, ref hostnames);

                    if (hostnames.Count > 0)
                    {
                        if (hostnames.Count > 1)
                        {
                            hostname = hostnames[1];
                        }
                        else { hostname = hostnames[0]; }
                    }

                    // When the lookup returned no names the entry is still added, with an empty
                    // hostname.
                    AddMacAddresses(mac, fullIpList, hostname, macAddressMapping);

                }
            }
            catch { }

            // macOS NIC rows come fourth, using their IPv4 address and Ethernet MAC columns,
            // filtered the same way as the Windows NIC rows.
            try
            {
                DataTable table = new DataTable();
                db.GetDataTable("select b.name, a.ipV4Addresses, a.ethernetMacAddress from macOsNics as a join computers as b on (a.computerId = b.id) where ethernetMacAddress <> '' and ethernetMacAddress not like 'unknown'", ref table);
                foreach (DataRow r in table.Rows)
                {
                    String hostname = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    String ip = SQLiteDatabase.GetStringFromDataRow(r, 1);
                    String mac = SQLiteDatabase.GetStringFromDataRow(r, 2);

                    AddMacAddresses(mac, ip, hostname, macAddressMapping);
                }
            }
            catch { }

            // Linux NIC rows are read last, so they only supply MACs that no earlier source
            // produced.
            try
            {
                DataTable table = new DataTable();
                db.GetDataTable("select b.name, a.ip, a.macAddress from linuxNics as a join computers as b on (a.computerId = b.id) where macAddress <> '' and macAddress not like 'unknown'", ref table);
                foreach (DataRow r in table.Rows)
                {
                    String hostname = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    String ip = SQLiteDatabase.GetStringFromDataRow(r, 1);
                    String mac = SQLiteDatabase.GetStringFromDataRow(r, 2);

                    AddMacAddresses(mac, ip, hostname, macAddressMapping);
                }
            }
            catch { }

            // The returned object is the field itself, whether it was just filled or already
            // cached.
            return macAddressMapping;
        }

        /// <summary>
        /// Parses an address and a mask, writes the cleaned mask back through netmask and the
        /// network address in slash notation through cidr. netmask is both input and output: the
        /// caller's variable ends up cut to its first comma-separated value and trimmed even if
        /// parsing later fails.
        /// </summary>
        public static void GetNetMaskAndCIDR(String ipaddress, ref String netmask  , ref String cidr)
        {
            // cidr starts empty and stays empty whenever anything throws before the loop, for
            // example on a null argument or text IPAddress.Parse rejects; the catch below swallows
            // every exception, so callers detect failure only by the empty string.
            cidr = "";
            try
            {
                //[14-0553] Multiple netmasks break scans if they are separated with commas
                if (netmask.IndexOf(',') > -1) netmask = netmask.Substring(0, netmask.IndexOf(','));
                netmask = netmask.Trim();
                // Only the text before the first semicolon is used as the address, trimmed; an
                // empty address skips this step, fails to parse below and leaves cidr empty.
                if (ipaddress.Length > 0)
                {
                    if (ipaddress.IndexOf(';') > -1) ipaddress = ipaddress.Substring(0, ipaddress.IndexOf(';'));
                    ipaddress = ipaddress.Trim();
                }
                // Both strings become byte arrays: four bytes for an IPv4 value, sixteen for IPv6.
                byte[] adressBytes = IPAddress.Parse(ipaddress).GetAddressBytes();
                byte[] netmaskBytes = IPAddress.Parse(netmask).GetAddressBytes();
                int i = 0;
                int cdr = 0;
                // The loop walks only the byte positions the two arrays share, so an IPv6 address
                // paired with an IPv4 mask processes four bytes.
                while (i < adressBytes.Length && i < netmaskBytes.Length)
                {
                    cidr = cidr + (adressBytes[i] & netmaskBytes[i]).ToString() + ".";
                    Byte val = netmaskBytes[i];
                    while ((val & 0x80) > 0)
                    {
                        cdr++;
                        val <<= 1;
                    }
                    i++;
                }
                if (cidr.Length > 0)
                    cidr = cidr.Substring(0, cidr.Length - 1) + "/" + cdr.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds netmask and CIDR lookups for all computers in one pass over the Windows, macOS
        /// and Linux NIC tables, in that order. For each computer the first row seen wins in both
        /// dictionaries, so a Windows NIC mask hides any macOS or Linux mask for the same
        /// computerId.
        /// </summary>
        public void GetNetMaskAndCIDRByComputerId(out Dictionary<int, string> netmaskByComputerId, out Dictionary<int, string> cidrByComputerId)
        {
            netmaskByComputerId = new Dictionary<int, string>();
            cidrByComputerId = new Dictionary<int, string>();

            // The condition > '' keeps only non-empty text masks; NULL masks fail the comparison
            // in SQLite and are excluded as well.
            String nicCommand = "SELECT netmask, ipAddresses, computerId FROM nics WHERE netmask > ''";
            String macCommand = "SELECT ipV4SubnetMasks, ipV4Addresses, computerId FROM macOsNics WHERE ipV4SubnetMasks > '' ";
            String linuxCommand = "SELECT netmask, ip, computerId FROM linuxNics WHERE netmask > '' ";
            // All three queries return mask, address and computer id in the same column positions,
            // which lets one loop read them by index.
            String[] commands = new String[]{ nicCommand, macCommand, linuxCommand };
            foreach (String command in commands)
            {
                // A failing query is logged through ReportLogger and the remaining commands still
                // run; entries already added stay in the dictionaries.
                try
                {
                    DataTable table = new DataTable();
                    db.GetDataTable( command, ref table);

                    foreach (DataRow row in table.Rows)
                    {
                        String netmask = SQLiteDatabase.GetStringFromDataRow(row, 0);
                        String ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                        int returnComputerId = SQLiteDatabase.GetIntFromDataRow(row, 2);

                        String cidr = "";
                        if (!String.IsNullOrEmpty(netmask))
                        {
                            // netmask is passed by ref, so the value stored below is the trimmed
                            // first mask, and cidr is empty when the address or mask could not be
                            // parsed.
                            GetNetMaskAndCIDR(ip, ref netmask, ref cidr);

                            // Both dictionaries gain a key for a computer at the same time, so a
                            // computer is present in both or neither; an empty cidr from a failed
                            // parse still takes the slot and keeps later rows for that computer
                            // from being used.
                            if (!netmaskByComputerId.ContainsKey(returnComputerId))
                            {
                                netmaskByComputerId.Add(returnComputerId, netmask);
                            }
                            if (!cidrByComputerId.ContainsKey(returnComputerId))
                            {
                                cidrByComputerId.Add(returnComputerId, cidr);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ReportLogger.Log(e);
                }  
            }

        }

        /// <summary>
        /// Looks up the mask and address for one computer, trying Windows, macOS and Linux NIC rows
        /// in that order and using the first row of the first table that returns any.
        /// </summary>
        public void GetNetMaskAndCIDR(int computerId, ref String netmask, ref String cidr)
        {
            // Both outputs are reset first, so the caller sees empty strings when no table has a
            // non-empty mask for the computer.
            netmask = "";
            cidr = "";
            String ip = "";

            String nicCommand = "SELECT netmask, ipAddresses FROM nics WHERE netmask > '' AND computerId = " + computerId.ToString();
            String macCommand = "SELECT ipV4SubnetMasks, ipV4Addresses FROM macOsNics WHERE ipV4SubnetMasks > '' AND computerId = " + computerId.ToString();
            String linuxCommand = "SELECT netmask, ip FROM linuxNics WHERE netmask > '' AND computerId = " + computerId.ToString();
            String[] commands = new string[] { nicCommand, macCommand, linuxCommand };
            foreach (String command in commands)
            {
                // A query failure is logged and the next table is tried.
                try
                {
                    DataTable table = new DataTable();
                    db.GetDataTable( command, ref table);

                    // Only the first row is used even if the computer has several NICs with masks,
                    // and break stops at the first table with a match, so a Windows row hides any
                    // macOS or Linux row.
                    if (table.Rows.Count > 0)
                    {
                        netmask = SQLiteDatabase.GetStringFromDataRow(table.Rows[0], 0);
                        ip = SQLiteDatabase.GetStringFromDataRow(table.Rows[0], 1);
                        break;
                    }
                }
                catch (Exception e)
                {
                    ReportLogger.Log(e);
                }
            }

            // The conversion runs once, after the loop, on whichever mask and address were found;
            // it also replaces netmask with its first comma-separated value, trimmed.
            if (!String.IsNullOrEmpty(netmask))
            {
                GetNetMaskAndCIDR(ip, ref netmask, ref cidr);
            }
        }

        /// <summary>
        /// Reads the mask of the first Linux NIC row with a non-empty mask for the computer. Unlike
        /// the other readers, netmask is not reset: with no matching row the caller's value stays
        /// as it was, and a found value is returned as stored, without trimming or cutting at
        /// commas.
        /// </summary>
        public void GetNetMaskLinux(int computerid, ref String netmask)
        {

            DataTable table = new DataTable();
            db.GetDataTable("select netmask, ip  from linuxNics where  netmask>'' and computerId = " + computerid.ToString(), ref table);
            if (table.Rows.Count > 0)
            {
                netmask = SQLiteDatabase.GetStringFromDataRow(table.Rows[0], "netmask");

            }
        }

        /// <summary>
        /// Adds one entry to list for a MAC not yet present; existing entries are never replaced,
        /// which is why the caller's source order decides precedence.
        /// </summary>
        public void AddMacAddresses(String mac, String ip, String hostname, Dictionary<String, MacAddressMap> list)
        {
            // Empty MACs and unknown in any casing are ignored; a null mac throws at ToUpper,
            // which inside GetMacAddressMapping ends that source's loop.
            if (mac == "" || mac.ToUpper() == "UNKNOWN")
                return;
            // Keys are normalized to uppercase with dashes, so aa:bb:cc:dd:ee:ff and
            // AA-BB-CC-DD-EE-FF share the key AA-BB-CC-DD-EE-FF; other separators such as dots are
            // left as they are.
            mac = mac.ToUpper().Replace(":", "-");
            if (!list.ContainsKey(mac))
            {
                MacAddressMap newMap = new MacAddressMap();
                newMap.mac = mac;
                newMap.ip = ip;
                newMap.hostname = hostname.ToUpper();

                // A hostname containing a dot is shortened with Utility.GetStringBefore on '.',
                // unless it equals ip, which keeps an address used in place of a hostname intact.
                // The hostname was uppercased first, and ip is stored unchanged.
                if (newMap.ip != newMap.hostname && newMap.hostname.Contains("."))
                    newMap.hostname = Utility.GetStringBefore(newMap.hostname, ".");

                list.Add(newMap.mac, newMap);
            }
        }

        public static String GetDeviceIpAndName(NetworkDevice nd)
        {
            String hostname = String.Join(", ", nd.ipList);
            if (nd.scanRecord.Hostname != "" && nd.scanRecord.Hostname != nd.scanRecord.Ip)
                hostname = hostname + " (" + nd.scanRecord.Hostname + ")";

            return hostname;
        }

        /// <summary>
        /// Given an ip address string, return the ipv4 ip address
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static String GetOnlyIpV4Addresses(String ip)
        {
            // The delimiter is a semicolon when the text contains one, otherwise a comma, so a
            // list mixing both is split on semicolons only.
            try
            {
                String ret = "";
                char delimiter = ';';
                if (!ip.Contains(delimiter.ToString())) delimiter = ',' ; 
                String[] rows = ip.Split(delimiter);
                foreach (String row in rows)
                {
                    if (row.Contains(":")) continue;
                    if (ret == "") ret = row;
                    else ret = ret + ", " + row;
                }

                // An empty or all-IPv6 input returns an empty string.
                return ret;
            }
            catch { }

            // Reached only when an exception is thrown, such as for a null input, in which case
            // the input is returned unchanged.
            return ip;
        }


        /// <summary>
        /// List form of GetOnlyIpV4Addresses: the same delimiter choice and colon test, but each
        /// entry is trimmed and exact duplicates are skipped while first-seen order is kept.
        /// </summary>
        public static List<String> GetOnlyIpV4AddressesAsList(String ip)
        {
            List<String> ret = new List<string>();

            try
            {
              
                char delimiter = ';';
                if (!ip.Contains(delimiter.ToString())) delimiter = ',';
                String[] rows = ip.Split(delimiter);
                foreach (String row in rows)
                {
                    var trim = row.Trim();
                    if (trim.Contains(":")) continue;
                    if (!ret.Contains(trim))
                    {
                        ret.Add(trim);
                    }
                }
            }
            catch { }

            // A null input throws inside the try, so the still-empty list is returned.
            return ret;
        }


    }
}
