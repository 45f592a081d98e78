using System.IO;

namespace NetworkAssessment.Reports.Util.WordService.FontEmbedder
{
    /// <summary>Opens file streams; StreamProvider goes through IFileSystem so tests can replace the files.</summary>
    public interface IStreamProvider
    {
        Stream OpenStream(string path, FileMode mode);

        Stream OpenStream(string path, FileMode mode, FileAccess access);
    }
}
