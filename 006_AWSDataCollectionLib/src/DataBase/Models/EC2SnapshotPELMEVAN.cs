/*
 * Row model for the EC2SnapshotsPELMEVAN table, one EBS snapshot per row keyed by SnapshotID, with
 * size, storage tier, state, timing, source volume, owner and encryption details.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("EC2SnapshotsPELMEVAN")]
	public class EC2SnapshotPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set SnapshotID as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string SnapshotID { get; set; }
		/// <summary>
		/// Whole number in an int column.
		/// </summary>
		public int VolumeSize { get; set; }
		public string Description { get; set; }
		public string StorageTier { get; set; }
		public string State { get; set; }
		public DateTime StartTime { get; set; }
		/// <summary>
		/// Progress is held as text, not a number.
		/// </summary>
		public string Progress { get; set; }
		/// <summary>
		/// Non-nullable, so a snapshot left without this value keeps DateTime.MinValue.
		/// </summary>
		public DateTime RestoreExpiryTime { get; set; }
		public string VolumeID { get; set; }
		public string OwnerID { get; set; }
		public string OwnerAlias { get; set; }
		public bool Encrypted { get; set; }
		public string KmsKeyID { get; set; }
		public string OutpostArn { get; set; }


		
	}
}
