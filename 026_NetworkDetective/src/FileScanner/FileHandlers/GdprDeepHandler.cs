namespace NetworkDetective.FileScanner.FileHandlers
{
    /// <summary>The GDPR national-ID check in the file scanner engine.</summary>
    public class GdprDeepHandler : OldFileHandlerAdapter
    {
        public GdprDeepHandler() : base(new NetworkDetective.Files.GdprDeepFileHandler(), "txt", "xml", "docx", "xlsx", "pdf", "zip") { }
    }
}
