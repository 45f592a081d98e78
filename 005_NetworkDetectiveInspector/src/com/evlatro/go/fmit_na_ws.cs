using System;
using System.Xml.Linq;

namespace NetworkDetectiveInspector.com.evlatro.go
{
    /// <summary>
    /// Client of the agent back end ("fmit_na_ws.asmx" under the back-end base address). Only the
    /// operations the agent calls; each posts one SOAP call (SoapClient).
    /// </summary>
    public class fmit_na_ws : caltero_na_ws
    {
        public fmit_na_ws() : base("fmit_na_ws.asmx") { }

        public bool CanConnect() => Get<bool>(Invoke("CanConnect"), "CanConnectResult");
        public string GetRequestorIp() => Get<string>(Invoke("GetRequestorIp"), "GetRequestorIpResult");
        public string[] GetAddonsForAppliance(string apiKey, string vendor, string deviceId) => Get<string[]>(Invoke("GetAddonsForAppliance", "apiKey", apiKey, "vendor", vendor, "deviceId", deviceId), "GetAddonsForApplianceResult");

        /// <summary>Registers this device with a registration code and returns its new device id.</summary>
        public string AddOrangeId(string registrationCode, string machineName) => Get<string>(Invoke("AddOrangeId", "registrationCode", registrationCode, "machineName", machineName), "AddOrangeIdResult");
        public void RemoveOrangeId(string deviceId) => Invoke("RemoveOrangeId", "deviceId", deviceId);

        /// <summary>The next task queued for this device, or null when there is none.</summary>
        public AgentTask GetNextTask(string deviceId) => Get<AgentTask>(Invoke("GetNextTask", "deviceId", deviceId), "GetNextTaskResult");
        public void SetInternalScan(Scan scan, string deviceId) => Invoke("SetInternalScan", "scan", scan, "deviceId", deviceId);
        public void SetInternalScanStatus(int id, string status) => Invoke("SetInternalScanStatus", "id", id, "status", status);
        public void SetScan(Scan scan) => Invoke("SetScan", "scan", scan);
        public void SendCancellationEmail(int id) => Invoke("SendCancellationEmail", "id", id);

        public string GetApplianceKey(string deviceId) => Get<string>(Invoke("GetApplianceKey", "deviceId", deviceId), "GetApplianceKeyResult");
        public void SetApplianceLicenseSuccess(string deviceId, bool success) => Invoke("SetApplianceLicenseSuccess", "deviceId", deviceId, "success", success);
        public Connector[] GetConnectorsForRobotSite(string deviceId, string siteName) => Get<Connector[]>(Invoke("GetConnectorsForRobotSite", "deviceId", deviceId, "siteName", siteName), "GetConnectorsForRobotSiteResult");

        public string GetAbdsSite(string cipher, string domain, string deviceId) => Get<string>(Invoke("GetAbdsSite", "cipher", cipher, "domain", domain, "deviceId", deviceId), "GetAbdsSiteResult");
        public string GetAbdsScan(string cipher, string domain, string scanId, string deviceId) => Get<string>(Invoke("GetAbdsScan", "cipher", cipher, "domain", domain, "scanId", scanId, "deviceId", deviceId), "GetAbdsScanResult");
        public string CloseAbdsScan(string cipher, string domain, string scanId, string deviceId) => Get<string>(Invoke("CloseAbdsScan", "cipher", cipher, "domain", domain, "scanId", scanId, "deviceId", deviceId), "CloseAbdsScanResult");

        public void Audit2(string accountId, string deviceId, string source, string message, string details) => Invoke("Audit2", "accountId", accountId, "deviceId", deviceId, "source", source, "message", message, "details", details);
        public string[] GetScanFileKeysForReporter(string cipher, string domain, string user, string pwd, string siteName) => Get<string[]>(Invoke("GetScanFileKeysForReporter", "cipher", cipher, "domain", domain, "user", user, "pwd", pwd, "siteName", siteName), "GetScanFileKeysForReporterResult");
        public string[] GetFormFileKeysForReporter(string cipher, string domain, string user, string pwd, string siteName) => Get<string[]>(Invoke("GetFormFileKeysForReporter", "cipher", cipher, "domain", domain, "user", user, "pwd", pwd, "siteName", siteName), "GetFormFileKeysForReporterResult");
        public string GetAvailableVersion(string deviceId, string updateSite) => Get<string>(Invoke("GetAvailableVersion", "deviceId", deviceId, "updateSite", updateSite), "GetAvailableVersionResult");
        public string SendEmail(string from, string to, string cc, string bcc, string subject, string body, byte[] attachment, string attachmentName) => Get<string>(Invoke("SendEmail", "from", from, "to", to, "cc", cc, "bcc", bcc, "subject", subject, "body", body, "attachment", attachment, "attachmentName", attachmentName), "SendEmailResult");
    }

    /// <summary>The robot-parameter part of the back end, which fmit_na_ws extends.</summary>
    public class caltero_na_ws : SoapClient
    {
        protected caltero_na_ws(string service) : base(service) { }

        public void SaveOrangeParameters(string deviceId, CommandParameter[] parameters) => Invoke("SaveOrangeParameters", "deviceId", deviceId, "parameters", parameters);
    }

    public class Scan
    {
        public int Id;
        public string Guid;
        public string Status;
        public DateTime StartDate;
        public DateTime RequestDate;
        public string Targets;
        public string AccountId;
        public string SiteName;
        public string EmailAddress;
        public byte[] BinaryResults;
    }

    public class CommandParameter
    {
        public string Name;
        public string Value;
    }

    public class NV
    {
        public string Name;
        public string Value;
    }

    public class Connector
    {
        public string ConnectorId;
    }

    /// <summary>A queued task as the back end hands it out (TasksThread turns it into a Threads.Tasks.Task).</summary>
    public class AgentTask
    {
        public int Id;
        public string Name;
        public string SiteName;
        public CommandParameter[] Parameters;
        public CommandParameter[] SiteParameters;
    }
}
