using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using NetworkDetectiveHelper.Util;
using NetworkDetectiveHelper;
using Utility;
using SQLiteHelper;

namespace NetworkDetective.Files
{
    class IisLogsFileHandler : IFileHandler
    {
        private CollectionParameters cp;
        private List<string> iisLogFolders = new List<string>();
        private List<string> logDirs = new List<string>();
		// ignore certain ip address
		private List<string> ignoreIpList = new List<string>();
        private Dictionary<string, string> logFiles = new Dictionary<string, string>();
        Regex ipRegex = new Regex(@"\b(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\.(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\.(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\.(\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\b");
        private int uniqueIpThreshold = 10;

        public void Initialize(SQLiteOutput db, CollectionParameters collectionParameters)
        {
			cp = collectionParameters;
			iisLogFolders.Clear();
			logFiles.Clear();
			logDirs.Clear();
			ignoreIpList.Clear();

			ignoreIpList.Add("255.255.255.255");

			try {
				if(File.Exists("Get-IISLogLocation.ps1")) {
					Process p = new Process();
					p.StartInfo.UseShellExecute = false;
					p.StartInfo.CreateNoWindow = true;
					p.StartInfo.RedirectStandardOutput = true;
					p.StartInfo.RedirectStandardError = true;
					p.StartInfo.FileName = "powershell.exe";
					p.StartInfo.Arguments = " -ExecutionPolicy Unrestricted .\\Get-IISLogLocation.ps1";
					p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
					p.Start();

					string results = p.StandardOutput.ReadToEnd().Trim();
					p.WaitForExit();
					if (results != "") {
						string[] lines = results.Split('\n');

						foreach (string line_ in lines) {
							string line = line_.Trim();
							if (line == "") continue;

							if (line.StartsWith("Server Log Dir:")) {
								string logDir = MyUtility.GetStringAfter(line, ":").Trim().ToLower();
								if (!logDir.EndsWith(@"\")) {
									logDir += @"\";
								}
								if (!logDirs.Contains(logDir)) {
									logDirs.Add(logDir);
								}
							} else if (line.StartsWith("Website:")) {
								string websiteInfo = MyUtility.GetStringAfter(line, ":").Trim();
								string[] bits = websiteInfo.Split('|');
								if (bits.Length != 3) continue;
								string logDir = bits[2].ToLower();
								if (!logDir.EndsWith(@"\")) {
									logDir += @"\";
								}
								if (!logDirs.Contains(logDir)) {
									logDirs.Add(logDir);
								}
							}
						}
					}
				}
			} catch {
			}
		}
        
		public void HandleDirectory(string directoryPath, SQLiteOutput db)
        {
        }

        public void HandleFile(string filePath, SQLiteOutput db)
        {
            string filePathLower = filePath.ToLower();

            if (!filePathLower.EndsWith(".log"))
            {
                return;
            }

			bool matchedDir = false;
			foreach (string dir in logDirs) {
				if (filePathLower.StartsWith(dir)) {
					matchedDir = true;
					break;
				}
			}

			if (!matchedDir) return;
			
			try {
				List<string> uniqueIpList = new List<string>();
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader sr = new StreamReader(fs))
				{
                    string s = "";
                    while ((s = sr.ReadLine()) != null)
                    {
                        for (Match match = ipRegex.Match(s); match.Success; match = match.NextMatch())
                        {
							if (NetUtil.IsNonRoutableIpAddress(match.Value)) continue;
							if (ignoreIpList.Contains(match.Value)) continue;
							if (!uniqueIpList.Contains(match.Value)) {
								uniqueIpList.Add(match.Value);
							}
							if (uniqueIpList.Count >= uniqueIpThreshold) break;
                        }

						if (uniqueIpList.Count >= uniqueIpThreshold) break;
                    }
                }

				if (uniqueIpList.Count >= uniqueIpThreshold) {
					logFiles.Add(filePath, uniqueIpList[0]);
				}
            } catch
            {
            }
        }

        public void Complete(int computerId, SQLiteOutput db)
        {
			if (logFiles.Count == 0) return;

			SQLiteConnection con = db.GetSqlConnection();
			using (SQLiteCommand command = new SQLiteCommand(con))
			{
				using (SQLiteTransaction trans = con.BeginTransaction())
				{
					try
					{
						foreach (KeyValuePair<string, string> kvp in logFiles)
						{
							try
							{
								Dictionary<string, string> dict = new Dictionary<string, string>();
								dict.Add("logfile", kvp.Key);
								dict.Add("dataFound", kvp.Value);
								dict.Add("serverType", "iis");
								dict.Add("matchType", "ext-ip");

								SQLiteOutput.FieldsToCommand(command, "webServerLogs", dict, "computerId", computerId);
							}
							catch
							{
							}
						}

						SQLiteOutput.CommitTransaction(trans, 10);
					}
					catch
					{
					}
				}
			}

			if (con != null)
			{
				con.Close();
			}
		}
    }
}
