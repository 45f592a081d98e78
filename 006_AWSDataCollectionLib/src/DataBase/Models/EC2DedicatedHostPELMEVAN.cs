/*
 * Row model for the EC2DedicatedHostsPELMEVAN table, one EC2 dedicated host per row keyed by
 * HostID, with zone, instance family and type, reservation, owner and placement settings held as
 * strings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2DedicatedHostsPELMEVAN")]
	public class EC2DedicatedHostPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set HostID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string HostID { get; set; }
		public string AvailabilityZone { get; set; }
		public string AvailabilityZoneId { get; set; }
		public string State { get; set; }
		public string InstanceFamily { get; set; }
		public string InstanceType { get; set; }
		public string HostReservationID { get; set; }
		public string OutpostARN { get; set; }
		public string OwnerID { get; set; }
		public string AutoPlacement { get; set; }
		public string HostRecovery { get; set; }
		/// <summary>
		/// Non-nullable, so if never assigned it holds default(DateTime), DateTime.MinValue.
		/// </summary>
		public DateTime AllocationTime { get; set; }
		
	}
}
