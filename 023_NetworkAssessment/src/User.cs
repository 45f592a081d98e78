/*
 * Models a directory user read from a database row, and orders users by display name. The row
 * constructor fills identity, logon and password fields, plus optional profile fields.
 * GetBestLastLogin picks the later of two logon values. Equality and the match properties use
 * different fields to decide sameness. UserDisplayNameComparer sorts users case-insensitively by
 * display name.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace NetworkAssessment
{
	public class User : Diffable
	{
		public int Id { get; set; }
		public int DomainId { get; set; }
		public string UserName { get; set; }
		public string DisplayName { get; set; }
		public string Enabled { get; set; }
		public string LastLogin {
			get {
				return lastLogin;
			}
			set {
				lastLogin = value;
			}
		}
		public string LastLoginTimestamp {
			get {
				return lastLoginTimestamp;
			}
			set {
				lastLoginTimestamp = value;
			}
		}
		public string FirstName { get; set; }
		public string LastName { get; set; }

		public string Title { get; set; }
		public string Company { get; set; }
		public string Department { get; set; }
		public bool IsServiceAccount { get; set; }
		public bool IsExpired { get; set; }
		public string Description { get; set; }
		public string MemberOf { get; set; }
		public string AzureId { get; set; }
		public bool IsAdmin { get; set; }

		public string Source { get; set; }
		public string Access { get; set; }

		public List<string> GroupList {
			get {
				return groupList;
			}
			set {
				groupList = value;
			}
		}
		public string PwdLastSet {
			get {
				return pwdLastSet;
			}
			set {
				pwdLastSet = value;
			}
		}
		public string PwdExpires {
			get {
				return pwdExpires;
			}
			set {
				pwdExpires = value;
			}
		}

		public string PrimaryGroupId { get; set; }

		private List<string> groupList = new List<string>();
		private string pwdLastSet;
		/// <summary>
		/// Defaults to "false" for users built empty; the row constructor overwrites it from the
		/// pwdexpires column.
		/// </summary>
		private string pwdExpires = "false";
		private string lastLogin;
		private string lastLoginTimestamp;
		public string distinguishedname = "";
		public bool hasDescription = false;
		public bool hasTitle = false;

		public User() {
		}

		/// <summary>
		/// Enabled and Access are both read from the access column. The description is read only
		/// when that column exists, and hasDescription is true only for a non-empty value.
		/// </summary>
		public User( DataRow row ) {
			Id = SQLite.Data.SQLiteDatabase.GetIntFromDataRow(row, "id");
			DomainId = SQLite.Data.SQLiteDatabase.GetIntFromDataRow(row, "domainId");
			UserName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow( row, "name" );
			DisplayName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow( row, "displayname" );
			Enabled = SQLite.Data.SQLiteDatabase.GetStringFromDataRow( row, "access" );
			LastLogin = SQLite.Data.SQLiteDatabase.GetStringFromDataRow( row, "lastLogon" );
			LastLoginTimestamp = SQLite.Data.SQLiteDatabase.GetStringFromDataRow( row, "lastLogonTimestamp" );
			distinguishedname = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "distinguishedName");

			PwdLastSet = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "pwdlastset");
			PwdExpires = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "pwdexpires");
			if ( row.Table.Columns["description"] != null ) {
				Description = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "description");
				hasDescription = !string.IsNullOrEmpty( Description);
			}
			// Each try block is independent: a failure skips only the rest of its own block. The
			// properties it skips keep their defaults, while values set by earlier blocks remain.
			try {
				FirstName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "firstName");
				LastName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "lastName");
			} catch( Exception ) {
			}
			// If the company read fails, Title and hasTitle stay set, but Company, Department and
			// IsExpired keep their defaults.
			try {
				Title = SQLite.Data.SQLiteDatabase.GetStringFromDataRow( row, "title" );
				if( !string.IsNullOrEmpty( Title ) )
					hasTitle = true;
				Company = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "company");
				Department = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "department");
				IsExpired = SQLite.Data.SQLiteDatabase.GetBoolFromDataRow(row, "accountExpired");
			} catch( Exception ) {
			}
			try {
				MemberOf = SQLite.Data.SQLiteDatabase.GetStringFromDataRow( row , "memberof");
			} catch (Exception) {
			}
			try {
				Access = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "access");
			} catch (Exception) {
			}

		}

		/// <summary>
		/// Matching uses display name, user name and enabled state, not the DomainId that Equals
		/// relies on.
		/// </summary>
		public override string[] GetMatchProperties() {
			return new string[]
			{
				"DisplayName"
				, "UserName"
				, "Enabled"
			};
		}

		/// <summary>
		/// Two users are equal when UserName and DomainId match, regardless of display name or
		/// enabled state.
		/// </summary>
		public override bool Equals( object obj ) {
			if( obj is User )
				return ((User)obj).UserName == UserName && ((User)obj).DomainId == DomainId;
			else
				return false;
		}

		/// <summary>
		/// Both strings are parsed and the later date wins. A failed parse gives DateTime.MinValue,
		/// so if only one string parses its date is returned, and if neither parses an exception is
		/// thrown.
		/// </summary>
		public DateTime GetBestLastLogin() {
			DateTime lastLogin = DateTime.MinValue;
			DateTime lastLoginTimestamp = DateTime.MinValue;
			DateTime.TryParse( LastLogin, out lastLogin );
			DateTime.TryParse( this.lastLoginTimestamp, out lastLoginTimestamp );
			if( lastLoginTimestamp > lastLogin ) {
				lastLogin = lastLoginTimestamp;
			}
			if( lastLogin == DateTime.MinValue ) {
				throw new Exception( "There is no best login time" );
			}
			return lastLogin;
		}
	}

	/// <summary>
	/// Sorts by lower-cased display name, treating null or empty names as empty strings so they
	/// sort first. Any exception, such as one from a null user, makes the pair compare as equal.
	/// </summary>
	class UserDisplayNameComparer : IComparer<User>
	{
		public int Compare( User x, User y )
		{
			try {
				string sortA;
				string sortB;
				sortA = "";
				sortB = "";
				if( !string.IsNullOrEmpty( x.DisplayName ) )
					sortA = x.DisplayName.ToLower();
				if( !string.IsNullOrEmpty( y.DisplayName ) )
					sortB = y.DisplayName.ToLower();

				return string.Compare( sortA, sortB );
			} catch {
			}
			return 0;
		}
	}
}
