using NetworkDetectiveInspector.com.evlatro.go;

namespace NetworkDetectiveInspector.LogTransferService
{
    /// <summary>Client of the back end's log transfer service ("LogTransfer.svc"): zipped logs and bundles of a device.</summary>
    public class LogTransferClient : SoapClient
    {
        public LogTransferClient() : base("LogTransfer.svc") { }

        public void PutLog(string deviceId, byte[] contents) => Invoke("PutLog", "deviceId", deviceId, "contents", contents);
    }
}
