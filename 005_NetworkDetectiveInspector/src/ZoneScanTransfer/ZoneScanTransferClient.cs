using System.Xml.Linq;
using NetworkDetectiveInspector.com.evlatro.go;

namespace NetworkDetectiveInspector.ZoneScanTransfer.svc
{
    /// <summary>Client of the back end's zone scan transfer service ("ZoneScanTransfer.svc"): finished collections of an appliance.</summary>
    public class ZoneScanTransferClient : SoapClient
    {
        public ZoneScanTransferClient() : base("ZoneScanTransfer.svc") { }

        public void PutScan(ref string id, ref byte[] contents)
        {
            XElement r = Invoke("PutScan", "id", id, "contents", contents);
            id = Get<string>(r, "id") ?? id;
        }
    }
}
