/*
 * Holds one network port as two strings, a number and a status, and turns port numbers into text
 * in three ways: a yes/no insecure flag, a short service label, and a longer description looked up
 * in a large static table. The two instance checks read only the number field and compare it by
 * exact string equality against fixed literals, so the only setup they need is a value in Number.
 * The static lookup is separate and uses no instance state: it takes a "number/protocol" string,
 * validates and splits it, then scans the table rows in order and returns the fourth cell of the
 * first row whose number and protocol column match. The table is a public, non-readonly static
 * field shared by every caller, and the class also hands its Diffable base the name of the
 * property to match on. No call order is needed between any of these members.
 */
using System;

namespace NetworkAssessment
{
    /// <summary>
    /// Derives from Diffable and overrides its GetMatchProperties. The only per-instance state is
    /// the two private string fields behind Number and Status. The description table is static, so
    /// one copy serves every Port and the static lookup alike.
    /// </summary>
    public class Port : Diffable
    {
        /// <summary>
        /// Array containing the descriptions for computer networking ports as defined at
        /// https://en.wikipedia.org/wiki/List_of_TCP_and_UDP_port_numbers.
        /// The first column is the port number, the second column is "TCP" when the
        /// description applies to TCP, the third column is "UDP" when the description
        /// applies to UDP, and the fourth column is the full port description.
        /// </summary>
        public static string[,] wikiPortDescriptions = {
					{"1","TCP","UDP","TCP Port Service Multiplexer\u00A0(TCPMUX)"},
					{"2","TCP","UDP","CompressNET[2]\u00A0Management Utility[3]"},
					{"3","TCP","UDP","CompressNET[2]\u00A0Compression Process[4]"},
					{"4","TCP","UDP","Unassigned"},
					{"5","TCP","UDP","Remote Job Entry"},
					{"7","TCP","UDP","Echo Protocol"},
					{"8","TCP","UDP","Unassigned"},
					{"9","TCP","UDP","Discard Protocol"},
					{"10","TCP","UDP","Unassigned"},
					{"11","TCP","UDP","Active Users (systat\u00A0service)[5][6]"},
					{"12","TCP","UDP","Unassigned"},
					{"13","TCP","UDP","Daytime Protocol\u00A0(RFC 867)"},
					{"14","TCP","UDP","Unassigned"},
					{"15","TCP","UDP","Previously\u00A0netstat\u00A0service[5]"},
					{"16","TCP","UDP","Unassigned"},
					{"17","TCP","UDP","Quote of the Day"},
					{"18","TCP","UDP","Message Send Protocol"},
					{"19","TCP","UDP","Character Generator Protocol\u00A0(CHARGEN)"},
					{"20","TCP","","FTP-data transfer"},
					{"21","TCP","","FTP-control (command)"},
					{"22","TCP","","Secure Shell\u00A0(SSH)-used for secure logins,\u00A0file transfers\u00A0(scp,\u00A0sftp) and port forwarding"},
					{"23","TCP","","Telnet\u00A0protocol-unencrypted text communications"},
					{"24","TCP","UDP","Priv-mail\u00A0: any private\u00A0mail\u00A0system."},
					{"25","TCP","","Simple Mail Transfer Protocol\u00A0(SMTP)-used for e-mail routing between mail servers"},
					{"26","TCP","UDP","Unassigned"},
					{"27","TCP","UDP","NSW User System FE"},
					{"29","TCP","UDP","MSG ICP"},
					{"33","TCP","UDP","Display Support Protocol"},
					{"35","TCP","UDP","Any private\u00A0printer server\u00A0protocol"},
					{"37","TCP","UDP","TIME protocol"},
					{"39","TCP","UDP","Resource Location Protocol[7]\u00A0(RLP)-used for determining the location of higher level\u00A0services\u00A0from\u00A0hosts\u00A0on a\u00A0network"},
					{"40","TCP","UDP","Unassigned"},
					{"42","TCP","UDP","ARPA Host Name Server Protocol"},
					{"42","TCP","UDP","Windows Internet Name Service"},
					{"43","TCP","","WHOIS\u00A0protocol"},
					{"47","TCP","UDP","NI FTP[7]"},
					{"49","TCP","UDP","TACACS\u00A0Login Host protocol"},
					{"50","TCP","UDP","Remote Mail Checking Protocol[8]"},
					{"51","TCP","UDP","IMP Logical Address Maintenance"},
					{"52","TCP","UDP","XNS (Xerox Network Systems) Time Protocol"},
					{"53","TCP","UDP","Domain Name System\u00A0(DNS)"},
					{"54","TCP","UDP","XNS (Xerox Network Systems) Clearinghouse"},
					{"55","TCP","UDP","ISI Graphics Language\u00A0(ISI-GL)"},
					{"56","TCP","UDP","XNS (Xerox Network Systems) Authentication"},
					{"56","TCP","UDP","Route Access Protocol (RAP)[9]"},
					{"57","TCP","","Mail Transfer Protocol\u00A0(RFC 780)"},
					{"58","TCP","UDP","XNS (Xerox Network Systems) Mail"},
					{"67","","UDP","Bootstrap Protocol\u00A0(BOOTP) Server; also used by\u00A0Dynamic Host Configuration Protocol\u00A0(DHCP)"},
					{"68","","UDP","Bootstrap Protocol\u00A0(BOOTP) Client; also used by\u00A0Dynamic Host Configuration Protocol\u00A0(DHCP)"},
					{"69","","UDP","Trivial File Transfer Protocol\u00A0(TFTP)"},
					{"70","TCP","","Gopher\u00A0protocol"},
					{"71","TCP","","NETRJS\u00A0protocol"},
					{"72","TCP","","NETRJS\u00A0protocol"},
					{"73","TCP","","NETRJS\u00A0protocol"},
					{"74","TCP","","NETRJS\u00A0protocol"},
					{"79","TCP","","Finger protocol"},
					{"80","TCP","","Hypertext Transfer Protocol\u00A0(HTTP)"},
					{"81","TCP","","Torpark-Onion routing"},
					{"82","","UDP","Torpark-Control"},
					{"88","TCP","UDP","Kerberos-authentication system"},
					{"90","TCP","UDP","dnsix (DoD\u00A0Network Security for Information Exchange) Securit Attribute Token Map"},
					{"90","TCP","UDP","PointCast (dotcom)"},
					{"99","TCP","","WIP Message\u00A0protocol"},
					{"101","TCP","","NIC\u00A0host name"},
					{"102","TCP","","ISO-TSAP\u00A0(Transport Service Access Point) Class 0 protocol[11]"},
					{"104","TCP","UDP","ACR/NEMA\u00A0Digital Imaging and Communications in Medicine"},
					{"105","TCP","UDP","CCSO Nameserver Protocol (Qi/Ph)"},
					{"107","TCP","","Remote\u00A0TELNET\u00A0Service[12]\u00A0protocol"},
					{"108","TCP","UDP","SNA\u00A0Gateway Access Server\u00A0[1]"},
					{"109","TCP","","Post Office Protocol\u00A0v2 (POP2)"},
					{"110","TCP","","Post Office Protocol\u00A0v3 (POP3)"},
					{"111","TCP","UDP","ONC RPC\u00A0(SunRPC)"},
					{"113","TCP","","ident-Authentication Service/Identification Protocol,[13]\u00A0used by\u00A0IRC\u00A0servers to identify users"},
					{"113","","UDP","Authentication Service[13]\u00A0(auth)"},
					{"115","TCP","","Simple File Transfer Protocol\u00A0(SFTP)"},
					{"117","TCP","","UUCP\u00A0Path Service"},
					{"118","TCP","UDP","SQL\u00A0(Structured Query Language) Services"},
					{"119","TCP","","Network News Transfer Protocol\u00A0(NNTP)-retrieval of newsgroup messages"},
					{"123","","UDP","Network Time Protocol\u00A0(NTP)-used for time synchronization"},
					{"135","TCP","UDP","DCE\u00A0endpoint\u00A0resolution"},
					{"135","TCP","UDP","Microsoft\u00A0EPMAP (End Point Mapper), also known as DCE/RPC\u00A0Locator service,[14]\u00A0used to remotely manage services including\u00A0DHCP server,\u00A0DNS\u00A0server and\u00A0WINS. Also used by\u00A0DCOM"},
					{"137","TCP","UDP","NetBIOS\u00A0NetBIOS Name Service"},
					{"138","TCP","UDP","NetBIOS\u00A0NetBIOS Datagram Service"},
					{"139","TCP","UDP","NetBIOS\u00A0NetBIOS Session Service"},
					{"143","TCP","","Internet Message Access Protocol\u00A0(IMAP)-management of email messages"},
					{"152","TCP","UDP","Background File Transfer Program (BFTP)[15]"},
					{"153","TCP","UDP","SGMP,\u00A0Simple Gateway Monitoring Protocol"},
					{"156","TCP","UDP","SQL\u00A0Service"},
					{"158","TCP","UDP","DMSP, Distributed Mail Service Protocol[16]"},
					{"161","","UDP","Simple Network Management Protocol\u00A0(SNMP)"},
					{"162","TCP","UDP","Simple Network Management Protocol\u00A0Trap (SNMPTRAP)[17]"},
					{"170","TCP","","Print-srv, Network\u00A0PostScript"},
					{"175","TCP","","VMNET (IBM z/VM, z/OS & z/VSE - Network Job Entry(NJE))"},
					{"177","TCP","UDP","X Display Manager\u00A0Control Protocol (XDMCP)"},
					{"179","TCP","","BGP\u00A0(Border Gateway Protocol)"},
					{"194","TCP","UDP","Internet Relay Chat\u00A0(IRC)"},
					{"199","TCP","UDP","SMUX,\u00A0SNMP\u00A0Unix Multiplexer"},
					{"201","TCP","UDP","AppleTalk\u00A0Routing Maintenance"},
					{"209","TCP","UDP","The\u00A0Quick Mail Transfer Protocol"},
					{"210","TCP","UDP","ANSI\u00A0Z39.50"},
					{"213","TCP","UDP","Internetwork Packet Exchange\u00A0(IPX)"},
					{"218","TCP","UDP","Message posting protocol\u00A0(MPP)"},
					{"220","TCP","UDP","Internet Message Access Protocol\u00A0(IMAP), version 3"},
					{"259","TCP","UDP","ESRO, Efficient Short Remote Operations"},
					{"264","TCP","UDP","BGMP, Border Gateway Multicast Protocol"},
					{"280","TCP","UDP","http-mgmt"},
					{"308","TCP","","Novastor Online Backup"},
					{"311","TCP","","Mac OS X Server\u00A0Admin (officially AppleShare IP Web administration)"},
					{"318","TCP","UDP","PKIX TSP,\u00A0Time Stamp Protocol"},
					{"319","","UDP","Precision time protocol\u00A0event messages"},
					{"320","","UDP","Precision time protocol\u00A0general messages"},
					{"350","TCP","UDP","MATIP-Type A, Mapping of Airline Traffic over Internet Protocol"},
					{"351","TCP","UDP","MATIP-Type B, Mapping of Airline Traffic over Internet Protocol"},
					{"366","TCP","UDP","ODMR, On-Demand Mail Relay"},
					{"369","TCP","UDP","Rpc2portmap"},
					{"370","TCP","","codaauth2-Coda authentication server"},
					{"370","","UDP","codaauth2-Coda authentication server"},
					{"370","","UDP","securecast1-Outgoing packets to\u00A0NAI's servers\u00A0[18][dead link]"},
					{"371","TCP","UDP","ClearCase albd"},
					{"383","TCP","UDP","HP data alarm manager"},
					{"384","TCP","UDP","A Remote Network Server System"},
					{"387","TCP","UDP","AURP, AppleTalk Update-based Routing Protocol[19]"},
					{"389","TCP","UDP","Lightweight Directory Access Protocol\u00A0(LDAP)"},
					{"401","TCP","UDP","UPS\u00A0Uninterruptible Power Supply"},
					{"427","TCP","UDP","Service Location Protocol\u00A0(SLP)"},
					{"443","TCP","","HTTPS\u00A0(Hypertext Transfer Protocol\u00A0over\u00A0SSL/TLS)"},
					{"444","TCP","UDP","SNPP, Simple Network Paging Protocol (RFC 1568)"},
					{"445","TCP","","Microsoft-DS\u00A0Active Directory, Windows shares"},
					{"445","TCP","","Microsoft-DS\u00A0SMB\u00A0file sharing"},
					{"464","TCP","UDP","Kerberos\u00A0Change/Set password"},
					{"465","TCP","","URL Rendesvous Directory for SSM (Cisco protocol)"},
					{"475","TCP","UDP","tcpnethaspsrv (Aladdin Knowledge Systems\u00A0Hasp services, TCP/IP version)"},
					{"497","TCP","","Dantz Retrospect"},
					{"500","","UDP","Internet Security Association and Key Management Protocol\u00A0(ISAKMP)"},
					{"502","TCP","UDP","Modbus, Protocol"},
					{"504","TCP","UDP","Citadel-multiservice protocol for dedicated clients for the Citadel groupware system"},
					{"512","TCP","","Rexec, Remote Process Execution"},
					{"512","","UDP","comsat, together with\u00A0biff"},
					{"513","TCP","","rlogin"},
					{"513","","UDP","Who[20]"},
					{"514","TCP","","Shell-used to execute non-interactive commands on a remote system (Remote Shell, rsh, remsh)"},
					{"514","","UDP","Syslog-used for system logging"},
					{"515","TCP","","Line Printer Daemon-print service"},
					{"517","","UDP","Talk"},
					{"518","","UDP","NTalk"},
					{"520","TCP","","efs, extended file name server"},
					{"520","","UDP","Routing Information Protocol\u00A0(RIP)"},
					{"524","TCP","UDP","NetWare Core Protocol\u00A0(NCP) is used for a variety things such as access to primary NetWare server resources, Time Synchronization, etc."},
					{"525","","UDP","Timed,\u00A0Timeserver"},
					{"530","TCP","UDP","RPC"},
					{"531","TCP","UDP","AOL Instant Messenger"},
					{"532","TCP","","netnews"},
					{"533","","UDP","netwall, For Emergency Broadcasts"},
					{"540","TCP","","UUCP\u00A0(Unix-to-Unix Copy Protocol)"},
					{"542","TCP","UDP","commerce\u00A0(Commerce Applications)"},
					{"543","TCP","","klogin,\u00A0Kerberos\u00A0login"},
					{"544","TCP","","kshell,\u00A0Kerberos\u00A0Remote shell"},
					{"545","TCP","","OSIsoft\u00A0PI (VMS), OSISoft PI Server Client Access"},
					{"546","TCP","UDP","DHCPv6\u00A0client"},
					{"547","TCP","UDP","DHCPv6\u00A0server"},
					{"548","TCP","","Apple Filing Protocol\u00A0(AFP) over\u00A0TCP"},
					{"550","TCP","UDP","new-rwho, new-who[20]"},
					{"554","TCP","UDP","Real Time Streaming Protocol\u00A0(RTSP)"},
					{"556","TCP","","Remotefs,\u00A0RFS, rfs_server"},
					{"560","","UDP","rmonitor, Remote Monitor"},
					{"561","","UDP","monitor"},
					{"563","TCP","UDP","NNTP\u00A0protocol over\u00A0TLS/SSL\u00A0(NNTPS)"},
					{"587","TCP","","e-mail message submission[21]\u00A0(SMTP)"},
					{"591","TCP","","FileMaker\u00A06.0 (and later) Web Sharing (HTTP Alternate, also see port 80)"},
					{"593","TCP","UDP","HTTP RPC Ep Map,\u00A0Remote procedure call\u00A0over\u00A0Hypertext Transfer Protocol, often used by\u00A0Distributed Component Object Model\u00A0services and\u00A0Microsoft Exchange Server"},
					{"604","TCP","","TUNNEL profile,[22]\u00A0a protocol for\u00A0BEEP\u00A0peers\u00A0to form an\u00A0application layer\u00A0tunnel"},
					{"623","","UDP","ASF Remote Management and Control Protocol (ASF-RMCP)"},
					{"631","TCP","UDP","Internet Printing Protocol\u00A0(IPP)"},
					{"631","TCP","UDP","Common Unix Printing System\u00A0(CUPS)"},
					{"635","TCP","UDP","RLZ DBase"},
					{"636","TCP","UDP","Lightweight Directory Access Protocol\u00A0over\u00A0TLS/SSL\u00A0(LDAPS)"},
					{"639","TCP","UDP","MSDP,\u00A0Multicast Source Discovery Protocol"},
					{"641","TCP","UDP","SupportSoft Nexus Remote Command (control/listening): A proxy gateway connecting remote control traffic"},
					{"646","TCP","UDP","LDP,\u00A0Label Distribution Protocol, a routing protocol used in\u00A0MPLS\u00A0networks"},
					{"647","TCP","","DHCP Failover\u00A0protocol[23]"},
					{"648","TCP","","RRP (Registry Registrar Protocol)[24]"},
					{"651","TCP","UDP","IEEE-MMS"},
					{"653","TCP","UDP","SupportSoft Nexus Remote Command (data): A proxy gateway connecting remote control traffic"},
					{"654","TCP","","Media Management System (MMS) Media Management Protocol (MMP)[25]"},
					{"657","TCP","UDP","IBM\u00A0RMC (Remote monitoring and Control) protocol, used by\u00A0System p5\u00A0AIX\u00A0Integrated Virtualization Manager (IVM)[26]\u00A0and\u00A0Hardware Management Console\u00A0to connect managed\u00A0logical partitions (LPAR)\u00A0to enable dynamic partition reconfiguration"},
					{"660","TCP","","Mac OS X Server\u00A0administration"},
					{"666","","UDP","Doom, first online\u00A0first-person shooter"},
					{"666","TCP","","airserv-ng,\u00A0aircrack-ng's server for remote-controlling wireless devices"},
					{"674","TCP","","ACAP (Application Configuration Access Protocol)"},
					{"691","TCP","","MS\u00A0Exchange\u00A0Routing"},
					{"694","TCP","UDP","Linux-HA\u00A0High availability Heartbeat"},
					{"695","TCP","","IEEE-MMS-SSL (IEEE\u00A0Media Management System over\u00A0SSL)[27]"},
					{"698","","UDP","OLSR\u00A0(Optimized Link State Routing)"},
					{"700","TCP","","EPP (Extensible Provisioning Protocol), a protocol for communication between\u00A0domain name registries\u00A0andregistrars\u00A0(RFC 5734)"},
					{"701","TCP","","LMP (Link Management Protocol (Internet)),[28]\u00A0a protocol that runs between a pair of\u00A0nodes\u00A0and is used to manage\u00A0traffic engineering\u00A0(TE)\u00A0links"},
					{"702","TCP","","IRIS[29][30]\u00A0(Internet Registry Information Service) over\u00A0BEEP\u00A0(Blocks Extensible Exchange Protocol)[31](RFC 3983)"},
					{"706","TCP","","Secure Internet Live Conferencing\u00A0(SILC)"},
					{"711","TCP","","Cisco\u00A0Tag Distribution Protocol[32][33][34]-being replaced by the MPLS\u00A0Label Distribution Protocol[35]"},
					{"712","TCP","","Topology Broadcast based on Reverse-Path Forwarding routing protocol\u00A0(TBRPF) (RFC 3684)"},
					{"749","TCP","UDP","Kerberos (protocol)\u00A0administration"},
					{"750","","UDP","kerberos-iv,\u00A0Kerberos\u00A0version IV"},
					{"751","TCP","UDP","kerberos_master,\u00A0Kerberos\u00A0authentication"},
					{"752","","UDP","passwd_server,\u00A0Kerberos\u00A0Password (kpasswd) server"},
					{"753","TCP","","Reverse Routing Header (rrh)[36]"},
					{"753","","UDP","Reverse Routing Header (rrh)"},
					{"753","","UDP","userreg_server,\u00A0Kerberos\u00A0userreg server"},
					{"754","TCP","","tell send"},
					{"754","TCP","","krb5_prop,\u00A0Kerberos\u00A0v5 slave propagation"},
					{"754","","UDP","tell send"},
					{"760","TCP","UDP","krbupdate [kreg],\u00A0Kerberos\u00A0registration"},
					{"782","TCP","","Conserver\u00A0serial-console management server"},
					{"783","TCP","","SpamAssassin\u00A0spamd daemon"},
					{"808","TCP","","Microsoft Net.TCP Port Sharing Service"},
					{"829","TCP","","Certificate Management Protocol[37]"},
					{"843","TCP","","Adobe Flash[38]"},
					{"847","TCP","","DHCP Failover\u00A0protocol"},
					{"848","TCP","UDP","Group Domain Of Interpretation (GDOI) protocol"},
					{"860","TCP","","iSCSI\u00A0(RFC 3720)"},
					{"873","TCP","","rsync\u00A0file synchronisation protocol"},
					{"888","TCP","","cddbp,\u00A0CD DataBase\u00A0(CDDB) protocol (CDDBP)"},
					{"901","TCP","","Samba\u00A0Web Administration Tool (SWAT)"},
					{"901","TCP","","VMware\u00A0Virtual Infrastructure Client (UDP from server being managed to management console)"},
					{"901","","UDP","VMware\u00A0Virtual Infrastructure Client (UDP from server being managed to management console)"},
					{"902","TCP","","ideafarm-door"},
					{"902","TCP","","VMware\u00A0Server Console (TCP from management console to server being Managed)"},
					{"902","","UDP","ideafarm-door"},
					{"902","","UDP","VMware\u00A0Server Console (UDP from server being managed to management console)"},
					{"903","TCP","","VMware\u00A0Remote Console\u00A0[39]"},
					{"904","TCP","","VMware\u00A0Server Alternate (if 902 is in use, i.e. SUSE linux)"},
					{"911","TCP","","Network Console on Acid\u00A0(NCA)-local\u00A0tty\u00A0redirection over\u00A0OpenSSH"},
					{"944","","UDP","Network File System (protocol)\u00A0Service"},
					{"953","TCP","UDP","Domain Name System\u00A0(DNS) RNDC Service"},
					{"973","","UDP","Network File System (protocol)\u00A0over\u00A0IPv6\u00A0Service"},
					{"981","TCP","","SofaWare Technologies\u00A0Remote HTTPS management for firewall devices running embedded\u00A0Check PointFireWall-1\u00A0software"},
					{"989","TCP","UDP","FTPS\u00A0Protocol (data):\u00A0FTP\u00A0over\u00A0TLS/SSL"},
					{"990","TCP","UDP","FTPS\u00A0Protocol (control):\u00A0FTP\u00A0over\u00A0TLS/SSL"},
					{"991","TCP","UDP","NAS (Netnews\u00A0Administration System)[40]"},
					{"992","TCP","UDP","TELNET\u00A0protocol over\u00A0TLS/SSL"},
					{"993","TCP","","Internet Message Access Protocol\u00A0over\u00A0SSL\u00A0(IMAPS)"},
					{"995","TCP","","Post Office Protocol\u00A03 over\u00A0TLS/SSL\u00A0(POP3S)"},
					{"999","TCP","","ScimoreDB\u00A0Database System"},
					{"1002","TCP","","Opsware\u00A0agent (aka cogbot)"},
					{"1023","TCP","UDP","Reserved[1]"},
					{"1024","TCP","UDP","Edwin+Esme"},
					{"1024","TCP","UDP","Reserved[1]"},
					{"1025","TCP","","NFS\u00A0or\u00A0IIS\u00A0or\u00A0Teradata"},
					{"1026","TCP","","Often used by Microsoft\u00A0DCOM\u00A0services"},
					{"1029","TCP","","Often used by Microsoft\u00A0DCOM\u00A0services"},
					{"1058","TCP","UDP","nim,\u00A0IBM\u00A0AIX\u00A0Network Installation Manager\u00A0(NIM)"},
					{"1059","TCP","UDP","nimreg,\u00A0IBM\u00A0AIX\u00A0Network Installation Manager\u00A0(NIM)"},
					{"1080","TCP","","SOCKS\u00A0proxy"},
					{"1085","TCP","UDP","WebObjects"},
					{"1098","TCP","UDP","rmiactivation,\u00A0RMI\u00A0Activation"},
					{"1099","TCP","UDP","rmiregistry,\u00A0RMI\u00A0Registry"},
					{"1109","","UDP","Reserved[1]"},
					{"1109","TCP","","Reserved[1]"},
					{"1109","TCP","","Kerberos\u00A0Post Office Protocol (KPOP)"},
					{"1110","","UDP","EasyBits\u00A0School network discovery protocol (for Intel's CMPC platform)"},
					{"1140","TCP","UDP","AutoNOC\u00A0protocol"},
					{"1167","","UDP","phone, conference calling"},
					{"1169","TCP","UDP","Tripwire"},
					{"1176","TCP","","Perceptive Automation\u00A0Indigo\u00A0Home automation\u00A0server"},
					{"1182","TCP","UDP","AcceleNet\u00A0Intelligent Transfer Protocol"},
					{"1194","TCP","UDP","OpenVPN"},
					{"1198","TCP","UDP","The\u00A0cajo project\u00A0Free dynamic transparent distributed computing in Java"},
					{"1200","TCP","","scol, protocol used by SCOL 3D virtual worlds server to answer world name resolution client request[41]"},
					{"1200","","UDP","scol, protocol used by SCOL 3D virtual worlds server to answer world name resolution client request"},
					{"1200","","UDP","Steam Friends Applet"},
					{"1214","TCP","","Kazaa"},
					{"1217","TCP","","Uvora Online"},
					{"1220","TCP","","QuickTime Streaming Server\u00A0administration"},
					{"1223","TCP","UDP","TGP,\u00A0TrulyGlobal\u00A0Protocol, also known as 'The Gur Protocol' (named for Gur Kimchi of TrulyGlobal)"},
					{"1234","","UDP","VLC media player\u00A0default port for UDP/RTP stream"},
					{"1236","TCP","","Symantec BindView Control UNIX\u00A0Default port for TCP management server connections"},
					{"1241","TCP","UDP","Nessus\u00A0Security Scanner"},
					{"1270","TCP","UDP","Microsoft\u00A0System Center Operations Manager\u00A0(SCOM) (formerly Microsoft Operations Manager (MOM)) agent"},
					{"1293","TCP","UDP","IPSec\u00A0(Internet Protocol Security)"},
					{"1301","TCP","","Palmer Performance OBDNet"},
					{"1309","TCP","","Altera\u00A0Quartus jtagd"},
					{"1311","TCP","","Dell\u00A0OpenManage\u00A0HTTPS"},
					{"1313","TCP","","Xbiim (Canvii server)[citation needed]"},
					{"1314","TCP","","Festival Speech Synthesis System"},
					{"1319","TCP","","AMX ICSP"},
					{"1319","","UDP","AMX ICSP"},
					{"1337","","UDP","Men and Mice DNS"},
					{"1337","TCP","","Men and Mice DNS"},
					{"1337","TCP","","PowerFolder\u00A0P2P Encrypted File Synchronization Program"},
					{"1337","TCP","","WASTE\u00A0Encrypted File Sharing Program"},
					{"1344","TCP","","Internet Content Adaptation Protocol"},
					{"1352","TCP","","IBM\u00A0Lotus Notes/Domino[42]\u00A0(RPC)\u00A0protocol"},
					{"1387","TCP","UDP","cadsi-lm,\u00A0LMS International\u00A0(formerly Computer Aided Design Software, Inc. (CADSI)) LM"},
					{"1414","TCP","","IBM\u00A0WebSphere MQ\u00A0(formerly known as\u00A0MQSeries)"},
					{"1417","TCP","UDP","Timbuktu Service 1 Port"},
					{"1418","TCP","UDP","Timbuktu Service 2 Port"},
					{"1419","TCP","UDP","Timbuktu Service 3 Port"},
					{"1420","TCP","UDP","Timbuktu Service 4 Port"},
					{"1431","TCP","","Reverse Gossip Transport Protocol (RGTP), used to access a General-purpose Reverse-Ordered Gossip Gathering System (GROGGS)\u00A0bulletin board, such as that implemented on the\u00A0Cambridge University'sPhoenix system"},
					{"1433","TCP","","MSSQL (Microsoft\u00A0SQL Server\u00A0database management system) Server"},
					{"1434","TCP","UDP","MSSQL (Microsoft\u00A0SQL Server\u00A0database management system) Monitor"},
					{"1470","TCP","","Solarwinds Kiwi Log Server"},
					{"1494","TCP","","Citrix\u00A0XenApp\u00A0Independent Computing Architecture\u00A0(ICA)\u00A0thin client\u00A0protocol"},
					{"1500","TCP","","NetGuard GuardianPro\u00A0firewall (NT4-based) Remote Management"},
					{"1501","","UDP","NetGuard GuardianPro\u00A0firewall (NT4-based) Authentication Client"},
					{"1503","TCP","UDP","Windows Live Messenger\u00A0(Whiteboard and Application Sharing)"},
					{"1512","TCP","UDP","Microsoft\u00A0Windows Internet Name Service (WINS)"},
					{"1513","TCP","UDP","Garena\u00A0Garena Gaming Client"},
					{"1521","TCP","","nCube License Manager"},
					{"1521","TCP","","Oracle database\u00A0default listener, in future releases official port 2483"},
					{"1524","TCP","UDP","ingreslock, ingres"},
					{"1526","TCP","","Oracle database\u00A0common alternative for listener"},
					{"1527","TCP","","Apache Derby Network Server\u00A0default port"},
					{"1533","TCP","","IBM\u00A0Sametime\u00A0IM-Virtual Places Chat\u00A0Microsoft SQL Server"},
					{"1534","","UDP","Eclipse\u00A0Target Communication Framework (TCF) agent discovery[43]"},
					{"1547","TCP","UDP","Laplink"},
					{"1550","TCP","UDP","3m-image-lm Image Storage license manager 3M Company"},
					{"1550","","","Gadu-Gadu\u00A0(direct client-to-client)"},
					{"1581","","UDP","MIL STD 2045-47001 VMF"},
					{"1589","","UDP","Cisco\u00A0VQP\u00A0(VLAN Query Protocol) /\u00A0VMPS"},
					{"1590","TCP","","GE Smallworld Datastore Server (SWMFS/Smallworld Master Filesystem)[citation needed]"},
					{"1627","","","iSketch[citation needed]"},
					{"1645","TCP","UDP","radius auth,\u00A0RADIUS\u00A0authentication protocol (default\u00A0for\u00A0Cisco\u00A0and\u00A0Juniper Networks\u00A0RADIUS servers, but see port 1812 below)"},
					{"1646","TCP","UDP","radius acct,\u00A0RADIUS\u00A0authentication protocol (default\u00A0for\u00A0Cisco\u00A0and\u00A0Juniper Networks\u00A0RADIUS servers, but see port 1813 below)"},
					{"1666","TCP","","Perforce"},
					{"1677","TCP","UDP","Novell GroupWise\u00A0clients in client/server access mode"},
					{"1688","TCP","","Microsoft\u00A0Key Management Service\u00A0for KMS Windows Activation"},
					{"1700","","UDP","Cisco RADIUS Change of Authorization for TrustSec[citation needed]"},
					{"1701","","UDP","Layer 2 Forwarding Protocol\u00A0(L2F) &\u00A0Layer 2 Tunneling Protocol\u00A0(L2TP)"},
					{"1707","TCP","UDP","Windward Studios"},
					{"1707","","TCP","Romtoc Packet Protocol\u00A0(L2F) &\u00A0Layer 2 Tunneling Protocol\u00A0(L2TP)"},
					{"1716","TCP","","America's Army\u00A0Massively multiplayer online game\u00A0(MMO)"},
					{"1719","","UDP","H.323\u00A0Registration and alternate communication"},
					{"1720","TCP","","H.323\u00A0Call signalling"},
					{"1723","TCP","UDP","Microsoft\u00A0Point-to-Point Tunneling Protocol\u00A0(PPTP)"},
					{"1725","","UDP","Valve\u00A0Steam\u00A0Client"},
					{"1755","TCP","UDP","Microsoft Media Services\u00A0(MMS, ms-streaming)"},
					{"1761","","UDP","cft-0"},
					{"1761","TCP","","cft-0"},
					{"1761","TCP","","Novell\u00A0Zenworks\u00A0Remote Control utility"},
					{"1762-1768","TCP","UDP","cft-1 to cft-7"},
					{"1792","TCP","UDP","Moby[citation needed]"},
					{"1801","TCP","UDP","Microsoft Message Queuing"},
					{"1812","TCP","UDP","radius,\u00A0RADIUS\u00A0authentication protocol"},
					{"1813","TCP","UDP","radacct,\u00A0RADIUS\u00A0accounting protocol"},
					{"1863","TCP","","MSNP\u00A0(Microsoft Notification Protocol), used by the\u00A0.NET Messenger Service\u00A0and a number of\u00A0Instant Messaging\u00A0clients"},
					{"1883","TCP","UDP","MQ Telemetry Transport\u00A0(MQTT), formerly known as MQIsdp (MQSeries SCADA protocol)"},
					{"1886","TCP","","Leonardo over IP\u00A0Pro2col Ltd"},
					{"1900","","UDP","Microsoft\u00A0SSDP\u00A0Enables discovery of\u00A0UPnP\u00A0devices"},
					{"1920","TCP","","IBM Tivoli\u00A0monitoring console"},
					{"1935","TCP","","Adobe Systems\u00A0Macromedia\u00A0Flash\u00A0Real Time Messaging Protocol (RTMP)\u00A0'plain' protocol"},
					{"1947","TCP","UDP","SentinelSRM (hasplm), Aladdin HASP License Manager"},
					{"1967","","UDP","Cisco IOS IP Service Level Agreements (IP SLAs) Control Protocol[citation needed]"},
					{"1970","TCP","UDP","Netop Business Solutions\u00A0Netop Remote Control"},
					{"1971","TCP","UDP","Netop Business Solutions\u00A0Netop School"},
					{"1972","TCP","UDP","InterSystems Caché"},
					{"1975-1977","","UDP","Cisco\u00A0TCO\u00A0(Documentation)"},
					{"1984","TCP","","Big Brother\u00A0and related\u00A0Xymon\u00A0(formerly Hobbit) System and Network Monitor"},
					{"1985","","UDP","Cisco HSRP"},
					{"1994","TCP","UDP","Cisco\u00A0STUN-SDLC (Serial Tunneling-Synchronous Data Link Control) protocol"},
					{"1997","TCP","","Chizmo Networks Transfer Tool[citation needed]"},
					{"1998","TCP","UDP","Cisco\u00A0X.25 over TCP (XOT) service"},
					{"2000","TCP","UDP","Cisco SCCP (Skinny)"},
					{"2001","","UDP","CAPTAN Test Stand System"},
					{"2002","TCP","","Secure Access Control Server (ACS) for Windows[citation needed]"},
					{"2030","","","Oracle\u00A0services for\u00A0Microsoft Transaction Server"},
					{"2031","TCP","UDP","webchat(http://chat.host.example:2031)"},
					{"2041","TCP","","Mail.Ru Agent communication protocol[citation needed]"},
					{"2049","","UDP","NFS (Network File System)"},
					{"2049","","UDP","shilp"},
					{"2053","TCP","","knetd\u00A0Kerberos\u00A0de-multiplexor"},
					{"2056","","UDP","Civilization 4\u00A0multiplayer"},
					{"2074","TCP","UDP","Vertel VMF SA (i.e. App.. SpeakFreely)"},
					{"2080","TCP","UDP","Autodesk\u00A0NLM (FLEXlm)"},
					{"2082","TCP","","Infowave Mobility Server"},
					{"2082","TCP","","CPanel\u00A0default"},
					{"2083","TCP","","Secure Radius Service (radsec)"},
					{"2083","TCP","","CPanel\u00A0default\u00A0SSL"},
					{"2086","TCP","","GNUnet"},
					{"2086","TCP","","WebHost Manager\u00A0default"},
					{"2087","TCP","","WebHost Manager\u00A0default\u00A0SSL"},
					{"2095","TCP","","CPanel\u00A0default Web mail"},
					{"2096","TCP","","CPanel\u00A0default\u00A0SSL\u00A0Web mail"},
					{"2102","TCP","UDP","zephyr-srv\u00A0Project Athena\u00A0Zephyr Notification Service server"},
					{"2103","TCP","UDP","zephyr-clt\u00A0Project Athena\u00A0Zephyr Notification Service serv-hm connection"},
					{"2104","TCP","UDP","zephyr-hm\u00A0Project Athena\u00A0Zephyr Notification Service hostmanager"},
					{"2105","TCP","UDP","IBM\u00A0MiniPay"},
					{"2105","TCP","UDP","eklogin\u00A0Kerberos\u00A0encrypted remote login (rlogin)"},
					{"2105","TCP","UDP","zephyr-hm-srv\u00A0Project Athena\u00A0Zephyr Notification Service hm-serv connection (should use port 2102)"},
					{"2121","TCP","","FTP proxy[citation needed]"},
					{"2144","TCP","","Iron Mountain LiveVault Agent[citation needed]"},
					{"2145","TCP","","Iron Mountain LiveVault Agent[citation needed]"},
					{"2156","","UDP","Talari Reliable Protocol"},
					{"2160","TCP","","APC\u00A0Agent"},
					{"2161","TCP","","APC\u00A0Agent"},
					{"2181","TCP","UDP","EForward-document transport system"},
					{"2190","","UDP","TiVoConnect Beacon[citation needed]"},
					{"2200","","UDP","Tuxanci game server[44]"},
					{"2210","","UDP","NOAAPORT Broadcast Network"},
					{"2210","TCP","","NOAAPORT Broadcast Network"},
					{"2210","TCP","","MikroTik\u00A0Remote management for 'The Dude'"},
					{"2211","","UDP","EMWIN"},
					{"2211","TCP","","EMWIN"},
					{"2211","TCP","","MikroTik\u00A0Secure management for 'The Dude'"},
					{"2212","","UDP","LeeCO POS Server Service"},
					{"2212","TCP","","LeeCO POS Server Service"},
					{"2212","TCP","","Port-A-Pour\u00A0Remote WinBatch"},
					{"2219","TCP","UDP","NetIQ\u00A0NCAP Protocol"},
					{"2220","TCP","UDP","NetIQ\u00A0End2End"},
					{"2221","TCP","","ESET\u00A0Anti-virus updates"},
					{"2222","TCP","","DirectAdmin\u00A0default &\u00A0ESET\u00A0Remote Administration"},
					{"2223","","UDP","Microsoft Office OS X antipiracy network monitor[citation needed]"},
					{"2261","TCP","UDP","CoMotion Master"},
					{"2262","TCP","UDP","CoMotion Backup"},
					{"2301","TCP","","HP System Management Redirect to port 2381[citation needed]"},
					{"2302","","UDP","ArmA\u00A0multiplayer (default for game)"},
					{"2302","","UDP","Halo: Combat Evolved\u00A0multiplayer"},
					{"2303","","UDP","ArmA\u00A0multiplayer (default for server reporting)\u00A0(default port for game +1)"},
					{"2305","","UDP","ArmA\u00A0multiplayer (default for VoN)\u00A0(default port for game +3)"},
					{"2323","TCP","","Philips\u00A0TVs based on\u00A0jointSPACE\u00A0[45]"},
					{"2369","TCP","","Default for\u00A0BMC Software\u00A0Control-M/Server-Configuration Agent, though often changed during installation"},
					{"2370","TCP","","Default for\u00A0BMC Software\u00A0Control-M/Server-to allow the\u00A0Control-M/Enterprise Manager\u00A0to connect to theControl-M/Server, though often changed during installation"},
					{"2379","TCP","","KGS Go Server"},
					{"2381","TCP","","HP Insight Manager default for Web server[citation needed]"},
					{"2401","TCP","","CVS\u00A0version control system"},
					{"2404","TCP","","IEC\u00A060870-5\u00A0-104, used to send\u00A0electric power\u00A0telecontrol\u00A0messages\u00A0between two systems via directly connected\u00A0data circuits"},
					{"2420","","UDP","Westell Remote Access"},
					{"2427","","UDP","Cisco\u00A0MGCP"},
					{"2447","TCP","UDP","ovwdb-OpenView\u00A0Network Node Manager\u00A0(NNM) daemon"},
					{"2483","TCP","UDP","Oracle database\u00A0listening for unsecure client connections to the listener, replaces port 1521"},
					{"2484","TCP","UDP","Oracle database\u00A0listening for\u00A0SSL\u00A0client connections to the listener"},
					{"2500","TCP","","THEÒSMESSENGER listening for TheòsMessenger client connections"},
					{"2501","TCP","","TheosNet-Admin listening for TheòsMessenger client connections"},
					{"2518","TCP","UDP","Willy"},
					{"2525","TCP","","SMTP alternate[citation needed]"},
					{"2535","TCP","","MADCAP"},
					{"2546","TCP","UDP","EVault\u00A0data protection services"},
					{"2593","TCP","UDP","RunUO-Ultima Online\u00A0server"},
					{"2598","TCP","","new ICA (Citrix) -when Session Reliability is enabled, TCP port 2598 replaces port 1494[citation needed]"},
					{"2599","TCP","","SonicWALL\u00A0anti-spam traffic between Remote Analyzer (RA) and Control Center (CC)"},
					{"2610","TCP","","Dark Ages (video game)"},
					{"2612","TCP","UDP","QPasa from MQSoftware"},
					{"2636","TCP","","Solve Service"},
					{"2638","TCP","","Sybase database listener[citation needed]"},
					{"2641","TCP","UDP","HDL Server from CNRI"},
					{"2642","TCP","UDP","Tragic"},
					{"2698","TCP","UDP","Citel / MCK IVPIP"},
					{"2700-2800","TCP","","KnowShowGo P2P"},
					{"2710","TCP","","XBT Tracker"},
					{"2710","","UDP","XBT Tracker\u00A0experimental UDP tracker extension"},
					{"2710","TCP","","Knuddels.de[citation needed]"},
					{"2735","TCP","UDP","NetIQ\u00A0Monitor Console"},
					{"2809","TCP","","corbaloc:iiop URL, per the\u00A0CORBA\u00A03.0.3 specification"},
					{"2809","TCP","","IBM\u00A0WebSphere Application Server\u00A0(WAS)\u00A0Bootstrap/rmi\u00A0default"},
					{"2809","","UDP","corbaloc:iiop URL, per the\u00A0CORBA\u00A03.0.3 specification."},
					{"2827","TCP","","I2P\u00A0Basic Open Bridge API"},
					{"2868","TCP","UDP","Norman Proprietary Event Protocol NPEP"},
					{"2944","","UDP","Megaco\u00A0text H.248"},
					{"2945","","UDP","Megaco\u00A0binary (ASN.1) H.248"},
					{"2947","TCP","","gpsd\u00A0GPS daemon"},
					{"2948","TCP","UDP","WAP-push\u00A0Multimedia Messaging Service\u00A0(MMS)"},
					{"2949","TCP","UDP","WAP-pushsecure\u00A0Multimedia Messaging Service\u00A0(MMS)"},
					{"2967","TCP","","Symantec AntiVirus\u00A0Corporate Edition"},
					{"3000","TCP","","Miralix License server[citation needed]"},
					{"3000","TCP","","Cloud9 Integrated Development Environment server"},
					{"3000","","UDP","Distributed Interactive Simulation\u00A0(DIS), modifiable default"},
					{"3000","TCP","","Ruby on Rails\u00A0development default[46]"},
					{"3001","TCP","","Miralix Phone Monitor[citation needed]"},
					{"3001","TCP","","Opsware\u00A0server (Satellite)"},
					{"3002","TCP","","Miralix CSTA[citation needed]"},
					{"3003","TCP","","Miralix GreenBox API[citation needed]"},
					{"3004","TCP","","Miralix InfoLink[citation needed]"},
					{"3005","TCP","","Miralix TimeOut[citation needed]"},
					{"3006","TCP","","Miralix SMS Client Connector[citation needed]"},
					{"3007","TCP","","Miralix OM Server[citation needed]"},
					{"3008","TCP","","Miralix Proxy[citation needed]"},
					{"3017","TCP","","Miralix IVR and Voicemail[citation needed]"},
					{"3025","TCP","","netpd.org[citation needed]"},
					{"3030","TCP","UDP","NetPanzer"},
					{"3050","TCP","UDP","gds_db (Interbase/Firebird)"},
					{"3051","TCP","UDP","Galaxy Server (Gateway Ticketing Systems)"},
					{"3052","TCP","UDP","APC\u00A0PowerChute Network\u00A0[1]"},
					{"3074","TCP","UDP","Xbox LIVE\u00A0and/or\u00A0Games for Windows - LIVE"},
					{"3100","TCP","","SMAUSA OpCon Scheduler as the default listen port[citation needed]"},
					{"3101","TCP","","BlackBerry Enterprise Server\u00A0communication to cloud"},
					{"3119","TCP","","D2000 Entis/Actis Application server"},
					{"3128","TCP","","Web caches\u00A0and the default for the\u00A0Squid (software)"},
					{"3128","TCP","","Tatsoft default client connection[citation needed]"},
					{"3162","TCP","UDP","SFLM (Standard Floating License Manager)"},
					{"3225","TCP","UDP","FCIP\u00A0(Fiber Channel over Internet Protocol)"},
					{"3233","TCP","UDP","WhiskerControl\u00A0research control protocol"},
					{"3235","TCP","UDP","Galaxy Network Service (Gateway Ticketing Systems)"},
					{"3260","TCP","","iSCSI\u00A0target"},
					{"3268","TCP","UDP","msft-gc, Microsoft Global Catalog (LDAP\u00A0service which contains data from\u00A0Active Directory\u00A0forests)"},
					{"3269","TCP","UDP","msft-gc-ssl, Microsoft Global Catalog over\u00A0SSL\u00A0(similar to port 3268,\u00A0LDAP\u00A0over\u00A0SSL)"},
					{"3283","TCP","","Apple Remote Desktop\u00A0reporting (officially\u00A0Net Assistant, referring to an earlier product)"},
					{"3299","TCP","","SAP-Router (routing application proxy for\u00A0SAP R/3)"},
					{"3300","TCP","UDP","Debate Gopher backend database system[citation needed]"},
					{"3305","TCP","UDP","odette-ftp,\u00A0Odette File Transfer Protocol\u00A0(OFTP)"},
					{"3306","TCP","UDP","MySQL\u00A0database system"},
					{"3313","TCP","","Verisys\u00A0file integrity monitoring software"},
					{"3333","TCP","","Network Caller ID\u00A0server"},
					{"3333","TCP","","CruiseControl.rb[47]"},
					{"3386","TCP","UDP","GTP'\u00A03GPP\u00A0GSM/UMTS\u00A0CDR\u00A0logging protocol"},
					{"3389","TCP","UDP","Microsoft Terminal Server (RDP) officially registered as Windows Based Terminal (WBT) -\u00A0Link"},
					{"3396","TCP","UDP","Novell\u00A0NDPS Printer Agent"},
					{"3412","TCP","UDP","xmlBlaster"},
					{"3455","TCP","UDP","[RSVP] Reservation Protocol"},
					{"3423","TCP","","Xware\u00A0xTrm Communication Protocol"},
					{"3424","TCP","","Xware\u00A0xTrm Communication Protocol over SSL"},
					{"3478","TCP","UDP","STUN, a protocol for NAT traversal[48]"},
					{"3478","TCP","UDP","TURN, a protocol for NAT traversal[49]"},
					{"3483","","UDP","Slim Devices\u00A0discovery protocol"},
					{"3483","TCP","","Slim Devices\u00A0SlimProto protocol"},
					{"3516","TCP","UDP","Smartcard Port"},
					{"3527","","UDP","Microsoft Message Queuing"},
					{"3535","TCP","","SMTP\u00A0alternate[50]"},
					{"3537","TCP","UDP","ni-visa-remote[citation needed]"},
					{"3544","","UDP","Teredo tunneling"},
					{"3605","","UDP","ComCam IO Port"},
					{"3606","TCP","UDP","Splitlock Server"},
					{"3632","TCP","","distributed compiler"},
					{"3689","TCP","","Digital Audio Access Protocol\u00A0(DAAP)-used by\u00A0Apple's\u00A0iTunes\u00A0and\u00A0AirPort Express"},
					{"3690","TCP","UDP","Subversion (SVN)\u00A0version control system"},
					{"3702","TCP","UDP","Web Services Dynamic Discovery\u00A0(WS-Discovery), used by various components of\u00A0Windows Vista"},
					{"3723","TCP","UDP","Used by many Battle.net Blizzard games (Diablo II,\u00A0Warcraft II,\u00A0Warcraft III,\u00A0StarCraft)"},
					{"3724","TCP","","World of Warcraft\u00A0Online gaming MMORPG"},
					{"3724","TCP","","Club Penguin\u00A0Disney online game for kids"},
					{"3724","","UDP","World of Warcraft\u00A0Online gaming MMORPG"},
					{"3784","TCP","UDP","VoIP program used by\u00A0Ventrilo"},
					{"3785","","UDP","VoIP program used by\u00A0Ventrilo"},
					{"3799","","UDP","RADIUS\u00A0change of authorization"},
					{"3800","TCP","","Used by HGG programs[citation needed]"},
					{"3825","TCP","","Used by RedSeal Networks client/server connection[citation needed]"},
					{"3826","TCP","","Used by RedSeal Networks client/server connection[citation needed]"},
					{"3835","TCP","","Used by RedSeal Networks client/server connection[citation needed]"},
					{"3880","TCP","UDP","IGRS"},
					{"3868","TCP","SCTP","Diameter\u00A0base protocol (RFC 3588)"},
					{"3872","TCP","","Oracle Management Remote Agent[citation needed]"},
					{"3899","TCP","","Remote Administrator"},
					{"3900","TCP","","udt_os,\u00A0IBM UniData\u00A0UDT OS[51]"},
					{"3945","TCP","UDP","EMCADS service, a\u00A0Giritech\u00A0product used by G/On"},
					{"3978","TCP","UDP","OpenTTD\u00A0game (masterserver and content service)"},
					{"3979","TCP","UDP","OpenTTD\u00A0game"},
					{"3999","TCP","UDP","Norman distributed scanning service"},
					{"4000","TCP","UDP","Diablo II\u00A0game"},
					{"4001","TCP","","Microsoft Ants\u00A0game"},
					{"4007","TCP","","PrintBuzzer printer monitoring socket server[citation needed]"},
					{"4018","TCP","UDP","protocol information and warnings"},
					{"4045","TCP","UDP","Solaris\u00A0lockd NFS lock daemon/manager"},
					{"4069","","UDP","Minger Email Address Verification Protocol[52]"},
					{"4089","TCP","UDP","OpenCORE Remote Control Service"},
					{"4093","TCP","UDP","PxPlus Client server interface\u00A0ProvideX"},
					{"4096","TCP","UDP","Ascom Timeplex\u00A0BRE (Bridge Relay Element)"},
					{"4100","","","WatchGuard\u00A0authentication applet default"},
					{"4111","TCP","","Xgrid"},
					{"4116","TCP","UDP","Smartcard-TLS"},
					{"4125","TCP","","Microsoft Remote Web Workplace\u00A0administration"},
					{"4172","TCP","UDP","Teradici\u00A0PCoIP"},
					{"4201","TCP","","TinyMUD\u00A0and various derivatives"},
					{"4226","TCP","UDP","Aleph One (game)"},
					{"4224","TCP","","Cisco Audio Session Tunneling[citation needed]"},
					{"4242","TCP","","Reverse Battle Tetris"},
					{"4321","TCP","","Referral Whois (RWhois) Protocol[53]"},
					{"4323","","UDP","Lincoln Electric's ArcLink/XT[citation needed]"},
					{"4433-4436","TCP","","Axence nVision[citation needed]"},
					{"4444-4445","TCP","","I2P\u00A0HTTP/S proxy"},
					{"4486","TCP","UDP","Integrated Client Message Service (ICMS)"},
					{"4500","","UDP","IPSec NAT Traversal\u00A0(RFC 3947)"},
					{"4502-4534","TCP","","Microsoft Silverlight connectable ports under non-elevated trust"},
					{"4534","","UDP","Armagetron Advanced\u00A0default server port"},
					{"4567","TCP","","Sinatra\u00A0default server port in development mode (HTTP)"},
					{"4569","","UDP","Inter-Asterisk eXchange\u00A0(IAX2)"},
					{"4610-4640","TCP","","QualiSystems\u00A0TestShell Suite Services"},
					{"4662","","UDP","OrbitNet Message Service"},
					{"4662","TCP","","OrbitNet Message Service"},
					{"4662","TCP","","Default for older versions of\u00A0eMule[54]"},
					{"4664","TCP","","Google Desktop Search"},
					{"4672","","UDP","Default for older versions of\u00A0eMule[54]"},
					{"4711","TCP","","eMule\u00A0optional web interface[54]"},
					{"4711","TCP","","McAfee Web Gateway 7 - Default GUI Port HTTP[citation needed]"},
					{"4712","TCP","","McAfee Web Gateway 7 - Default GUI Port HTTPS[citation needed]"},
					{"4713","TCP","","PulseAudio\u00A0sound server"},
					{"4728","TCP","","Computer Associates Desktop and Server Management (DMP)/Port Multiplexer\u00A0[55]"},
					{"4747","TCP","","Apprentice"},
					{"4750","TCP","","BladeLogic\u00A0Agent"},
					{"4840","TCP","UDP","OPC UA TCP Protocol for\u00A0OPC Unified Architecture\u00A0from\u00A0OPC Foundation"},
					{"4843","TCP","UDP","OPC UA TCP Protocol over TLS/SSL for\u00A0OPC Unified Architecture\u00A0from\u00A0OPC Foundation"},
					{"4847","TCP","UDP","Web Fresh Communication,\u00A0Quadrion Software\u00A0&\u00A0Odorless Entertainment"},
					{"4894","TCP","UDP","LysKOM\u00A0Protocol A"},
					{"4899","TCP","UDP","Radmin\u00A0remote administration tool"},
					{"4949","TCP","","Munin Resource Monitoring Tool"},
					{"4950","TCP","UDP","Cylon Controls UC32 Communications Port"},
					{"4982","TCP","UDP","Solar Data Log (JK client app for PV solar inverters)[citation needed]"},
					{"4993","TCP","UDP","Home FTP Server web Interface Default Port[citation needed]"},
					{"5000","TCP","","commplex-main"},
					{"5000","TCP","","UPnP-Windows network device interoperability"},
					{"5000","TCP","","VTun-VPN\u00A0Software"},
					{"5000","","UDP","FlightGear\u00A0multiplayer[56]"},
					{"5000","","UDP","VTun-VPN\u00A0Software"},
					{"5001","TCP","","commplex-link"},
					{"5001","TCP","","Slingbox\u00A0and Slingplayer"},
					{"5001","TCP","","Iperf\u00A0(Tool for measuring TCP and UDP bandwidth performance)"},
					{"5001","","UDP","Iperf\u00A0(Tool for measuring TCP and UDP bandwidth performance)"},
					{"5002","TCP","","SOLICARD ARX[57]"},
					{"5003","TCP","UDP","FileMaker"},
					{"5004","TCP","UDP","RTP\u00A0(Real-time Transport Protocol) media data (RFC 3551,\u00A0RFC 4571)"},
					{"5004","DCCP","","RTP\u00A0(Real-time Transport Protocol) media data (RFC 3551,\u00A0RFC 4571)"},
					{"5005","TCP","UDP","RTP\u00A0(Real-time Transport Protocol) control protocol (RFC 3551,\u00A0RFC 4571)"},
					{"5005","DCCP","","RTP\u00A0(Real-time Transport Protocol) control protocol (RFC 3551,\u00A0RFC 4571)"},
					{"5029","TCP","","Sonic Robo Blast 2\u00A0: Multiplayer[citation needed]"},
					{"5031","TCP","UDP","AVM CAPI-over-TCP (ISDN\u00A0over\u00A0Ethernet\u00A0tunneling)[citation needed]"},
					{"5050","TCP","","Yahoo! Messenger"},
					{"5051","TCP","","ita-agent\u00A0Symantec\u00A0Intruder Alert[58]"},
					{"5060","TCP","UDP","Session Initiation Protocol\u00A0(SIP)"},
					{"5061","TCP","","Session Initiation Protocol\u00A0(SIP) over\u00A0TLS"},
					{"5070","TCP","","Binary Floor Control Protocol (BFCP),[59]\u00A0published as\u00A0RFC 4582, is a protocol that allows for an additional video channel (known as the content channel) alongside the main video channel in a video-conferencing call that uses SIP. Also used for\u00A0Session Initiation Protocol\u00A0(SIP) preferred port for PUBLISH on SIP Trunk toCisco\u00A0Unified Presence Server (CUPS)"},
					{"5082","TCP","UDP","Qpur Communication Protocol"},
					{"5083","TCP","UDP","Qpur File Protocol"},
					{"5084","TCP","UDP","EPCglobal\u00A0Low Level Reader Protocol (LLRP)"},
					{"5085","TCP","UDP","EPCglobal\u00A0Low Level Reader Protocol (LLRP) over\u00A0TLS"},
					{"5093","","UDP","SafeNet, Inc\u00A0Sentinel LM, Sentinel RMS, License Manager, Client-to-Server"},
					{"5099","TCP","UDP","SafeNet, Inc\u00A0Sentinel LM, Sentinel RMS, License Manager, Server-to-Server"},
					{"5104","TCP","","IBM\u00A0Tivoli Framework\u00A0NetCOOL/Impact[60]\u00A0HTTP\u00A0Service"},
					{"5106","TCP","","A-Talk Common connection[citation needed]"},
					{"5107","TCP","","A-Talk Remote server connection[citation needed]"},
					{"5108","TCP","","VPOP3 Mail Server Webmail[citation needed]"},
					{"5109","TCP","UDP","VPOP3 Mail Server Status[citation needed]"},
					{"5110","TCP","","ProRat\u00A0Server"},
					{"5121","TCP","","Neverwinter Nights"},
					{"5150","TCP","UDP","ATMP Ascend Tunnel Management Protocol[61]"},
					{"5150","TCP","UDP","Malware\u00A0Cerberus\u00A0RAT[citation needed]"},
					{"5151","TCP","","ESRI\u00A0SDE Instance"},
					{"5151","","UDP","ESRI\u00A0SDE Remote Start"},
					{"5154","TCP","UDP","BZFlag"},
					{"5176","TCP","","ConsoleWorks default UI interface[citation needed]"},
					{"5190","TCP","","ICQ\u00A0and\u00A0AOL Instant Messenger"},
					{"5222","TCP","","Extensible Messaging and Presence Protocol\u00A0(XMPP) client connection[62][63]"},
					{"5223","TCP","","Extensible Messaging and Presence Protocol\u00A0(XMPP) client connection over\u00A0SSL"},
					{"5228","TCP","","HP Virtual Room Service"},
					{"5228","TCP","","Android Market"},
					{"5246","","UDP","Control And Provisioning of Wireless Access Points (CAPWAP) CAPWAP control[64]"},
					{"5247","","UDP","Control And Provisioning of Wireless Access Points (CAPWAP) CAPWAP data[64]"},
					{"5269","TCP","","Extensible Messaging and Presence Protocol\u00A0(XMPP) server connection[62][63]"},
					{"5280","TCP","","Extensible Messaging and Presence Protocol\u00A0(XMPP)\u00A0XEP-0124: Bidirectional-streams Over Synchronous HTTP (BOSH)"},
					{"5281","TCP","","Undo License Manager"},
					{"5281","TCP","","Extensible Messaging and Presence Protocol\u00A0(XMPP)[65]"},
					{"5298","TCP","UDP","Extensible Messaging and Presence Protocol\u00A0(XMPP)[66]"},
					{"5310","TCP","UDP","Ginever.net data communication port[citation needed]"},
					{"5311","TCP","UDP","Ginever.net data communication port[citation needed]"},
					{"5312","TCP","UDP","Ginever.net data communication port[citation needed]"},
					{"5313","TCP","UDP","Ginever.net data communication port[citation needed]"},
					{"5314","TCP","UDP","Ginever.net data communication port[citation needed]"},
					{"5315","TCP","UDP","Ginever.net data communication port[citation needed]"},
					{"5349","TCP","","STUN, a protocol for NAT traversal (UDP is reserved)[48]"},
					{"5349","TCP","","TURN, a protocol for NAT traversal (UDP is reserved)[49]"},
					{"5351","TCP","UDP","NAT Port Mapping Protocol-client-requested configuration for inbound connections through\u00A0network address translators"},
					{"5353","","UDP","Multicast DNS\u00A0(mDNS)"},
					{"5355","TCP","UDP","LLMNR-Link-Local Multicast Name Resolution, allows\u00A0hosts\u00A0to perform\u00A0name resolution\u00A0for hosts on the same\u00A0local link\u00A0(only provided by\u00A0Windows Vista\u00A0and\u00A0Server 2008)"},
					{"5357","TCP","UDP","Web Services for Devices\u00A0(WSDAPI) (only provided by\u00A0Windows Vista,\u00A0Windows 7\u00A0and\u00A0Server 2008)"},
					{"5358","TCP","UDP","WSDAPI\u00A0Applications to Use a Secure Channel (only provided by\u00A0Windows Vista,\u00A0Windows 7\u00A0and\u00A0Server 2008)"},
					{"5394","","UDP","Kega Fusion, a Sega multi-console emulator[citation needed]"},
					{"5402","TCP","UDP","mftp, Stratacache\u00A0OmniCast\u00A0content delivery\u00A0system\u00A0MFTP\u00A0file sharing\u00A0protocol"},
					{"5405","TCP","UDP","NetSupport Manager"},
					{"5412","TCP","UDP","IBM\u00A0Rational Synergy (Telelogic_Synergy) (Continuus CM) Message Router"},
					{"5421","TCP","UDP","NetSupport Manager"},
					{"5432","TCP","UDP","PostgreSQL\u00A0database system"},
					{"5433","TCP","","Bouwsoft file/webserver[67]"},
					{"5445","","UDP","Cisco\u00A0Unified Video Advantage[citation needed]"},
					{"5450","TCP","","OSIsoft\u00A0PI Server Client Access"},
					{"5457","TCP","","OSIsoft\u00A0PI Asset Framework Client Access"},
					{"5458","TCP","","OSIsoft\u00A0PI Notifications Client Access"},
					{"5495","TCP","","Applix\u00A0TM1 Admin server"},
					{"5498","TCP","","Hotline\u00A0tracker server connection"},
					{"5499","","UDP","Hotline\u00A0tracker server discovery"},
					{"5500","TCP","","VNC\u00A0remote desktop protocol-for incoming listening viewer,\u00A0Hotline\u00A0control connection"},
					{"5501","TCP","","Hotline\u00A0file transfer connection"},
					{"5517","TCP","","Setiqueue\u00A0Proxy server client for\u00A0SETI@Home\u00A0project"},
					{"5550","TCP","","Hewlett-Packard\u00A0Data Protector[citation needed]"},
					{"5555","TCP","","Freeciv\u00A0versions up to 2.0,\u00A0Hewlett-Packard\u00A0Data Protector,\u00A0McAfee EndPoint Encryption\u00A0Database Server,SAP, Default for Microsoft Dynamics CRM 4.0"},
					{"5556","TCP","UDP","Freeciv"},
					{"5591","TCP","","Default for Tidal Enterprise Scheduler master-Socket used for communication between Agent-to-Master, though can be changed[citation needed]"},
					{"5631","TCP","","pcANYWHEREdata,\u00A0Symantec\u00A0pcAnywhere\u00A0(version 7.52 and later[68])[69]\u00A0data"},
					{"5632","","UDP","pcANYWHEREstat,\u00A0Symantec\u00A0pcAnywhere\u00A0(version 7.52 and later) status"},
					{"5656","TCP","","IBM Lotus Sametime\u00A0p2p file transfer"},
					{"5666","TCP","","NRPE\u00A0(Nagios)"},
					{"5667","TCP","","NSCA (Nagios)"},
					{"5678","","UDP","Mikrotik\u00A0RouterOS Neighbor Discovery Protocol (MNDP)"},
					{"5721","TCP","UDP","Pridavex[citation needed]"},
					{"5723","TCP","","Operations Manager[citation needed]"},
					{"5741","TCP","UDP","IDA Discover Port 1"},
					{"5742","TCP","UDP","IDA Discover Port 2"},
					{"5800","TCP","","VNC\u00A0remote desktop protocol-for use over\u00A0HTTP"},
					{"5814","TCP","UDP","Hewlett-Packard\u00A0Support Automation (HP OpenView Self-Healing Services)[citation needed]"},
					{"5850","TCP","","COMIT SE (PCR)[citation needed]"},
					{"5852","TCP","","Adeona client: communications to OpenDHT[citation needed]"},
					{"5900","TCP","UDP","Virtual Network Computing\u00A0(VNC) remote desktop protocol (used by\u00A0Apple Remote Desktop\u00A0and others)"},
					{"5912","TCP","","Default for Tidal Enterprise Scheduler agent-Socket used for communication between Master-to-Agent, though can be changed[citation needed]"},
					{"5938","TCP","UDP","TeamViewer\u00A0remote desktop protocol"},
					{"5984","TCP","UDP","CouchDB\u00A0database server"},
					{"5999","TCP","","CVSup\u00A0file update tool[70]"},
					{"6000","TCP","","X11-used between an X client and server over the network"},
					{"6001","","UDP","X11-used between an X client and server over the network"},
					{"6005","TCP","","Default for\u00A0BMC Software\u00A0Control-M/Server-Socket used for communication between Control-M processes-though often changed during installation"},
					{"6005","TCP","","Default for\u00A0Camfrog\u00A0chat & cam client"},
					{"6050","TCP","","Arcserve\u00A0backup"},
					{"6050","TCP","","Nortel\u00A0software[citation needed]"},
					{"6051","TCP","","Arcserve\u00A0backup"},
					{"6072","TCP","","iOperator Protocol Signal Port[citation needed]"},
					{"6086","TCP","","PDTP-FTP like file server in a P2P network"},
					{"6100","TCP","","Vizrt\u00A0System"},
					{"6100","TCP","","Ventrilo\u00A0This is the authentication port that must be allowed outbound for version 3 of\u00A0Ventrilo"},
					{"6101","TCP","","Backup Exec Agent Browser[citation needed]"},
					{"6110","TCP","UDP","softcm,\u00A0HP\u00A0Softbench\u00A0CM"},
					{"6111","TCP","UDP","spc,\u00A0HP\u00A0Softbench\u00A0Sub-Process Control"},
					{"6112","","UDP","'dtspcd'-a network\u00A0daemon\u00A0that accepts requests from clients to execute commands and launch applications remotely"},
					{"6112","TCP","","'dtspcd'-a network\u00A0daemon\u00A0that accepts requests from clients to execute commands and launch applications remotely"},
					{"6112","TCP","","Blizzard's\u00A0Battle.net\u00A0gaming service,\u00A0ArenaNet\u00A0gaming service,\u00A0Relic\u00A0gaming sercive"},
					{"6112","TCP","","Club Penguin\u00A0Disney online game for kids"},
					{"6113","TCP","","Club Penguin\u00A0Disney online game for kids"},
					{"6129","TCP","","DameWare Remote Control"},
					{"6257","","UDP","WinMX\u00A0(see also 6699)"},
					{"6260","TCP","UDP","planet M.U.L.E."},
					{"6262","TCP","","Sybase\u00A0Advantage Database Server"},
					{"6343","","UDP","SFlow, sFlow traffic monitoring"},
					{"6346","TCP","UDP","gnutella-svc, gnutella (FrostWire,\u00A0Limewire,\u00A0Shareaza, etc.)"},
					{"6347","TCP","UDP","gnutella-rtr, Gnutella alternate"},
					{"6350","TCP","UDP","App Discovery and Access Protocol"},
					{"6389","TCP","","EMC\u00A0CLARiiON"},
					{"6432","TCP","","PgBouncer - A connection pooler for PostgreSQL"},
					{"6444","TCP","UDP","Sun Grid Engine-Qmaster Service"},
					{"6445","TCP","UDP","Sun Grid Engine-Execution Service"},
					{"6502","TCP","UDP","Netop Business Solutions -\u00A0NetOp Remote Control"},
					{"6503","","UDP","Netop Business Solutions - NetOp School[citation needed]"},
					{"6522","TCP","","Gobby\u00A0(and other libobby-based software)"},
					{"6523","TCP","","Gobby\u00A00.5 (and other libinfinity-based software)"},
					{"6543","","UDP","Paradigm Research & Development\u00A0Jetnet[71]\u00A0default"},
					{"6566","TCP","","SANE\u00A0(Scanner Access Now Easy)-SANE network scanner daemon"},
					{"6560-6561","TCP","","Speech-Dispatcher\u00A0daemon"},
					{"6571","","","Windows Live FolderShare\u00A0client"},
					{"6600","TCP","","Music Playing Daemon (MPD)"},
					{"6619","TCP","UDP","odette-ftps,\u00A0Odette File Transfer Protocol\u00A0(OFTP) over\u00A0TLS/SSL"},
					{"6646","","UDP","McAfee\u00A0Network Agent[citation needed]"},
					{"6660-6664","TCP","","Internet Relay Chat\u00A0(IRC)"},
					{"6665-6669","TCP","","Internet Relay Chat\u00A0(IRC)"},
					{"6679","TCP","UDP","Osorno Automation Protocol (OSAUT)"},
					{"6679","TCP","","IRC\u00A0SSL\u00A0(Secure Internet Relay Chat)-often used"},
					{"6697","TCP","","IRC\u00A0SSL\u00A0(Secure Internet Relay Chat)-often used"},
					{"6699","TCP","","WinMX\u00A0(see also 6257)"},
					{"6702","TCP","","Default for Tidal Enterprise Scheduler client-Socket used for communication between Client-to-Master, though can be changed[citation needed]"},
					{"6771","","UDP","Polycom\u00A0server broadcast[citation needed]"},
					{"6789","TCP","","Campbell Scientific Loggernet Software[72]"},
					{"6881-6887","TCP","UDP","BitTorrent\u00A0part of full range of ports used most often"},
					{"6888","TCP","UDP","MUSE"},
					{"6888","TCP","UDP","BitTorrent\u00A0part of full range of ports used most often"},
					{"6889-6890","TCP","UDP","BitTorrent\u00A0part of full range of ports used most often"},
					{"6891-6900","TCP","UDP","BitTorrent\u00A0part of full range of ports used most often"},
					{"6891-6900","TCP","UDP","Windows Live Messenger\u00A0(File transfer)"},
					{"6901","TCP","UDP","Windows Live Messenger\u00A0(Voice)"},
					{"6901","TCP","UDP","BitTorrent\u00A0part of full range of ports used most often"},
					{"6902-6968","TCP","UDP","BitTorrent\u00A0part of full range of ports used most often"},
					{"6969","TCP","UDP","acmsoda"},
					{"6969","TCP","","BitTorrent\u00A0tracker"},
					{"6970-6999","TCP","UDP","BitTorrent\u00A0part of full range of ports used most often"},
					{"7000","TCP","","Default for\u00A0Vuze's built in\u00A0HTTPS\u00A0Bittorrent Tracker"},
					{"7000","TCP","","Avira\u00A0Server Management Console"},
					{"7001","TCP","","Avira\u00A0Server Management Console"},
					{"7001","TCP","","Default for\u00A0BEA\u00A0WebLogic Server's\u00A0HTTP\u00A0server, though often changed during installation"},
					{"7002","TCP","","Default for\u00A0BEA\u00A0WebLogic Server's\u00A0HTTPS\u00A0server, though often changed during installation"},
					{"7005","TCP","","Default for\u00A0BMC Software\u00A0Control-M/Server\u00A0and Control-M/Agent for Agent-to-Server, though often changed during installation"},
					{"7006","TCP","","Default for\u00A0BMC Software\u00A0Control-M/Server\u00A0and Control-M/Agent for Server-to-Agent, though often changed during installation"},
					{"7010","TCP","","Default for Cisco AON AMC (AON Management Console)\u00A0[73]"},
					{"7022","TCP","","Database mirroring endpoints[citation needed]"},
					{"7023","","UDP","Jordan Ellis T2-NMCS Protocol for SatCom Modems"},
					{"7025","TCP","","Zimbra\u00A0LMTP\u00A0[mailbox]-local mail delivery"},
					{"7047","TCP","","Zimbra\u00A0conversion server"},
					{"7133","TCP","","Enemy Territory: Quake Wars"},
					{"7144","TCP","","Peercast[citation needed]"},
					{"7145","TCP","","Peercast[citation needed]"},
					{"7171","TCP","","Tibia"},
					{"7306","TCP","","Zimbra mysql [mailbox][citation needed]"},
					{"7307","TCP","","Zimbra mysql [logger][citation needed]"},
					{"7312","","UDP","Sibelius\u00A0License Server"},
					{"7400","TCP","UDP","RTPS (Real Time Publish Subscribe)\u00A0DDS\u00A0Discovery"},
					{"7401","TCP","UDP","RTPS (Real Time Publish Subscribe)\u00A0DDS\u00A0User-Traffic"},
					{"7402","TCP","UDP","RTPS (Real Time Publish Subscribe)\u00A0DDS\u00A0Meta-Traffic"},
					{"7473","TCP","UDP","Rise: The Vieneo Province"},
					{"7547","TCP","UDP","CPE WAN Management Protocol\u00A0Technical Report 069"},
					{"7615","TCP","","ISL Online[74]\u00A0communication protocol"},
					{"7652-7654","TCP","","I2P\u00A0anonymizing overlay network"},
					{"7655","","UDP","I2P\u00A0SAM Bridge Socket API"},
					{"7656-7660","TCP","","I2P\u00A0anonymizing overlay network"},
					{"7670","TCP","","BrettspielWelt\u00A0BSW Boardgame Portal"},
					{"7676","TCP","","Aqumin AlphaVision Remote Command Interface[citation needed]"},
					{"7700","","UDP","P2P DC (RedHub)[citation needed]"},
					{"7707","","UDP","Killing Floor"},
					{"7708","","UDP","Killing Floor"},
					{"7717","","UDP","Killing Floor"},
					{"7777","TCP","","iChat\u00A0server file transfer proxy"},
					{"7777","TCP","","Oracle Cluster File System 2[citation needed]"},
					{"7777","TCP","","Windows backdoor program tini.exe default[citation needed]"},
					{"7777","TCP","","Xivio.com Chat Server Interface[citation needed]"},
					{"7777","TCP","","Terraria\u00A0default server"},
					{"7778","TCP","","Bad Trip MUD[citation needed]"},
					{"7777-7788","","UDP","Unreal Tournament series default server[citation needed]"},
					{"7777-7788","TCP","","Unreal Tournament series default server[citation needed]"},
					{"7787-7788","TCP","","GFI EventsManager 7 & 8[citation needed]"},
					{"7831","TCP","","Default used by Smartlaunch Internet Cafe Administration[75]\u00A0software"},
					{"7880","TCP","UDP","PowerSchool Gradebook Server[citation needed]"},
					{"7890","TCP","","Default that will be used by the iControl Internet Cafe Suite Administration software"},
					{"7915","TCP","","Default for YSFlight server[76]"},
					{"7935","TCP","","Fixed port used for Adobe Flash Debug Player to communicate with a debugger (Flash IDE, Flex Builder or fdb).[77]"},
					{"7937-9936","TCP","UDP","EMC2\u00A0(Legato) Networker or Sun Solcitice Backup"},
					{"8000","","UDP","iRDMI (Intel Remote\u00A0Desktop Management Interface)[78]-sometimes erroneously used instead of port 8080"},
					{"8000","TCP","","iRDMI (Intel Remote\u00A0Desktop Management Interface)[78]-sometimes erroneously used instead of port 8080"},
					{"8000","TCP","","Commonly used for internet radio streams such as those using\u00A0SHOUTcast"},
					{"8000","TCP","","FreemakeVideoCapture service a part of Freemake Video Downloader\u00A0[79]"},
					{"8001","TCP","","Commonly used for internet radio streams such as those using\u00A0SHOUTcast"},
					{"8002","TCP","","Cisco Systems Unified Call Manager Intercluster[citation needed]"},
					{"8008","TCP","","HTTP\u00A0Alternate"},
					{"8008","TCP","","IBM HTTP Server\u00A0administration default"},
					{"8009","TCP","","ajp13-Apache JServ Protocol\u00A0AJP Connector"},
					{"8010","TCP","","XMPP\u00A0File transfers"},
					{"8011-8013","TCP","","HTTP/TCP\u00A0Symon Communications Event and Query Engine[citation needed]"},
					{"8014","TCP","","HTTP/TCP\u00A0Symon Communications Event and Query Engine[citation needed]"},
					{"8014","TCP","UDP","Perseus SDR Receiver\u00A0default remote connection port[citation needed]"},
					{"8020","TCP","","360Works SuperContainer[80]"},
					{"8074","TCP","","Gadu-Gadu"},
					{"8075","TCP","","Killing Floor"},
					{"8078","TCP","UDP","Default port for most Endless Online-based servers[citation needed]"},
					{"8080","TCP","","HTTP\u00A0alternate (http_alt)-commonly used for\u00A0Web proxy\u00A0and\u00A0caching\u00A0server, or for running a Web server as a non-root\u00A0user"},
					{"8080","TCP","","Apache Tomcat"},
					{"8080","","UDP","FilePhile\u00A0Master/Relay"},
					{"8081","TCP","","HTTP\u00A0alternate, VibeStreamer, e.g.\u00A0McAfee ePolicy Orchestrator (ePO)"},
					{"8086","TCP","","HELM\u00A0Web Host Automation Windows Control Panel"},
					{"8086","TCP","","Kaspersky\u00A0AV Control Center"},
					{"8087","TCP","","Hosting Accelerator\u00A0Control Panel"},
					{"8087","TCP","","Parallels Plesk\u00A0Control Panel"},
					{"8087","","UDP","Kaspersky\u00A0AV Control Center"},
					{"8088","TCP","","Asterisk (PBX)\u00A0Web Configuration utility (GUI Addon)"},
					{"8089","TCP","","Splunk\u00A0Daemon"},
					{"8090","TCP","","HTTP\u00A0Alternate (http_alt_alt)-used as an alternative to port 8080[citation needed]"},
					{"8100","TCP","","Console Gateway\u00A0License Verification"},
					{"8116","","UDP","Check Point\u00A0Cluster Control Protocol"},
					{"8118","TCP","","Privoxy-advertisement-filtering Web proxy"},
					{"8123","TCP","","Polipo\u00A0Web proxy"},
					{"8192","TCP","","Sophos\u00A0Remote Management System"},
					{"8193","TCP","","Sophos\u00A0Remote Management System"},
					{"8194","TCP","","Sophos\u00A0Remote Management System"},
					{"8194","TCP","","Bloomberg\u00A0Application[citation needed]"},
					{"8195","TCP","","Bloomberg\u00A0Application[citation needed]"},
					{"8200","TCP","","GoToMyPC"},
					{"8222","TCP","","VMware\u00A0Server Management User Interface[81]\u00A0(insecure Web interface).[82]\u00A0See also port 8333"},
					{"8243","TCP","UDP","HTTPS\u00A0listener for\u00A0Apache Synapse\u00A0[83]"},
					{"8280","TCP","UDP","HTTP\u00A0listener for\u00A0Apache Synapse\u00A0[83]"},
					{"8291","TCP","","Winbox-Default on a MikroTik RouterOS for a Windows application used to administer MikroTik RouterOS[citation needed]"},
					{"8303","","UDP","Teeworlds\u00A0Server"},
					{"8331","TCP","","MultiBit,\u00A0[5]"},
					{"8332","TCP","","Bitcoin\u00A0JSON-RPC\u00A0server[84]"},
					{"8333","TCP","","Bitcoin[85]"},
					{"8333","TCP","","VMware\u00A0Server Management User Interface[81]\u00A0(secure Web interface).[82]\u00A0See also port 8222"},
					{"8400","TCP","UDP","cvp,\u00A0Commvault\u00A0Unified Data Management"},
					{"8442","TCP","UDP","CyBro A-bus,\u00A0Cybrotech Ltd."},
					{"8443","TCP","","SW Soft Plesk\u00A0Control Panel,\u00A0Apache Tomcat\u00A0SSL,\u00A0Promise\u00A0WebPAM SSL,\u00A0McAfee ePolicy Orchestrator (ePO)"},
					{"8484","TCP","UDP","MapleStory"},
					{"8500","TCP","UDP","ColdFusion\u00A0Macromedia/Adobe ColdFusion default and\u00A0Duke Nukem 3D-default"},
					{"8501","TCP","","[6]\u00A0DukesterX -default[citation needed]"},
					{"8601","TCP","","Wavestore CCTV protocol[86]"},
					{"8602","TCP","UDP","Wavestore Notification protocol[86]"},
					{"8642","TCP","","Lotus Traveller[citation needed]"},
					{"8691","TCP","","Ultra Fractal\u00A0default server port for distributing calculations over network computers"},
					{"8701","","UDP","SoftPerfect Bandwidth Manager"},
					{"8702","","UDP","SoftPerfect Bandwidth Manager"},
					{"8767","","UDP","TeamSpeak-default"},
					{"8768","","UDP","TeamSpeak-alternate"},
					{"8778","TCP","","EPOS Speech Synthesis System"},
					{"8840","TCP","","Opera Unite\u00A0server"},
					{"8880","","UDP","cddbp-alt,\u00A0CD DataBase\u00A0(CDDB) protocol (CDDBP) alternate"},
					{"8880","TCP","","cddbp-alt,\u00A0CD DataBase\u00A0(CDDB) protocol (CDDBP) alternate"},
					{"8880","TCP","","WebSphere Application Server\u00A0SOAP\u00A0connector\u00A0default"},
					{"8880","TCP","","Win Media Streamer to Server\u00A0SOAP\u00A0connector\u00A0default"},
					{"8881","TCP","","Atlasz Informatics Research Ltd\u00A0Secure Application Server[citation needed]"},
					{"8882","TCP","","Atlasz Informatics Research Ltd\u00A0Secure Application Server[citation needed]"},
					{"8883","TCP","UDP","Secure\u00A0MQ Telemetry Transport\u00A0(MQTT over SSL)"},
					{"8886","TCP","","PPM3 (Padtec Management Protocol version 3)"},
					{"8887","TCP","","HyperVM\u00A0HTTP"},
					{"8888","TCP","","HyperVM\u00A0HTTPS"},
					{"8888","TCP","","Freenet\u00A0HTTP"},
					{"8888","TCP","UDP","NewsEDGE\u00A0server"},
					{"8888","TCP","","Sun Answerbook\u00A0dwhttpd\u00A0server (deprecated by\u00A0docs.sun.com)"},
					{"8888","TCP","","GNUmp3d\u00A0HTTP music streaming and Web interface"},
					{"8888","TCP","","LoLo Catcher\u00A0HTTP Web interface (www.optiform.com)"},
					{"8888","TCP","","D2GS Admin Console\u00A0Telnet administration console for D2GS servers (Diablo 2)"},
					{"8888","TCP","","Earthland Relams 2 Server (AU1_2)[citation needed]"},
					{"8888","TCP","","MAMP\u00A0Server"},
					{"8889","TCP","","MAMP\u00A0Server"},
					{"8889","TCP","","Earthland Relams 2 Server (AU1_1)[citation needed]"},
					{"8983","TCP","","Default for Apache Solr 1.4[citation needed]"},
					{"8998","TCP","","I2P\u00A0Monotone Repository"},
					{"9000","TCP","","Buffalo LinkSystem Web access[citation needed]"},
					{"9000","TCP","","DBGp"},
					{"9000","TCP","","SqueezeCenter\u00A0web server & streaming"},
					{"9000","","UDP","UDPCast"},
					{"9000","TCP","","Play! Framework web server[citation needed]"},
					{"9001","TCP","UDP","ETL Service Manager[87]"},
					{"9001","","","Microsoft SharePoint\u00A0authoring environment"},
					{"9001","","","cisco-xremote router configuration[citation needed]"},
					{"9001","","","Tor\u00A0network default"},
					{"9001","TCP","","DBGp\u00A0Proxy"},
					{"9009","TCP","UDP","Pichat Server-Peer to peer chat software"},
					{"9010","TCP","","TISERVICEMANAGEMENT\u00A0Numara Track-It!"},
					{"9020","TCP","","WiT\u00A0WiT Services"},
					{"9025","TCP","","WiT\u00A0WiT Services"},
					{"9030","TCP","","Tor\u00A0often used"},
					{"9043","TCP","","WebSphere Application Server\u00A0Administration Console secure"},
					{"9050","TCP","","Tor"},
					{"9051","TCP","","Tor"},
					{"9060","TCP","","WebSphere Application Server\u00A0Administration Console"},
					{"9080","","UDP","glrpc,\u00A0Groove\u00A0Collaboration software\u00A0GLRPC"},
					{"9080","TCP","","glrpc,\u00A0Groove\u00A0Collaboration software\u00A0GLRPC"},
					{"9080","TCP","","WebSphere Application Server\u00A0HTTP\u00A0Transport (port 1)\u00A0default"},
					{"9090","TCP","","Webwasher, Secure Web, McAfee Web Gateway - Default Proxy Port[citation needed]"},
					{"9090","TCP","","Openfire\u00A0Administration Console"},
					{"9090","TCP","","SqueezeCenter\u00A0control (CLI)"},
					{"9091","TCP","","Openfire\u00A0Administration Console (SSL Secured)"},
					{"9091","TCP","","Transmission (BitTorrent client)\u00A0Web Interface"},
					{"9100","TCP","","PDL\u00A0Data Stream"},
					{"9101","TCP","UDP","Bacula\u00A0Director"},
					{"9102","TCP","UDP","Bacula\u00A0File Daemon"},
					{"9103","TCP","UDP","Bacula\u00A0Storage Daemon"},
					{"9105","TCP","UDP","Xadmin\u00A0Control Daemon"},
					{"9106","TCP","UDP","Astergate\u00A0Control Daemon"},
					{"9107","TCP","","Astergate-FAX\u00A0Control Daemon"},
					{"9110","","UDP","SSMP\u00A0Message protocol"},
					{"9119","TCP","UDP","MXit\u00A0Instant Messenger"},
					{"9191","TCP","","Catamount Software - PocketMoney Sync[citation needed]"},
					{"9293","TCP","","Sony PlayStation RemotePlay[citation needed]"},
					{"9300","TCP","","IBM Cognos 8\u00A0SOAP\u00A0Business Intelligence and Performance Management"},
					{"9303","","UDP","D-Link Shareport\u00A0Share storage and MFP printers"},
					{"9306","TCP","","Sphinx\u00A0Native API"},
					{"9312","TCP","","Sphinx\u00A0SphinxQL"},
					{"9418","TCP","UDP","git,\u00A0Git\u00A0pack transfer service"},
					{"9420","TCP","","MooseFS\u00A0distributed file system-master server to chunk servers"},
					{"9421","TCP","","MooseFS\u00A0distributed file system-master server to clients"},
					{"9422","TCP","","MooseFS\u00A0distributed file system-chunk servers to clients"},
					{"9535","TCP","UDP","mngsuite,\u00A0LANDesk\u00A0Management Suite Remote Control"},
					{"9536","TCP","UDP","laes-bf,\u00A0IP Fabrics\u00A0Surveillance buffering function"},
					{"9600","","UDP","Omron FINS,\u00A0OMRON FINS\u00A0PLC communication"},
					{"9675","TCP","UDP","Spiceworks\u00A0Desktop, IT Helpdesk Software"},
					{"9676","TCP","UDP","Spiceworks\u00A0Desktop, IT Helpdesk Software"},
					{"9695","","UDP","CCNx"},
					{"9800","TCP","UDP","WebDAV\u00A0Source"},
					{"9800","","","WebCT\u00A0e-learning portal"},
					{"9875","TCP","","Club Penguin\u00A0Disney online game for kids"},
					{"9898","","UDP","MonkeyCom[citation needed]"},
					{"9898","TCP","","MonkeyCom[citation needed]"},
					{"9898","TCP","","Tripwire-File Integrity Monitoring Software[citation needed]"},
					{"9987","","UDP","TeamSpeak\u00A03 server default (voice) port (for the conflicting service see the IANA list)"},
					{"9996","TCP","UDP","The Palace\u00A0'The Palace' Virtual Reality Chat software.-5"},
					{"9998","TCP","UDP","The Palace\u00A0'The Palace' Virtual Reality Chat software.-5"},
					{"9999","","","Hydranode-edonkey2000\u00A0TELNET\u00A0control"},
					{"9999","TCP","","Lantronix\u00A0UDS-10/UDS100[88]\u00A0RS-485\u00A0to Ethernet Converter\u00A0TELNET\u00A0control"},
					{"9999","","","Urchin\u00A0Web Analytics[citation needed]"},
					{"10000","","","Webmin-Web-based Linux admin tool"},
					{"10000","","","BackupExec"},
					{"10000","","","Ericsson Account Manager (avim)[citation needed]"},
					{"10001","TCP","","Lantronix\u00A0UDS-10/UDS100[89]\u00A0RS-485\u00A0to Ethernet Converter\u00A0default"},
					{"10008","TCP","UDP","Octopus Multiplexer, primary port for the\u00A0CROMP protocol, which provides a\u00A0platform-independent\u00A0means for communication of\u00A0objects\u00A0across a\u00A0network"},
					{"10009","TCP","UDP","Cross Fire, a multiplayer online First Person Shooter[citation needed]"},
					{"10010","TCP","","Open Object Rexx (ooRexx)\u00A0rxapi daemon"},
					{"10017","","","AIX,NeXT, HPUX-rexd daemon control[citation needed]"},
					{"10024","TCP","","Zimbra smtp [mta]-to amavis from postfix[citation needed]"},
					{"10025","TCP","","Zimbra smtp [mta]-back to postfix from amavis[citation needed]"},
					{"10050","TCP","UDP","Zabbix-Agent"},
					{"10051","TCP","UDP","Zabbix-Trapper"},
					{"10110","TCP","UDP","NMEA 0183 Navigational Data. Transport of NMEA 0183 sentences over TCP or UDP"},
					{"10113","TCP","UDP","NetIQ\u00A0Endpoint"},
					{"10114","TCP","UDP","NetIQ\u00A0Qcheck"},
					{"10115","TCP","UDP","NetIQ\u00A0Endpoint"},
					{"10116","TCP","UDP","NetIQ\u00A0VoIP Assessor"},
					{"10172","TCP","","Intuit\u00A0Quickbooks\u00A0client"},
					{"10200","TCP","","FRISK Software International's\u00A0fpscand\u00A0virus scanning daemon for Unix platforms\u00A0[90]"},
					{"10200","TCP","","FRISK Software International's\u00A0f-protd\u00A0virus scanning daemon for Unix platforms\u00A0[91]"},
					{"10201-10204","TCP","","FRISK Software International's\u00A0f-protd\u00A0virus scanning daemon for Unix platforms\u00A0[91]"},
					{"10301","TCP","","VoiceIP-ACS UMP default device provisioning endpoint[citation needed]"},
					{"10302","TCP","","VoiceIP-ACS UMP default device provisioning endpoint (SSL)[citation needed]"},
					{"10308","","","Lock-on: Modern Air Combat[citation needed]"},
					{"10480","","","SWAT 4 Dedicated Server[citation needed]"},
					{"10823","","UDP","Farming Simulator 2011 Default Server[citation needed]"},
					{"10891","TCP","","Jungle Disk (this port is opened by the Jungle Disk Monitor service on the localhost)[citation needed]"},
					{"11001","TCP","UDP","metasys ( Johnson Controls Metasys java AC control environment )[citation needed]"},
					{"11211","TCP","UDP","memcached"},
					{"11235","","","Savage:Battle for Newerth Server Hosting[citation needed]"},
					{"11294","","","Blood Quest Online Server[citation needed]"},
					{"11371","","","OpenPGP\u00A0HTTP\u00A0key server"},
					{"11576","","","IPStor\u00A0Server management communication"},
					{"12010","TCP","","ElevateDB\u00A0default database port\u00A0[92]"},
					{"12011","TCP","","Axence nVision[citation needed]"},
					{"12012","TCP","","Axence nVision[citation needed]"},
					{"12012","TCP","","Audition Online Dance Battle, Korea Server-Status/Version Check"},
					{"12012","","UDP","Audition Online Dance Battle, Korea Server-Status/Version Check"},
					{"12013","TCP","UDP","Audition Online Dance Battle, Korea Server"},
					{"12035","","UDP","Linden Lab\u00A0viewer to sim on SecondLife[citation needed]"},
					{"12222","","UDP","Light Weight Access Point Protocol (LWAPP) LWAPP data (RFC 5412)"},
					{"12223","","UDP","Light Weight Access Point Protocol (LWAPP) LWAPP control (RFC 5412)"},
					{"12345","","","NetBus-remote administration tool (often\u00A0Trojan horse). Also used by\u00A0NetBuster. Little Fighter 2 (TCP)."},
					{"12489","TCP","","NSClient/NSClient++/NC_Net (Nagios)"},
					{"12975","TCP","","LogMeIn\u00A0Hamachi\u00A0(VPN tunnel software; also port 32976)-used to connect to Mediation Server (bibi.hamachi.cc); will attempt to use\u00A0SSL\u00A0(TCP port 443) if both 12975 & 32976 fail to connect"},
					{"12998-12999","","UDP","Takenaka RDI\u00A0Mirror World on SecondLife[citation needed]"},
					{"13000-13050","","UDP","Linden Lab\u00A0viewer to sim on SecondLife[citation needed]"},
					{"13008","TCP","UDP","Cross Fire, a multiplayer online First Person Shooter[citation needed]"},
					{"13075","TCP","","Default[93]\u00A0for\u00A0BMC Software\u00A0Control-M/Enterprise Manager\u00A0Corba communication, though often changed during installation"},
					{"13195-13196","TCP","UDP","Ontolux\u00A0Ontolux 2D"},
					{"13337-13340","TCP","UDP","ÆtherNet peer-to-peer networking[citation needed]"},
					{"13720","TCP","UDP","Symantec\u00A0NetBackup-bprd (formerly\u00A0VERITAS)"},
					{"13721","TCP","UDP","Symantec\u00A0NetBackup-bpdbm (formerly\u00A0VERITAS)"},
					{"13724","TCP","UDP","Symantec\u00A0Network Utility-vnetd (formerly\u00A0VERITAS)"},
					{"13782","TCP","UDP","Symantec\u00A0NetBackup-bpcd (formerly\u00A0VERITAS)"},
					{"13783","TCP","UDP","Symantec\u00A0VOPIED protocol (formerly\u00A0VERITAS)"},
					{"13785","TCP","UDP","Symantec\u00A0NetBackup\u00A0Database-nbdb (formerly\u00A0VERITAS)"},
					{"13786","TCP","UDP","Symantec\u00A0nomdb (formerly\u00A0VERITAS)"},
					{"14439","TCP","","APRS UI-View Amateur Radio[94]\u00A0UI-WebServer"},
					{"14567","","UDP","Battlefield 1942\u00A0and mods"},
					{"14900","TCP","","K3 SYSPRO\u00A0K3 Framework WCF Backbone[citation needed]"},
					{"15000","TCP","","psyBNC"},
					{"15000","TCP","","Wesnoth"},
					{"15000","TCP","","Kaspersky Network Agent[citation needed]"},
					{"15000","TCP","","hydap, Hypack\u00A0Hydrographic\u00A0Software Packages Data Acquisition"},
					{"15000","","UDP","hydap, Hypack\u00A0Hydrographic\u00A0Software Packages Data Acquisition"},
					{"15556","TCP","UDP","Jeex.EU Artesia\u00A0(direct client-to-db.service)"},
					{"15567","","UDP","Battlefield Vietnam\u00A0and mods"},
					{"15345","TCP","UDP","XPilot\u00A0Contact"},
					{"16000","TCP","","shroudBNC"},
					{"16080","TCP","","Mac OS X Server\u00A0Web (HTTP) service with performance cache[95]"},
					{"16200","TCP","","Oracle Universal Content Management\u00A0Content Server"},
					{"16250","TCP","","Oracle Universal Content Management\u00A0Inbound Refinery"},
					{"16384","","UDP","Iron Mountain Digital online backup[citation needed]"},
					{"16567","","UDP","Battlefield 2\u00A0and mods"},
					{"17500","TCP","","Dropbox\u00A0LanSync Protocol (db-lsp); used to synchronize file catalogs between Dropbox clients on your local network."},
					{"17500","","UDP","Dropbox\u00A0LanSync Discovery (db-lsp-disc); used to synchronize file catalogs between Dropbox clients on your local network; is transmitted to broadcast addresses."},
					{"18010","TCP","","Super Dancer Online Extreme(SDO-X)-CiB Net Station Malaysia Server[citation needed]"},
					{"18104","TCP","","RAD PDF Service"},
					{"18180","TCP","","DART Reporting server[citation needed]"},
					{"18200","TCP","UDP","Audition Online Dance Battle, AsiaSoft Thailand Server-Status/Version Check"},
					{"18201","TCP","UDP","Audition Online Dance Battle, AsiaSoft Thailand Server"},
					{"18206","TCP","UDP","Audition Online Dance Battle, AsiaSoft Thailand Server-FAM Database"},
					{"18300","TCP","UDP","Audition Online Dance Battle, AsiaSoft SEA Server-Status/Version Check"},
					{"18301","TCP","UDP","Audition Online Dance Battle, AsiaSoft SEA Server"},
					{"18306","TCP","UDP","Audition Online Dance Battle, AsiaSoft SEA Server-FAM Database"},
					{"18333","TCP","","Bitcoin\u00A0testnet[96]"},
					{"18400","TCP","UDP","Audition Online Dance Battle, KAIZEN Brazil Server-Status/Version Check"},
					{"18401","TCP","UDP","Audition Online Dance Battle, KAIZEN Brazil Server"},
					{"18505","TCP","UDP","Audition Online Dance Battle, Nexon Server-Status/Version Check"},
					{"18506","TCP","UDP","Audition Online Dance Battle, Nexon Server"},
					{"18605","TCP","UDP","X-BEAT-Status/Version Check"},
					{"18606","TCP","UDP","X-BEAT"},
					{"19000","TCP","UDP","Audition Online Dance Battle, G10/alaplaya Server-Status/Version Check"},
					{"19000","","UDP","JACK\u00A0sound server"},
					{"19001","TCP","UDP","Audition Online Dance Battle, G10/alaplaya Server"},
					{"19226","TCP","","Panda Software\u00A0AdminSecure Communication Agent"},
					{"19283","TCP","UDP","K2 - KeyAuditor & KeyServer,\u00A0Sassafras Software Inc.\u00A0Software Asset Management\u00A0tools"},
					{"19294","TCP","","Google Talk\u00A0Voice and Video connections\u00A0[97]"},
					{"19295","","UDP","Google Talk\u00A0Voice and Video connections\u00A0[97]"},
					{"19302","","UDP","Google Talk\u00A0Voice and Video connections\u00A0[97]"},
					{"19315","TCP","UDP","KeyShadow for K2 - KeyAuditor & KeyServer,\u00A0Sassafras Software Inc.\u00A0Software Asset Management\u00A0tools"},
					{"19540","TCP","UDP","Belkin Network USB Hub[citation needed]"},
					{"19638","TCP","","Ensim Control Panel[citation needed]"},
					{"19812","TCP","","4D database SQL Communication[citation needed]"},
					{"19813","TCP","","4D database Client Server Communication[citation needed]"},
					{"19814","TCP","","4D database DB4D Communication[citation needed]"},
					{"19999","","","DNP\u00A0- Secure (Distributed Network Protocol - Secure), a secure version of the protocol used in\u00A0SCADAsystems between communicating\u00A0RTU's and\u00A0IED's"},
					{"20000","","","DNP\u00A0(Distributed Network Protocol), a protocol used in\u00A0SCADA\u00A0systems between communicating\u00A0RTU's andIED's"},
					{"20000","","","Usermin, Web-based user tool"},
					{"20014","TCP","","DART Reporting server[citation needed]"},
					{"20560","TCP","UDP","Killing Floor"},
					{"20702","TCP","","Precise TPM\u00A0Listener Agent"},
					{"20720","TCP","","Symantec i3\u00A0Web GUI server"},
					{"20790","TCP","","Precise TPM\u00A0Web GUI server"},
					{"21001","TCP","","AMLFilter,\u00A0AMLFilter Inc.\u00A0amlf-admin default port"},
					{"21011","TCP","","AMLFilter,\u00A0AMLFilter Inc.\u00A0amlf-engine-01 default http port"},
					{"21012","TCP","","AMLFilter,\u00A0AMLFilter Inc.\u00A0amlf-engine-01 default https port"},
					{"21021","TCP","","AMLFilter,\u00A0AMLFilter Inc.\u00A0amlf-engine-02 default http port"},
					{"21022","TCP","","AMLFilter,\u00A0AMLFilter Inc.\u00A0amlf-engine-02 default https port"},
					{"22136","TCP","","FLIR Systems\u00A0Camera Resource Protocol"},
					{"22222","TCP","","Davis Instruments,\u00A0WeatherLink IP"},
					{"22347","TCP","UDP","WibuKey,\u00A0WIBU-SYSTEMS AG\u00A0Software protection\u00A0system"},
					{"22349","TCP","","Wolfson Microelectronics WISCEBridge Debug Protocol[98]"},
					{"22350","TCP","UDP","CodeMeter,\u00A0WIBU-SYSTEMS AG\u00A0Software protection\u00A0system"},
					{"23073","","","Soldat\u00A0Dedicated Server"},
					{"23399","","","Skype\u00A0Default Protocol"},
					{"23513","","","Duke Nukem 3D#Source code\u00A0Duke Nukem Ports"},
					{"24444","","","NetBeans\u00A0integrated development environment"},
					{"24465","TCP","UDP","Tonido Directory Server\u00A0for\u00A0Tonido\u00A0which is a Personal Web App and P2P platform"},
					{"24554","TCP","UDP","BINKP,\u00A0Fidonet\u00A0mail transfers over\u00A0TCP/IP"},
					{"24800","","","Synergy: keyboard/mouse sharing software"},
					{"24842","","","StepMania: Online:\u00A0Dance Dance Revolution\u00A0Simulator"},
					{"25000","TCP","","Teamware Office standard client connection"},
					{"25003","TCP","","Teamware Office client notifier"},
					{"25005","TCP","","Teamware Office message transfer"},
					{"25007","TCP","","Teamware Office MIME Connector"},
					{"25010","TCP","","Teamware Office Agent server"},
					{"25565","TCP","UDP","Minecraft\u00A0Dedicated Server"},
					{"25565","","","MySQL\u00A0Standard MySQL port"},
					{"25570","","","Manic Digger\u00A0default single player port"},
					{"25826","","UDP","collectd\u00A0default port[99]"},
					{"25888","","UDP","Xfire\u00A0(Firewall Report, UDP_IN) IP Address (206.220.40.146) resolves to gameservertracking.xfire.com. Use unknown."},
					{"25999","TCP","","Xfire"},
					{"26000","","UDP","id Software's\u00A0Quake\u00A0server"},
					{"26000","TCP","","id Software's\u00A0Quake\u00A0server"},
					{"26000","TCP","","CCP's\u00A0EVE Online\u00A0Online gaming MMORPG"},
					{"26850","TCP","","War of No Return Server Port[citation needed]"},
					{"26900","TCP","","CCP's\u00A0EVE Online\u00A0Online gaming MMORPG"},
					{"26901","TCP","","CCP's\u00A0EVE Online\u00A0Online gaming MMORPG"},
					{"27000-27030","","UDP","Steam Client"},
					{"27000","","UDP","(through 27006)\u00A0id Software's\u00A0QuakeWorld\u00A0master server"},
					{"27000-27009","TCP","","FlexNet Publisher's License server (from the range of default ports)"},
					{"27010","","","Source engine\u00A0dedicated server port"},
					{"27014-27050","TCP","","Steam Downloads"},
					{"27014","","","Source engine\u00A0dedicated server port (rare)"},
					{"27015","","","GoldSrc\u00A0and\u00A0Source engine\u00A0dedicated server port"},
					{"27016","","","Magicka\u00A0server port"},
					{"27017","","","mongoDB\u00A0server port"},
					{"27374","","","Sub7\u00A0default."},
					{"27500-27900","","UDP","id Software's\u00A0QuakeWorld"},
					{"27888","","UDP","Kaillera\u00A0server"},
					{"27900-27901","","","Nintendo\u00A0Wi-Fi Connection"},
					{"27901-27910","","UDP","id Software's\u00A0Quake II\u00A0master server"},
					{"27950","","UDP","OpenArena outgoing"},
					{"27960-27969","","UDP","Activision's\u00A0Enemy Territory\u00A0and\u00A0id Software's\u00A0Quake III Arena,\u00A0Quake III\u00A0and\u00A0Quake Live\u00A0and some ioquake3 derived games (OpenArena incoming)"},
					{"28000","","","Bitfighter\u00A0Common/default Bitfighter Server"},
					{"28001","","","Starsiege: Tribes\u00A0Common/default Tribes v.1 Server"},
					{"28395","TCP","","www.SmartSystemsLLC.com\u00A0Used by Smart Sale 5.0[citation needed]"},
					{"28785","","UDP","Cube 2 Sauerbraten[100]"},
					{"28786","","UDP","Cube 2 Sauerbraten Port 2[100]"},
					{"28852","TCP","UDP","Killing Floor"},
					{"28910","","","Nintendo\u00A0Wi-Fi Connection[citation needed]"},
					{"28960","","UDP","Call of Duty;\u00A0Call of Duty: United Offensive;\u00A0Call of Duty 2;\u00A0Call of Duty 4: Modern Warfare;\u00A0Call of Duty: World at War\u00A0(PC Version)"},
					{"29000","","","Perfect World International\u00A0Used by the Perfect World International Client"},
					{"29292","TCP","","TMO Integration Service Communications Port, Used by Transaction Manager SaaS (HighJump Software)[citation needed]"},
					{"29900-29901","","","Nintendo\u00A0Wi-Fi Connection[citation needed]"},
					{"29920","","","Nintendo\u00A0Wi-Fi Connection[citation needed]"},
					{"30000","","","Pokémon Netbattle"},
					{"30301","","","BitTorrent"},
					{"30564","TCP","","Multiplicity: keyboard/mouse/clipboard sharing software"},
					{"30718","","UDP","Lantronix\u00A0Discovery for Lantronix serial-to-ethernet devices"},
					{"30777","TCP","","ZangZing agent"},
					{"31337","TCP","","Back Orifice-remote administration tool (often\u00A0Trojan horse)"},
					{"31415","","","ThoughtSignal-Server Communication Service (often\u00A0Informational)"},
					{"31456","TCP","","TetriNET\u00A0IRC gateway on some servers"},
					{"31457","TCP","","TetriNET"},
					{"31458","TCP","","TetriNET\u00A0Used for game spectators"},
					{"31620","TCP","UDP","LM-MON (Standard Floating License Manager LM-MON)"},
					{"32123","TCP","","x3Lobby\u00A0Used by x3Lobby, an internet application."},
					{"32245","TCP","","MMTSG-mutualed\u00A0over\u00A0MMT\u00A0(encrypted transmission)"},
					{"32769","TCP","","FileNet\u00A0RPC"},
					{"32976","TCP","","LogMeIn\u00A0Hamachi\u00A0(VPN tunnel software; also port 12975)-used to connect to Mediation Server (bibi.hamachi.cc); will attempt to use\u00A0SSL\u00A0(TCP port 443) if both 12975 & 32976 fail to connect"},
					{"33434","TCP","UDP","traceroute"},
					{"33982","TCP","UDP","Dezta software"},
					{"34443","","","Linksys PSUS4 print server[citation needed]"},
					{"34567","TCP","","EDI service[101]"},
					{"36963","","UDP","Any of the USGN online games, most notably\u00A0Counter Strike 2D\u00A0multiplayer (2D clone of popular CounterStrike computer game)"},
					{"37659","TCP","","Axence nVision[citation needed]"},
					{"37777","TCP","","Digital Video Recorder\u00A0hardware[citation needed]"},
					{"40000","TCP","UDP","SafetyNET p\u00A0Real-time\u00A0Industrial Ethernet\u00A0protocol"},
					{"40123","","UDP","Flatcast[citation needed]"},
					{"41823","TCP","UDP","Murealm Client[citation needed]"},
					{"43047","TCP","","TheòsMessenger second port for service TheòsMessenger[citation needed]"},
					{"43048","TCP","","TheòsMessenger third port for service TheòsMessenger[citation needed]"},
					{"45824","TCP","","Server for the DAI family of client-server products[citation needed]"},
					{"43594-43595","TCP","","Jagex,\u00A0RuneScape,\u00A0FunOrb, etc."},
					{"47001","TCP","","WinRM - Windows Remote Management Service\u00A0[102]"},
					{"47808","TCP","UDP","BACnet\u00A0Building Automation and Control Networks (4780810\u00A0= BAC016)"},
					{"49151","TCP","UDP","Reserved[1]"}
				};

