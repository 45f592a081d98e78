/*
 * Row model for the EC2VolumesPELMEVAN table, one EBS volume per row keyed by VolumeID, holding
 * type, size, performance, source snapshot, zone, state, attachments and encryption.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2VolumesPELMEVAN")]
	public class EC2VolumePELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set VolumeID as the table key
		[System.ComponentModel.DataAnnotations.Key]

		public string VolumeID { get; set; }
		public string OutpostARN { get; set; }
		public string VolumeType { get; set; }
		public int Size { get; set; }
		public int Iops { get; set; }
		public int ThroughPut { get; set; }
		public string SnapshotID { get; set; }
		public DateTime Created { get; set; }
		public string AvailabilityZone { get; set; }
		public string State { get; set; }
		/// <summary>
		/// All attachments of a volume share this one string column.
		/// </summary>
		public string AttachmentsByInstanceID { get; set; }
		public bool Encrypted { get; set; }
		public string KMSKeyID { get; set; }
	}
}
