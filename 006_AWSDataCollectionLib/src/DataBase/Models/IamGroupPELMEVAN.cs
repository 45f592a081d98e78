using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("IamGroupsPELMEVAN")]
	public class IamGroupPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set GroupId as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string GroupId { get; set; }
		public string GroupName { get; set; }
		public string Path { get; set; }
		public DateTime CreateDate { get; set; }
		public string Arn { get; set; }

	}
}
