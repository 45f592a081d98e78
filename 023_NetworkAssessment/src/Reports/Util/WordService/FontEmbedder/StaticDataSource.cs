using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;

namespace NetworkAssessment.Reports.Util.WordService.FontEmbedder
{
    public class StaticDataSource : IStaticDataSource
    {
        private readonly byte[] _data;

        public StaticDataSource(Stream stream)
        {
            if (stream == null)
            {
                // A null stream yields an empty entry rather than an exception.
                _data = Array.Empty<byte>();
            }
            else
            {
                // Rewinds seekable streams so a freshly saved MemoryStream is read from the start;
                // a non-seekable stream is read from its current position.
                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }
                using (var memStream = new MemoryStream())
                {
                    stream.CopyTo(memStream);
                    _data = memStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Each call returns a fresh read-only stream, so the zip library can read the data more
        /// than once.
        /// </summary>
        public Stream GetSource()
        {
            // Return a new MemoryStream over the cached data.
            // Leave the MemoryStream open so that callers may wrap it in a using statement.
            return new MemoryStream(_data, writable: false);
        }
    }
}
