/*
 * Holds one access control entry's trustee, mask and type as strings, and turns the numeric mask
 * into named permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment {
	public class Trustee : Diffable {
		[Flags]
		private enum Mask : uint {
			FileReadData = 1,
			FileWriteData = 2,
			FileAppendData = 4,
			FileReadEA = 8,
			FileWriteEA = 0x10,
			FileExecute = 0x20,
			FileDeleteChild = 0x40,
			FileReadAttributes = 0x80,
			FileWriteAttributes = 0x100,
			Delete = 0x10000,
			ReadControl = 0x20000,
			WriteDac = 0x40000,
			WriteOwner = 0x80000,
			Synchronize = 0x100000,
			AccessSystemSecurity = 0x1000000,
			MaximumAllowed = 0x2000000,
			GenericAll = 0x10000000,
			GenericExecute = 0x20000000,
			GenericWrite = 0x40000000,
			GenericRead = 0x80000000
		}
		private string name;
		private string accessMask;
		private string aceType;

		public string Name { get { return name; } set { name = value; } }
		public string AccessMask { get { return accessMask; } set { accessMask = value; } }
		public string AceType { get { return aceType; } set { aceType = value; } }

		public Trustee() {
			name = "";
			accessMask = "";
			aceType = "";
		}

		/// <summary>
		/// An unparsable mask becomes 0, which formats as "0" and yields the list ["0"]. A mask of
		/// "3" formats as FileReadData and FileWriteData. Removing spaces before splitting on
		/// commas leaves each entry as a bare name.
		/// </summary>
		public List<string> GetPermissionList() {
			uint num;
			uint.TryParse(AccessMask, out num);
			string permissions = Enum.Format(typeof( Mask ), num, "g");
			List<string> permissionList = permissions.Replace(" ", string.Empty).Split(new char[]{ ','}).ToList();

			return permissionList;
		}
	}
}
