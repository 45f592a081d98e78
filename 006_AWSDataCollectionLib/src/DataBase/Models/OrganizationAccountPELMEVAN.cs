/*
 * Plain holder for an organization's ID and management account details, with no Table or Key
 * attributes.
 */
namespace AWSDataCollectionLib.DataBase.Models
{
	public class OrganizationAccountPELMEVAN
	{
		public string OrganizationID { get; set; }
		public string MasterAccountID { get; set; }
		public string MasterAccountARN { get; set; }
		public string MasterAccountEmail { get; set; }
	}
}