        /// <summary>
        /// Backing field for Number. IsInsecure and GetDescription compare it as text and never
        /// parse it, so its exact spelling decides the result: "21" matches, while "021", " 21" or
        /// "21/TCP" match nothing and give false and an empty label. It starts as null, and every
        /// comparison against it uses string ==, which treats null as unequal to any literal
        /// instead of throwing.
        /// </summary>
        private string number;
        /// <summary>
        /// Backing field for Status. Nothing in this class reads or interprets it beyond the Status
        /// property. It is also absent from the names GetMatchProperties returns.
        /// </summary>
        private string status;

        /// <summary>
        /// Accepts any string, including null or empty text, with no trimming or validation. For
        /// IsInsecure and GetDescription to recognise a port, the caller must store the bare
        /// decimal number, such as "443", without a protocol suffix. GetMatchProperties refers to
        /// this property by the literal text "Number", so that text and this property name are tied
        /// together.
        /// </summary>
        public string Number
        {
            // Returns the stored text unchanged. No default is supplied, so a Port whose Number
            // was never set returns null here.
            get { return number; }
            // Overwrites the previous number without checks. The instance methods read the field
            // on every call and cache nothing, so a new value takes effect on the next IsInsecure
            // or GetDescription call.
            set { number = value; }
        }

