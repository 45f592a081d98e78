// Stand-in for the AWSSDK.RDS model classes (package not served): the members that 006 reads.
using System;
using System.Collections.Generic;

namespace Amazon.RDS.Model
{
    public class DescribeDBInstancesResponse { public List<DBInstance> DBInstances { get; set; } = new List<DBInstance>(); }
    public class DBInstance
    {
        public string DBInstanceIdentifier { get; set; }
        public string DBClusterIdentifier { get; set; }
        public List<DBInstanceRole> AssociatedRoles { get; set; } = new List<DBInstanceRole>();
        public string Engine { get; set; }
        public string EngineVersion { get; set; }
        public string AvailabilityZone { get; set; }
        public int AllocatedStorage { get; set; }
        public int MaxAllocatedStorage { get; set; }
        public string DBInstanceStatus { get; set; }
        public string ActivityStreamStatus { get; set; }
        public bool MultiAZ { get; set; }
        public string StorageType { get; set; }
        public int Iops { get; set; }
        public List<DBSecurityGroupMembership> DBSecurityGroups { get; set; } = new List<DBSecurityGroupMembership>();
        public DBSubnetGroup DBSubnetGroup { get; set; }
        public PendingModifiedValues PendingModifiedValues { get; set; }
        public string CharacterSetName { get; set; }
        public List<OptionGroupMembership> OptionGroupMemberships { get; set; } = new List<OptionGroupMembership>();
        public DateTime InstanceCreateTime { get; set; }
        public bool StorageEncrypted { get; set; }
        public int PromotionTier { get; set; }
    }
    public class DBInstanceRole { public string RoleArn { get; set; } }
    public class DBSecurityGroupMembership { public string DBSecurityGroupName { get; set; } }
    public class DBSubnetGroup { public string DBSubnetGroupName { get; set; } }
    public class PendingModifiedValues { }
    public class OptionGroupMembership { public string OptionGroupName { get; set; } }

    public class DescribeReservedDBInstancesResponse { public List<ReservedDBInstance> ReservedDBInstances { get; set; } = new List<ReservedDBInstance>(); }
    public class ReservedDBInstance
    {
        public string ReservedDBInstanceId { get; set; }
        public string ProductDescription { get; set; }
        public string DBInstanceClass { get; set; }
        public string OfferingType { get; set; }
        public string State { get; set; }
        public bool MultiAZ { get; set; }
        public DateTime StartTime { get; set; }
        public int Duration { get; set; }
        public int DBInstanceCount { get; set; }
    }

    public class DescribeDBSnapshotsResponse { public List<DBSnapshot> DBSnapshots { get; set; } = new List<DBSnapshot>(); }
    public class DBSnapshot
    {
        public string DBSnapshotArn { get; set; }
        public string DBInstanceIdentifier { get; set; }
        public DateTime SnapshotCreateTime { get; set; }
        public DateTime InstanceCreateTime { get; set; }
        public string Status { get; set; }
        public int PercentProgress { get; set; }
        public string Engine { get; set; }
        public string VpcId { get; set; }
        public string SnapshotType { get; set; }
        public int AllocatedStorage { get; set; }
        public string AvailabilityZone { get; set; }
        public string StorageType { get; set; }
        public int Port { get; set; }
        public bool Encrypted { get; set; }
        public string Timezone { get; set; }
        public DateTime SnapshotDatabaseTime { get; set; }
    }
}
