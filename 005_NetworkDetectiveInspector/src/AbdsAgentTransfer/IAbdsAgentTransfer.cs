using System.ServiceModel;
using System.Threading.Tasks;

namespace NetworkDetectiveInspector.AbdsAgentTransfer
{
    /// <summary>Contract of the back end's ABDS agent transfer service (AbdsAgentTransferClient is its client).</summary>
    [ServiceContract(Namespace = "http://evlatro.com/", ConfigurationName = "AbdsAgentTransfer.IAbdsAgentTransfer")]
    public interface IAbdsAgentTransfer
    {
        [OperationContract] AbdsAgentResponse GetAbdsAgent(AbdsAgentRequest request);
        [OperationContract(Action = "http://evlatro.com/IAbdsAgentTransfer/GetAbdsAgent")] Task<AbdsAgentResponse> GetAbdsAgentAsync(AbdsAgentRequest request);
    }

    [MessageContract]
    public class AbdsAgentRequest
    {
        [MessageHeader] public string ApplianceId;
        [MessageHeader] public string FileName;
        [MessageHeader] public string Platform;
        [MessageBodyMember] public byte[] FileBytes;
    }

    [MessageContract]
    public class AbdsAgentResponse : AbdsAgentRequest { }
}
