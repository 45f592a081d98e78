/*
 * Copies a DOCX into a working file and edits that file's zip package so the document carries
 * embedded fonts. The constructor writes the input stream to newFilePath, opens it as a zip and
 * starts an update. EmbedFont registers the font table content type and relationship and turns on
 * font embedding in settings. Only when the package has no font table relationship file yet does
 * it add the font table and each .odttf file from a resources folder, and then it commits.
 * GetStream reopens the written file, and Dispose commits anything pending, closes the zip and
 * deletes the file, so the result must be read before disposal.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using NLog;
using System.Runtime;

namespace NetworkAssessment.Reports.Util.WordService.FontEmbedder
{
    public class DocxRobotoFontEmbedder : IDocxFontEmbedder, IDisposable
    {
        private static readonly NLog.ILogger logger = LogManager.GetCurrentClassLogger();
        private readonly IFileSystem _fileSystem;
        private readonly IStreamProvider _streamProvider;
        private readonly string _tempDocxPath;
        private readonly Stream _fileStream;
        private readonly IMockableSharpZipFile _sharpZipFile;

        public Stream GetStream()
        {
            // Each call opens a new stream on the working file, which the caller must close; it
            // shows the edits only after Save has committed them.
            return _streamProvider.OpenStream(_tempDocxPath, FileMode.Open);
        }

        public DocxRobotoFontEmbedder(Stream originalDocxStream, string newFilePath, IFileSystem fileSystem = null, Func<Stream, IMockableSharpZipFile> customZipFileFactory = null, IStreamProvider streamProvider = null)
        {
            _fileSystem = fileSystem ?? new FileSystem();
            _streamProvider = streamProvider ?? new StreamProvider(_fileSystem);

            var createZipFile = customZipFileFactory ?? ((Stream stream) => new MockableSharpZipFile(stream));

            // Length is read here, so the stream must report a length; an empty or unreadable
            // stream stops construction before any file is created.
            if (originalDocxStream == null || originalDocxStream.Length == 0 || !originalDocxStream.CanRead)
            {
                throw new FileNotFoundException("The original DOCX file cannot be read.");
            }

            _tempDocxPath = newFilePath;

            var directory = _fileSystem.Path.GetDirectoryName(_tempDocxPath);
            // Missing parent directories are created; a bare file name has no directory part and
            // skips this.
            if (!string.IsNullOrEmpty(directory) && !_fileSystem.Directory.Exists(directory))
            {
                _fileSystem.Directory.CreateDirectory(directory);
            }

            // FileMode.Create overwrites any file already at the path.
            _fileStream = _streamProvider.OpenStream(_tempDocxPath, FileMode.Create);
            originalDocxStream.CopyTo(_fileStream);

            _sharpZipFile = createZipFile(_fileStream); //We have to initialize this after we copy to the stream...

            // From here on, Add and Delete calls are queued by the zip library and written into
            // the file only when CommitUpdate runs in Save or Dispose.
            _sharpZipFile.BeginUpdate();
        }

        public void EmbedFont()
        {
            //order of operations important
            UpdateContentTypes("/word/fontTable.xml");
            UpdateDocumentRels();
            UpdateSettingsXml();
            // The font table rels file acts as the marker: if the package already has it, the font
            // table and font files are left untouched.
            var shouldAddFontTable = UpdateFontTableRels();
            if (shouldAddFontTable)
            {
                UpdateFontTable();
                AddOdttfs();
            }
            Save();
        }

        internal virtual void Save()
        {
            // After CommitUpdate, IsUpdating is false, so a later Dispose does not commit a second
            // time.
            if (_sharpZipFile != null && _sharpZipFile.IsUpdating)
            {
                _sharpZipFile.CommitUpdate();
                _sharpZipFile.Close();
            }
            _fileStream?.Close();
            _fileStream?.Dispose();
        }

        //looks at the content types of the docx file and adds the font table
        internal virtual void UpdateContentTypes(string partName)
        {
            var entry = _sharpZipFile.GetEntry("[Content_Types].xml");
            if (entry == null)
            {
                throw new InvalidOperationException("Could not find [Content_Types].xml");
            }

            XDocument doc;
            using (var stream = _sharpZipFile.GetInputStream(entry))
            {
                doc = XDocument.Load(stream);
            }

            XNamespace ns = doc.Root.GetDefaultNamespace();
            bool exists = doc.Root.Elements(ns + "Override")
                .Any(e => e.Attribute("PartName")?.Value.Equals(partName, StringComparison.OrdinalIgnoreCase) == true);
            if (!exists)
            {
                doc.Root.Add(new XElement(ns + "Override",
                    new XAttribute("PartName", partName),
                    new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml")));
                // save the updated content types to zip and memory
                Stream updatedStream = new MemoryStream();
                // Saving leaves the MemoryStream positioned at its end; StaticDataSource rewinds
                // seekable streams before copying, so the whole document is stored.
                doc.Save(updatedStream);
                UpdateZipEntry("[Content_Types].xml", updatedStream);

            }
            else
            {
                logger.Debug("Font override already exists in [Content_Types].xml");
            }
        }

        internal virtual void UpdateDocumentRels()
        {
            var entry = _sharpZipFile.GetEntry("word/_rels/document.xml.rels");
            if (entry == null)
            {
                throw new InvalidOperationException("Could not find word/_rels/document.xml.rels");
            }

            XDocument doc;
            using (var stream = _sharpZipFile.GetInputStream(entry))
            {
                doc = XDocument.Load(stream);
            }

            //error if nothing there
            if (doc.Root == null)
            {
                throw new InvalidOperationException("word/_rels/document.xml.rels is malformed");
            }

            XNamespace ns = doc.Root.GetDefaultNamespace();

            bool exists = doc.Root.Elements(ns + "Relationship")
                .Any(e => e.Attribute("Target")?.Value == "fontTable.xml");

            if (!exists)
            {
                string newId = GenerateUniqueRId(doc.Root, ns);
                doc.Root.Add(new XElement(ns + "Relationship",
                    new XAttribute("Id", newId),
                    new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable"),
                    new XAttribute("Target", "fontTable.xml")));
                // save the updated relationships to zip and memory
                Stream updatedStream = new MemoryStream();
                doc.Save(updatedStream);
                UpdateZipEntry("word/_rels/document.xml.rels", updatedStream);
                logger.Debug("Successfully added font relationship in word/_rels/document.xml.rels");
            }
            else
            {
                logger.Debug("Font relationship already exists in word/_rels/document.xml.rels");
            }
        }

        //looks at the font table relationships and adds the relationship for the fonts
        internal virtual bool UpdateFontTableRels()
        {

            var entry = _sharpZipFile.GetEntry("word/_rels/fontTable.xml.rels");
            if (entry != null)
            {
                logger.Debug("Font table already exists");
                return false;
            }
            else
            {
                // The template is opened by a path relative to the process's current directory.
                using (var stream = _streamProvider.OpenStream("./Reports/Util/WordService/Resources/fontTable.xml.rels", FileMode.Open))
                {
                    UpdateZipEntry("word/_rels/fontTable.xml.rels", stream);
                }
                logger.Debug("Successfully added font relationship in word/_rels/fontTable.xml.rels");
                return true;
            }
        }

        //takes the xml file in the resources folder and adds it to the docx file
        internal virtual void UpdateFontTable()
        {

            var entry = _sharpZipFile.GetEntry("word/fontTable.xml");
            // An existing font table is kept as it is and not overwritten.
            if (entry != null)
            {
                logger.Debug("Font table already exists");
            }
            else
            {
                using (var stream = _streamProvider.OpenStream("./Reports/Util/WordService/Resources/fontTable.xml", FileMode.Open))
                {
                    UpdateZipEntry("word/fontTable.xml", stream);
                }
                logger.Debug("Successfully added font table in word/fontTable.xml");
            }
        }

        //adds the odttf files to the docx file
        internal virtual void AddOdttfs()
        {
            if (!_fileSystem.Directory.Exists("./Reports/Util/WordService/Resources"))
            {
                throw new InvalidOperationException("Resources directory not found for odttf fonts");
            }

            //Get all font files that end in odttf
            string[] odttfFiles = _fileSystem.Directory.GetFiles("./Reports/Util/WordService/Resources", "*.odttf", SearchOption.TopDirectoryOnly);
            //if none found log and return
            if (odttfFiles.Length == 0)
            {
                logger.Debug("No odttf font files found to embed");
                return;
            }

            // Add each .odttf file to the docx file
            foreach (var odttfFile in odttfFiles)
            {
                var fileName = _fileSystem.Path.GetFileName(odttfFile); // font1.odttf
                if (string.IsNullOrEmpty(fileName))
                {
                    continue;
                }
                var zipEntryName = $"word/fonts/{fileName}";

                using (var stream = _streamProvider.OpenStream(odttfFile, FileMode.Open, FileAccess.Read))
                {
                    UpdateZipEntry(zipEntryName, stream);
                }
            }
        }

        internal virtual void UpdateSettingsXml()
        {
            var entry = _sharpZipFile.GetEntry("word/settings.xml");
            if (entry == null)
            {
                throw new InvalidOperationException("Could not find word/settings.xml");
            }
            XDocument doc;
            using (var stream = _sharpZipFile.GetInputStream(entry))
            {
                doc = XDocument.Load(stream);
            }

            if (doc.Root == null)
            {
                throw new InvalidOperationException("word/settings.xml is malformed");
            }

            // The root's own namespace is used, so new elements share it even when it is bound to
            // a prefix rather than declared as default; the other methods use the default
            // namespace instead.
            XNamespace ns = doc.Root.Name.Namespace;
            bool changesMade = false;

            // Add embedTrueTypeFonts if it doesn't exist
            if (!doc.Root.Elements(ns + "embedTrueTypeFonts").Any())
            {
                // New elements are appended after the root's existing children.
                doc.Root.Add(new XElement(ns + "embedTrueTypeFonts"));
                changesMade = true;
            }

            // Add saveSubsetFonts if it doesn't exist
            if (!doc.Root.Elements(ns + "saveSubsetFonts").Any())
            {
                doc.Root.Add(new XElement(ns + "saveSubsetFonts"));
                changesMade = true;
            }

            // settings.xml is rewritten only when at least one element was added.
            if (changesMade)
            {
                Stream updatedStream = new MemoryStream();
                doc.Save(updatedStream);
                UpdateZipEntry("word/settings.xml", updatedStream);
            }
        }

        internal virtual void UpdateZipEntry(string entryName, Stream content)
        {
            // StaticDataSource copies the stream into a byte array right away, so callers may
            // close their stream before the queued update is committed.
            var dataSource = new StaticDataSource(content);
            if (_sharpZipFile.GetEntry(entryName) != null)
            {
                // Deleting first makes this a replace: the named entry ends up holding only the
                // new content.
                _sharpZipFile.Delete(entryName);
            }
            _sharpZipFile.Add(dataSource, entryName);
        }

        internal static string GenerateUniqueRId(XElement root, XNamespace ns)
        {
            // Ids not starting with rId are skipped, and an rId with a non-numeric suffix counts
            // as 0, so rId1, rId3 and rIdX give rId4; with no ids the result is rId1.
            List<int> existingIds = root.Elements(ns + "Relationship")
                .Select(e => e.Attribute("Id")?.Value)
                .Where(id => id != null && id.StartsWith("rId"))
                .Select(id => int.TryParse(id.Substring(3), out var num) ? num : 0)
                .ToList();

            int newIdNum = existingIds.Any() ? existingIds.Max() + 1 : 1;
            return $"rId{newIdNum}";
        }

        // Proper IDisposable pattern
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does any work, and the class has no finalizer. The working file
        /// at the constructor's path is deleted here, so any stream from GetStream should be
        /// finished with first.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_sharpZipFile != null && _sharpZipFile.IsUpdating)
                {
                    _sharpZipFile.CommitUpdate();
                }
                _sharpZipFile?.Close();
                _fileStream?.Close();
                //delete the temp file
                if (_fileSystem.File.Exists(_tempDocxPath))
                {
                    _fileSystem.File.Delete(_tempDocxPath);
                }
            }
        }
    }
}
