/*
 * Walks folders on local disks and hands each folder, each file name and the text of each file to
 * a set of pluggable scanner handlers, which the constructor picks from the collection flags. Each
 * public scan runs one cycle: create the temp folder, call Initialize on every handler with the
 * shared extension lists, run DirectorySearch on one or more roots, call Complete on every
 * handler, then delete the temp folder. DirectorySearch recurses depth first, leaves out folders
 * that ShouldSkipFolder rejects, and passes each file to ProcessFile. ProcessFile turns Office,
 * PDF, XML and zip content into plain text through GetStreamReaderFromFile and streams it line by
 * line to the handlers that asked for it. All conversions share one temp text path and one temp
 * zip path held on the collection parameters, so files are processed strictly one at a time.
 */
using Ionic.Zip;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Utility;

namespace NetworkDetective.FileScanner
{
    /// <summary>
    /// One engine keeps one handler set and one temp folder name for its whole life. Every scan
    /// method reuses both, so Initialize is called again on the same handler objects at each run.
    /// </summary>
    public class FileScannerEngine
    {
        /// <summary>
        /// The constructor writes the temp folder and file paths into this object. The object is a
        /// class, so the caller's instance changes as well.
        /// </summary>
        public CollectionParameters cp { get; set; }
        public SQLiteOutput SqlDb { get; set; }
        /// <summary>
        /// Overwritten with the path of each folder as it is entered, so after a stop it holds the
        /// last folder reached.
        /// </summary>
        public string StatusFile { get; set; }

        /// <summary>
        /// Handlers in the order the constructor added them; every per-folder and per-file call
        /// visits them in this order.
        /// </summary>
        private List<IFileScannerHandler> fileHandlers = new List<IFileScannerHandler>();
        /// <summary>
        /// Lowercase path prefixes. Any folder whose lowercase path starts with one of them is
        /// skipped, along with everything below it. The match is a plain string prefix, not whole
        /// folder names.
        /// </summary>
        private List<string> skipFoldersStartingWithList = new List<string>();
        public int ComputerId = -1;
        /// <summary>
        /// Lowercase extensions without the dot that trigger the name-level WantFile/HandleFile
        /// pass in ProcessFile. Nothing in this class adds to this list; it reaches the handlers
        /// through Initialize.
        /// </summary>
        private List<string> masterFileExts = new List<string>();
        /// <summary>
        /// Extensions whose content is read and streamed. The list also filters the entries inside
        /// zip archives, and it reaches the handlers the same way as masterFileExts.
        /// </summary>
        private List<string> masterStreamExts = new List<string>();
        /// <summary>
        /// Set only when logScan is true. ProcessFile writes one line per streamed file to it,
        /// giving the path and the elapsed time.
        /// </summary>
        private Log log;
        private bool logScan = false;
        /// <summary>
        /// Shared by all files. It is reset and started before the reader is opened, so each time
        /// covers conversion as well as streaming.
        /// </summary>
        private Stopwatch sw = new Stopwatch();