        /// <summary>
        /// Free-text status for the port, stored and returned unchanged. No member of this class
        /// gives its content any meaning, so the values it carries are whatever the setting code
        /// puts there.
        /// </summary>
        public string Status
        {
            // Returns null until a value has been assigned.
            get { return status; }
            // Stores the value without validation; null and empty strings are kept as given.
            set { status = value; }
        }

        /// <summary>
        /// Flags a port as insecure by its number alone. It returns true exactly for the four texts
        /// "21", "23", "5900" and "39720", and false for every other value, including null, empty
        /// text and numbers with a protocol suffix. Neither a protocol nor the Status field plays
        /// any part, so Number "23" returns true whatever Status holds. Example: Number "5900"
        /// gives true, while "5901" and "5900/TCP" both give false, because the comparison is on
        /// the whole string.
        /// </summary>
        public bool IsInsecure()
        {
            // Starts at false so that any number not caught by the two branches below falls
            // through to a false result without a separate else branch.
            bool insecure = false;

            // Check if tcp port 21 (ftp - plaintext, insecure), port 23 (telnet - plaintext, insecure) or port 5900 (vnc, insecure) open
            if (this.number == "21" | this.number == "23" | this.number == "5900")
            {
                // Reached when the number is "21", "23" or "5900". The single | is C#'s
                // non-short-circuit logical OR on bools, so all three comparisons run every time.
                // The result equals what || would give, because string comparisons have no side
                // effects and none throws when the field is null.
                insecure = true;
            }
            // Check if port 39720 (Limewire, insecure) open
            else if (this.number == "39720")
            {
                // Reached only for "39720". It sets the same flag as the branch above, so keeping
                // it as a separate else-if makes no difference to the result. A further insecure
                // number would give the same outcome in either branch.
                insecure = true;
            }

            // Single exit point for the flag. At most one branch has set it, and only four
            // literals are ever checked, so the cost is constant.
            return insecure;
        }

