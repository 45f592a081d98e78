using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	// PELMEVAN means "Ready For Transfer"
	// This class serves as both as a working class, and will serve as the basis for a table in the database
	[Table("EC2VpcsPELMEVAN")]
	public class EC2VpcPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set VpcId as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string VpcId { get; set; }
		public string State { get; set; }
		public string IPv4CidrBlocks { get; set; }
		public string IPv6CidrBlocks { get; set; }
		public string DhcpOptionsID { get; set; }
		public string Tenancy { get; set; }
		public bool IsDefault { get; set; }
		public string OwnerID { get; set; }
		
	}

}
