using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace NetworkAssessment.Reports.Util.WordService.FontEmbedder
{
    /// <summary>The ZipFile members the font embedder uses, so tests can replace the archive.</summary>
    public interface IMockableSharpZipFile
    {
        bool IsUpdating { get; }

        void BeginUpdate();

        void CommitUpdate();

        void Close();

        ZipEntry GetEntry(string name);

        Stream GetInputStream(ZipEntry entry);

        bool Delete(string fileName);

        void Add(IStaticDataSource dataSource, string entryName);
    }

    /// <summary>IMockableSharpZipFile over a SharpZipLib ZipFile opened on the given stream.</summary>
    public class MockableSharpZipFile : IMockableSharpZipFile
    {
        private readonly ZipFile _zipFile;

        public MockableSharpZipFile(Stream stream)
        {
            _zipFile = new ZipFile(stream);
        }

        public bool IsUpdating => _zipFile.IsUpdating;

        public void BeginUpdate() => _zipFile.BeginUpdate();

        public void CommitUpdate() => _zipFile.CommitUpdate();

        public void Close() => _zipFile.Close();

        public ZipEntry GetEntry(string name) => _zipFile.GetEntry(name);

        public Stream GetInputStream(ZipEntry entry) => _zipFile.GetInputStream(entry);

        public bool Delete(string fileName) => _zipFile.Delete(fileName);

        public void Add(IStaticDataSource dataSource, string entryName) => _zipFile.Add(dataSource, entryName);
    }
}
