namespace NetworkDetective.FileScanner.FileHandlers
{
    /// <summary>The check for encrypted folders, files and encryption software in the file scanner engine.</summary>
    public class EncryptionHandler : OldFileHandlerAdapter
    {
        public EncryptionHandler() : base(new NetworkDetective.Files.EncryptionFileHandler(), "jbc", "pgp", "pgd", "dlp", "mnt", "exe", "sys") { }
    }
}
