/*
 * Row model for the EC2VpnConnectionsPELMEVAN table, one site-to-site VPN connection per row keyed
 * by VpnConnectionID, recording its gateways, category, type and tunnel options.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2VpnConnectionsPELMEVAN")]
	public class EC2VpnConnectionPELMEVAN
	{

		//Since our database does not have an "Index" column"
		//Set VpnConnectionID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string VpnConnectionID { get; set; }
		/// <summary>
		/// State, gateway IDs and type are plain strings; an unassigned one stays null.
		/// </summary>
		public string State { get; set; }
		public string VpnGatewayID { get; set; }
		public string TransitGatewayID { get; set; }
		public string CustomerGatewayID { get; set; }
		public string Category { get; set; }
		public string Type { get; set; }
		public string TunnelInsideIpVersion { get; set; }
		/// <summary>
		/// Bool flags default to false when not assigned.
		/// </summary>
		public bool EnableAcceleration { get; set; }
		/// <summary>
		/// Local and remote networks get separate IPv4 and IPv6 CIDR columns, four in total.
		/// </summary>
		public string LocalIPv4NetworkCidr { get; set; }
		public string LocalIPv6NetworkCidr { get; set; }
		public string RemoteIPv4NetworkCidr { get; set; }
		public string RemoteIPv6NetworkCidr { get; set; }
		public bool StaticRoutesOnly { get; set; }

	}
}