        /// <summary>
        /// Picks handlers from the flags, sets per-engine temp paths and builds the skip-prefix
        /// list. No handler is initialized here; each scan method does that.
        /// </summary>
        public FileScannerEngine(CollectionParameters collectionParameters, SQLiteOutput db, int computerId, bool logTheScan)
        {
            cp = collectionParameters;
            SqlDb = db;
            ComputerId = computerId;
            logScan = logTheScan;

            // A new GUID under the system temp path gives each engine its own scratch folder, so
            // two engines never share converted text.
            cp.tmpFolder = Path.GetTempPath() + Guid.NewGuid().ToString();
            // tmp.dat holds one extracted zip entry at a time, and tmp.txt holds the converted
            // text of the current file. Both are rewritten per file.
            cp.tmpZipFile = cp.tmpFolder + "\\tmp.dat";
            cp.tmpTxtFile = cp.tmpFolder + "\\tmp.txt";

            if (logScan)
            {
                log = new Log(DataCollection.workdir, "file-scan-log", "txt");
                log.LogsToKeep = 0;
                // 1 * 1024 * 1024 * 100 = 104,857,600 bytes.
                log.MaxBytes = 1 * 1024 * 1024 * 100;// 100 mb
                log.Open();
            }


            // Each flag block adds its own handler types, so no type appears twice. The combined
            // condition further down adds EncryptionHandler only once, even when several of its
            // three flags are set.
            if (cp.HipaaRun)
            {
                fileHandlers.Add(new FileHandlers.HipaaMailHandler());
                fileHandlers.Add(new FileHandlers.HipaaUrlHandler());
            }

            if (cp.HipaaRunDeep)
            {
                fileHandlers.Add(new FileHandlers.HipaaDeepHandler());
            }

            if (cp.PiiRun)
            {
                fileHandlers.Add(new FileHandlers.PiiHandler());
            }

            if (cp.ItGlueRunBook)
            {
                fileHandlers.Add(new FileHandlers.ItGlueRunBookHandler());
            }

            if (cp.PciRunDeep)
            {
                fileHandlers.Add(new FileHandlers.PciDeepHandler());
            }

            if (cp.CdfRun)
            {
                fileHandlers.Add(new FileHandlers.CloudHandler());
            }

            if (cp.GdprRunDeep)
            {
                fileHandlers.Add(new FileHandlers.IisLogsHandler());
                fileHandlers.Add(new FileHandlers.GdprDeepHandler());
            }

            if (cp.HipaaRun || cp.GdprRunDeep || cp.EncryptedFileRun)
            {
                fileHandlers.Add(new FileHandlers.EncryptionHandler());
            }

            // This relative name is used only when there is no work directory.
            StatusFile = "file-scan-status.txt";

            // When a work directory exists, the status file goes there, and the directory itself
            // joins the skip list. The scan therefore never reads its own status file or the scan
            // log opened there above.
            if (DataCollection.workdir != "")
            {
                StatusFile = DataCollection.workdir + "\\file-scan-status.txt";
                skipFoldersStartingWithList.Add(DataCollection.workdir);
            }

            if (cp.SkipWindowsFolder)
            {
                var systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                // Example: a System folder of C:\Windows\System32 has the parent c:\windows, which
                // gives the entries c:\windows and c:\windows.old. An empty System path adds
                // nothing.
                var windowsFolder = systemFolder != "" ? Directory.GetParent(systemFolder).FullName.ToLower() : "";
                if (windowsFolder != "")
                {
                    skipFoldersStartingWithList.Add(windowsFolder);
                    skipFoldersStartingWithList.Add(windowsFolder + ".old");
                }
            }

            if (cp.SkipProgramFilesFolder)
            {
                // Example: C:\Program Files gives c:\program files and c:\program files (x86).
                var programFilesFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower();
                if (programFilesFolder != "")
                {
                    skipFoldersStartingWithList.Add(programFilesFolder);
                    skipFoldersStartingWithList.Add(programFilesFolder + " (x86)");
                }
            }

            // The drive letter is the first character of the system directory. For example,
            // C:\Windows\system32 gives C, so the two entries become C:\$Windows.~WS and
            // C:\$WINDOWS.~BT.
            var drive = Environment.SystemDirectory != "" ? Environment.SystemDirectory.Substring(0, 1) : "";
            skipFoldersStartingWithList.Add(drive + ":\\$Windows.~WS");
            skipFoldersStartingWithList.Add(drive + ":\\$WINDOWS.~BT");
            // Lowercasing comes last, so every entry, including the work directory and the two
            // just added, compares against the lowercased path in ShouldSkipFolder.
            skipFoldersStartingWithList = skipFoldersStartingWithList.ConvertAll(d => d.ToLower());

        }

        /// <summary>
        /// Every scan method returns at once when this is false, before the temp folder is created
        /// or any handler is called.
        /// </summary>
        public bool HasFileScannerHandlers()
        {
            if (fileHandlers == null) return false;
            return fileHandlers.Count > 0;
        }

        /// <summary>
        /// Runs the Initialize, search, Complete cycle over the folder that holds all user profiles
        /// on the application-data drive.
        /// </summary>
        public void LimitedDiskScan(List<MyWmiGeneric> logicalDiskToPartitions)
        {
            if (!HasFileScannerHandlers())
            {
                return;
            }
           
            DataCollection.WriteToLocalLog("Performing limited disk scans... ");

            // The folder must exist before GetStreamReaderFromFile writes tmp.txt or tmp.dat
            // inside it.
            Utility.MyUtility.CreateDir(cp.tmpFolder, 2000);

            // Initialize must come before any search, because it is where the handlers get the
            // shared extension lists. A handler that throws here is only logged: it stays in the
            // list and still gets every later call.
            foreach (var fileHandler in fileHandlers)
            {
                try
                {
                    fileHandler.Initialize(SqlDb, cp, masterFileExts, masterStreamExts);
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e.Message + e.StackTrace);
                }
            }

            try
            {
                

                try
                {
                    var users = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    // Off Windows the application data folder has no drive letter: the user profile is searched.
                    DirectorySearch(users.IndexOf(':') == 1 ? users.Substring(0, 2) + "\\Users" : Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("Disk Collection Exception : " + e.Message + e.StackTrace);
                }
                finally
                {

                }
            }
            finally
            {
            }


            try
            {
                // Complete runs once per handler after the whole search, even if the search
                // failed, because search errors are caught above. A cancel stops the loop before
                // the remaining handlers complete.
                foreach (var fileHandler in fileHandlers)
                {
                    if (DataCollection.cancelCollection) return;
                    try
                    {
                        fileHandler.Complete();
                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToLocalLog("Handle File Exception : " + e.Message + e.StackTrace);
                    }
                }
            }
            catch
            {
            }
            // Removes the scratch folder created at the start of the scan.
            Utility.MyUtility.DeleteDir(cp.tmpFolder);

        }


 

