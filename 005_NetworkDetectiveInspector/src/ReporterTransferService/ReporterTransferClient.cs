#pragma warning disable 1591

namespace NetworkDetectiveInspector.ReporterTransferService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ReporterTransferClient : System.ServiceModel.ClientBase<IReporterTransfer>, IReporterTransfer {
        
        public ReporterTransferClient() {
        }
        
        public ReporterTransferClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ReporterTransferClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReporterTransferClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReporterTransferClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReporterFileResponse IReporterTransfer.GetFile(ReporterFileRequest request) {
            return base.Channel.GetFile(request);
        }
        
        public void GetFile(ref string Cipher, ref string Domain, ref string Key, ref string Pwd, ref string User, ref byte[] Contents) {
            ReporterFileRequest inValue = new ReporterFileRequest();
            inValue.Cipher = Cipher;
            inValue.Domain = Domain;
            inValue.Key = Key;
            inValue.Pwd = Pwd;
            inValue.User = User;
            inValue.Contents = Contents;
            ReporterFileResponse retVal = ((IReporterTransfer)(this)).GetFile(inValue);
            Cipher = retVal.Cipher;
            Domain = retVal.Domain;
            Key = retVal.Key;
            Pwd = retVal.Pwd;
            User = retVal.User;
            Contents = retVal.Contents;
        }
        
        public System.Threading.Tasks.Task<ReporterFileResponse> GetFileAsync(ReporterFileRequest request) {
            return base.Channel.GetFileAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReporterPutReportResponse IReporterTransfer.PutGeneratedReports(ReporterPutReportRequest request) {
            return base.Channel.PutGeneratedReports(request);
        }
        
        public void PutGeneratedReports(ref string Cipher, ref string Domain, ref GeneratedReport[] GeneratedReports, ref string Key, ref string Pwd, ref string SiteName, ref string User, ref byte[] Contents) {
            ReporterPutReportRequest inValue = new ReporterPutReportRequest();
            inValue.Cipher = Cipher;
            inValue.Domain = Domain;
            inValue.GeneratedReports = GeneratedReports;
            inValue.Key = Key;
            inValue.Pwd = Pwd;
            inValue.SiteName = SiteName;
            inValue.User = User;
            inValue.Contents = Contents;
            ReporterPutReportResponse retVal = ((IReporterTransfer)(this)).PutGeneratedReports(inValue);
            Cipher = retVal.Cipher;
            Domain = retVal.Domain;
            GeneratedReports = retVal.GeneratedReports;
            Key = retVal.Key;
            Pwd = retVal.Pwd;
            SiteName = retVal.SiteName;
            User = retVal.User;
            Contents = retVal.Contents;
        }
        
        public System.Threading.Tasks.Task<ReporterPutReportResponse> PutGeneratedReportsAsync(ReporterPutReportRequest request) {
            return base.Channel.PutGeneratedReportsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReporterPutReportResponse IReporterTransfer.PutGeneratedReportsWithLocale(ReporterPutReportRequest request) {
            return base.Channel.PutGeneratedReportsWithLocale(request);
        }
        
        public void PutGeneratedReportsWithLocale(ref string Cipher, ref string Domain, ref GeneratedReport[] GeneratedReports, ref string Key, ref string Pwd, ref string SiteName, ref string User, ref byte[] Contents) {
            ReporterPutReportRequest inValue = new ReporterPutReportRequest();
            inValue.Cipher = Cipher;
            inValue.Domain = Domain;
            inValue.GeneratedReports = GeneratedReports;
            inValue.Key = Key;
            inValue.Pwd = Pwd;
            inValue.SiteName = SiteName;
            inValue.User = User;
            inValue.Contents = Contents;
            ReporterPutReportResponse retVal = ((IReporterTransfer)(this)).PutGeneratedReportsWithLocale(inValue);
            Cipher = retVal.Cipher;
            Domain = retVal.Domain;
            GeneratedReports = retVal.GeneratedReports;
            Key = retVal.Key;
            Pwd = retVal.Pwd;
            SiteName = retVal.SiteName;
            User = retVal.User;
            Contents = retVal.Contents;
        }
        
        public System.Threading.Tasks.Task<ReporterPutReportResponse> PutGeneratedReportsWithLocaleAsync(ReporterPutReportRequest request) {
            return base.Channel.PutGeneratedReportsWithLocaleAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReporterPutIndocResponse IReporterTransfer.PutIndocFiles(ReporterPutIndocRequest request) {
            return base.Channel.PutIndocFiles(request);
        }
        
        public void PutIndocFiles(ref string Cipher, ref string Domain, ref IndocFile[] IndocFiles, ref string Key, ref string Pwd, ref string ReportSetName, ref string SiteName, ref string User, ref byte[] Contents) {
            ReporterPutIndocRequest inValue = new ReporterPutIndocRequest();
            inValue.Cipher = Cipher;
            inValue.Domain = Domain;
            inValue.IndocFiles = IndocFiles;
            inValue.Key = Key;
            inValue.Pwd = Pwd;
            inValue.ReportSetName = ReportSetName;
            inValue.SiteName = SiteName;
            inValue.User = User;
            inValue.Contents = Contents;
            ReporterPutIndocResponse retVal = ((IReporterTransfer)(this)).PutIndocFiles(inValue);
            Cipher = retVal.Cipher;
            Domain = retVal.Domain;
            IndocFiles = retVal.IndocFiles;
            Key = retVal.Key;
            Pwd = retVal.Pwd;
            ReportSetName = retVal.ReportSetName;
            SiteName = retVal.SiteName;
            User = retVal.User;
            Contents = retVal.Contents;
        }
        
        public System.Threading.Tasks.Task<ReporterPutIndocResponse> PutIndocFilesAsync(ReporterPutIndocRequest request) {
            return base.Channel.PutIndocFilesAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReporterPutIndocResponse IReporterTransfer.PutClientViewReportSet(ReporterPutIndocRequest request) {
            return base.Channel.PutClientViewReportSet(request);
        }
        
        public void PutClientViewReportSet(ref string Cipher, ref string Domain, ref IndocFile[] IndocFiles, ref string Key, ref string Pwd, ref string ReportSetName, ref string SiteName, ref string User, ref byte[] Contents) {
            ReporterPutIndocRequest inValue = new ReporterPutIndocRequest();
            inValue.Cipher = Cipher;
            inValue.Domain = Domain;
            inValue.IndocFiles = IndocFiles;
            inValue.Key = Key;
            inValue.Pwd = Pwd;
            inValue.ReportSetName = ReportSetName;
            inValue.SiteName = SiteName;
            inValue.User = User;
            inValue.Contents = Contents;
            ReporterPutIndocResponse retVal = ((IReporterTransfer)(this)).PutClientViewReportSet(inValue);
            Cipher = retVal.Cipher;
            Domain = retVal.Domain;
            IndocFiles = retVal.IndocFiles;
            Key = retVal.Key;
            Pwd = retVal.Pwd;
            ReportSetName = retVal.ReportSetName;
            SiteName = retVal.SiteName;
            User = retVal.User;
            Contents = retVal.Contents;
        }
        
        public System.Threading.Tasks.Task<ReporterPutIndocResponse> PutClientViewReportSetAsync(ReporterPutIndocRequest request) {
            return base.Channel.PutClientViewReportSetAsync(request);
        }
    }
}
#pragma warning restore 1591
