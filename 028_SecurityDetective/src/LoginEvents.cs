using System;
using System.IO;
using System.Xml;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;

using Utility;

namespace SecurityDetective
{
	internal static class LoginEvents
	{
		private static List<int> logonEventIds = new List<int>()
		{
			528, // A user successfully logged on.
			540, // Successful Network Logon
			4624, // An account was successfully logged on.

			529, // A logon attempt failed because the user name is unknown or the password was incorrect.
			530, // Logon failure. The user attempted to log on outside their allowed time.
			531, // Logon failure. A logon attempt was made using a disabled account.
			532, // Logon failure. A logon attempt was made using an expired account.
			533, // Logon failure. User is not allowed to log on at this computer.
			534, // Logon failure. The user attempted to log on with a type that is not allowed on this system.
			535, // Logon failure. The password of the account has expired.
			536, // Logon failure. The Net Logon service is not active.
			537, // Logon failure. The logon attempt failed for other reasons.
			539, // Logon failure. Account locked out.
			548, // Logon failure. The referenced account is currently disabled and cannot logged on to.
			549, // Logon failure. A trust relationship between the primary domain and the trusted domain failed.
			4625, // An account failed to log on.
			4648 // A logon was attempted using explicit credentials.
		};

		private static Log log;
		private static string credsuser = "";
		private static string credspwd = "";
		private static string credsdomain = "";
		private static int days = 30;
		private static string computer = "";
		private static string elog = "";
		private static SqliteOutput sqlOutput = new SqliteOutput();

		public static void StopEverything() { }

		public static void GetData(string dbfile)
		{
			try
			{
				computer = System.Environment.MachineName;
				elog = "Security";
				
				log = new Log(DataCollection.workdir, "loginEvents", "log");
				log.Open();

				log.Write("Start of Log", 0, true, true);

				if (!SqliteDatabaseSetup(ref sqlOutput, dbfile, "loginDatabaseErrors"))
				{
					log.Write("FAILED TO SETUP LOGIN DATABASE!.");
					return;
				}
				
				GetLoginEvents();
				
				sqlOutput.CloseLog();
				log.Write("End of Log", 0, true, true);
			}
			catch(Exception ex)
			{
				log.Write("EXCEPTION: " + ex.ToString(), 0, true, true);
			}
			finally
			{
				if (log != null) { log.Close(); }
				if (sqlOutput != null) { sqlOutput.CloseLog(); }
			}
		}

