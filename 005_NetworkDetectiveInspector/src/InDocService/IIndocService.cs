using System.ServiceModel;
using System.Threading.Tasks;

namespace NetworkDetectiveInspector.InDocService
{
    /// <summary>Contract of the back end's InDoc service (IndocServiceClient is its client).</summary>
    [ServiceContract(Namespace = "http://evlatro.com/", ConfigurationName = "InDocService.IIndocService")]
    public interface IIndocService
    {
        [OperationContract] IndocResponse PutIndocData(IndocRequest request);
        [OperationContract(Action = "http://evlatro.com/IIndocService/PutIndocData")] Task<IndocResponse> PutIndocDataAsync(IndocRequest request);
    }

    [MessageContract]
    public class IndocRequest
    {
        [MessageHeader] public string AccountId;
        [MessageHeader] public string FileName;
        [MessageHeader] public string SiteName;
        [MessageBodyMember] public byte[] Contents;
    }

    [MessageContract]
    public class IndocResponse : IndocRequest { }
}
