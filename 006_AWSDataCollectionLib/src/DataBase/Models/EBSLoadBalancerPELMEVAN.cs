using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EBSLoadBalancersPELMEVAN")]
	public class EBSLoadBalancerPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set LoadBalancerArn as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string LoadBalancerArn { get; set; }
		public string LoadBalancerName { get; set; }
		public string DNSName { get; set; }
		public string State { get; set; }
		public string VpcID { get; set; }
		public string AvailabilityZones { get; set; }
		public string Type { get; set; }
		public DateTime CreatedTime { get; set; }

	}
}
