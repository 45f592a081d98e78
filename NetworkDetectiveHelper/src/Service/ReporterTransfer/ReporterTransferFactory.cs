using NetworkDetectiveHelper.Service.ReporterTransfer.Interfaces;

namespace NetworkDetectiveHelper.Service.ReporterTransfer
{
    public class ReporterTransferFactory
    {
        /// <summary>The client of the reporter transfer service on wcfHost (https://host/remotewcf/ReporterTransfer.svc; a host given as a URL is used as the base).</summary>
        public IReporterTransfer Create(string wcfHost)
        {
            string baseUrl = wcfHost.StartsWith("http") ? wcfHost.TrimEnd('/') + "/" : "https://" + wcfHost + "/remotewcf/";
            return new ReporterTransferSoapClient(baseUrl + "ReporterTransfer.svc");
        }
    }
}
