/*
 * Contract for reading RDS DB snapshots, DB instances and reserved DB instances, each async in a
 * single-call form and an all-regions form. The results feed the RDS adapters.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Amazon.RDS;
using Amazon.RDS.Model;

namespace AWSDataCollectionLib.DataClients
{
    public interface IRDSDataClient
    {
        Task<List<DBSnapshot>> GetDBSnapshotsAllRegionsAsync(CancellationToken token);
        Task<List<DBSnapshot>> GetDBSnapshotsAsync(CancellationToken token);
        /// <summary>
        /// The only synchronous member here. It covers DB instances only.
        /// </summary>
        List<DBInstance> GetRDSInstances();
        Task<List<DBInstance>> GetRDSInstancesAllRegionsAsync(CancellationToken token);
        Task<List<DBInstance>> GetRDSInstancesAsync(CancellationToken token);
        Task<List<ReservedDBInstance>> GetReservedDBInstancesAllRegionsAsync(CancellationToken token);
        Task<List<ReservedDBInstance>> GetReservedDBInstancesAsync(CancellationToken token);
    }
}