        /// <summary>
        /// Scans every ready fixed or removable drive from its root. A non-empty partition list
        /// also filters the drives, as tested below.
        /// </summary>
        public void FullDiskScan(List<MyWmiGeneric> logicalDiskToPartitions)
        {
            if (!HasFileScannerHandlers())
            {
                return;
            }

            DataCollection.WriteToLocalLog("Performing full disk scans... ");


            Utility.MyUtility.CreateDir(cp.tmpFolder, 2000);

            foreach (var fileHandler in fileHandlers)
            {
                try
                {
                    fileHandler.Initialize(SqlDb, cp, masterFileExts, masterStreamExts);
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e.Message + e.StackTrace);
                }
            }

            // Drives are scanned one after another. A failure on one drive is logged and the loop
            // moves to the next.
            foreach (var drive in DriveInfo.GetDrives())
            {
                try
                {
                    try
                    {
                        DataCollection.WriteToLocalLog("Performing full disk scan of drive: " + drive.Name);

                        if (!drive.IsReady)
                        {
                            DataCollection.WriteToLocalLog("Drive is not in ready status, skipping.");
                            continue;
                        }

                        if (drive.DriveType != DriveType.Fixed && drive.DriveType != DriveType.Removable)
                        {
                            DataCollection.WriteToLocalLog("Drive Type (" + drive.DriveType.ToString() + ") is not fixed or removable, skipping.");
                            continue;
                        }

                        if (logicalDiskToPartitions.Count > 0)
                        {

                            var match = false;
                            foreach (var logical in logicalDiskToPartitions)
                            {
                                // Example: the drive name C:\ becomes C:, so the test looks for
                                // ="C: inside the dependent text. A drive with no such entry is
                                // skipped, and an empty list turns this check off.
                                if (logical.dependent.Contains("=\"" + drive.Name.Replace("\\", "")))
                                {
                                    match = true;
                                    break;
                                }
                            }
                            if(!match)
                            {
                                DataCollection.WriteToLocalLog("Disk is not a logical disk (could be a subst disk), skipping.");
                                continue; // this could be a virtual drive
                            }
                        }
                         
                        DirectorySearch(drive.Name);
                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToLocalLog("Disk Collection Exception : " + e.Message + e.StackTrace);
                    }
                    finally
                    {

                    }
                }
                finally
                {
                }

            }


            try
            {
                foreach (var fileHandler in fileHandlers)
                {
                    if (DataCollection.cancelCollection) return;
                    try
                    {
                        fileHandler.Complete();
                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToLocalLog("Handle File Exception : " + e.Message + e.StackTrace);
                    }
                }
            }
            catch
            {
            }

            Utility.MyUtility.DeleteDir(cp.tmpFolder);


        }

        /// <summary>
        /// Depth first: handlers see a folder before its files, and all files of a folder before
        /// any subfolder. The cancel flag is checked on entry, before each handler and between
        /// subfolders.
        /// </summary>
        public void DirectorySearch(string dir)
        {
            try
            {

                if (DataCollection.cancelCollection) return;

                if (!Directory.Exists(dir))
                    return;
                

                DataCollection.StatusWrapper("LDC:Checking folder " + dir);
                try
                { 
                    // Writing the status is best effort; a failed write must not stop the scan.
                    File.WriteAllText(StatusFile, dir);
                }
                catch {}
               
                // Handlers get the lowercased path, while the file system calls keep the path as
                // given.
                var mLowerPath = dir.ToLower();

                // A skipped folder returns before its files and subfolders are listed, so the
                // whole subtree is left out.
                if (ShouldSkipFolder(dir))
                    return;

                foreach (var fileHandler in fileHandlers)
                {
                    if (DataCollection.cancelCollection) return;
                    try
                    {
                        // A handler that throws is logged, and the others still get the folder.
                        fileHandler.HandleDirectory(mLowerPath);
                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToLocalLog("Handle Directory Exception : " + e.Message + e.StackTrace);
                    }
                }

                // ProcessFile catches its own errors, so one bad file does not end the folder. An
                // error while listing, such as access denied, goes to the outer catch and ends
                // this folder, including its subfolders.
                foreach (var file in Directory.GetFiles(dir, "*.*"))
                {
                    ProcessFile(file, "");
                }

                foreach (var directory in Directory.GetDirectories(dir))
                {
                    if (DataCollection.cancelCollection) return;
                    try
                    {
                        // Each subfolder is searched inside its own try, so a failing subfolder
                        // does not stop its siblings. Recursion depth equals folder nesting depth.
                        DirectorySearch(directory);
                    }
                    catch(Exception e)
                    {
                    }
                }

            }
            catch { }


        }

         



