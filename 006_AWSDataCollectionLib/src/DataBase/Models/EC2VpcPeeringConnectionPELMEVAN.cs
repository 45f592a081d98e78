/*
 * Row model for the EC2VpcPeeringConnectionsPELMEVAN table, one peering connection per row keyed
 * by its ID, with requester and accepter VPC, CIDR, owner and region side by side.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2VpcPeeringConnectionsPELMEVAN")]
	public class EC2VpcPeeringConnectionPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set VpcPeeringConnectionID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string VpcPeeringConnectionID { get; set; }
		public string Status { get; set; }
		public string RequesterVpcID { get; set; }
		public string AccepterVpcID { get; set; }
		public string RequesterCIDR { get; set; }
		public string AccepterCIDR { get; set; }
		public string RequesterOwnerID { get; set; }
		public string AccepterOwnerID { get; set; }
		public string RequesterRegion { get; set; }
		public string AccepterRegion { get; set; }
		/// <summary>
		/// Non-nullable; if never set it stays DateTime.MinValue.
		/// </summary>
		public DateTime Expiration { get; set; }
	}
}
