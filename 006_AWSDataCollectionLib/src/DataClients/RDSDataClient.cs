/*
 * Reads RDS database instances, reserved instances and snapshots, either through one injected RDS
 * client or across every region in a supplied list. Each per-client reader is a single describe
 * call that returns the list from its response. The all-regions readers hand a per-client reader
 * to a generic helper. On first use the helper builds one client per region and caches the set. It
 * starts the reader against every client at once and flattens the per-region lists into one list,
 * in region order.
 */
using Amazon.EC2.Model;
using Amazon.RDS;
using Amazon.RDS.Model;
using Amazon.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    public class RDSDataClient : IRDSDataClient
    {
        private IAmazonRDS _client;
        private BasicAWSCredentials _credentials;
        private List<IAmazonRDS> _clients = new List<IAmazonRDS>();
        private List<Region> _regions = new List<Region>();
        /// <summary>
        /// Only this constructor fills the region list; an instance built with the other one throws
        /// from any all-regions reader.
        /// </summary>
        public RDSDataClient(IAmazonRDS amazonRDS, BasicAWSCredentials basicAWSCredentials, List<Region> regions)
        {
            _client = amazonRDS;
            _credentials = basicAWSCredentials;
            _regions = regions;
        }
        public RDSDataClient(IAmazonRDS amazonRDS, BasicAWSCredentials basicAWSCredentials)
        {
            _client = amazonRDS;
            _credentials = basicAWSCredentials;
        }
        /// <summary>
        /// One describe call through the stored client, returning the instance list of that single
        /// response.
        /// </summary>
        public List<DBInstance> GetRDSInstances()
        {
            var dbInstancesResult = _client.DescribeDBInstances();
            return dbInstancesResult.DBInstances;
        }
        public async Task<List<DBInstance>> GetRDSInstancesAsync(CancellationToken token)
        {
            return await GetRDSInstancesAsync(_client, token);
        }
        public async Task<List<DBInstance>> GetRDSInstancesAsync(IAmazonRDS client, CancellationToken token)
        {
            var dbInstancesResult = await client.DescribeDBInstancesAsync(token);
            return dbInstancesResult.DBInstances;
        }
        /// <summary>
        /// Passing the method group picks the overload taking a client and token, which matches the
        /// helper's delegate type.
        /// </summary>
        public async Task<List<DBInstance>> GetRDSInstancesAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetRDSInstancesAsync, token);
        }
        
        public async Task<List<ReservedDBInstance>> GetReservedDBInstancesAsync(CancellationToken token)
        {
            return await GetReservedDBInstancesAsync(_client, token);
        }
        private async Task<List<ReservedDBInstance>> GetReservedDBInstancesAsync(IAmazonRDS client, CancellationToken token)
        {
            var results = await client.DescribeReservedDBInstancesAsync(token);
            return results.ReservedDBInstances;
        }
        public async Task<List<ReservedDBInstance>> GetReservedDBInstancesAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetReservedDBInstancesAsync, token);
        }
       
        public async Task<List<DBSnapshot>> GetDBSnapshotsAsync(CancellationToken token)
        {
            return await GetDBSnapshotsAsync(_client, token);
        }
        private async Task<List<DBSnapshot>> GetDBSnapshotsAsync(IAmazonRDS client, CancellationToken token)
        {
            var results = await client.DescribeDBSnapshotsAsync(token);
            return results.DBSnapshots;
        }
        public async Task<List<DBSnapshot>> GetDBSnapshotsAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetDBSnapshotsAsync, token);
        }
        /// <summary>
        /// Builds the per-region clients on the first call and returns the same cached list on
        /// later ones. Three regions give three clients. When nothing is cached and the region list
        /// is empty, it throws instead of returning an empty set.
        /// </summary>
        private List<IAmazonRDS> GetClients()
        {
            if (_clients.Count>0)
            {
                return _clients;
            }
            if (_regions.Count == 0)
            {
                throw new Exception("Regions not initialized, Cant collect DBinstances from All regions");
            }
            foreach (Region region in _regions)
            {
                // Each client is built from the stored credentials and the region's system name,
                // independent of the injected client.
                AmazonRDSClient ec2 = new AmazonRDSClient(_credentials, Amazon.RegionEndpoint.GetBySystemName(region.RegionName));
                _clients.Add(ec2);
            }
            return _clients;
           
        }

        /// <summary>
        /// Starts the reader on every client before awaiting any of them, so the regions are
        /// queried concurrently. For two regions returning 3 and 0 instances, the result is one
        /// list of 3. If any region's task faults, WhenAll throws and no region's results are
        /// returned.
        /// </summary>
        private async Task<List<T>> GetGenericCollectionAllRegions<T>(Func<IAmazonRDS,CancellationToken, Task<List<T>>> func, CancellationToken token)
        {
            List<IAmazonRDS> clients = GetClients();
            List<Task<List<T>>> taskResults = new List<Task<List<T>>>();
            foreach (IAmazonRDS client in clients)
            {
                taskResults.Add(func.Invoke(client, token));
            }
            // WhenAll yields results in the order the tasks were added, so the flattened list
            // keeps the order of the region list.
            List<List<T>> result =  (await Task.WhenAll(taskResults)).ToList();
            return result.SelectMany(x=>x).ToList();
        }
    }
}
