namespace NetworkDetective.FileScanner.FileHandlers
{
    /// <summary>The PII check (social security, driver's licence numbers, ...) in the file scanner engine.</summary>
    public class PiiHandler : OldFileHandlerAdapter
    {
        public PiiHandler() : base(new NetworkDetective.Files.PiiFileHandler(), "txt", "xml", "docx", "xlsx", "pdf", "zip") { }
    }
}
