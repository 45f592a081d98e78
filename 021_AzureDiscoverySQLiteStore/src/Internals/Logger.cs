/*
 * Writes timestamped, level-tagged lines to one log file whose full name is fixed when the logger
 * is built. Each public level method drops a null or empty message, formats one line (or two when
 * an exception is passed) and hands them to Write. Write serializes appends under a per-instance
 * lock and swallows every I/O error, so logging never throws from the write path. The constructor
 * can first delete an earlier file of the same name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace AzureDiscovery.SQLiteStore.Internals
{
    /// <summary>
    /// Default logger implementation
    /// </summary>
    internal class Logger : AzureDiscovery.Interfaces.ILogger
    {
        private readonly uint _sizeFromConfig;
        private readonly string _path;
        private readonly string _logName;
        private object logLock = new object();

        public Logger(string path, string logName, uint maxSizeOfLogFolderBytes = 0, bool appendDate = true, bool createNewLog = false)
        {
            _path = path;
            _logName = logName;
            // Zero falls back to 10485760; any nonzero value, for example 5000, is kept as given.
            _sizeFromConfig = (uint)(maxSizeOfLogFolderBytes != 0 ? maxSizeOfLogFolderBytes : 10485760);

            // The date is read only once, here, so a long-lived logger keeps writing to the file
            // named for the day it was created; path logs with prefix disc gives
            // logs\disc-YYYY-MM-DD.log. The parts are joined with a literal backslash.
            if (appendDate)
            {
                _logName = $"{_path}\\{_logName}-{DateTime.Now:yyyy-MM-dd}.log";
            }
            else
            {
                _logName = _path + "\\" + _logName + ".log";
            }

            // Only the file with the computed name is removed. A failed delete is ignored and
            // later lines are appended to the old file, while a successful delete blocks the
            // constructor for one second.
            if (createNewLog)
            {
                // delete the old log
                try
                {
                    if (File.Exists(_logName))
                    {
                        File.Delete(_logName);
                        Thread.Sleep(1000);
                    }
                }
                catch
                {
                    // File Delete Failed
                }
            }
        }

        public void Debug(string message)
        {
            if (string.IsNullOrEmpty(message)) return;
            Write(new[] { $"{DateTime.Now} [DEBUG] {message}" });
        }

        /// <summary>
        /// The exception is checked before the message, so a null exception throws even when the
        /// message is empty; each of the two lines reads DateTime.Now separately, so their
        /// timestamps can differ.
        /// </summary>
        public void Debug(string message, Exception exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            if (string.IsNullOrEmpty(message)) return;

            Write(new List<string>
            {
                $"{DateTime.Now} [DEBUG] {message}",
                $"{DateTime.Now} [DEBUG] ErrorMessage: {exception.Message} StackTrace: {exception.StackTrace}"
            }.ToArray());
        }

        public void Info(string message)
        {
            if (string.IsNullOrEmpty(message)) return;
            Write(new[] { $"{DateTime.Now} [INFO] {message}" });
        }

        public void Info(string message, Exception exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            if (string.IsNullOrEmpty(message)) return;

            Write(new List<string>
            {
                $"{DateTime.Now} [INFO] {message}",
                $"{DateTime.Now} [INFO] ErrorMessage: {exception.Message} StackTrace: {exception.StackTrace}"
            }.ToArray());
        }
        public void Warn(string message)
        {
            if (string.IsNullOrEmpty(message)) return;
            Write(new[] { $"{DateTime.Now} [WARN] {message}" });
        }

        public void Warn(string message, Exception exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            if (string.IsNullOrEmpty(message)) return;

            Write(new List<string>
            {
                $"{DateTime.Now} [WARN] {message}",
                $"{DateTime.Now} [WARN] ErrorMessage: {exception.Message} StackTrace: {exception.StackTrace}"
            }.ToArray());
        }

        public void Error(string message)
        {
            if (string.IsNullOrEmpty(message)) return;
            Write(new[] { $"{DateTime.Now} [ERROR] {message}" });
        }

        public void Error(string message, Exception exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            if (string.IsNullOrEmpty(message)) return;

            Write(new List<string>
            {
                $"{DateTime.Now} [ERROR] {message}",
                $"{DateTime.Now} [ERROR] ErrorMessage: {exception.Message} StackTrace: {exception.StackTrace}"
            }.ToArray());
        }

        public void Fatal(string message)
        {
            if (string.IsNullOrEmpty(message)) return;
            Write(new[] { $"{DateTime.Now} [FATAL] {message}" });
        }

        public void Fatal(string message, Exception exception)
        {
            if (exception == null) throw new ArgumentNullException(nameof(exception));
            if (string.IsNullOrEmpty(message)) return;

            Write(new List<string>
            {
                $"{DateTime.Now} [FATAL] {message}",
                $"{DateTime.Now} [FATAL] ErrorMessage: {exception.Message} StackTrace: {exception.StackTrace}"
            }.ToArray());
        }

        private void Write(string[] messages)
        {
            // The lock orders only writers that share this instance; separate Logger objects
            // pointing at the same file do not coordinate.
            lock (logLock)
            {
                try
                {
                    if (string.IsNullOrEmpty(_path) || string.IsNullOrEmpty(_logName)) return;

                    // Creates the log folder if it is missing and does nothing if it exists, so
                    // AppendAllLines, which creates the file itself, can succeed.
                    DirectoryInfo dir = Directory.CreateDirectory(_path);
                    long size = GetDirectorySize(_path);

                    File.AppendAllLines(_logName, messages);
                }
                catch
                {
                    // log file write failed
                }
            }
        }

        /// <summary>
        /// Sums the lengths of all files under the folder, files in subfolders included.
        /// </summary>
        private long GetDirectorySize(string folderPath)
        {
            DirectoryInfo di = new DirectoryInfo(folderPath);
            return di.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
        }
    }
}
