/*
 * Reads a phone assessment database into dictionaries, strings and lists for reporting, using the
 * phone_props, android_metadata, apps and apps_props tables. OpenDatabase accepts a file only if a
 * probe of the phone table succeeds. Each query method returns an empty result when its query
 * yields no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace NetworkAssessment.SQLite.Data
{
    public class MobileAssessmentData : AssessmentData
    {
	    public MobileAssessmentData(string dbFile)
		    : base(dbFile)
	    {
	    }

		/// <summary>
		/// Only the first row for each name is kept, and an empty, null or literal "null" value is
		/// stored as "n/a".
		/// </summary>
		public Dictionary<string, string> GetPhoneProperties()
		{
			var phoneProperties = new Dictionary<string, string>();
			var dtPhoneProperties = new DataTable();

			var errorMsg = db.GetDataTable("SELECT name,value from phone_props ", ref dtPhoneProperties);

			foreach (DataRow row in dtPhoneProperties.Rows)
			{
				var name = SQLiteDatabase.GetStringFromDataRow(row, "name");
				var value = SQLiteDatabase.GetStringFromDataRow(row, "value");

				if (!phoneProperties.ContainsKey(name))
				{
					if (string.IsNullOrEmpty(value) || value == "null")
						value = "n/a";

					phoneProperties.Add(name, value);
				}
			}
			return phoneProperties;
		}
		public string GetPhoneProperty(string propertyName)
		{
			var outStr = string.Empty;
			var dtPhoneProperties = new DataTable();

			// Doubling single quotes keeps the name a SQL string literal, so O'Brien becomes
			// O''Brien, and a null name becomes ''. Only the first matching row's value is
			// returned.
			var errorMsg = db.GetDataTable("SELECT name,value from phone_props where name='" + (propertyName ?? string.Empty).Replace("'", "''") + "'", ref dtPhoneProperties);

			foreach (DataRow row in dtPhoneProperties.Rows)
			{
				outStr = SQLiteDatabase.GetStringFromDataRow(row, "value");
				break;
			}
			return outStr;
		}
		public string GetPhoneLocale()
		{
			var outStr = string.Empty;
			var dtPhoneProperties = new DataTable();

			var errorMsg = db.GetDataTable("SELECT locale from android_metadata", ref dtPhoneProperties);

			foreach (DataRow row in dtPhoneProperties.Rows)
			{
				outStr = SQLiteDatabase.GetStringFromDataRow(row, "locale");
				break;
			}
			return outStr;
		}
		public List<String> GetAppsWithPermission(string permissionName)
		{
			var outList = new List<string>();
			var dtApps = new DataTable();
			// The subquery picks app ids whose row named after the permission has value 1. The
			// join then returns the 'name' values of those apps, leaving out system apps.
			var errorMessage = db.GetDataTable("select apps_props.value from apps_props join apps on ( apps_props.id = apps.id) where apps_props.name='name' and apps.isSystem='false' and apps_props.id in (select id from apps_props where name='" + (permissionName ?? string.Empty).Replace("'", "''") + "' and value=1)", ref dtApps);
			foreach (DataRow row in dtApps.Rows)
			{
				var appName = SQLiteDatabase.GetStringFromDataRow(row, "value");
				outList.Add(appName);
			}
			return outList;
		}
		/// <summary>
		/// String keys sort as text, so app id "10" comes before "2". For a repeated property name
		/// within one app, the first value read is kept because the later Add throws and is
		/// ignored.
		/// </summary>
		public SortedDictionary<string, SortedDictionary<string, string>> GetAppsAndPermissions()
		{
			var outInfo = new SortedDictionary<string, SortedDictionary<string, string>>();
			var dtApps = new DataTable();
			var errorMessage = db.GetDataTable("select apps_props.* from apps_props join apps on ( apps_props.id = apps.id) where apps_props.value <> 0 and apps.isSystem = 'false'",
				ref dtApps);
			foreach (DataRow row in dtApps.Rows)
			{
				var appId = SQLiteDatabase.GetStringFromDataRow(row, "id");
				var propertyName = SQLiteDatabase.GetStringFromDataRow(row, "name");
				var propertyValue = SQLiteDatabase.GetStringFromDataRow(row, "value");
				if (!outInfo.ContainsKey(appId))
				{
					outInfo.Add(appId, new SortedDictionary<string, string>());
				}
				try
				{
					outInfo[appId].Add(propertyName, propertyValue);

				}
				catch (Exception e)
				{
					//an error will be thrown if the name/value pair is already in the dictionary. this will just ignore those.
				}

			}
			return outInfo;
		}
		/// <summary>
		/// Returns the open connection only when opening and the phone-table probe both report no
		/// error. Otherwise the connection is closed and null is returned; an exception is printed
		/// to the console and also gives null.
		/// </summary>
		public override SQLiteDatabase OpenDatabase(string dbfile)
		{
			try
			{
				// A path beginning with two backslashes gets two more, so it reaches the
				// connection string with four.
				if (dbfile.StartsWith(@"\\"))
				{
					dbfile = @"\\" + dbfile;
				}
				var connectionString = "Data Source=" + dbfile + ";" + AssessmentData.extraDbParamsNoPwd;
				var db = new SQLiteDatabase(connectionString);
				var errorMessage = db.Open();
				if (errorMessage == "")
				{
					var dt = new DataTable();
					errorMessage = db.GetDataTable("select id from phone limit 1", ref dt);
					if (errorMessage == "")
					{
						return db; //this returned phone information meaning the database is formatted correctly.
					}
				}
				db.Close();
			}
			catch (Exception ex)
			{
				//do nothing because this wasn't a correct database file.
				Console.WriteLine(ex.ToString());
			}
			return null;
		}
    }
}
