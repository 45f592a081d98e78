using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	// PELMEVAN means "Ready For Transfer"
	// This class serves, both as a working class, and will serve as the basis for a table in the database
	[Table("AccountsPELMEVAN")]
	public class AccountPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set AccountID as the table key
		[System.ComponentModel.DataAnnotations.Key]

		public string AccountID { get; set; }

	}
}
