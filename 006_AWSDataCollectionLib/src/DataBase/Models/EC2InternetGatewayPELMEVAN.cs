using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2InternetGatewaysPELMEVAN")]
	public class EC2InternetGatewayPELMEVAN
	{

		//Since our database does not have an "Index" column"
		//Set InternetGatewayID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string InternetGatewayID { get; set; }
		public string OwnerID { get; set; }
		public string VpcID { get; set; }
		public string State { get; set; }
	}
}
