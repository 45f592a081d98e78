using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	// PELMEVAN means "Ready For Transfer"
	// This class serves both as a working class, and will serve as the basis for a table in the database
	[Table("EC2SubnetsPELMEVAN")]
	public class EC2SubnetPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set SubnetID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string SubnetID { get; set; }
		public string SubnetARN { get; set; }
		public string State { get; set; }
		public string VpcID { get; set; }
		public string OutpostARN { get; set; }
		public string Ipv4CidrBlock { get; set; }
		public string Ipv6CidrBlock { get; set; }
		public int AvailableIpv4AddressCount { get; set; }
		public string AvailabilityZoneID { get; set; }
		public string AvailabilityZone { get; set; }
		public bool IsDefaultForAZ { get; set; }
		public bool MapPublicIpOnLaunch { get; set; }	
	}
}
