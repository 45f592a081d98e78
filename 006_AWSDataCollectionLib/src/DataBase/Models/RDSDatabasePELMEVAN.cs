/*
 * Row model for the RDSDatabasesPELMEVAN table, one RDS DB instance per row keyed by
 * DBInstanceIdentifier, holding cluster, engine, storage, status, maintenance, networking,
 * security-group and encryption settings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Amazon.RDS.Model;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("RDSDatabasesPELMEVAN")]
	public class RDSDatabasePELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set DBInstanceIdentifier as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string DBInstanceIdentifier { get; set; }
		public string DBClusterIdentifier { get; set; }
		/// <summary>
		/// Associated roles share one string column.
		/// </summary>
		public string AssociatedRoles { get; set; }
		public string Engine { get; set; }
		public string EngineVersion { get; set; }
		public string AvailabilityZone { get; set; }
		/// <summary>
		/// Storage sizes and Iops are ints; unassigned values stay 0.
		/// </summary>
		public int AllocatedStorage { get; set; }
		public string DBInstanceStatus { get; set; }
		public string ActivityStreamStatus { get; set; }
		public string PreferredMaintenanceWindow { get; set; }
		/// <summary>
		/// VPC security groups and security groups below each collapse into one string column.
		/// </summary>
		public string VpcSecurityGroups { get; set; }
		public bool MultiAZ { get; set; }
		public string StorageType { get; set; }
		public int MaxAllocatedStorage { get; set; }
		public int Iops { get; set; }
		public string SecurityGroups { get; set; }
		public string DBSubnetGroupName { get; set; }
		/// <summary>
		/// A bool only, so what the pending changes are is not stored.
		/// </summary>
		public bool PendingChanges { get; set; }
		public string CharacterSetName { get; set; }
		public string OptionGroup { get; set; }
		/// <summary>
		/// Non-nullable; DateTime.MinValue when never assigned.
		/// </summary>
		public DateTime Created { get; set; }
		public bool Encrypted { get; set; }
		public int PromotionTier { get; set; }


	}
}
