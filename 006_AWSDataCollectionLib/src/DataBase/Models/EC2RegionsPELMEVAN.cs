using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2RegionsPELMEVAN")]
	public class EC2RegionsPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set RegionName as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string RegionName { get; set; }
		public string EndPoint { get; set; }
		public string Status { get; set;}

	}
}
