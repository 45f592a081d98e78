using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2KeyPairsPELMEVAN")]
	public class EC2KeyPairPELMEVAN
	{

		//Since our database does not have an "Index" column"
		//Set KeyPairID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string KeyPairID { get; set; }
		public string KeyName { get; set; }
		public string FingerPrint { get; set; }
		public DateTime CreateTime { get; set; }
		public string Type { get; set; }
	}

}
