/*
 * Opens file streams through the supplied IFileSystem, so the embedder's file access runs the same
 * on a real or substituted file system, with or without an explicit access mode.
 */
using System.IO;
using System.IO.Abstractions;

namespace NetworkAssessment.Reports.Util.WordService.FontEmbedder
{
    public class StreamProvider : IStreamProvider
    {
        private readonly IFileSystem _fileSystem;

        public StreamProvider(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public Stream OpenStream(string path, FileMode mode)
        {
            return _fileSystem.FileStream.New(path, mode);
        }

        public Stream OpenStream(string path, FileMode mode, FileAccess access)
        {
            return _fileSystem.FileStream.New(path, mode, access);
        }
    }
}
