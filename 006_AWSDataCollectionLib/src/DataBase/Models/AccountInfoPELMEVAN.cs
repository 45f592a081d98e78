using System.ComponentModel.DataAnnotations.Schema;
using Amazon.Account.Model;

namespace AWSDataCollectionLib.DataBase.Models
{
	// PELMEVAN means "Ready For Transfer"
	// This class serves as both as a working class, and will serve as the basis for a table in the database
	[Table("AccountInfoPELMEVAN")]
	public class AccountInfoPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set FullName as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string FullName { get; set; }
		public string Address { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string PostalCode { get; set; }
		public string CountryCode { get; set; }
		public string PhoneNumber { get; set; }
		public string CompanyName { get; set; }
		public string WebsiteUrl { get; set; }
		public string ContactType { get; set; }
	}

}
