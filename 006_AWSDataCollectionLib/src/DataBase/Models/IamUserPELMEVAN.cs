using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("IamUsersPELMEVAN")]
	public class IamUserPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set UserId as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string UserId { get; set; }
		public string Arn { get; set; }
		public DateTime CreateDate { get; set; }
		public DateTime PasswordLastUsed { get; set; }
		public string Path { get; set; }
		public string UserName { get; set; }
	}

}