        /// <summary>
        /// Returns a reader over the text to scan, or null when there is nothing to stream.
        /// Converted output goes to the single shared tmp.txt, so a reader must be finished before
        /// the next file is converted.
        /// </summary>
        private StreamReader GetStreamReaderFromFile(string filePath, string ext)
        {


            try
            {
                // txt, xml and json go through JsonToText first. If it handled the file, its
                // tmp.txt output is read; if it raised an error, the file is dropped. Otherwise
                // xml is reduced to its distinct words, and txt or json is read as it is.
                if (ext == "txt" || ext == "xml" || ext == "json")
                {
                    bool raiseError = false;
                    bool handled = false;

                    var jns = new JsonForNetworkDetective();
                    jns.JsonToText(filePath, cp.tmpTxtFile, ref raiseError, ref handled);

                    if (handled)
                    {
                        return File.OpenText(cp.tmpTxtFile);
                    }

                    if (raiseError) return null;

                    if (ext == "xml")
                    {
                        XmlToUniqueWordText(filePath, cp.tmpTxtFile);

                        return File.OpenText(cp.tmpTxtFile);
                    }
                    else
                        return File.OpenText(filePath);

                }

                else if (ext == "docx" || ext == "doc")
                {
                    // Old text from an earlier file is deleted first. If the conversion then
                    // writes nothing, File.OpenText throws and the catch below returns null, so
                    // another file's text is never read in its place.
                    MyUtility.FileDelete(cp.tmpTxtFile);

                    OfficeHelper.WordToText(filePath, cp.tmpTxtFile);                

                    return File.OpenText(cp.tmpTxtFile);

                }
                else if (ext == "xlsx" || ext == "xls")
                {
                    MyUtility.FileDelete(cp.tmpTxtFile);

                    OfficeHelper.ExcelToText(filePath, cp.tmpTxtFile);

                    return File.OpenText(cp.tmpTxtFile);


                }
                else if (ext == "zip" && !cp.SkipZips)
                {
                    // No reader is returned for a zip. Each qualifying entry is extracted on its
                    // own to tmp.dat and sent back through ProcessFile under the name archive
                    // path@entry name, so handlers report it inside its archive. The method then
                    // falls through to return null.
                    try
                    { 
                        using (ZipFile zip1 = new ZipFile(filePath))
                        {
                            zip1.UseZip64WhenSaving = Zip64Option.AsNecessary;

                            foreach (ZipEntry e in zip1)
                            {
                                // A bad entry is skipped without stopping the rest of the archive.
                                try
                                {
                                    // This is the same size limit as for plain files, applied to
                                    // the uncompressed size before anything is extracted.
                                    if (e.UncompressedSize > DataCollection.fileContentSideExcludeOverBytes)
                                        continue;

                                    // Example: the entry docs/Notes.TXT gives txt. With no dot,
                                    // LastIndexOf returns -1 and the whole lowercased name is used
                                    // as the extension.
                                    var lastDot = e.FileName.LastIndexOf(".");
                                    var subExt = e.FileName.Substring( lastDot +1 ).ToLower();

                                    if (!masterStreamExts.Contains(subExt)) continue;

                                    MyUtility.FileDelete(cp.tmpZipFile);

                                    using (var fs = File.Create(cp.tmpZipFile))
                                    {
                                        e.Extract(fs);
                                    }

                                    // The @ name is what ProcessFile uses for the extension and
                                    // for what handlers see; tmp.dat is only the bytes read.
                                    var originalName = filePath + "@" + e.FileName;

                                    ProcessFile(cp.tmpZipFile,   originalName);

                                }
                                catch { }
                            }

                            MyUtility.FileDelete(cp.tmpZipFile);
                        }
                    }
                    catch { }

                }
                else if (ext == "pdf" && !cp.SkipPdfs)
                {
                    MyUtility.FileDelete(cp.tmpTxtFile);

                    // PdfToText reports failure with a non-empty message instead of throwing. Any
                    // partial output is then deleted and null is returned.
                    var errorMsg = PdfHelper.PdfToText(filePath, cp.tmpTxtFile);

                    if(errorMsg != "")
                    {
                        DataCollection.WriteToLocalLog("PDF Convert Error: " + errorMsg);


                        MyUtility.FileDelete(cp.tmpTxtFile); // could be bad, but exists, bad output.
                        return null;
                    }

                    return File.OpenText(cp.tmpTxtFile);
                }
                

            }
            catch { }

            // Reached for any other extension, for zips after their entries are processed, for
            // zips or PDFs when their skip flag is set, and after any exception.
            return null;
        }

