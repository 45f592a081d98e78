/*
 * Builds a lookup from cloud security control identifiers to the localized titles that describe
 * each control's failed state as an issue. The single static method creates a fresh dictionary on
 * every call. It fills each entry by asking IL8NHelper._getstring for a string by its resource
 * identifier, passing the class's category value and an English fallback text. Nothing is cached
 * or shared between calls, so every caller gets its own dictionary built from whatever the string
 * helper returns at that moment.
 */
using System;
using NetworkAssessment.IL8N;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Keys are control names exactly as the callers will look them up, and they mix several
        /// naming styles: plain names such as "AdminMFAV2", prefixed ones such as "AATP_Sensor" or
        /// "mdo_zapspam", and numbered ones such as "scid_2090". The dictionary uses the default
        /// ordinal, case-sensitive string comparer, so "mdo_safelinksforOfficeApps" matches only
        /// with that exact capitalization. Values are the issue titles, already resolved to text.
        /// They are not resource identifiers, so a caller cannot recover the "S" code from the
        /// result.
        /// </summary>
        public static System.Collections.Generic.Dictionary<String, String> GetMICROSOFT_CLOUD_CONTROL_NAMES_AND_ISSUEDETAILTITLES()
        {
            // The collection initializer calls Add once per entry in written order. Add throws
            // ArgumentException on a repeated key, so every control name must be unique, or every
            // call to this method fails. Resource identifiers may repeat, because they are only
            // arguments to the string helper: "scid_2070" and "scid_2073" both pass "S1571" and so
            // get the same title. Where two controls would otherwise show identical text, as with
            // "scid_2090" and "scid_2091", each has its own identifier and a fallback ending in
            // the control name to tell the titles apart. If any _getstring call throws, the
            // exception leaves the method and no partial dictionary is returned.
            var dictionary = new System.Collections.Generic.Dictionary<String, String>() {
                { "AdminMFAV2", IL8NHelper._getstring(category,"S1330","Admin Multi-factor Authentication Not Registered")},
                { "BlockLegacyAuthentication", IL8NHelper._getstring(category,"S1331","Legacy Authentication Not Blocked")},
                { "CustomerLockBoxEnabled", IL8NHelper._getstring(category,"S1332","Customer Lockbox Not Enabled")},
                { "DLPEnabled", IL8NHelper._getstring(category,"S1333","Data Loss Prevention Policies Not Applied")},
                { "IRMDocs", IL8NHelper._getstring(category,"S1334","Document Information Rights Management Not Enabled")},
                { "InactiveAccounts", IL8NHelper._getstring(category,"S1335","Inactive Accounts Detected")},
                { "IntegratedApps", IL8NHelper._getstring(category,"S1336","Integrated Apps Not Regulated")},
                { "MFARegistrationV2", IL8NHelper._getstring(category,"S1337","Multi-factor Authentication Not Registered")},
                { "ManyAdmins", IL8NHelper._getstring(category,"S1338","Many Global Admins Detected")},
                { "OneAdmin", IL8NHelper._getstring(category,"S1339","One Global Admin Detected")},
                { "PWAgePolicyNew", IL8NHelper._getstring(category,"S1340","Password Age Policy Enabled")},
                { "PasswordHashSync", IL8NHelper._getstring(category,"S1341","Password Hash Sync Not Enabled")},
                { "RoleOverlap", IL8NHelper._getstring(category,"S1342","Admin Role Overlap Detected")},
                { "SelfServicePasswordReset", IL8NHelper._getstring(category,"S1343","Self Service Password Reset Not Enabled")},
                { "SigninRiskPolicy", IL8NHelper._getstring(category,"S1344","Sign in Risk Policy Not Enabled")},
                { "TLSDeprecation", IL8NHelper._getstring(category,"S1345","Not Upgraded Above TLS 1.2 or Higher")},
                { "UserRiskPolicy", IL8NHelper._getstring(category,"S1346","User Risk Policy Not Enabled")},
            { "AATP_AuditPolicyMA", IL8NHelper._getstring(category,"S1373","Advanced Audit Policy Alert Not Triggered")},
            { "AATP_HoneyToken", IL8NHelper._getstring(category,"S1374","Honeytoken Account Not Configured")},
            { "AATP_Sensor", IL8NHelper._getstring(category,"S1375","Azure ATP Sensor Not Installed")},
            { "AATP_Vpn", IL8NHelper._getstring(category,"S1376","VPN Based Detection Not Configured")},
            { "AATP_Wdatp", IL8NHelper._getstring(category,"S1377","Microsoft Defender ATP Integration Not Configured")},
            { "AATP_ClearText", IL8NHelper._getstring(category,"S1540","Credentials Exposed in Clear Text")},
            {
                "AATP_DormantAccounts", IL8NHelper._getstring(category,"S1541","Inactive User Accounts Identified")},
            {
                "AATP_KerberosDelegations", IL8NHelper._getstring(category,"S1542","Unsecured Kerberos Delegations Found")},
            {
                "AATP_LegacyProtocols", IL8NHelper._getstring(category,"S1543","Legacy Protocols In Use during Network Activities")},
            {
                "AATP_PrintSpooler", IL8NHelper._getstring(category,"S1544","Domain Control Printer Spooler Enabled")},
            {
                "AATP_WeakCipher", IL8NHelper._getstring(category,"S1545","Network Activities Using Weak Ciphers Detected")},
            {
                "McasCloudAppMonitoring", IL8NHelper._getstring(category,"S1546","Cloud App Security Detection Policies Not Implemented")},
            {
                "McasCloudAppNotification", IL8NHelper._getstring(category,"S1547","Cloud App Discovery Policies Not Implemented")},
            {
                "McasCutomActivityPolicy", IL8NHelper._getstring(category,"S1548","Cloud App Security Activity Policies Not Implemented")},
            {
                "McasFirewallLogUpload", IL8NHelper._getstring(category,"S1549","Firewall Log Not Uploaded to App Security Discovery")},
            {
                "McasOAuthAppNotification", IL8NHelper._getstring(category,"S1550","App Permission Policies Not Activated")},
            {
                "meeting_restrictanonymousjoin_v1", IL8NHelper._getstring(category,"S1551","Anonymous User Joins to Teams Not Restricted")},
            { "scid_15", IL8NHelper._getstring(category,"S1552","Office Click-to-Run Installations Not Auto-Updated")},
            { "scid_16", IL8NHelper._getstring(category,"S1553","Office Update Settings Access Not Restricted")},
            { "scid_17", IL8NHelper._getstring(category,"S1554","Outdated Plugins Setting Is Enabled in Chrome")},
            { "scid_19", IL8NHelper._getstring(category,"S1555","Chrome Allow Background Process to Run Setting Enabled")},
            { "scid_2000", IL8NHelper._getstring(category,"S1556","Defender Endpoint Sensor Collecting Behavioral Data Disabled")},
            { "scid_2001", IL8NHelper._getstring(category,"S1437","Defender Sensor Endpoint Service Not Receiving Sensor Data")},
            { "scid_2002", IL8NHelper._getstring(category,"S1557","Computer Communication with Defender Endpoint Service Limited")},
            { "scid_2003", IL8NHelper._getstring(category,"S1558","Endpoint Tamper Protection Not Enabled")},
            { "scid_2004", IL8NHelper._getstring(category,"S1559","EDR Blocked Mode Not Enabled")},
            { "scid_2010", IL8NHelper._getstring(category,"S1560","Defender Antivirus Not Configured")},
            { "scid_2011", IL8NHelper._getstring(category,"S1561","Defender Antivirus Definitions Not Up to Date")},
            { "scid_2012", IL8NHelper._getstring(category,"S1562","Defender AV Real-Time Protection is Disabled")},
            { "scid_2013", IL8NHelper._getstring(category,"S1563","Defender PUA Protection Disabled")},
            { "scid_2014", IL8NHelper._getstring(category,"S1564","Defender AV Health Not Reported")},
            { "scid_2016", IL8NHelper._getstring(category,"S1565","Defender AV Cloud-Delivered Protection Disabled")},
            { "scid_2020", IL8NHelper._getstring(category,"S1566","Not All System Level Exploit Guards Enabled")},
            { "scid_2021", IL8NHelper._getstring(category,"S1567","Defender Controlled Folder Access Disabled")},
            { "scid_2051", IL8NHelper._getstring(category,"S1568","Application Guard Not Enabled")},
            { "scid_2060", IL8NHelper._getstring(category,"S1569","Defender Smart Screen for Malicious Programs Not Enabled")},
            { "scid_2061", IL8NHelper._getstring(category,"S1570","Defender Smart Screen for Phishing Not Enabled")},
            { "scid_2070", IL8NHelper._getstring(category,"S1571","Defender Firewall Not Turned On")},
            { "scid_2071", IL8NHelper._getstring(category,"S1572","Defender Firewall Filter Inactive")},
            { "scid_2072", IL8NHelper._getstring(category,"S1573","Defender Firewall Private Network Access Filter is Off")},
            { "scid_2073", IL8NHelper._getstring(category,"S1571","Defender Firewall Not Turned On")},
            { "scid_2080", IL8NHelper._getstring(category,"S1574","Defender Credential Guard Disabled")},
            { "scid_2090", IL8NHelper._getstring(category,"S1575","BitLocker Drive Encryption Disabled - (scid_2090)")},
            { "scid_2091", IL8NHelper._getstring(category,"S1576","BitLocker Drive Encryption Disabled - (scid_2091)")},
            { "scid_2093", IL8NHelper._getstring(category,"S1577","Drives Not Compatible with BitLocker Are Not Encrypted")},
            { "scid_21", IL8NHelper._getstring(category,"S1578","Automatic Flash Plugin Execution Allowed")},
            { "scid_22", IL8NHelper._getstring(category,"S1579","Saving Passwords in Chrome Is Enabled")},
            { "scid_23", IL8NHelper._getstring(category,"S1580","Chrome Settings Allow Third Party Cookies")},
            { "scid_24", IL8NHelper._getstring(category,"S1581","Remote Desktop Authentication Level Not Secure")},
            { "scid_25", IL8NHelper._getstring(category,"S1582","LSA Not Forced to Run as PPL")},
            { "scid_2500", IL8NHelper._getstring(category,"S1583","Executable Content Not Blocked in Emails")},
            { "scid_2501", IL8NHelper._getstring(category,"S1584","Office Applications Can Create Child Processes")},
            { "scid_2502", IL8NHelper._getstring(category,"S1585","Office Applications Can Create Executable Content")},
            { "scid_2503", IL8NHelper._getstring(category,"S1586","Injection Attempts Using Office Applications Not Prevented")},
            { "scid_2504", IL8NHelper._getstring(category,"S1587","Scripts Can Download Executable Content")},
            { "scid_2505", IL8NHelper._getstring(category,"S1588","Potentially Obfuscated Scripts Not Blocked")},
            { "scid_2506", IL8NHelper._getstring(category,"S1589","Office Macros Can Call Win32 API")},
            { "scid_2507", IL8NHelper._getstring(category,"S1590","Untrusted Executables Not Blocked from Downloading")},
            { "scid_2508", IL8NHelper._getstring(category,"S1591","Advanced Protection Against Ransomware Not in Use")},
            { "scid_2509", IL8NHelper._getstring(category,"S1592","LSASS Not Locked Down")},
            { "scid_2510", IL8NHelper._getstring(category,"S1593","PowerScript And WMI Can Create Processes")},
            { "scid_2511", IL8NHelper._getstring(category,"S1594","Untrusted Executed Processes Can Run from USB Devices")},
            { "scid_2512", IL8NHelper._getstring(category,"S1595","Office Communication Application Can Launch Child Processes")},
            { "scid_2513", IL8NHelper._getstring(category,"S1596","Adobe Reader Not Configured to Block Launch Processes")},
            { "scid_2514", IL8NHelper._getstring(category,"S1597","Persistence through WMI Not Blocked")},
            { "scid_2515", IL8NHelper._getstring(category,"S1779","Abuse of Exploited Vulnerable Signed Drivers Not Blocked")},
            { "scid_26", IL8NHelper._getstring(category,"S1598","DLLs Are Not Searched First In System Path")},
            { "scid_27", IL8NHelper._getstring(category,"S1599","The Elevation Prompt Is Not Limited to Admin Accounts")},
            { "scid_29",IL8NHelper._getstring(category,"S1600","Elevation Prompt Enumerates Admin Accounts")},
            {"scid_30", IL8NHelper._getstring(category,"S1601","Guest Accounts May Be Used to Access Shared Folders")},
            { "scid_3010", IL8NHelper._getstring(category,"S1602","Built-In Administrator Account Not Disabled")},
            { "scid_3011", IL8NHelper._getstring(category,"S1603","Built-In Guest Account Not Disabled")},
            { "scid_32", IL8NHelper._getstring(category,"S1604","No Minimum Password Length")},
            { "scid_33", IL8NHelper._getstring(category,"S1605","No Limitation On Password Re-Use")},
            { "scid_34", IL8NHelper._getstring(category,"S1606","Password Expiration Not Enabled")},
            { "scid_35", IL8NHelper._getstring(category,"S1607","Password Reuse History Not Limited")},
            { "scid_36", IL8NHelper._getstring(category,"S1608","Strong Session Keys Are Not Enforced with DC")},
            { "scid_37", IL8NHelper._getstring(category,"S1609","Domain Member Communication Encryption Not Enforced")},
            { "scid_38", IL8NHelper._getstring(category,"S1610","Member Can Join Domain without Negotiating Digital Signature")},
            { "scid_39", IL8NHelper._getstring(category,"S1611","Member Can Join Domain without Negotiating Traffic Signature")},
            { "scid_40", IL8NHelper._getstring(category,"S1612","Automatic Password Changes for Computer Accounts Not Enforced")},
            { "scid_43", IL8NHelper._getstring(category,"S1613","Defender Firewall Inbound Connections Notification Enabled - (scid_43)")},
            { "scid_46", IL8NHelper._getstring(category,"S1614","Defender Firewall Inbound Connections Notification Enabled - (scid_46)")},
            { "scid_49", IL8NHelper._getstring(category,"S1615","Defender Firewall Inbound Connections Notification Enabled - (scid_49)")},
            { "scid_50", IL8NHelper._getstring(category,"S1616","Local Administrators Can Create Firewall Rules")},
            { "scid_51", IL8NHelper._getstring(category,"S1617","Local Administrators Can Create Connection Rules")},
            { "scid_52", IL8NHelper._getstring(category,"S1618","Built-In Administrator Account Not Filtered")},
            { "scid_53", IL8NHelper._getstring(category,"S1619","SMBv1 is still Enabled - (scid_53)")},
            { "scid_54", IL8NHelper._getstring(category,"S1620","SMBv1 Is Still Enabled - (scid_54)")},
            { "scid_57", IL8NHelper._getstring(category,"S1621","WDigest Authentication Protocol Is Enabled")},
            { "scid_58", IL8NHelper._getstring(category,"S1622","User Can Install And Configure Network Bridges")},
            { "scid_59", IL8NHelper._getstring(category,"S1623","Domain Users Not Forced to Elevate during Network Location Setting")},
            { "scid_60", IL8NHelper._getstring(category,"S1624","Exploitable Shared Internet Connections Identified")},
            { "scid_61", IL8NHelper._getstring(category,"S1625","Minimum PIN Length Requirement Not Implemented")},
            { "scid_62", IL8NHelper._getstring(category,"S1626","Additional Authentication for Bitlocker Not Enabled")},
            { "scid_63", IL8NHelper._getstring(category,"S1627","Remote Assistance Via Unsolicited Offers Of Help Allowed")},
            { "scid_64", IL8NHelper._getstring(category,"S1628","Anonymous Access to Pipes and Shares Not Restricted")},
            { "scid_65", IL8NHelper._getstring(category,"S1629","LAN Manager Hash of Password Is Stored In SAM")},
            { "scid_66", IL8NHelper._getstring(category,"S1630","Windows Installer Enabled to Elevate Privileges of Standard User Accounts")},
            { "scid_67", IL8NHelper._getstring(category,"S1631","Autoplay On Non-Volume Devices Enabled")},
            { "scid_68", IL8NHelper._getstring(category,"S1632","Anonymous Enumeration of SAM Accounts Allowed")},
            { "scid_69", IL8NHelper._getstring(category,"S1633","Autoplay Is Enabled On Device")},
            { "scid_70", IL8NHelper._getstring(category,"S1634","Autorun Commands Allowed")},
            { "scid_71", IL8NHelper._getstring(category,"S1635","Local Accounts that Are Not Password Protected Can Access the Network")},
            { "scid_72", IL8NHelper._getstring(category,"S1636","Weak Challenge/Response Authentication Protocol for Network Logon In Use")},
            { "scid_73", IL8NHelper._getstring(category,"S1637","WinRM Client Access Authentication Set to Use Plain Text Passwords - (scid_73)")},
            { "scid_74", IL8NHelper._getstring(category,"S1638","WinRM Service Access Authentication Set to Use Plain Text Passwords - (scid_74)")},
            { "scid_75", IL8NHelper._getstring(category,"S1639","Adobe Reader Set to Render Flash Content")},
            { "scid_76", IL8NHelper._getstring(category,"S1640","JavaScript Execution Not Disabled or Locked in Adobe Reader")},
            { "scid_79", IL8NHelper._getstring(category,"S1641","Installation and Execution of Files with Invalid Signatures not Blocked")},
            { "scid_80", IL8NHelper._getstring(category,"S1642","Flash Not Disabled for Use in Office Documents")},
            { "scid_81", IL8NHelper._getstring(category,"S1643","System Not Configured to Disable IPv6 Source Routing")},
            { "scid_82", IL8NHelper._getstring(category,"S1644","System Not Configured to Disable IP Source Routing")},
            { "scid_83", IL8NHelper._getstring(category,"S1645","Data Execution Prevention Can be Disabled for File Explorer")},
            { "scid_84", IL8NHelper._getstring(category,"S1646","Password Management for Local Admin Accounts Enabled")},
            { "scid_85", IL8NHelper._getstring(category,"S1647","ActiveX Controls Not Kept Up-to-date")},
            { "scid_87", IL8NHelper._getstring(category,"S1648","Remote Assistance Enabled")},
            { "scid_88", IL8NHelper._getstring(category,"S1649","Anonymous Users Can List Account Names")},
            { "scid_90", IL8NHelper._getstring(category,"S1650","Defender Antivirus Mail Bodies and Attachments Analysis Not Enabled")},
            { "scid_91", IL8NHelper._getstring(category,"S1651","Defender Antivirus Monitoring Not Enabled")},
            { "scid_92", IL8NHelper._getstring(category,"S1652","Defender Antivirus Not Enabled to Scan Downloaded Files")},
            { "scid_93", IL8NHelper._getstring(category,"S1653","Credential Manager Caches Passwords Locally")},
            { "scid_94", IL8NHelper._getstring(category,"S1654","SMB Redirector Sending Unencrypted Passwords")},
            { "scid_95", IL8NHelper._getstring(category,"S1655","SMB Packet Signing Not Required")},
            { "scid_96", IL8NHelper._getstring(category,"S1656","Outbound HTTP(s) Traffic to Low Reputation Sites and Sources Allowed")},
            { "scid_97", IL8NHelper._getstring(category,"S1657","JavaScript Execution in Adobe DC Not Locked")},
            {
                "meeting_anonymousstartmeeting_v1", IL8NHelper._getstring(category,"S1685","Anonymous Users are Allowed to Start Meetings")},
            {
                "meeting_autoadmitusers_v1", IL8NHelper._getstring(category,"S1686","Users are Admitted Wthout Lobbies")},
            {
                "meeting_externalrequestcontrol_v1", IL8NHelper._getstring(category,"S1687","External Meeting Participant Permissions Are Not Limited.")},
            {
                "meeting_pstnusersbypasslobby_v1", IL8NHelper._getstring(category,"S1688","Dial-in Users are Not Authenticated via Lobbies")},
            {
                "meeting_designatedpresenter_v1", IL8NHelper._getstring(category,"S1689","Prevent Users That Do Not Have Presenter Rights from Sharing During Meetings.")},
             {
                "mdo_zapmalware", IL8NHelper._getstring(category, "S1734","Some Users Have Not Enabled the Zero-Hour Auto Purge (ZAP) Option for Anti-malware Policies")},
              {
                "mdo_commonattachmentsfilter", IL8NHelper._getstring(category, "S1735","Some Users Have Not Enabled the Common Attachments Filter")},
               {
                 "mdo_zapphish", IL8NHelper._getstring(category, "S1736","Some Users Have Not Enabled the Zero-Hour Auto Purge (ZAP) For Anti-phishing Inbound Policies")},
               {
                 "mdo_zapspam", IL8NHelper._getstring(category, "S1737","Some Users Have Not Enabled the Zero-Hour Auto Purge (Zap) For Anti-spam Inbound Policies")},
               {
                  "exo_organizationsharing", IL8NHelper._getstring(category, "S1738","Exchange Online Calendar Can Be Shared With External Users - (exo_organizationsharing)")},
               {
                  "mdo_allowedsender", IL8NHelper._getstring(category, "S1739","There Are Some Allowed Domains in Anti-spam Policies")},
               {
                  "mdo_atpprotection", IL8NHelper._getstring(category, "S1740","Microsoft Defender Not Turned On")},
               {
                   "mdo_safeattachments", IL8NHelper._getstring(category, "S1741","Safe Attachments Not in Block Mode")},
               {
                   "mdo_safedocuments", IL8NHelper._getstring(category, "S1742","Safe Documents Not Turned On for Office Clients")},
            {
                  "mdo_safelinksforemail", IL8NHelper._getstring(category, "S1743","Safe Links Policies Not Created for Email Messages")},
            {
                  "exo_individualsharing", IL8NHelper._getstring(category, "S1744","Exchange Online Calendar Can Be Shared With External Users - (exo_individualsharing)")},
            {
                              "dlp_datalossprevention", IL8NHelper._getstring(category, "S1746" , "Data Loss Prevention (DLP) policies not set")},
            {
                              "mdo_connectionfilter", IL8NHelper._getstring(category, "S1747" , "Exchange Online Protection Connection Filter not configured")},
            {
                              "mip_purviewlabelconsent", IL8NHelper._getstring(category, "S1748" , "Sensitivity labels in Microsoft Purview Information Protection not created and applied")},
              {
                                            "mip_sensitivitylabelspolicies", IL8NHelper._getstring(category, "S1749" , "Office applications data classifications policies missing")},
              {
                                            "mip_autosensitivitylabelspolicies", IL8NHelper._getstring(category, "S1750" , "Auto-labeling policies not configured")},
              {
                                            "mdo_highconfidencespamaction", IL8NHelper._getstring(category, "S1751" , "No action set for high confidence spam detection")},
              {
                                          "mdo_phisspamacation", IL8NHelper._getstring(category, "S1752" , "No action set for phishing detection")},
              {
                                          "mdo_highconfidencephishaction", IL8NHelper._getstring(category, "S1753" , "No action set for high confidence phishing detection")},
              {
                                          "mdo_bulkspamaction", IL8NHelper._getstring(category, "S1754" , "No action set for bulk spam detection")},
              {
                                            "mdo_quarantineretentionperiod", IL8NHelper._getstring(category, "S1755" , "Message quarantine retention period not set")},
              {
                                          "mdo_allowedsenderscombined", IL8NHelper._getstring(category, "S1756" , "Allowed email domains list contains accepted and common domains")},
              {
                                          "mdo_bulkthreshold", IL8NHelper._getstring(category, "S1757" , "Bulk Compliant Level (BCL) threshold not set")},
              {
                                            "mdo_inlinesafetytips", IL8NHelper._getstring(category, "S1758" , "Outlook spam safety tip banners are not set")},
              {
                                            "mdo_spamaction", IL8NHelper._getstring(category, "S1759" , "Spam detection action setting not set")},
              {
                                            "mdo_autoforwardingmode", IL8NHelper._getstring(category, "S1760" , "Automatic email forwarding is enabled")},
              {
                                            "mdo_recipientexternallimitperhour", IL8NHelper._getstring(category, "S1761" , "Maximum number of external email recipients per hour not set")},
              {
                                          "mdo_recipientinternallimitperhour", IL8NHelper._getstring(category, "S1762" , "Maximum number of internal email recipients per hour not set")},
              {
                                            "mdo_recipientlimitperday", IL8NHelper._getstring(category, "S1763" , "Maximum number of email recipients per day not set")},
              {
                                            "mdo_thresholdreachedaction", IL8NHelper._getstring(category, "S1764" , "Outbound anti-spam policy threshold action not set")},
              {
                                            "mdo_enablemailboxintelligence", IL8NHelper._getstring(category, "S1765" , "Email box intelligence not enabled to spot phishing")},
              {
                                            "mdo_mailboxintelligenceprotection", IL8NHelper._getstring(category, "S1766" , "Email box intelligence protection not enabled")},
              {
                                            "mdo_mailboxintelligenceprotectionaction", IL8NHelper._getstring(category, "S1767" , "Email box intelligence protection action not configured")},
              {
                                            "mdo_enabledomainstoprotect", IL8NHelper._getstring(category, "S1768" , "Domains not added to Enable Domain to Protect list")},
              {
                                            "mdo_phishthresholdlevel", IL8NHelper._getstring(category, "S1769" , "Email phishing threshold level not set")},
              {
                                            "mdo_similardomainssafetytips", IL8NHelper._getstring(category, "S1770" , "Show domain impersonation safety tips not enabled for similar domains")},
              {
                                            "mdo_similaruserssafetytips", IL8NHelper._getstring(category, "S1771" , "Show domain impersonation safety tips not enabled for similar domains")},
              {
                                            "mdo_firstcontactsafetytips", IL8NHelper._getstring(category, "S1772" , "Show first contact safety tips not enabled")},
              {
                                            "mdo_targeteddomainprotectionaction", IL8NHelper._getstring(category, "S1773" , "Targeted domain protection action not enabled")},
              {
                                            "mdo_targeteduserprotectionaction", IL8NHelper._getstring(category, "S1774" , "Targeted user protection (quarantine) action not set")},
              {
                                            "mdo_targetedusersprotection", IL8NHelper._getstring(category, "S1775" , "Targeted users protection not enabled")},
              {
                                            "mdo_unusualcharacterssafetytips", IL8NHelper._getstring(category, "S1776" , "Show user impersonation unusual safety tip not enabled")},
              {
                                            "spo_idle_session_timeout", IL8NHelper._getstring(category, "S1777" , "Idle user session timeout policy not set")},
            {
                                                                "AATP_DefenderForIdentityIsNotInstalled", IL8NHelper._getstring(category, "S1781" , "Defender for Identity Not Installed")},
             {
                                                                "exo_mailboxaudit", IL8NHelper._getstring(category, "S1783" , "Mailbox Auditing Not Enabled for All Users")},
            {
                                                                "exo_mailtipsenabled", IL8NHelper._getstring(category, "S1785" , "MailTips Not Enabled for All Users")},
            {
                                                                "exo_storageproviderrestricted", IL8NHelper._getstring(category, "S1787" , "Additional Storage Providers Available Not Restricted")},
            {
                                                                "mdo_antiphishingpolicies", IL8NHelper._getstring(category, "S1789" , "Anti-Phishing Policies Not Configured")},
            {
                                                                "mdo_blockmailforward", IL8NHelper._getstring(category, "S1791" , "External Mail Forwarding Rules Not Configured")},
            {
                                                                "mdo_safeattachmentpolicy", IL8NHelper._getstring(category, "S1793" , "Safe Attachment Policies Not Configured")},
            {
                                                                "mdo_safelinksforOfficeApps", IL8NHelper._getstring(category, "S1795" , "Safe Links Policies for Office Apps Not Configured")},
            {
                                                                "mdo_spam_notifications_only_for_admins", IL8NHelper._getstring(category, "S1797" , "Exchange Online Spam Policies Not Configured")},
            {
                                                                "spo_legacy_auth", IL8NHelper._getstring(category, "S1799" , "Microsoft 365 Modern Authentication Not Enabled")},
            {
                                                                "exo_outlookaddins", IL8NHelper._getstring(category, "S1801" , "User Installation of Add-ins for Outlook in Exchange Online Not Disabled")},
            };
            // The returned dictionary is a new instance, so a caller may add, remove or overwrite
            // entries without affecting later calls or other callers. A lookup through the indexer
            // with a control name that is not listed above throws KeyNotFoundException. Callers
            // that may see unlisted names should use TryGetValue or ContainsKey. Enumeration order
            // is not part of Dictionary's contract, so callers should not depend on entries coming
            // back in the order they are written here.
            return dictionary;
        }
    }
}
