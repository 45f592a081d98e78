using System.ServiceModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace NetworkDetectiveInspector.ReporterTransferService
{
    /// <summary>Contract of the back end's reporter transfer service (ReporterTransferClient is its client).</summary>
    [ServiceContract(Namespace = "http://evlatro.com/", ConfigurationName = "ReporterTransferService.IReporterTransfer")]
    public interface IReporterTransfer
    {
        [OperationContract] ReporterFileResponse GetFile(ReporterFileRequest request);
        [OperationContract(Action = "http://evlatro.com/IReporterTransfer/GetFile")] Task<ReporterFileResponse> GetFileAsync(ReporterFileRequest request);
        [OperationContract] ReporterPutReportResponse PutGeneratedReports(ReporterPutReportRequest request);
        [OperationContract(Action = "http://evlatro.com/IReporterTransfer/PutGeneratedReports")] Task<ReporterPutReportResponse> PutGeneratedReportsAsync(ReporterPutReportRequest request);
        [OperationContract] ReporterPutReportResponse PutGeneratedReportsWithLocale(ReporterPutReportRequest request);
        [OperationContract(Action = "http://evlatro.com/IReporterTransfer/PutGeneratedReportsWithLocale")] Task<ReporterPutReportResponse> PutGeneratedReportsWithLocaleAsync(ReporterPutReportRequest request);
        [OperationContract] ReporterPutIndocResponse PutIndocFiles(ReporterPutIndocRequest request);
        [OperationContract(Action = "http://evlatro.com/IReporterTransfer/PutIndocFiles")] Task<ReporterPutIndocResponse> PutIndocFilesAsync(ReporterPutIndocRequest request);
        [OperationContract] ReporterPutIndocResponse PutClientViewReportSet(ReporterPutIndocRequest request);
        [OperationContract(Action = "http://evlatro.com/IReporterTransfer/PutClientViewReportSet")] Task<ReporterPutIndocResponse> PutClientViewReportSetAsync(ReporterPutIndocRequest request);
    }

    [MessageContract]
    public class ReporterFileRequest
    {
        [MessageHeader] public string Cipher;
        [MessageHeader] public string Domain;
        [MessageHeader] public string Key;
        [MessageHeader] public string Pwd;
        [MessageHeader] public string User;
        [MessageBodyMember] public byte[] Contents;
    }

    [MessageContract]
    public class ReporterFileResponse : ReporterFileRequest { }

    [MessageContract]
    public class ReporterPutReportRequest
    {
        [MessageHeader] public string Cipher;
        [MessageHeader] public string Domain;
        [MessageHeader] public GeneratedReport[] GeneratedReports;
        [MessageHeader] public string Key;
        [MessageHeader] public string Pwd;
        [MessageHeader] public string SiteName;
        [MessageHeader] public string User;
        [MessageBodyMember] public byte[] Contents;
    }

    [MessageContract]
    public class ReporterPutReportResponse : ReporterPutReportRequest { }

    [MessageContract]
    public class ReporterPutIndocRequest
    {
        [MessageHeader] public string Cipher;
        [MessageHeader] public string Domain;
        [MessageHeader] public IndocFile[] IndocFiles;
        [MessageHeader] public string Key;
        [MessageHeader] public string Pwd;
        [MessageHeader] public string ReportSetName;
        [MessageHeader] public string SiteName;
        [MessageHeader] public string User;
        [MessageBodyMember] public byte[] Contents;
    }

    [MessageContract]
    public class ReporterPutIndocResponse : ReporterPutIndocRequest { }

    [DataContract]
    public class GeneratedReport
    {
        [DataMember] public string ReportFileName;
        [DataMember] public byte[] ReportBytes;
        [DataMember] public string Locale;
    }

    [DataContract]
    public class IndocFile
    {
        [DataMember] public string FileName;
        [DataMember] public byte[] FileBytes;
    }
}