        /// <summary>
        /// Splits on line break, comma, period, space, tab, colon, angle brackets and non-breaking
        /// space, and drops empty pieces. Example: "id: 12, a.b" gives id, 12, a, b.
        /// </summary>
        public static string[] CreateWordsFromLines(string line)
        {
            var separators = new char[] { '\n', ',', '.', ' ', '\t', ':', '<', '>', '\xA0' };
            var words = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            return words;
        }

        /// <summary>
        /// Handles one file: first the name-level pass, then content streaming. filePath is the
        /// file actually opened. realFileName, when set, is the archive@entry name, used for the
        /// extension and for what the handlers see.
        /// </summary>
        private void ProcessFile(string filePath, string realFileName)
        {
            
            try
            {
                foreach (var fileHandler in fileHandlers)
                {
                    fileHandler.Reset();
                }
            }
            catch { }

             
            try
            {
                 
                MyUtility.FileDelete(cp.tmpTxtFile);

                FileInfo fi = new FileInfo(filePath);

                // A file over the size limit is skipped entirely, name-level pass included; this
                // also applies to a whole zip archive.
                if (fi.Length > DataCollection.fileContentSideExcludeOverBytes)
                    return;

                var ext = "";

                var originalPath = filePath;

                // Example: C:\data\Report.DOCX gives docx, and a file with no extension gives an
                // empty string. For a zip entry the extension comes from realFileName, because the
                // file on disk is always tmp.dat.
                if (string.IsNullOrEmpty(realFileName))
                {
                    ext = fi.Extension.ToLower().Replace(".", "");
                }
                else
                {
                    var lastDot = realFileName.LastIndexOf(".");
                    ext = realFileName.Substring(lastDot + 1).ToLower();
                    originalPath = realFileName;
                }
                
                // Each handler accepts or refuses the file by path through WantFile, and only
                // those that accept get HandleFile.
                if (masterFileExts.Contains(ext))
                {
                    foreach (var fileHandler in fileHandlers)
                    {
                        if (fileHandler.WantFile(originalPath))
                        {
                            fileHandler.HandleFile(originalPath);
                        }
                    }
                }


                // A file whose extension is not a stream extension stops here, after the
                // name-level pass.
                if (!masterStreamExts.Contains(ext)) return;

                // Below is contents of file...
                var lookingForStreamingHandlers = new List<IFileScannerHandler>();
                // Only handlers that accept the stream get its lines. FinishFileFromStream below
                // is still called on every handler.
                foreach (var fileHandler in fileHandlers)
                {
                    if (fileHandler.WantFileStream(originalPath))
                    {
                        lookingForStreamingHandlers.Add(fileHandler);
                    }
                }
 

                StreamReader sr = null;

                if(logScan)
                {
                    sw.Reset();
                    sw.Start();
                }

                try
                {
                

                    using (sr = GetStreamReaderFromFile(filePath, ext))
                    {
                        // A null reader means there is no text to scan. The using block accepts
                        // null, and the method returns without streaming.
                        if (sr == null) return;

                        if (!string.IsNullOrEmpty(realFileName))
                        {
                            // From here on, the archive@entry name replaces tmp.dat in the
                            // FinishFileFromStream calls and in the timing log.
                            filePath = realFileName;
                        }

                        string line = "";

                        char[] wordSeparators = new char[] { '\n', ',', '.', ' ', '\t', ':', '<', '>' };

                        int lineStart = 0;

                        // Each line is lowercased once and split into words once, and the same
                        // line and word array go to every streaming handler.
                        while ((line = sr.ReadLine()) != null)
                        {
                            string lowerLine = line.ToLower();

                            string[] wordsInLine = CreateWordsFromLines(lowerLine);

                            foreach (var fileHandler in lookingForStreamingHandlers)
                            {
                                if (DataCollection.cancelCollection) return;
                                try
                                {
                                    fileHandler.HandleFileLineFromStream(lowerLine, wordsInLine, lineStart);
                                }
                                catch (Exception e)
                                {
                                    DataCollection.WriteToLocalLog("Handle File Exception : " + e.Message + e.StackTrace);
                                }
                            }

                            // lineStart is the number of characters in all earlier lines, not
                            // counting line breaks. Example: lines ab and cde start at 0 and 2.
                            lineStart = lineStart + lowerLine.Length;
                        }

                        foreach (var fileHandler in fileHandlers)
                        {
                            if (DataCollection.cancelCollection) return;
                            try
                            {
                                fileHandler.FinishFileFromStream(filePath);
                            }
                            catch (Exception e)
                            {
                                DataCollection.WriteToLocalLog("Handle File Exception : " + e.Message + e.StackTrace);
                            }
                        }

                    }
                }
                catch { }


                // The time covers opening the reader, any conversion and the streaming of all
                // lines.
                if (logScan)
                {
                    sw.Stop();
                    log.Write(filePath + "|" + sw.Elapsed.ToString());
                }


            }
            catch { }


            // The second Reset clears per-file state after streaming. Deleting tmp.txt keeps the
            // next file from picking it up.
            try
            {
                foreach (var fileHandler in fileHandlers)
                {
                    fileHandler.Reset();
                }
            }
            catch { }

            MyUtility.FileDelete(cp.tmpTxtFile);

        }




