using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2SecurityGroupsPELMEVAN")]
	public class EC2SecurityGroupPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set GroupID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string GroupID { get; set; }

		public string GroupName { get; set;}

		public string Description { get; set;}

		public string VpcID { get; set; }

		public string OwnerID { get; set; }
		public int InboundRuleCount { get; set;}
		public int OutboundRuleCount { get; set;}
		
	}
}
