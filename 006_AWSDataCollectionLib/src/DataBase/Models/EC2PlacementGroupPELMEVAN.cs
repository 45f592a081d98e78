using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2PlacementGroupsPELMEVAN")]
	public class EC2PlacementGroupPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set GroupID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string GroupID { get; set; }
		public string GroupName { get; set; }
		public string Strategy { get; set; }
		public string State { get; set; }
		public int PartitionCount { get; set; }
		public string GroupArn { get; set; }
	}
}
