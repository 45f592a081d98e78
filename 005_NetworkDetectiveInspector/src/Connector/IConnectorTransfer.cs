using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace NetworkDetectiveInspector.CALTERO_WCF
{
    /// <summary>Contract of the back end's connector transfer service (remotewcf/ConnectorTransfer.svc), used by ConnectorUtil.</summary>
    [ServiceContract(Namespace = "http://evlatro.com/")]
    public interface IConnectorTransfer
    {
        [OperationContract] ConnectorResponse PutConnectorData(ConnectorRequest request);
    }

    [DataContract(Namespace = "http://evlatro.com/")]
    public class ConnectorRequest
    {
        [DataMember] public string ConnectorId;
        [DataMember] public string Name;
        [DataMember] public byte[] Contents;
        [DataMember] public string Cipher;
        [DataMember] public string Domain;
        [DataMember] public List<Metadata> Metadata;
    }

    [DataContract(Namespace = "http://evlatro.com/")]
    public class ConnectorResponse
    {
        [DataMember] public bool Success;
        [DataMember] public string Message;
    }

    [DataContract(Namespace = "http://evlatro.com/")]
    public class Metadata
    {
        [DataMember] public string Key;
        [DataMember] public string Value;
    }
}
