using System;
using System.ComponentModel.DataAnnotations.Schema;
using Amazon.EC2.Model;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2NatGatewaysPELMEVAN")]
	public class EC2NatGatewayPELMEVAN
	{

		//Since our database does not have an "Index" column"
		//Set NatGatewayID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string NatGatewayID { get; set; }
		public string ConnectivityType { get; set; }
		public string State { get; set; }
		public string ElasticIpAddress { get; set; }
		public string PrivateIpAddress { get; set; }
		public string NetworkInterfaceID { get; set; }
		public string VpcID { get; set; }
		public string SubnetID { get; set; }
		public DateTime Created { get; set; }
		public DateTime DeleteTime { get; set; }
	}
}
