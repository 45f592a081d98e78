using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MindFusion.Diagramming;
using System.Text.RegularExpressions;
using System.Data.SQLite;
using Independentsoft.Office.Word;

[assembly: System.Runtime.InteropServices.ComVisible(false)]
namespace NetworkAssessment.SQLite.Data
{
	/// <summary>
	/// Another helper class for doing year to year comparison.
	/// </summary>
    public class SqlComputer
    {
		/// <summary>
		/// name of the computer
		/// </summary>
        public string name = "";
		/// <summary>
		/// All of the network shares on this computer
		/// </summary>
	    public List<SqlShare> networkShares = new List<SqlShare>();
		/// <summary>
		/// All of the product serial keys found for each product
		/// </summary>
	    public List<ProductSerialKey> productSerialKeys = new List<ProductSerialKey>();
    }
		/// <summary>
	/// This class is used for comparer between SqlComputers. It compares based only on computer name. 
	/// </summary>
	class SqlComputerComparer : IComparer<SqlComputer>
	{
		/// <summary>
		/// This function returns computer x to computer y string compare value
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(SqlComputer x, SqlComputer y)
		{
			try
			{
				// Names are compared with culture-sensitive ordering. Any exception makes the pair
				// equal.
				if (x.name != y.name) return string.Compare(x.name, y.name);
			}
			catch
			{
				return 0;
			}
			return 0;
		}
	}
	/// <summary>
	/// This class describes how a product is detected by its installed service.
	/// </summary>
    public class SqlDetectByServiceEntry
    {
		/// <summary>
		/// This function returns if the serviceDisplayName passed into the function contains the service name or matches the regex.
		/// </summary>
		/// <param name="serviceDisplayName"></param>
		/// <returns></returns>
		public bool Match(string serviceDisplayName)
        {
            // A match on the service name as a case-insensitive substring wins first; the regex is
            // checked only if that fails and it is set.
            if (serviceDisplayName.IndexOf(serviceName, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return true;
			}
            if (regex != null && regex.Match(serviceDisplayName).Success)
			{
				return true;
			}
			return false;
        }
		/// <summary>
		/// ProductCode for this product
		/// </summary>
        public string productCodes = "";
		/// <summary>
		/// ServiceName for this product
		/// </summary>
        public string serviceName = "";
		/// <summary>
		/// The product name corresponding to this product code
		/// </summary>
        public string productName = "";
        /// <summary>
        /// An optional pattern tried when the service name does not match; null turns it off.
        /// </summary>
        public Regex regex = null;
    }
	/// <summary>
	/// This class is used for quick usage of only domain information from one assessment to another without loading the entire computer object from the assessment database.
	/// </summary>
	public class SqlDomain : Diffable
    {
		/// <summary>
		/// The domain name
		/// </summary>
		public string Name 
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string ShortName { get; set; }

		public bool IsWorkgroup { get; set; }
		/// <summary>
		/// The id of the domain
		/// </summary>
		public int id = -1;
		/// <summary>
		/// The name of the domain
		/// </summary>
        public string name = "";
		/// <summary>
		/// The maximum password age this domain has
		/// </summary>
		public TimeSpan maxPwdAge = new TimeSpan();

		public SqlDomain() {
			IsWorkgroup = false;
		}
		/// <summary>
		/// This function returns the field names used in the Reponse file OwnerTable classes for this object 
		/// </summary>
		/// <returns></returns>
		public override string[] GetMatchProperties()
		{
			return new string[] { "Name" };
		}

		/// <summary>
		/// True only for a workgroup whose name and short name are both "Other", or both "No
		/// Domain", ignoring case.
		/// </summary>
		public bool IsTheWorkgroupDomainNamedOtherOrNoDomain()
		{
			bool isTheWorkgroupDomainNamedOther = (IsWorkgroup &&
				!string.IsNullOrEmpty(name) && name.Equals("Other", StringComparison.InvariantCultureIgnoreCase)
				&& !string.IsNullOrEmpty(ShortName) && ShortName.Equals("Other", StringComparison.InvariantCultureIgnoreCase));
			bool isTheWorkgroupDomainNamedNoDomain = (IsWorkgroup &&
				!string.IsNullOrEmpty(name) && name.Equals("No Domain", StringComparison.InvariantCultureIgnoreCase)
				&& !string.IsNullOrEmpty(ShortName) && ShortName.Equals("No Domain", StringComparison.InvariantCultureIgnoreCase));
			if (isTheWorkgroupDomainNamedOther || isTheWorkgroupDomainNamedNoDomain)
			{
				return true;
			}
			return false;
		}

		public string GetDomainNameOrTranslatedOtherEndpoints()
		{
			if (IsTheWorkgroupDomainNamedOtherOrNoDomain())
			{
				return global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherEndpointsString();
			}
			else
			{
				return Name;
			}
		}

