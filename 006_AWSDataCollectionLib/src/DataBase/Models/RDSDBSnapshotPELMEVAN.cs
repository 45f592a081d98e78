/*
 * Row model for the RDSDBSnapshotsPELMEVAN table, one RDS snapshot per row keyed by DBSnapshotArn,
 * with source instance, timings, status, engine, storage, network and encryption settings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("RDSDBSnapshotsPELMEVAN")]
	public class RDSDBSnapshotPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set DBSnapshotArn as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string DBSnapshotArn { get; set; }
		public string DBInstanceIdentifier { get; set; }
		/// <summary>
		/// Snapshot and instance creation times are non-nullable and fall back to DateTime.MinValue
		/// if unassigned.
		/// </summary>
		public DateTime SnapshotCreateTime { get; set; }
		public DateTime InstanceCreateTime { get; set; }
		public string Status { get; set; }
		/// <summary>
		/// Whole-number progress in an int, unlike the text Progress of EC2 snapshots.
		/// </summary>
		public int PercentProgress { get; set; }
		public string Engine { get; set; }
		public string VpcID { get; set; }
		public string SnapshotType { get; set; }
		public int AllocatedStorage { get; set; }
		public string AvailabilityZone { get; set; }
		public string StorageType { get; set; }
		public int Port { get; set; }
		public bool Encrypted { get; set; }
		public string Timezone { get; set; }
		/// <summary>
		/// A third non-nullable timestamp, separate from SnapshotCreateTime.
		/// </summary>
		public DateTime SnapshotDatabaseTime { get; set; }
	}
}
