using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	// PELMEVAN means "Ready For Transfer"
	// This class serves both as a working class, and will serve as the basis for a table in the database
	[Table("EC2AddressesPELMEVAN")]
	public class EC2AddressPELMEVAN
	{

		//Since our database does not have an "Index" column"
		//Set AllocationId as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string AllocationId { get; set; }
		public string AssociationId { get; set; }
		public string Scope { get; set; }
		public string InstanceId { get; set; }
		public string NetworkBorderGroup { get; set; }
		public string NetworkInterfaceId { get; set; }
		public string NetworkInterfaceOwnerId { get; set; }
		public string PrivateIpAddress { get; set; }
		public string PublicIp { get; set; }
		public string PublicIpv4Pool { get; set; }
		public string CustomerOwnedIp { get; set; }
		public string CustomerOwnedIpv4Pool { get; set; }
		
	}
}