        /// <summary>
        /// Maps a port number to a short fixed label of the form "NAME (number/TCP)", covering 18
        /// distinct numbers, and returns an empty string for everything else. It reads only the
        /// number field and never consults wikiPortDescriptions, so the two sources can give
        /// different text for one port. For example, "3389" gets "RDP (3389/TCP)" here, while the
        /// table lookup of "3389/TCP" gives that row's longer text. "39720" gets a label here but
        /// has no row in the table.
        /// </summary>
        public string GetDescription()
        {
            // An empty string, not null, is the result for unmatched or null numbers. Callers can
            // print or concatenate the return value without a null check, and a missing label
            // shows up as empty text.
            string description = string.Empty;

            // Map common port numbers to service names
            if(this.number == "21")
            {
                // Each branch compares against one distinct literal, so at most one can match and
                // reordering the chain would change no result. The first comparison that succeeds
                // ends the chain, and the later ones are not evaluated.
                description = "FTP (21/TCP)";
            }
            else if(this.number == "22")
            {
                // Every label here ends in "/TCP)" as fixed text. The class stores no protocol for
                // a port, so nothing in this chain depends on a protocol, and the suffix is never
                // taken from a field.
                description = "SSH (22/TCP)";
            }
            else if(this.number == "23")
            {
                // "23" is also one of the values IsInsecure flags, so a Port carrying this label
                // reports true there. The same holds for "21", "5900" and "39720", and these four
                // are the only labelled numbers IsInsecure marks.
                description = "Telnet (23/TCP)";
            }
            else if (this.number == "25")
            {
                // For "25", the table lookup of "25/TCP" returns the row text, while "25/UDP"
                // returns empty because that row's UDP cell is empty. This method gives its label
                // for "25" either way, since it takes no protocol.
                description = "SMTP (25/TCP)";
            }
            else if (this.number == "53")
            {
                // The label for "53" is fixed as written. The table's row for 53 has both protocol
                // cells filled, so the static lookup finds it for "53/TCP" and "53/UDP" alike.
                description = "DNS (53/TCP)";
            }
            else if (this.number == "67")
            {
                // In the table, the row for "67" has only its UDP cell set.
                // GetWikipediaPortDescription("67/TCP") therefore returns empty while "67/UDP"
                // returns the row text, whereas this method returns its label for "67" in every
                // case.
                description = "DHCP (67/TCP)";
            }
            else if(this.number == "80")
            {
                // The table lookup of "80/TCP" reaches the same port by another path: the row
                // whose first cell is "80" has "TCP" in its second cell, so its fourth cell is
                // returned. This chain returns its own literal instead and never touches the
                // table.
                description = "HTTP (80/TCP)";
            }
            else if (this.number == "8080")
            {
                // This branch sits after "80" and before "443"; the chain is not sorted by number,
                // which has no effect because each literal is distinct. The table has two TCP rows
                // for "8080", and its lookup returns the first one, the HTTP alternate row,
                // because the loop stops at the first match.
                description = "HTTP (8080/TCP)";
            }
            else if(this.number == "443")
            {
                // The table's only row for "443" has its TCP cell set and its UDP cell empty, so
                // "443/UDP" through the static lookup returns empty text. This method does not
                // make that distinction.
                description = "HTTPS (443/TCP)";
            }
            else if (this.number == "110")
            {
                // Matches only "110". Other mail ports such as "995" get no label here and return
                // empty, even though the table has a row for them.
                description = "POP (110/TCP)";
            }
            else if (this.number == "115")
            {
                // For "115" the table row is TCP only. The label here and the table text are both
                // fixed strings in this file, and neither is derived from the other.
                description = "SFTP (115/TCP)";
            }
            else if (this.number == "143")
            {
                // Text comparison means the field must be exactly "143". A number stored through
                // int.ToString() produces that form, but padded or signed forms such as "0143" or
                // "+143" do not match.
                description = "IMAP (143/TCP)";
            }
            else if (this.number == "1433")
            {
                // Only "1433" is labelled. The neighbouring "1434" has a table row with both
                // protocols set, but it returns empty here because the chain lists only 1433.
                description = "SQLServer (1433/TCP)";
            }
            else if (this.number == "1521")
            {
                // The table has two TCP rows for "1521", and the static lookup of "1521/TCP"
                // returns the first of them because the loop stops at the first match. That table
                // text and this label come from separate literals and need not agree.
                description = "Oracle (1521/TCP)";
            }
            else if (this.number == "3306")
            {
                // The table row for "3306" has both protocol cells set, so "3306/TCP" and
                // "3306/UDP" both return its description. This label is unaffected by that row.
                description = "MySQL (3306/TCP)";
            }
            else if(this.number == "3389")
            {
                // Once this branch matches, the branches below it are not evaluated, and the label
                // comes from the literal alone. The table row for "3389" has both protocols set
                // and is not consulted here.
                description = "RDP (3389/TCP)";
            }
            else if (this.number == "5900")
            {
                // "5900" is both labelled here and flagged by IsInsecure. The table has a separate
                // TCP row for "5800", but exact comparison keeps the two numbers apart, so neither
                // method treats 5800 as it treats 5900.
                description = "VNC (5900/TCP)";
            }
            else if (this.number == "39720")
            {
                // Last branch of the chain. "39720" has no row in wikiPortDescriptions, so
                // GetWikipediaPortDescription("39720/TCP") returns empty, even though this method
                // and IsInsecure both recognise the number.
                description = "LimeWire (39720/TCP)";
            }

            // Returns the chosen label, or the empty string set at the start. There is no final
            // else, so a number gets a label only if it has its own else-if branch above.
            return description;
        }