		public static bool SqliteDatabaseSetup(ref SqliteOutput sql, string dbname, string logFile)
		{
			if (File.Exists(dbname)) { File.Delete(dbname); }

			sql = new SqliteOutput();
			sql.OpenLog(DataCollection.workdir, logFile, "log");
			
			string ret = sql.CopyBlankDatabase(dbname, true);
			if (ret != "")
			{
				Console.WriteLine("Could not copy blank collection database. " + ret);
				return false;
			}
			
			//try opening the file to encrypt
			try
			{
				sql.connectionString = "Data Source=" + dbname + ";" + DataCollection.extraDbParamsNoPwd;
				
				SQLiteDatabase db = new SQLiteDatabase(sql.connectionString);
				ret = db.Open();
				if (ret != "")
				{
					log.Write("Failed to open database file. " + ret);
					return false;
				}
				
				if(!DataCollection.forNda) { db.SetPassword(DataCollection.dbpwd); }
				
				db.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			
			if(!DataCollection.forNda) { sql.connectionString = "Data Source=" + dbname + ";" + DataCollection.extraDbParams; }
			return true;
		}

		public static void WriteToLog(string msg)
		{
			log.Write(msg, 0, true, true);
		}
		
		public static void GetLoginEvents()
		{
			log.Write("Start of collection.");
			Stopwatch watch = new Stopwatch();
			watch.Start();
			
			EventLogSession session = null;
			if (credsuser != "") {
				System.Security.SecureString securePwd = MyUtility.GetSecureString(credspwd);
				session = new EventLogSession(computer, credsdomain, credsuser, securePwd, System.Diagnostics.Eventing.Reader.SessionAuthentication.Default);
				securePwd.Dispose();
			} else {
				session = new EventLogSession(computer);
			}

			string orIds = "EventID=" + logonEventIds[0].ToString();
			for (int i = 1; i < logonEventIds.Count; i++) { orIds += " or EventID=" + logonEventIds[i].ToString(); }
			
			string sxpath = "*[System[(" + orIds + ")]]";
			
			if (days > 0)
			{
				DateTime now = DateTime.Now.AddDays(-days);
				string ts = now.ToUniversalTime().ToString("o");
				sxpath = "*[System[(" + orIds + ") and TimeCreated[@SystemTime >= '" + ts + "']]]";
			}
			
			EventLogQuery logQuery = new EventLogQuery(elog, PathType.LogName, sxpath);
			logQuery.Session = session;
			try
			{
				log.Write("Querying event log (this can take a while)...");
				EventLogReader logReader = new EventLogReader(logQuery);
				
				SQLiteDatabase db = new SQLiteDatabase(sqlOutput.connectionString);
				db.Open();

				int eventlogid = 0;
				int computerid = 0;
				int rows = 0;
				
				//create entry for this eventlog
				log.Write("Creating eventlog entry for " + elog + "...");
				Dictionary<string,string> data = new Dictionary<string, string>();
				data.Add("logname", elog);
				string ret = db.InsertRow("eventlogs", data, ref rows);
				db.GetLastInsertedRowId(ref eventlogid);

				//Insert host into host table
				log.Write("Creating computer entry for " + computer + "...");
				data.Clear();
				data.Add("name", computer);
				ret = db.InsertRow("computers", data, ref rows);
				db.GetLastInsertedRowId(ref computerid);
				
				log.Write("Processing logs...");
				ProcessEventLogs(logReader, computerid, eventlogid, db);

				db.Close();
			}
			catch(EventLogException ex)
			{
				log.Write("EXCEPTION: " + ex.Message);
			}
			
			watch.Stop();
			log.Write("Time: " + watch.Elapsed.ToString());
			log.Write("End of collection.");
		}
		
		public static void ProcessEventLogs(EventLogReader logReader, int computerid, int eventlogid, SQLiteDatabase db)
		{
			int eventRowCount = 0;
			int totalEvents = 0;
			Dictionary<string,string> data = new Dictionary<string, string>();
			EventRecord eventInstance = logReader.ReadEvent();
			while (eventInstance != null)
			{
				totalEvents++;
				string logMsg = eventInstance.ToXml();
				
				data.Clear();
				data.Add("computerid", computerid.ToString());
				data.Add("eventlogid", eventlogid.ToString());
				
				Dictionary<string,string> logData = new Dictionary<string,string>();
				string timestr = "";
				
				try
				{
					XmlDocument xdoc = new XmlDocument();
					xdoc.LoadXml(logMsg);
					
					XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);
					string defaultNs = xdoc.DocumentElement.Attributes["xmlns"].Value;
					
					nsmgr.AddNamespace("Me", defaultNs);
					try
					{
						XmlNode rn = xdoc.SelectSingleNode("/Me:Event/Me:System/Me:TimeCreated", nsmgr);
						if (rn != null)
						{
							timestr = rn.Attributes[0].Value;
							DateTime utcTime = DateTime.Parse(timestr).ToUniversalTime();
							timestr = ToUnixTime(utcTime).ToString();
						}
					}
					catch { }
					
					XmlNodeList nodes = xdoc.SelectNodes("/Me:Event/Me:EventData/Me:Data", nsmgr);
					foreach (XmlNode node in nodes)
					{
						try
						{
							string nodeName = node.Attributes[0].Value;
							string nodeValue = node.InnerText.Trim();
							logData.Add(nodeName, nodeValue);
						}
						catch { }
					}
					
					if (logonEventIds.Contains(eventInstance.Id) && eventInstance.LogName == "Security")
					{
						string accname = GetDictionaryValue(logData, "TargetUserName", "");
						string accdomain = GetDictionaryValue(logData, "TargetDomainName", "");
						string logontype = GetDictionaryValue(logData, "LogonType", "");
						string srcaddress = GetDictionaryValue(logData, "IpAddress", "");
						string logonprocess = GetDictionaryValue(logData, "LogonProcessName", "");
						string authPackage = GetDictionaryValue(logData, "AuthenticationPackageName", "");
						string processName = GetDictionaryValue(logData, "ProcessName", "");
						
						data.Clear();

						data.Add("computerid", computerid.ToString());
						data.Add("utctime", timestr);
						data.Add("accountname", accname);
						data.Add("accountdomain", accdomain);
						data.Add("logontype", logontype);
						data.Add("sourceaddress", srcaddress);
						data.Add("logonprocess", logonprocess);
						data.Add("authpackage", authPackage);
						data.Add("processname", processName);
						data.Add("eventId", eventInstance.Id.ToString());
						
						db.InsertRow("logonevents", data, ref eventRowCount);
					}
				}
				catch { }
				eventInstance = logReader.ReadEvent();
			}
			
			log.Write("Total Events in Log: " + totalEvents.ToString());
		}
		
		public static void AddToDataFromXpath(XmlDocument xdoc, XmlNamespaceManager nsmgr, string xpath, string dataKey, Dictionary<string,string> data)
		{
			try
			{
				XmlNode rn = xdoc.SelectSingleNode(xpath, nsmgr);
				if(rn != null) { data.Add(dataKey, rn.InnerText); }
				else { data.Add(dataKey, ""); }
			}
			catch {}
		}
		
		public static string GetEventLogMessage(EventRecord e)
		{
			try
			{
				return e.FormatDescription();
			}
			catch {}
			return "";
		}
		
		public static string GetDictionaryValue(Dictionary<string,string> data, string key, string defVal)
		{
			if(data.ContainsKey(key)) { return data[key]; }
			return defVal;
		}
		
		public static DateTime FromUnixTime(long unixTime) {
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return epoch.AddSeconds(unixTime);
		}

		public static long ToUnixTime(DateTime date) {
			DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			return Convert.ToInt64((date - epoch).TotalSeconds);
		}
	}
}
