namespace ReportScansResolver.Model
{
    /// <summary>A connector file as a report sees it: its bare file name, the local name it is downloaded under, and whether the report wants it.</summary>
    public class ScanFileMetaData : ConnectorFile
    {
        public string FileNameOnly = "";
        public string DownloadName = "";
        public string ConnectorId = "";
        public bool wanted = false;
    }
}
