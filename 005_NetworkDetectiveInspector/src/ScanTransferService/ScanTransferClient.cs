using System.Xml.Linq;
using NetworkDetectiveInspector.com.evlatro.go;

namespace NetworkDetectiveInspector.ScanTransferService
{
    /// <summary>Client of the back end's scan transfer service ("ScanTransfer.svc"): files to and from the portal by id.</summary>
    public class ScanTransferClient : SoapClient
    {
        public ScanTransferClient() : base("ScanTransfer.svc") { }

        public void GetScan(ref string id, ref byte[] contents)
        {
            XElement r = Invoke("GetScan", "id", id, "contents", contents);
            id = Get<string>(r, "id") ?? id;
            contents = Get<byte[]>(r, "contents");
        }

        public void PutScan(ref string id, ref byte[] contents)
        {
            XElement r = Invoke("PutScan", "id", id, "contents", contents);
            id = Get<string>(r, "id") ?? id;
        }
    }
}