        public void TestDiskScan()
        {
            fileHandlers.Clear();

            foreach (var fileHandler in fileHandlers)
            {
                try
                {
                    fileHandler.Initialize(SqlDb, cp, masterFileExts, masterStreamExts);
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e.Message + e.StackTrace);
                }
            }

            Stopwatch sw = new Stopwatch();

            Utility.MyUtility.CreateDir(cp.tmpFolder, 2000);

            var inDir = @"c:\download\hipaa-test";
            var outFile = @"c:\download\hipaa-deep-timings.txt";

            File.WriteAllText(outFile, "File|Size (bytes)|Process Seconds" + Environment.NewLine);

            foreach (var file in Directory.GetFiles(inDir, "*.*", SearchOption.TopDirectoryOnly))
            {
                foreach (var fileHandler in fileHandlers)
                {
                    try
                    {
                        FileInfo fi = new FileInfo(file);
                        sw.Reset();
                        sw.Start();
                        sw.Stop();

                        int seconds = (int)Math.Round(sw.Elapsed.TotalSeconds, 0);

                        File.AppendAllText(outFile, file + "|" + fi.Length.ToString() + "|" + seconds.ToString() + Environment.NewLine);

                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToLocalLog("Handle File Exception : " + e.Message + e.StackTrace);
                    }
                }

            }
        }



        /// <summary>
        /// Returns true when a folder and its subtree must be left out. The cheap string tests on
        /// the lowercased path run first, and the checks that touch the disk come last. Any
        /// exception returns false, so a folder that cannot be inspected is still searched.
        /// </summary>
        private bool ShouldSkipFolder(string path)
        {
            try
            {
                // The names are matched in lower case; the file system is asked with the path as it is, as it may tell case apart.
                var lowerPath = path.ToLower();

                if (lowerPath.Contains("\\application data\\application data"))
                {
                    // Special skip folder for a file explorer issue
                    return true;
                }
                else if (lowerPath.Contains("\\programdata\\microsoft\\clicktorun"))
                {
                    // seen too many permission errors in this section on a single machine
                    return true;
                }

                // Matches the recycle bin at the root of any drive letter, and anything below it.
                if (cp.SkipRecycleBinFolder)
                {
                    if (lowerPath.Contains(":\\$recycle.bin"))
                    {
                        return true;
                    }
                }

                foreach(var skipDir in skipFoldersStartingWithList)
                {
                    if (lowerPath.StartsWith(skipDir))
                        return true;
                }


                if (cp.SkipAppDataLocalPackages)
                {
                    if (lowerPath.Contains("\\users\\") && lowerPath.Contains("\\appdata\\local\\packages"))
                        return true;
                }


                DirectoryInfo info = new DirectoryInfo(path);
                var attributes = info.Attributes;


                // Without this, recursion would follow links and junctions, which can point back
                // into a folder already being searched.
                if ((info.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                {
                    // Don't collect symbolic links or junction records
                    return true;
                }

                // While SkipDoNotScan is false, a donotscan.txt file directly in a folder skips
                // that folder and everything below it. Setting the flag turns the marker off.
                if (!cp.SkipDoNotScan)
                {
                    var c = Directory.GetFiles(path, "donotscan.txt");
                    if (c.Length > 0)
                    {
                        DataCollection.WriteToLocalLog("Asked to skip folder: " + lowerPath);
                        return true;
                    }
                }

                // Checked only on request, because IsCloudStorageDirectory reads files and lists
                // the folder.
                if (cp.SkipCloudStorageFolder)
                {
                    if (IsCloudStorageDirectory(path)) return true;
                }

            }
            catch{ }
            return false;
        }


        /// <summary>
        /// Runs the same Initialize, search, Complete cycle as LimitedDiskScan, but rooted at the
        /// given path.
        /// </summary>
        public void TestDiskScan(string path)
        {
            if (!HasFileScannerHandlers())
                return;

            DataCollection.WriteToLocalLog("Performing limited disk scans...");

            Utility.MyUtility.CreateDir(cp.tmpFolder, 2000);

            foreach (var fileHandler in fileHandlers)
            {
                try
                {
                    fileHandler.Initialize(SqlDb, cp, masterFileExts, masterStreamExts);
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e.Message + e.StackTrace);
                }
            }

            try
            {


                try
                {
                    DirectorySearch(path);
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("Disk Collection Exception : " + e.Message + e.StackTrace);
                }
                finally
                {

                }
            }
            finally
            {
            }


            try
            {
                foreach (var fileHandler in fileHandlers)
                {
                    if (DataCollection.cancelCollection) return;
                    try
                    {
                        fileHandler.Complete();
                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToLocalLog("Handle File Exception : " + e.Message + e.StackTrace);
                    }
                }
            }
            catch
            {
            }
            Utility.MyUtility.DeleteDir(cp.tmpFolder);
        }

        /// <summary>
        /// Lowercases the words and removes duplicates, then drops words shorter than minWordLen
        /// and any word containing a double quote or an equals sign. Example: Name, name, id, a=b
        /// with minWordLen 3 gives only name.
        /// </summary>
        public static string[] NarrowDownWords(string[] words, int minWordLen)
        {
            var removeExactMatchStrings = new List<string>() { "\"", "=" };

            var finalList = new List<string>();

            var uniqueWordList = new List<string>(words).ConvertAll(low => low.ToLower()).Distinct().ToArray();

            for (int i = 0; i < uniqueWordList.Length; i++)
            {
                var word = uniqueWordList[i];

                if (word.Length < minWordLen) continue;

                if (removeExactMatchStrings.Any(f => word.Contains(f))) continue;

                finalList.Add(word);

            }

            return finalList.ToArray();
        }


        /// <summary>
        /// Default content extensions; LoadDefaultStreamExtensions copies them into a caller's
        /// list.
        /// </summary>
        public static List<string> defaultStreamExts = new List<string>() { "txt", "dbg", "log", "docx",
            "doc", "xlsx", "xls", "pdf", "zip" };

        /// <summary>
        /// Each default goes through MyUtility.AddToUniqueList. Errors are ignored, so the list may
        /// end up only partly filled.
        /// </summary>
        public static void LoadDefaultStreamExtensions(List<string> list)
        {
            try
            {
                foreach (string ext in defaultStreamExts)
                {
                    MyUtility.AddToUniqueList(list, ext);
                }
            }
            catch { }
        }


        /// <summary>
        /// "&lt;/" is listed before "&lt;" because, when two separators start at the same position,
        /// Split uses the one earlier in the array. A closing tag therefore leaves its bare name
        /// rather than /name.
        /// </summary>
        private static string[] xmlSplitChars = new string[] { "\n", ",", ".", " ", "\t", ":", "</", "<", ">" };

        /// <summary>
        /// Rewrites an XML file as its distinct lowercase words, so streaming handlers see words
        /// without markup. Example: the line &lt;a&gt;&lt;b&gt;x&lt;/b&gt;&lt;/a&gt; splits into a,
        /// b, x, b, a and is kept as a b x. Any failure is swallowed and dst is not written.
        /// </summary>
        public static void XmlToUniqueWordText(string src, string dst)
        {

            try
            {
                using (StreamReader r = File.OpenText(src) )
                {
                    string line;

                    List<string> uniqueWordList = new List<string>();
                    StringBuilder sb = new StringBuilder();

                    while ((line = r.ReadLine()) != null)
                    {
                        string lower = line.ToLower();

                        var words = lower.Split(xmlSplitChars, StringSplitOptions.RemoveEmptyEntries);

                        var uniqueWords = new List<string>(words.Distinct());

                        sb.AppendLine(string.Join(" ", uniqueWords.ToArray()));
                    }

                    // Removes duplicates across the whole text by splitting on spaces only. The
                    // line breaks added by AppendLine stay in the text, so the result can still be
                    // read line by line.
                    var out1 = new List<string>(sb.ToString().Split(' ').Distinct());
                    File.WriteAllText(dst, string.Join(" ", out1.ToArray()));
                }
            }
            catch { }
        }


        /// <summary>
        /// Scans the Documents and Downloads folders, first those of the current user, then the
        /// same two folders under each local profile path.
        /// </summary>
        public void LimitedDiskScanForCyberScan(List<MyLocalProfile> localProfiles)
        {
            if (!HasFileScannerHandlers())
            {
                return;
            }

            DataCollection.WriteToLocalLog("Performing limited disk scans (for cyber scan)... ");

            Utility.MyUtility.CreateDir(cp.tmpFolder, 2000);

            foreach (var fileHandler in fileHandlers)
            {
                try
                {
                    fileHandler.Initialize(SqlDb, cp, masterFileExts, masterStreamExts);
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("File Collection Initialization Exception : " + e.Message + e.StackTrace);
                }
            }

            try
            {

                try
                {
                    var prescannedPath = new List<string>();
                    // The current user's folders come from the Windows API Code Pack known
                    // folders, not from the profile list.
                    prescannedPath.Add(Microsoft.WindowsAPICodePack.Shell.KnownFolders.Documents.Path);
                    prescannedPath.Add(Microsoft.WindowsAPICodePack.Shell.KnownFolders.Downloads.Path);

                    foreach (string path in prescannedPath)
                    {
                        DirectorySearch(path);
                    }

                    var knownFolders = new List<string>();

                    knownFolders.Add("Documents");
                    knownFolders.Add("Downloads");

                    foreach (var profile in localProfiles)
                    {
                        // An error in one profile is ignored, and the next profile is tried.
                        try
                        {
                            foreach (var kf in knownFolders)
                            {
                                var path = Path.Combine(profile.localPath, kf);
                                // A path equal to one already searched is not searched again. The
                                // comparison is exact and case-sensitive.
                                if (prescannedPath.Contains(path)) continue;

                                if (Directory.Exists(path))
                                {
                                    DirectorySearch(path);
                                }
                            }
                        }
                        catch { }

                    }
                }
                catch (Exception e)
                {
                    DataCollection.WriteToLocalLog("Disk Collection Exception : " + e.Message + e.StackTrace);
                }
                finally
                {

                }
            }
            finally
            {
            }


            try
            {
                foreach (var fileHandler in fileHandlers)
                {
                    if (DataCollection.cancelCollection) return;
                    try
                    {
                        fileHandler.Complete();
                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToLocalLog("Handle File Exception : " + e.Message + e.StackTrace);
                    }
                }
            }
            catch
            {
            }
            Utility.MyUtility.DeleteDir(cp.tmpFolder);

        }


        /// <summary>
        /// Returns true when the folder lies under a sync root named by the environment variables
        /// below or under the sync folder in the user profile. It also returns true when the folder
        /// holds a desktop.ini with the marker text, or directly contains a file with a link
        /// extension. Prefix tests ignore case and use full paths.
        /// </summary>
        public static bool IsCloudStorageDirectory(string directoryPath)
        {
            if (string.IsNullOrWhiteSpace(directoryPath) || !Directory.Exists(directoryPath)) return false;

            string full;
            // A path that GetFullPath rejects counts as not cloud storage.
            try { full = Path.GetFullPath(directoryPath); } catch { return false; }

            // Known env vars for OneDrive (primary and per-account)
            var envCandidates = new[]
            {
                Environment.GetEnvironmentVariable("OneDrive"),
                Environment.GetEnvironmentVariable("OneDriveCommercial"),
                Environment.GetEnvironmentVariable("OneDriveConsumer")
            };

            foreach (var candidate in envCandidates)
            {
                if (string.IsNullOrEmpty(candidate)) continue;
                string cand;
                try { cand = Path.GetFullPath(candidate); } catch { continue; }
                if (full.StartsWith(cand, StringComparison.OrdinalIgnoreCase)) return true;
            }

            // This is the profile of the process running the scan, not of whoever owns the folder.
            var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

            // Classic SharePoint sync folder
            var sharePointRoot = Path.Combine(userProfile, "SharePoint");
            if (full.StartsWith(sharePointRoot, StringComparison.OrdinalIgnoreCase)) return true;

            if (IsOneDriveDesktopIni(full)) return true;

            // Placeholder/link files for Google Drive and others (link extensions)
            var linkExtensions = new[] { ".gdoc", ".gsheet", ".gslides", ".sync", ".cloud", ".cloudf" };
            try
            {
                // Only the folder's own files are listed, and a listing error counts as no match.
                foreach (var f in Directory.GetFiles(full, "*", SearchOption.TopDirectoryOnly))
                {
                    var ext = Path.GetExtension(f);
                    if (linkExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase)) return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Returns true when desktop.ini in the folder has a line containing the marker text. A
        /// missing file or a read error gives false.
        /// </summary>
        public static bool IsOneDriveDesktopIni(string directoryPath)
        {
            var ini = Path.Combine(directoryPath, "desktop.ini");
            if (!File.Exists(ini)) return false;
            try
            {
                foreach (var line in File.ReadLines(ini))
                {
                    var t = line.ToLowerInvariant();
                    // Lines are lowercased with the invariant culture, so the match does not
                    // depend on the machine's locale.
                    if (t.Contains("onedrive") || (t.Contains("iconresource") && t.Contains("onedrive.ico")))
                    {
                        return true;
                    }
                }
            }
            catch {}
            return false;
        }
    }
}
