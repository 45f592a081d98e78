using System.Collections.Generic;
using System.Security.Principal;
using System.Security.AccessControl;

namespace NetworkAssessment
{
    /// <summary>
    /// One policy name and its value, with the computers affected.
    /// </summary>
    public class PolicySettingRow
	{
		public string policy = "";
		public string setting = "";
        //for domain GPO we just need the ipaddresses of the systems affected
        //(because this is tied to a physical computer)
        public List<string> computerList = new List<string>();

		public PolicySettingRow()
		{ }
	}
}
