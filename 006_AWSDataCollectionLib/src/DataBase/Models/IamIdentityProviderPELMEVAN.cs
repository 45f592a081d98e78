using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("IAMIdentityProvidersPELMEVAN")]
	public class IamIdentityProviderPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set ARN as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string ARN { get; set; }
		public string Type { get; set; }
		public DateTime ValidUntil { get; set; }
		public DateTime Created { get; set; }
	}
}