        /// <summary>
        /// Overrides the Diffable member that supplies the property names used for matching. A new
        /// array is built on every call, so a caller that changes the returned array does not
        /// affect later calls.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            // Only "Number" is listed, so Status is not among the names given to the base class.
            // The entry is a plain string, not bound to the property by the compiler, so renaming
            // the Number property leaves this text unchanged.
            return new string[] { "Number" };
        }

        /// <summary>
        /// Function to find a description for a network port (as defined here https://en.wikipedia.org/wiki/List_of_TCP_and_UDP_port_numbers).
        /// The 'port' variable passed in should follow the format of "number/protocol", for example: "21/TCP".
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static string GetWikipediaPortDescription(string port)
        {
            // Initialize variable containing description that will be returned
            string portDescription = string.Empty;

            // Check inputs before proceeding
            if (string.IsNullOrEmpty(port))
            {
                // Null or empty input returns the empty string at once, before IndexOf runs,
                // because calling IndexOf on a null string would throw a NullReferenceException.
                return portDescription;
            }

            // Split port number and protocol
            int indexOfSlash = port.IndexOf("/");
            // IndexOf returns -1 when there is no slash and 0 when the text starts with one. Both
            // are rejected, so "21" and "/TCP" return empty, while "21/TCP" gives 2 and continues.
            // Only the first slash is used, so in "21/TCP/x" the protocol part becomes "TCP/X" and
            // is rejected below.
            if(indexOfSlash <= 0)
            {
                // Returning here means there is no number part before a slash, and the table is
                // never scanned for such input.
                return portDescription;
            }
            // Everything after the first slash becomes the protocol, upper-cased, so "21/tcp" and
            // "21/Tcp" both become "TCP". A trailing slash, as in "21/", gives Substring at the
            // string's length, which yields an empty protocol that the check below rejects.
            // Nothing is trimmed, so "21/ TCP" keeps its space and is rejected too.
            string portProtocol = port.Substring(indexOfSlash+1).ToUpper();
            // The number part is taken as written, without trimming, parsing or case change, and
            // must equal a table cell character for character; "021", " 21" or "21 " find no row.
            // A range cell such as "1762-1768" matches only that exact text. A single number
            // inside a range, such as "1763", matches no range row.
            string portNumber = port.Substring(0, indexOfSlash);
            // Only TCP and UDP are accepted. Other protocol names, such as "SCTP" or "DCCP", which
            // appear in a few table cells, return empty here before any row is read.
            if(portProtocol != "UDP" && portProtocol != "TCP")
            {
                // Exits with the empty string. Past this point the protocol is exactly "TCP" or
                // "UDP", so the loop only has to test those two values.
                return portDescription;
            }

            // Look for description in port array
            for (int i = 0; i < Port.wikiPortDescriptions.GetLength(0); i++)
            {
                // Each row is checked inside this try, and the empty catch below discards any
                // exception, after which the loop moves to the next row. One case is a
                // NullReferenceException from ToUpper if a protocol cell were null. Every cell in
                // the shown initializer is a non-null literal, but the field is public and
                // writable, so other code could replace the array or its cells.
                try
                {
                    // GetLength(0) is the row count, and a C# multi-dimensional initializer
                    // requires every row to have the same width, four cells here, so indexes 0 to
                    // 3 exist in each row. The scan is linear, repeats on every call and caches
                    // nothing. The number cell is compared with ordinal string ==, and rows with a
                    // different number are skipped without reading their protocol cells.
                    if (Port.wikiPortDescriptions[i, 0] == portNumber)
                    {
                        // A TCP query looks only at the second cell and ignores the third. Rows
                        // with both cells empty never match; every "10000" row is like that, so
                        // "10000/TCP" returns empty. A "DCCP" second cell, as in one "5004" row,
                        // counts as no TCP match, although for "5004/TCP" an earlier row with TCP
                        // set is found first anyway.
                        if (portProtocol == "TCP" && Port.wikiPortDescriptions[i, 1].ToUpper() == "TCP")
                        {
                            portDescription = Port.wikiPortDescriptions[i, 3];
                            // Stopping at the first match means table order decides among rows
                            // with the same number. "135/TCP" returns the DCE endpoint resolution
                            // row and never the second "135" row, "631/TCP" returns the Internet
                            // Printing Protocol row, and "3478/TCP" returns the STUN row before
                            // the TURN one.
                            break;
                        }
                        else if(portProtocol == "UDP" && Port.wikiPortDescriptions[i, 2].ToUpper() == "UDP")
                        {
                            // A UDP query reads only the third cell. Cells holding "TCP" or "SCTP"
                            // there do not count as UDP, so "3868/UDP" returns empty, since that
                            // row's third cell is "SCTP". "1707/UDP" still finds the first "1707"
                            // row, whose third cell is "UDP", and never reaches the second row,
                            // which has "TCP" in that column.
                            portDescription = Port.wikiPortDescriptions[i, 3];
                            // Worked example: for "113/UDP" the first "113" row has an empty UDP
                            // cell and is passed over, and the second has "UDP", so the loop stops
                            // there with the Authentication Service text. For "113/TCP" the first
                            // row already matches and the second is never read.
                            break;
                        }
                    }
                }
                catch (Exception) { }
            }

            // Returns the empty string when no row matched, the same value returned for null,
            // slash-less or non-TCP/UDP input, so an empty result covers both cases. A match
            // returns the row's fourth cell, which is non-empty in every row of the shown table.
            return portDescription;
        }
    }
}
