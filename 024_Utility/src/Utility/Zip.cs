using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace Utility
{
    /// <summary>
    /// Zip bundles of the collectors' result files (DotNetZip). Paths inside an archive use '/'.
    /// Files are added flat under their own names unless a method says otherwise.
    /// </summary>
    public static class Zip
    {
        /// <summary>
        /// Writes zip holding the listed files that exist, flat. Each is first copied into tmpDir,
        /// so files that the collectors still hold open can be read; tmpDir is removed afterwards.
        /// </summary>
        public static void Compress(string zip, List<string> files, string tmpDir)
        {
            MyUtility.DeleteDir(tmpDir);
            MyUtility.CreateDir(tmpDir);
            try
            {
                List<string> copies = new List<string>();
                foreach (string file in files)
                {
                    if (!File.Exists(file)) continue;
                    string copy = Path.Combine(tmpDir, FileName(file));
                    File.Copy(file, copy, true);
                    copies.Add(copy);
                }
                Compress(zip, copies);
            }
            finally
            {
                MyUtility.DeleteDir(tmpDir);
            }
        }

        /// <summary>Writes zip holding the listed files that exist, flat.</summary>
        public static void Compress(string zip, List<string> files)
        {
            MyUtility.FileDelete(zip);
            using (ZipFile z = new ZipFile())
            {
                foreach (string file in files)
                {
                    if (File.Exists(file)) z.UpdateFile(file, "").FileName = FileName(file);
                }
                z.Save(zip);
            }
        }

        /// <summary>Adds (or replaces) file in zip under dirInArchive, creating zip when missing.</summary>
        public static void AddFileToZip(string zip, string file, string dirInArchive)
        {
            using (ZipFile z = File.Exists(zip) ? ZipFile.Read(zip) : new ZipFile())
            {
                string dir = ArchivePath(dirInArchive ?? "");
                z.UpdateFile(file, dir).FileName = (dir == "" ? "" : dir + "/") + FileName(file);
                z.Save(zip);
            }
        }

        public static void Extract(string zip, string dir)
        {
            MyUtility.CreateDir(dir);
            using (ZipFile z = ZipFile.Read(zip))
                z.ExtractAll(Path.GetFullPath(dir), ExtractExistingFileAction.OverwriteSilently);
        }

        public static void Extract(byte[] zip, string dir)
        {
            MyUtility.CreateDir(dir);
            using (MemoryStream ms = new MemoryStream(zip))
            using (ZipFile z = ZipFile.Read(ms))
                z.ExtractAll(Path.GetFullPath(dir), ExtractExistingFileAction.OverwriteSilently);
        }

        /// <summary>Writes zip holding folder and everything in it, under the folder's own name ("ddf/ddf.dat").</summary>
        public static void CompressFolder(string zip, string folder)
        {
            WriteFolder(zip, folder, FileName(folder.TrimEnd('\\', '/')), true, null, "");
        }

        public static void CompressFolder(string zip, string folder, bool withFolderPath)
        {
            CompressFolder(zip, folder, withFolderPath, true);
        }

        /// <summary>
        /// Writes zip holding folder's files: with withFolderPath the entries start with folder's
        /// path as given ("tmp/scan/x.txt"), else they are relative to folder; recurse takes the
        /// subfolders too.
        /// </summary>
        public static void CompressFolder(string zip, string folder, bool withFolderPath, bool recurse)
        {
            string prefix = withFolderPath ? ArchivePath(folder) : "";
            WriteFolder(zip, folder, prefix, recurse, null, "");
        }

        /// <summary>Writes zip holding sourceFolder's files, named relative to baseFolder.</summary>
        public static void CompressFolder(string zip, string baseFolder, string sourceFolder)
        {
            string prefix = ArchivePath(RelativePath(baseFolder, sourceFolder));
            WriteFolder(zip, sourceFolder, prefix, true, null, "");
        }

        /// <summary>Writes zip holding folder's files and subfolders, named relative to folder.</summary>
        public static void CompressFolderWithRemovedStartingPath(string zip, string folder)
        {
            WriteFolder(zip, folder, "", true, null, "");
        }

        /// <summary>
        /// As CompressFolder, only files whose names end in one of the extensions, encrypted with
        /// password when one is given.
        /// </summary>
        public static void CompressFolderWithExtensions(string zip, string folder, bool recurse, bool withFolderPath, List<string> extensions, string password)
        {
            string prefix = withFolderPath ? ArchivePath(folder) : "";
            WriteFolder(zip, folder, prefix, recurse, extensions, password);
        }

        /// <summary>Writes zip holding dir's files with the extensions plus the extra files that exist, flat.</summary>
        public static void CompressFilesWithExtensions(string zip, string dir, List<string> extensions, List<string> extraFiles)
        {
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(dir))
            {
                if (HasExtension(file, extensions)) files.Add(file);
            }
            foreach (string file in extraFiles)
            {
                if (!files.Contains(file)) files.Add(file);
            }
            Compress(zip, files);
        }

        /// <summary>The entry's bytes; null when zip or the entry is missing.</summary>
        public static byte[] Read(string zip, string entryName)
        {
            if (!File.Exists(zip)) return null;
            using (ZipFile z = ZipFile.Read(zip))
            {
                ZipEntry e = Find(z, entryName);
                if (e == null) return null;
                using (MemoryStream ms = new MemoryStream())
                {
                    e.Extract(ms);
                    return ms.ToArray();
                }
            }
        }

        /// <summary>contents gets the entry's text, or "" when zip or the entry is missing.</summary>
        public static void GetFileContentsFromZip(string zip, string entryName, ref string contents)
        {
            contents = "";
            try
            {
                byte[] data = Read(zip, entryName);
                if (data == null) return;
                using (StreamReader sr = new StreamReader(new MemoryStream(data), true))
                    contents = sr.ReadToEnd();
            }
            catch { }
        }

        /// <summary>Strips the leading path from the names of the entries that start with it.</summary>
        public static void RemovePath(string zip, string path)
        {
            string prefix = ArchivePath(path);
            if (!prefix.EndsWith("/")) prefix += "/";
            using (ZipFile z = ZipFile.Read(Path.GetFullPath(zip)))
            {
                List<ZipEntry> entries = new List<ZipEntry>(z.Entries);
                foreach (ZipEntry e in entries)
                {
                    if (!e.FileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) continue;
                    string name = e.FileName.Substring(prefix.Length);
                    if (name == "") z.RemoveEntry(e);
                    else e.FileName = name;
                }
                z.Save();
            }
        }

        static void WriteFolder(string zip, string folder, string prefix, bool recurse, List<string> extensions, string password)
        {
            MyUtility.FileDelete(zip);
            string zipFull = Path.GetFullPath(zip);
            using (ZipFile z = new ZipFile())
            {
                if (!String.IsNullOrEmpty(password)) z.Password = password;
                // full paths: under Mono, MONO_IOMAP maps no backslash of a relative folder or save path (tmp\x)
                AddFolder(z, Path.GetFullPath(folder), prefix, recurse, extensions, zipFull);
                z.Save(zipFull);
            }
        }

        static void AddFolder(ZipFile z, string folder, string prefix, bool recurse, List<string> extensions, string zipFull)
        {
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Path.GetFullPath(file) == zipFull) continue;
                if (extensions != null && !HasExtension(file, extensions)) continue;
                z.UpdateFile(file, prefix);
            }
            if (!recurse) return;
            foreach (string dir in Directory.GetDirectories(folder))
                AddFolder(z, dir, (prefix == "" ? "" : prefix + "/") + FileName(dir), recurse, extensions, zipFull);
        }

        static bool HasExtension(string file, List<string> extensions)
        {
            foreach (string ext in extensions)
            {
                string e = ext.StartsWith("*") ? ext.Substring(1) : ext;
                if (file.EndsWith(e, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        static ZipEntry Find(ZipFile z, string entryName)
        {
            string wanted = ArchivePath(entryName);
            foreach (ZipEntry e in z.Entries)
            {
                if (String.Compare(e.FileName.TrimEnd('/'), wanted, true) == 0) return e;
            }
            return null;
        }

        static string FileName(string path)
        {
            return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        static string ArchivePath(string path)
        {
            string p = path.Replace('\\', '/');
            while (p.StartsWith("./")) p = p.Substring(2);
            return p.Trim('/');
        }

        static string RelativePath(string baseFolder, string folder)
        {
            string b = ArchivePath(baseFolder);
            string f = ArchivePath(folder);
            if (b != "" && f.StartsWith(b + "/", StringComparison.OrdinalIgnoreCase)) return f.Substring(b.Length + 1);
            return FileName(f);
        }
    }
}
