/*
 * Writes text to a log file, can echo it to the console, and restarts the file once a character
 * count reaches a limit. The constructors only work out the directory, base name and extension.
 * Open must be called before Write does anything, and Open first rotates older numbered copies
 * when LogsToKeep is above zero. Write works under a lock, adds an optional timestamp and flushes
 * after every call; at the limit it calls Close and then Open, which starts a fresh file. File
 * errors are swallowed silently.
 */
using System;
using System.IO;
using System.Threading;

namespace LordeNia
{
    public class Log
    {
        /// <summary>
        /// Number of rotated copies to keep; zero makes Rotate do nothing, so each Open overwrites
        /// the single file.
        /// </summary>
        private int _logsToKeep;
        /// <summary>
        /// Counts characters written since Open, not encoded bytes, and leaves out the timestamp
        /// prefix and newline; it is compared against _maxBytes.
        /// </summary>
        private long _bytesWritten;
        private long _maxBytes;
        private readonly object _locker;
        private string _extension;
        private string _baseName;
        private bool _debug;
        private string _directory;
        private string logFilePath;

        public int LogsToKeep { get => _logsToKeep; set => _logsToKeep = value; }
        public long MaxBytes { get => _maxBytes; set => _maxBytes = value; }
        public string Extension { get => _extension; set => _extension = value; }
        public string BaseName { get => _baseName; set => _baseName = value; }
        public bool Debug { get => _debug; set => _debug = value; }
        public string Directory { get => _directory; set => _directory = value; }
        public string LogFilePath { get => logFilePath; }


        TextWriter _mylog = null;

        public Log(string directory, string baseName, string extension)
        {
            if (directory == "")
            {
                directory = ".";
            }
            _mylog = null;
            _debug = false;

            _directory = directory;
            _baseName = baseName;
            _extension = extension;

            _locker = new object();

            // Default limit is 10 MiB, that is 10485760.
            _maxBytes = 1024 * 1024 * 10;
            _logsToKeep = 0;

            logFilePath = "";
        }

        /// <summary>
        /// Splits a full path into its directory, then splits the file name at the last dot into
        /// base name and extension. A name with no dot gets extension "log", so "app" becomes
        /// app.log, and "run.2.txt" gives base "run.2" with extension "txt".
        /// </summary>
        public Log(string logfileFullPath)
        {
            FileInfo myLogFile = new FileInfo(logfileFullPath);
            _mylog = null;
            _debug = false;

            _directory = myLogFile.DirectoryName;

            _locker = new object();

            _maxBytes = 1024 * 1024 * 10;
            _logsToKeep = 0;

            logFilePath = "";

            int idx = myLogFile.Name.LastIndexOf('.');
            if (idx == -1)
            {
                _baseName = myLogFile.Name;
                _extension = "log";
            }
            else
            {
                _baseName = myLogFile.Name.Substring(0, idx);
                _extension = myLogFile.Name.Substring(idx + 1);
            }
            return;
        }

        /// <summary>
        /// Same name split as the full-path constructor, but the directory is given separately; an
        /// empty directory becomes ".".
        /// </summary>
        public Log(string directory, string logfile)
        {
            if (directory == "")
            {
                directory = ".";
            }

            _mylog = null;
            _debug = false;

            _directory = directory;

            _locker = new object();

            _maxBytes = 1024 * 1024 * 10;
            _logsToKeep = 0;

            logFilePath = "";

            int idx = logfile.LastIndexOf('.');
            if (idx == -1)
            {
                _baseName = logfile;
                _extension = "log";
            }
            else
            {
                _baseName = logfile.Substring(0, idx);
                _extension = logfile.Substring(idx + 1);
            }
        }

        /// <summary>
        /// Shifts numbered copies up by one, starting from the highest, so no file is overwritten
        /// before it has moved. With LogsToKeep 3, base.2.ext becomes base.3.ext, then base.1.ext
        /// becomes base.2.ext, then the live base.ext becomes base.1.ext. Paths are joined with a
        /// backslash.
        /// </summary>
        public void Rotate()
        {
            string src;
            string dst;

            if (LogsToKeep == 0) return;

            for (int i = _logsToKeep - 1; i > 0; i--)
            {
                int t = i + 1;
                src = _directory + "\\" + _baseName + "." + i.ToString() + "." + _extension;
                dst = _directory + "\\" + _baseName + "." + t.ToString() + "." + _extension;
                MoveFile(src, dst);
            }

            src = _directory + "\\" + _baseName + "." + _extension;
            dst = _directory + "\\" + _baseName + "." + "1" + "." + _extension;
            MoveFile(src, dst);
        }

        /// <summary>
        /// A missing src is ignored and an existing dst is deleted first, so the highest-numbered
        /// copy is replaced. Any error is swallowed and leaves the files where they were.
        /// </summary>
        public void MoveFile(string src, string dst)
        {
            try
            {
                if (!System.IO.File.Exists(src)) return;
                if (System.IO.File.Exists(dst)) System.IO.File.Delete(dst);
                System.IO.File.Move(src, dst);
            }
            catch { }
            return;
        }

        /// <summary>
        /// Returns at once if a writer is already open. The new StreamWriter truncates any existing
        /// file at that path, so without rotation the earlier content is lost. An empty base name
        /// leaves the writer null, so Write does nothing, yet LogFilePath is still set.
        /// </summary>
        public void Open()
        {
            try
            {
                if (_mylog != null) return;
                _bytesWritten = 0;
                Rotate();
                if (_baseName != "")
                    _mylog = new StreamWriter(_directory + "\\" + _baseName + "." + _extension);

                logFilePath = _directory + "\\" + _baseName + "." + _extension;
            }
            catch { }
            return;
        }


        public void Close()
        {
            if (_mylog == null)
                return;

            _mylog.Close();
            _mylog = null;

            // This one-second pause also happens on every size-triggered restart inside Write.
            System.Threading.Thread.Sleep(1000);
            return;
        }

        public void Write(string s)
        {
            Write(s, 0, true, true);
        }


        public void Write(string s, int indent, bool withNewline, bool withTimestamp)
        {
            // Writes made before a successful Open or after Close are dropped, and so is their
            // console echo.
            if (_mylog == null)
                return;
            lock (_locker)
            {
                try
                {
                    string temp = "";
                    // Indent is a count of leading spaces; zero or a negative value adds none.
                    for (int i = 0; i < indent; i++) temp += " ";
                    temp += s;

                    if (_debug)
                    {
                        if (withNewline)
                            System.Console.WriteLine(temp);
                        else
                            System.Console.Write(temp);
                    }

                    if (_mylog == null)
                        return;

                    if (withTimestamp)
                        s = DateTime.Now.ToString() + ": " + temp;
                    else
                        s = temp;

                    if (withNewline)
                        _mylog.WriteLine(s);
                    else
                        _mylog.Write(s);

                    _bytesWritten += temp.Length;

                    _mylog.Flush();

                    // When the count reaches or passes the limit, the file is restarted; Open
                    // resets the count and rotates first if copies are kept, otherwise the new
                    // file truncates the old one.
                    if ((_bytesWritten < _maxBytes) == false)
                    {
                        Close();
                        Open();
                    }
                }
                catch { }
            }
            return;
        }

    }
}
