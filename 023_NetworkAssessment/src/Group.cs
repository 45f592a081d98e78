/*
 * Holds a group's name, OU, type, SID and member users, with extra name lists for groups,
 * computers, SIDs and other entries. GroupNameComparer orders groups by name, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment {
	public class Group : Diffable {
		private string name;
		private string ou;
		private string objectSid;
		private string type;
		private List<User> members;
		public List<string> GroupNames;
		public List<string> ComputerNames;
		public List<string> SIDs;
		public List<string> OtherNames;

		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}

		public string Ou {
			get {
				return this.ou;
			}
			set {
				this.ou = value;
			}
		}

		public string ObjectSid {
			get {
				return this.objectSid;
			}
			set {
				this.objectSid = value;
			}
		}
		public string Type {
			get {
				return this.type;
			}
			set {
				this.type = value;
			}
		}
		public List<User> Members {
			get {
				return this.members;
			}

			set {
				this.members = value;
			}
		}

		public string distinguishedname = "";

		//default constructor so Json serializer will work
		public Group() {
		}

		/// <summary>
		/// Only name, ou and type come from the row. Members and the four name lists start empty
		/// here, while the parameterless constructor leaves them null.
		/// </summary>
		public Group(DataRow row) {
			this.Name = SQLiteDatabase.GetStringFromDataRow(row, "name");
			this.Ou = SQLiteDatabase.GetStringFromDataRow(row, "ou");

			this.Type = SQLiteDatabase.GetStringFromDataRow(row, "type");

			this.members = new List<User>();
			GroupNames = new List<string>();
			ComputerNames = new List<string>();
			SIDs = new List<string>();
			OtherNames = new List<string>();
		}

		public override string[] GetMatchProperties() {
			return new string[] { "Name" };
		}
	}

	class GroupNameComparer : IComparer<Group> {
		/// <summary>
		/// Null or empty names compare as the empty string and others are lowercased, so "Admins"
		/// equals "admins" and unnamed groups sort first. Any exception, such as a null group,
		/// yields 0.
		/// </summary>
		public int Compare(Group x, Group y) {
			try {
				//Store results
				string strX = "";
				string strY = "";

				//Check for empty or null log names
				if (!string.IsNullOrEmpty(x.Name))
					strX = x.Name.ToLower();

				if (!string.IsNullOrEmpty(y.Name))
					strY = y.Name.ToLower();

				//Return comparison results
				return string.Compare(strX, strY);
			} catch {
			}
			return 0;
		}
	}
}
