/*
 * Converts AWS SDK RDS results (DB instances, reserved DB instances and DB snapshots) into the
 * library's PELMEVAN database models. Each public method takes a list of SDK objects and maps
 * every element through a private single-item converter, returning a new list in the same order.
 * Most fields are copied one to one. List-valued SDK properties are flattened into one
 * comma-separated string through UtilityHelperAdapters.ListToString.
 */
using AWSDataCollectionLib.DataBase.Models;
using System.Collections.Generic;
using System.Linq;

namespace AWSDataCollectionLib.DataBase.Adapters
{
    /// <summary>
    /// Stateless mapper, so any thread may call it at any time.
    /// </summary>
    public static class AdapterRDS2PELMEVAN
    {
        /// <summary>
        /// Projects each SDK instance with ConvertInstance, so the output has exactly one model per
        /// input and keeps the input order. An empty list gives an empty list.
        /// </summary>
        public static List<RDSDatabasePELMEVAN> ConvertInstances(List<Amazon.RDS.Model.DBInstance> instances)
        {
            return instances.Select(i=> ConvertInstance(i)).ToList();
        }

        /// <summary>
        /// Builds one instance model. Only DBSubnetGroup is accessed with a null-conditional, so an
        /// instance without a subnet group stores null for DBSubnetGroupName.
        /// </summary>
        static RDSDatabasePELMEVAN ConvertInstance(Amazon.RDS.Model.DBInstance instance) => 
            new()
            {
                DBInstanceIdentifier = instance.DBInstanceIdentifier,
                DBClusterIdentifier = instance.DBClusterIdentifier,
                AssociatedRoles = UtilityHelperAdapters.ListToString(instance.AssociatedRoles.Select(i => i.RoleArn).ToList()),
                Engine = instance.Engine,
                EngineVersion = instance.EngineVersion,
                AvailabilityZone = instance.AvailabilityZone,
                AllocatedStorage = instance.AllocatedStorage,
                MaxAllocatedStorage = instance.MaxAllocatedStorage,
                DBInstanceStatus = instance.DBInstanceStatus,
                ActivityStreamStatus = instance.ActivityStreamStatus,
                MultiAZ = instance.MultiAZ,
                StorageType = instance.StorageType,
                Iops = instance.Iops,
                SecurityGroups = UtilityHelperAdapters.ListToString(instance.DBSecurityGroups.Select(sg => sg.DBSecurityGroupName).ToList()),
                DBSubnetGroupName = instance.DBSubnetGroup?.DBSubnetGroupName,
                PendingChanges = instance.PendingModifiedValues is null,
                CharacterSetName = instance.CharacterSetName,
                OptionGroup = UtilityHelperAdapters.ListToString(instance.OptionGroupMemberships.Select(sg => sg.OptionGroupName).ToList()),
                Created = instance.InstanceCreateTime,
                Encrypted = instance.StorageEncrypted,
                PromotionTier = instance.PromotionTier
            };

        /// <summary>
        /// Passes ConvertReservedInstance as a method group and keeps one model per reservation, in
        /// input order.
        /// </summary>
        public static List<RDSReservedDBInstancePELMEVAN> ConvertReservedInstances(List<Amazon.RDS.Model.ReservedDBInstance> reservedDBs)
        {
            return reservedDBs.Select(ConvertReservedInstance).ToList();
        }

        static RDSReservedDBInstancePELMEVAN ConvertReservedInstance(Amazon.RDS.Model.ReservedDBInstance reservedDB) => 
            new()
        {
                ReservedDBInstanceId = reservedDB.ReservedDBInstanceId,
                ProductDescription = reservedDB.ProductDescription,
                DBInstanceClass = reservedDB.DBInstanceClass,
                OfferingType = reservedDB.OfferingType,
                State = reservedDB.State,
                MultiAZ = reservedDB.MultiAZ,
                StartTime = reservedDB.StartTime,
                DurationInSeconds = reservedDB.Duration,
                DBInstanceCount = reservedDB.DBInstanceCount
            };

        /// <summary>
        /// Maps each snapshot one to one with ConvertSnapshot and returns the new list in input
        /// order.
        /// </summary>
        public static List<RDSDBSnapshotPELMEVAN> ConvertSnapshots(List<Amazon.RDS.Model.DBSnapshot> snapshots)
        {
            return snapshots.Select(ConvertSnapshot).ToList();
        }

        /// <summary>
        /// Straight field copy. No value is joined, defaulted or converted here.
        /// </summary>
        static RDSDBSnapshotPELMEVAN ConvertSnapshot(Amazon.RDS.Model.DBSnapshot snapshot) =>
            new()
            {
                DBSnapshotArn = snapshot.DBSnapshotArn,
                DBInstanceIdentifier = snapshot.DBInstanceIdentifier,
                SnapshotCreateTime = snapshot.SnapshotCreateTime,
                InstanceCreateTime = snapshot.InstanceCreateTime,
                Status = snapshot.Status,
                PercentProgress = snapshot.PercentProgress,
                Engine = snapshot.Engine,
                VpcID = snapshot.VpcId,
                SnapshotType = snapshot.SnapshotType,
                AllocatedStorage = snapshot.AllocatedStorage,
                StorageType = snapshot.StorageType,
                AvailabilityZone = snapshot.AvailabilityZone,
                Port = snapshot.Port,
                Encrypted = snapshot.Encrypted,
                Timezone = snapshot.Timezone,
                SnapshotDatabaseTime = snapshot.SnapshotDatabaseTime
            };
    }
}
