/*
 * Row model for the EC2InstancesPELMEVAN table, one EC2 instance per row keyed by InstanceId,
 * holding image, type, key, addresses, DNS names, state, subnet and VPC.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2InstancesPELMEVAN")]
	public class EC2InstancePELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set InstanceId as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string InstanceId { get; set; }
		public string Architecture { get; set; }
		public string ImageId { get; set; }
		public string InstanceLifeCycle { get; set; }
		public string InstanceType { get; set; }
		public string Ipv6Address { get; set; }
		public string KeyName { get; set; }
		/// <summary>
		/// Non-nullable DateTime; an unassigned value stays DateTime.MinValue.
		/// </summary>
		public DateTime LaunchTime { get; set; }
		public string PrivateDnsName { get; set; }
		public string PrivateIpAddress { get; set; }
		public string PublicDnsName { get; set; }
		public string PublicIpAddress { get; set; }
		public string State { get; set; }
		public string SubnetId { get; set; }
		public string VpcId { get; set; }
		/// <summary>
		/// Security groups are flattened into two string columns, names here and IDs below, instead
		/// of a separate table.
		/// </summary>
		public string SecurityGroupNames { get; set; }
		public string SecurityGroupIDs { get; set; }
		/// <summary>
		/// Kept as a string column, not a bool.
		/// </summary>
		public string Monitoring { get; set; }

	}
}
