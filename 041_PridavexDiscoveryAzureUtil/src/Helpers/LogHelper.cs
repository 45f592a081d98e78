/*
 * Appends lines to a daily text log inside a folder and deletes the whole folder once its total
 * file size passes a configured limit.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Pridavex.DiscoveryAzureUtil.Helpers
{
    class LogHelper 
    {
        /// <summary>
        /// Fallback limit in bytes, used when the maxsizeoflogfolder setting is missing, not an
        /// integer, or zero.
        /// </summary>
        private const int MaxSizeOfLogFolderConst = 10485760;

        private int _sizeFromConfig;

        private string _path;

        private string _logName;

        public LogHelper(string path, string logName)
        {
            _path = path;
            _logName = logName;

            int.TryParse(ConfigurationManager.AppSettings["maxsizeoflogfolder"], out int sizeOfLogFolder);
            _sizeFromConfig = sizeOfLogFolder != 0 ? sizeOfLogFolder : MaxSizeOfLogFolderConst;
        }

        internal void Log(List<string> message)
        {
            if (string.IsNullOrEmpty(_path) || string.IsNullOrEmpty(_logName) || message == null || message.Count == 0)
            {
                return;
            }

            // Creates the folder if it is absent, so the size scan below never meets a missing
            // path.
            var info = Directory.CreateDirectory(_path);

            var currentSize = GetDirectorySize(_path);

            // Once the limit is passed, every file under the folder, subfolders included, is
            // deleted before this write, so the new lines go into a fresh folder.
            if (currentSize > _sizeFromConfig)
            {
                info.Delete(true);
                Directory.CreateDirectory(_path);
            }

            // Writes to one file per local calendar day, named logName-yyyy-MM-dd.txt inside the
            // folder.
            File.AppendAllLines($@"{_path}\{_logName}-{DateTime.Now:yyyy-MM-dd}.txt", message);
        }

        private long GetDirectorySize(string folderPath)
        {
            var di = new DirectoryInfo(folderPath);
            return di.EnumerateFiles("*", SearchOption.AllDirectories).Sum(fi => fi.Length);
        }
    }
}
