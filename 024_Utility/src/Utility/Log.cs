using System;
using System.IO;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// Text log file &lt;Directory&gt;\&lt;BaseName&gt;.&lt;Extension&gt;, one timestamped line per Write.
    /// With LogsToKeep &gt; 0, Open first rotates the earlier logs to &lt;BaseName&gt;.1.&lt;Extension&gt;
    /// (the newest) up to &lt;BaseName&gt;.&lt;LogsToKeep&gt;.&lt;Extension&gt;, in PreviousDirectory when one
    /// is set; with 0 the old log is overwritten. Past MaxBytes the log is closed, rotated and
    /// reopened. Behaviour as LordeNia.Log (016) and NetworkDetective.NdLog (026).
    /// </summary>
    public class Log
    {
        private int _logsToKeep;
        private long _bytesWritten;
        private long _maxBytes;
        private readonly object _locker;
        private string _extension;
        private string _baseName;
        private bool _debug;
        private string _directory;
        private string _previousDirectory;
        private string logFilePath;

        public int LogsToKeep { get => _logsToKeep; set => _logsToKeep = value; }
        public long MaxBytes { get => _maxBytes; set => _maxBytes = value; }
        public string Extension { get => _extension; set => _extension = value; }
        public string BaseName { get => _baseName; set => _baseName = value; }
        public bool Debug { get => _debug; set => _debug = value; }
        public string Directory { get => _directory; set => _directory = value; }
        public string PreviousDirectory { get => _previousDirectory; set => _previousDirectory = value; }
        public string LogFilePath { get => logFilePath; }

        TextWriter _mylog = null;

        public Log(string directory, string baseName, string extension)
        {
            if (directory == "") directory = ".";
            _directory = directory;
            _baseName = baseName;
            _extension = extension;
            _locker = new object();
            _maxBytes = 1024 * 1024 * 10;
            _logsToKeep = 0;
            _previousDirectory = "";
            logFilePath = "";
        }

        public Log(string logfileFullPath)
            : this(DirOf(logfileFullPath), logfileFullPath.Substring(logfileFullPath.LastIndexOfAny(new char[] { '\\', '/' }) + 1))
        {
        }

        static string DirOf(string path)
        {
            int idx = path.LastIndexOfAny(new char[] { '\\', '/' });
            return idx <= 0 ? "." : path.Substring(0, idx);
        }

        public Log(string directory, string logfile)
            : this(directory, logfile, "log")
        {
            // Splits at the last dot: "main.debug.log" gives base "main.debug" and extension "log";
            // with no dot the extension stays "log".
            int idx = logfile.LastIndexOf('.');
            if (idx != -1)
            {
                _baseName = logfile.Substring(0, idx);
                _extension = logfile.Substring(idx + 1);
            }
        }

        string RotatedPath(int i)
        {
            string dir = String.IsNullOrEmpty(_previousDirectory) ? _directory : _previousDirectory;
            return dir + "\\" + _baseName + "." + i.ToString() + "." + _extension;
        }

        public void Rotate()
        {
            if (LogsToKeep == 0) return;
            if (!String.IsNullOrEmpty(_previousDirectory))
            {
                try { System.IO.Directory.CreateDirectory(_previousDirectory); } catch { }
            }
            for (int i = _logsToKeep - 1; i > 0; i--)
                MoveFile(RotatedPath(i), RotatedPath(i + 1));
            MoveFile(_directory + "\\" + _baseName + "." + _extension, RotatedPath(1));
        }

        public void MoveFile(string src, string dst)
        {
            try
            {
                if (!File.Exists(src)) return;
                if (File.Exists(dst)) File.Delete(dst);
                File.Move(src, dst);
            }
            catch { }
        }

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
        }

        public void Close()
        {
            if (_mylog == null) return;
            _mylog.Close();
            _mylog = null;
            Thread.Sleep(1000);
        }

        public void Write(string s)
        {
            Write(s, 0, true, true);
        }

        public void Write(string s, int indent)
        {
            Write(s, indent, true, true);
        }

        public void Write(string s, int indent, bool withNewline, bool withTimestamp)
        {
            if (_mylog == null) return;
            lock (_locker)
            {
                try
                {
                    string temp = new string(' ', Math.Max(indent, 0)) + s;
                    if (_debug)
                    {
                        if (withNewline) Console.WriteLine(temp);
                        else Console.Write(temp);
                    }
                    if (_mylog == null) return;
                    s = withTimestamp ? DateTime.Now.ToString() + ": " + temp : temp;
                    if (withNewline) _mylog.WriteLine(s);
                    else _mylog.Write(s);
                    _bytesWritten += temp.Length;
                    _mylog.Flush();
                    if (_bytesWritten >= _maxBytes)
                    {
                        Close();
                        Open();
                    }
                }
                catch { }
            }
        }
    }
}