		/// <summary>
		/// That placeholder workgroup is shown either as the translated "other endpoints" text or
		/// as the literal "No Domain"; any other domain gets the prefix followed by its name.
		/// </summary>
		public string GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(string workgroupColonSpace,
			bool renameNoDomainToOther)
		{
			if (IsTheWorkgroupDomainNamedOtherOrNoDomain())
			{
				if (renameNoDomainToOther)
				{
					return global::NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherEndpointsString();
				}
				else
				{
					return "No Domain";
				}
			}
			else
			{
				return workgroupColonSpace + Name;
			}
		}
	}
	/// <summary>
	/// Represents a group policy read from the assessment database.
	/// </summary>
    public class SqlGroupPolicy
    {
		/// <summary>
		/// Group Policy name
		/// </summary>
		public string displayName = "";
		/// <summary>
		/// Group Policy distinguished name
		/// </summary>
		public string distinguishedname = "";
		/// <summary>
		/// Group Policy GUID
		/// </summary>
		public string guid = "";
		/// <summary>
		/// Group Policy status
		/// </summary>
		public string status = "";
		/// <summary>
		/// Group Policy creation timestamp
		/// </summary>
		public string whenCreated = "";
		/// <summary>
		/// Group Policy last changed timestamp
		/// </summary>
		public string whenChanged = "";
		/// <summary>
		/// Group Policy links
		/// </summary>
        public List<SqlGroupPolicyLink> links = new List<SqlGroupPolicyLink>();

        public SqlGroupPolicy() { }
        public SqlGroupPolicy(DataRow row)
        {
            displayName = SqliteHelper.GetStringFromDataRow(row, "displayName");
            // The GUID is upper-cased so that later comparisons do not depend on case.
            guid = SqliteHelper.GetStringFromDataRow(row, "guid").ToUpper();
            distinguishedname = SqliteHelper.GetStringFromDataRow(row, "distinguishedname");
            whenCreated = SqliteHelper.GetStringFromDataRow(row, "whenCreated");
            whenChanged = SqliteHelper.GetStringFromDataRow(row, "whenChanged");
            int flags = SqliteHelper.GetIntFromDataRow(row, "flags");
            status = GetGroupPolicySettingFromFlags(flags);
        }
        /// <summary>
        /// Maps the flag values 0 to 3 to status text; any other value gives "Unknown".
        /// </summary>
        public string GetGroupPolicySettingFromFlags(int flags)
        {
            switch (flags)
            {
                case 0:
                    return "Enabled";
                case 1:
                    return "User configuration settings disabled";
                case 2:
                    return "Computer configuration settings disabled";
                case 3:
                    return "All settings disabled";
                default:
                    return "Unknown";
            }
        }
    }
	/// <summary>
	/// Group Policy Link location
	/// </summary>
    public class SqlGroupPolicyLink
    {
        /// <summary>
        /// A group policy link: where it applies, whether it is on or enforced, and its path.
        /// </summary>
        public string location = "";
        public bool enabled = false;
        public bool enforced = false;
        public string path = "";
    }
	/// <summary>
	/// This class represents the treenode information as well as the total number of enabled and disabled group policies that are on this node preventing have to recalulate the totals during multiple operations.
	/// </summary>
    public class GroupPolicyNode
    {
        /// <summary>
        /// The tree node together with cached policy counts, so the totals are not recalculated.
        /// </summary>
        public System.Windows.Forms.TreeNode node;
        public int total = 0;
        public int enabled = 0;
        public int disabled = 0;
    }
	/// <summary>
	/// This class gets returned by the AssessmentData.GetSqlHyperVServers() function
	/// </summary>
	public class SqlHyperVServer
	{
		/// <summary>
		/// Represents the computer id that this hyperV server is reported on.
		/// </summary>
		public int ComputerId { get; set; }
		/// <summary>
		/// Represents the name of this hyperV server
		/// </summary>
		public string name = "";
		/// <summary>
		/// Represents the operating system of the hyperV server
		/// </summary>
		public string os = "";
		/// <summary>
		/// Represents a list of datarows that will have the hyperV name the guest state and the guest elementname
		/// </summary>
		public List<DataRow> hypervGuestRows = new List<DataRow>();
	}

	/// <summary>
	/// This class is used to compare between two hyperv servers.
	/// </summary>
	class SqlHyperVServerComparer : IComparer<SqlHyperVServer>
	{
		/// <summary>
		/// This function is used to do a direct comparison between two different hyperv servers.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(SqlHyperVServer x, SqlHyperVServer y)
		{
			try
			{
				if (x.name != y.name) return string.Compare(x.name, y.name);
			}
			catch { }
			return 0;
		}
	}
	/// <summary>
	/// This compare is used to return a direct comparison between two hyperv guest machines, by enabled state and then by element name.
	/// </summary>
	class SqlHyperVGuestComparer : IComparer<DataRow>
	{

		/// <summary>
		/// Sorts by enabled state in ascending number order, then by element name in lower case.
		/// Any exception makes the rows equal.
		/// </summary>
		public int Compare(DataRow x, DataRow y)
		{
			try
			{
				int xState = SQLiteDatabase.GetIntFromDataRow(x, @"enabledState");
				int yState = SQLiteDatabase.GetIntFromDataRow(y, @"enabledState");
				if (xState != yState)
				{
					// Subtracting the states works as an ordering only while the difference stays
					// within int range.
					return (xState - yState);
				}
				string xName = SQLiteDatabase.GetStringFromDataRow(x, @"elementName").ToLower();
				string yName = SQLiteDatabase.GetStringFromDataRow(y, @"elementName").ToLower();
				return string.Compare(xName, yName);
			}
			catch { }
			return 0;
		}
	}
}
