/*
 * Collects EC2 resources, such as instances, VPCs, volumes, subnets and gateways, either through
 * one client or across every region the local client reports. Most resource types follow the same
 * shape. A method that takes an explicit IAmazonEC2 client does the fetching, paging by NextToken
 * where it loops. A token-only overload runs that method against the local client. An all-regions
 * method passes the client-taking method to GetGenericCollectionAllRegions, which builds or reuses
 * a cached list of per-region clients, calls the method on each client concurrently and flattens
 * the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Amazon.EC2;
using Amazon.EC2.Model;
using EC2Instance = Amazon.EC2.Model.Instance;
using SGGroup = Amazon.EC2.Model.SecurityGroup;
using System.Threading;
using Amazon.Runtime;
using Volume = Amazon.EC2.Model.Volume;

namespace AWSDataCollectionLib.DataClients
{
    public class EC2DataClient : IEC2DataClient
    {
        /// <summary>
        /// Page size sent as MaxResults, only by the async instance and VPC methods; the other
        /// paged calls set no limit.
        /// </summary>
        private readonly int _maxResultsPerRequest = 500;
        /// <summary>
        /// Client used by every token-only and synchronous method, and by GetRegions for region
        /// discovery.
        /// </summary>
        private IAmazonEC2 _clientLocal;
        /// <summary>
        /// Per-region client cache: once it holds any client, GetAllClientsAllRegions returns it as
        /// is and never queries regions again.
        /// </summary>
        private List<IAmazonEC2> _clients = new List<IAmazonEC2>();
        /// <summary>
        /// Each per-region client built in GetAllClientsAllRegions is created from these
        /// credentials, not from the local client.
        /// </summary>
        private readonly BasicAWSCredentials _credentials;

        /// <summary>
        /// Starts with an empty client cache, so the first all-regions call discovers regions
        /// through the given client.
        /// </summary>
        public EC2DataClient(IAmazonEC2 client, BasicAWSCredentials awsCredentials)
        {
            _clientLocal = client;
            _credentials = awsCredentials;
        }

        /// <summary>
        /// Stores the given list itself as the cache. If it already holds clients, region discovery
        /// is skipped. If it is empty, discovered clients are appended to the caller's list.
        /// </summary>
        public EC2DataClient(IAmazonEC2 client, BasicAWSCredentials awsCredentials, List<IAmazonEC2> clients)
        {
            _clientLocal = client;
            _credentials = awsCredentials;
            _clients = clients;
        }


        /// <summary>
        /// Feeds each response's NextToken back into the same request object until the service
        /// returns none. For example, 1,200 instances returned in full pages of 500 take three
        /// calls (500, 500, 200).
        /// </summary>
        public async Task<List<EC2Instance>> GetEC2InstancesAsync(IAmazonEC2 client, CancellationToken token)
        {
            DescribeInstancesRequest describeInstancesRequest = new DescribeInstancesRequest();
            describeInstancesRequest.MaxResults = _maxResultsPerRequest;

            List<EC2Instance> instances = new List<EC2Instance>();

            // The do-while sends the first request even though NextToken starts out null.
            do
            {
                var result = await client.DescribeInstancesAsync(describeInstancesRequest);

                // Each page groups instances by reservation, so they are flattened before being
                // appended.
                instances.AddRange(GetInstancesFromPage(result));

                describeInstancesRequest.NextToken = result.NextToken;

            } while (describeInstancesRequest.NextToken is not null);

            return instances;
        }

        /// <summary>
        /// Single-region form over the local client; the result holds only that client's region.
        /// </summary>
        public async Task<List<EC2Instance>> GetEC2InstancesAsync(CancellationToken token)
        {
            return await GetEC2InstancesAsync(_clientLocal, token);
        }

        /// <summary>
        /// Synchronous variant that lets the SDK paginator follow NextToken instead of a manual
        /// loop; no MaxResults is set, so the page size is the service default.
        /// </summary>
        public List<EC2Instance> GetEC2Instances()
        {
            DescribeInstancesRequest describeInstancesRequest = new DescribeInstancesRequest();
            var paginator = _clientLocal.Paginators.DescribeInstances(describeInstancesRequest);

            List<EC2Instance> instances = new List<EC2Instance>();
            // Enumerating Responses is what issues the requests, one page at a time.
            foreach (var response in paginator.Responses)
            {
                instances.AddRange(GetInstancesFromPage(response));
            }
            return instances;
        }

        /// <summary>
        /// Passing the client-taking overload as the delegate lets the helper call it once per
        /// region client.
        /// </summary>
        public async Task<List<EC2Instance>> GetEC2InstancesAllRegionsAsync(CancellationToken token)
        {
            var result = await GetGenericCollectionAllRegions(GetEC2InstancesAsync, token);
            return result;
        }

        /// <summary>
        /// Collects every instance of every reservation in one response, in response order; a page
        /// with no reservations yields an empty list.
        /// </summary>
        private List<EC2Instance> GetInstancesFromPage(DescribeInstancesResponse describeInstancesResponse)
        {
            List<EC2Instance> instances = new List<EC2Instance>();

            foreach (var reservation in describeInstancesResponse.Reservations)
            {
                foreach (var item in reservation.Instances)
                {
                    instances.Add(item);
                }
            }
            return instances;
        }

        #region VPC
        /// <summary>
        /// Synchronous VPC listing through the local client's paginator, which follows NextToken
        /// across pages.
        /// </summary>
        public List<Vpc> GetVpcs()
        {
            DescribeVpcsRequest describeVpcsRequest = new DescribeVpcsRequest();
            var paginator = _clientLocal.Paginators.DescribeVpcs(describeVpcsRequest);

            List<Vpc> vpcs = new List<Vpc>();

            foreach (var response in paginator.Responses)
            {
                foreach (var item in response.Vpcs)
                {
                    vpcs.Add(item);
                }
            }

            return vpcs;
        }

        /// <summary>
        /// Same paging loop as the instance method, with MaxResults 500 and the token passed to
        /// each call.
        /// </summary>
        public async Task<List<Vpc>> GetVpcsAsync(IAmazonEC2 client, CancellationToken token)
        {
            DescribeVpcsRequest describeVpcsRequest = new DescribeVpcsRequest();
            describeVpcsRequest.MaxResults = _maxResultsPerRequest;
            List<Vpc> vpcs = new List<Vpc>();
            do
            {
                var result = await client.DescribeVpcsAsync(describeVpcsRequest, token);
                vpcs.AddRange(result.Vpcs);
                describeVpcsRequest.NextToken = result.NextToken;
            } while (describeVpcsRequest.NextToken is not null);

            return vpcs;
        }

        public async Task<List<Vpc>> GetVpcsAsync(CancellationToken token)
        {
            return await GetVpcsAsync(_clientLocal, token);
        }

        /// <summary>
        /// Returns VPCs from all region clients in one list, concatenated in the order the clients
        /// are cached.
        /// </summary>
        public async Task<List<Vpc>> GetAllVpcAllRegionsAsync(CancellationToken token)
        {
            var result = await GetGenericCollectionAllRegions(GetVpcsAsync, token);
            return result;
        }

        #endregion

        #region Elastic IP
        /// <summary>
        /// Makes one synchronous DescribeAddresses call and returns that response's list, without a
        /// paging loop.
        /// </summary>
        public List<Address> GetAddresses()
        {
            var result = _clientLocal.DescribeAddresses();
            return result.Addresses;
        }

        public async Task<List<Address>> GetAddressesAsync(CancellationToken token)
        {
            return await GetAddressesAsync(_clientLocal, token);
        }

        /// <summary>
        /// Single call without a request object, so no filters are applied.
        /// </summary>
        public async Task<List<Address>> GetAddressesAsync(IAmazonEC2 client, CancellationToken token)
        {
            var addresses = await client.DescribeAddressesAsync(token);
            return addresses.Addresses;
        }

        /// <summary>
        /// Elastic IPs of every region client, concatenated into one list.
        /// </summary>
        public async Task<List<Address>> GetAddressesAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetAddressesAsync, token); ;
        }
        #endregion
        #region Key pair
        public async Task<List<KeyPairInfo>> GetKeyPairInfosAsync(CancellationToken token)
        {
            return await GetKeyPairInfosAsync(_clientLocal, token);
        }
        /// <summary>
        /// One DescribeKeyPairs call per client, with no NextToken handling.
        /// </summary>
        private async Task<List<KeyPairInfo>> GetKeyPairInfosAsync(IAmazonEC2 client, CancellationToken token)
        {
            var keyPairs = await client.DescribeKeyPairsAsync(token);
            return keyPairs.KeyPairs;
        }
        public async Task<List<KeyPairInfo>> GetKeyPairInfosAsyncAllRegions(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetKeyPairInfosAsync, token);
        }
        #endregion

        #region Placement Group

        public async Task<List<PlacementGroup>> GetPlacementGroupsAsync(CancellationToken token)
        {
            return await GetPlacementGroupsAsync(_clientLocal, token);
        }

        /// <summary>
        /// One DescribePlacementGroups call per client, returning its list directly.
        /// </summary>
        private async Task<List<PlacementGroup>> GetPlacementGroupsAsync(IAmazonEC2 client, CancellationToken token)
        {
            var placementGroups = await client.DescribePlacementGroupsAsync(token);
            return placementGroups.PlacementGroups;
        }

        public async Task<List<PlacementGroup>> GetPlacementGroupsAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetPlacementGroupsAsync, token);
        }

        #endregion
        #region Snapshot
        public async Task<List<Snapshot>> GetSnapshotsAsync(CancellationToken token)
        {
            return await GetSnapshotsAsync(_clientLocal, token);
        }

        /// <summary>
        /// Lists snapshots page by page until NextToken comes back null.
        /// </summary>
        private async Task<List<Snapshot>> GetSnapshotsAsync(IAmazonEC2 client, CancellationToken token)
        {
            // The "self" owner filter limits results to snapshots owned by the calling account.
            // Without it, the service also returns public and shared snapshots the account can
            // see.
            var request = new DescribeSnapshotsRequest
            { OwnerIds = new List<string>() { "self" } };
            var results = new List<Snapshot>();
            do
            {
                var res = await client.DescribeSnapshotsAsync(request);

                // The token is stored before the page is appended; the order makes no difference,
                // since the response is already in hand.
                request.NextToken = res.NextToken;
                results.AddRange(res.Snapshots);
            }
            while (request.NextToken is not null);
            return results;
        }

        public async Task<List<Snapshot>> GetSnapshotsAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetSnapshotsAsync, token);
        }

        #endregion
        #region Dedicated Hosts

        public async Task<List<Host>> GetDedicatedHostsAsync(CancellationToken token)
        {
            return await GetDedicatedHostsAsync(_clientLocal, token);
        }

        /// <summary>
        /// Dedicated hosts are paged by NextToken; a region with no hosts gives one call and an
        /// empty list.
        /// </summary>
        private async Task<List<Host>> GetDedicatedHostsAsync(IAmazonEC2 client, CancellationToken token)
        {
            var request = new DescribeHostsRequest();
            var results = new List<Host>();
            do
            {
                var res = await client.DescribeHostsAsync(request, token);
                request.NextToken = res.NextToken;
                results.AddRange(res.Hosts);
            }
            while (request.NextToken is not null);
            return results;
        }

        public async Task<List<Host>> GetDedicatedHostsAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetDedicatedHostsAsync, token);
        }
        #endregion
        #region SG Groups
        public async Task<List<SGGroup>> GetSecurityGroupAsync(CancellationToken token)
        {
            return await GetSecurityGroupsAsync(_clientLocal, token);
        }

        /// <summary>
        /// Security groups are paged by NextToken, with the cancellation token forwarded on each
        /// call.
        /// </summary>
        private async Task<List<SGGroup>> GetSecurityGroupsAsync(IAmazonEC2 client, CancellationToken token)
        {
            var request = new DescribeSecurityGroupsRequest();
            var results = new List<SGGroup>();
            do
            {
                var result = await client.DescribeSecurityGroupsAsync(request, token);
                request.NextToken = result.NextToken;
                results.AddRange(result.SecurityGroups);
            } while (request.NextToken is not null);
            return results;
        }

        public async Task<List<SGGroup>> GetSecurityGroupsAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetSecurityGroupsAsync, token);
        }
        #endregion

        #region Volumes
        public async Task<List<Volume>> GetVolumesAsync(CancellationToken token)
        {
            return await GetVolumesAsync(_clientLocal, token);
        }

        /// <summary>
        /// One DescribeVolumes call per client, with its list returned as is.
        /// </summary>
        private async Task<List<Volume>> GetVolumesAsync(IAmazonEC2 client, CancellationToken token)
        {
            var result = await client.DescribeVolumesAsync(token);
            return result.Volumes;
        }

        public async Task<List<Volume>> GetVolumesAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetVolumesAsync, token);
        }

        #endregion
        #region NAT Gateways
        public async Task<List<NatGateway>> GetNatGatewaysAsync(CancellationToken token)
        {
            return await GetNatGatewaysAsync(_clientLocal, token);
        }

        /// <summary>
        /// NAT gateways are paged by NextToken, and each page's list is appended in order.
        /// </summary>
        private async Task<List<NatGateway>> GetNatGatewaysAsync(IAmazonEC2 client, CancellationToken token)
        {
            var request = new DescribeNatGatewaysRequest();
            var results = new List<NatGateway>();
            do
            {
                var res = await client.DescribeNatGatewaysAsync(request, token);
                request.NextToken = res.NextToken;
                results.AddRange(res.NatGateways);
            }
            while (request.NextToken is not null);
            return results;
        }

        public async Task<List<NatGateway>> GetNatGatewaysAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetNatGatewaysAsync, token);
        }

        #endregion
        #region Subnets
        public async Task<List<Subnet>> GetSubnetsAsync(CancellationToken token)
        {
            return await GetSubnetsAsync(_clientLocal, token);
        }
        /// <summary>
        /// Subnets are paged by NextToken, and each page is appended before the token advances.
        /// </summary>
        private async Task<List<Subnet>> GetSubnetsAsync(IAmazonEC2 client, CancellationToken token)
        {
            var request = new DescribeSubnetsRequest();
            var results = new List<Subnet>();
            do
            {
                var result = await client.DescribeSubnetsAsync(request, token);
                results.AddRange(result.Subnets);
                request.NextToken = result.NextToken;
            } while (request.NextToken is not null);
            return results;
        }

        public async Task<List<Subnet>> GetSubnetsAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetSubnetsAsync, token);
        }

        #endregion

        #region InternetGateways

        public async Task<List<InternetGateway>> GetInternetGatewayAsync(CancellationToken token)
        {
            return await GetInternetGatewayAsync(_clientLocal, token);
        }

        /// <summary>
        /// Internet gateways are paged the same way as subnets.
        /// </summary>
        private async Task<List<InternetGateway>> GetInternetGatewayAsync(IAmazonEC2 client, CancellationToken token)
        {
            var request = new DescribeInternetGatewaysRequest();
            var results = new List<InternetGateway>();
            do
            {
                var res = await client.DescribeInternetGatewaysAsync(request, token);
                results.AddRange(res.InternetGateways);
                request.NextToken = res.NextToken;
            }
            while (request.NextToken is not null);
            return results;
        }

        public async Task<List<InternetGateway>> GetInternetGatewaysAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetInternetGatewayAsync, token);
        }

        #endregion
        #region VPN Connections

        /// <summary>
        /// Get VPN Connections
        /// </summary>
        /// <returns>List of VpnConnections </returns>
        public async Task<List<VpnConnection>> GetVpnConnectionAsync(CancellationToken token)
        {
            return await GetVpnConnectionAsync(_clientLocal, token);
        }

        /// <summary>
        /// One DescribeVpnConnections call per client, with its list returned directly.
        /// </summary>
        private async Task<List<VpnConnection>> GetVpnConnectionAsync(IAmazonEC2 client, CancellationToken token)
        {
            var result = await client.DescribeVpnConnectionsAsync(token);
            return result.VpnConnections;
        }

        /// <summary>
        /// VPN connections from all region clients, concatenated into one list.
        /// </summary>
        public async Task<List<VpnConnection>> GetVpnConnectionAllRegoins(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions(GetVpnConnectionAsync, token);
        }

        #endregion
        #region VPC Peering Connections

        public async Task<List<VpcPeeringConnection>> GetVpcPeeringConnectionsAsync(CancellationToken token)
        {
            return await GetVpcPeeringConnectionsAsync(_clientLocal, token);
        }

        /// <summary>
        /// VPC peering connections are paged by NextToken.
        /// </summary>
        private async Task<List<VpcPeeringConnection>> GetVpcPeeringConnectionsAsync(IAmazonEC2 client, CancellationToken token)
        {
            var request = new DescribeVpcPeeringConnectionsRequest();
            var results = new List<VpcPeeringConnection>();
            do
            {
                var result = await client.DescribeVpcPeeringConnectionsAsync(request, token);
                results.AddRange(result.VpcPeeringConnections);
                request.NextToken = result.NextToken;
            }
            while (request.NextToken is not null);
            return results;
        }
        /// <summary>
        /// Gathers peering connections from all region clients, then removes duplicates.
        /// </summary>
        public async Task<List<VpcPeeringConnection>> GetVpcPeeringConnectionsAllRegionAsync(CancellationToken token)
        {
            var res = await GetGenericCollectionAllRegions(GetVpcPeeringConnectionsAsync, token);
            // Distinct drops elements that are equal under VpcPeeringConnection's equality and
            // keeps the first-seen order.
            res = res.Distinct().ToList();
            return res;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Runs one client-taking method against every region client and merges the lists. All
        /// calls start before any is awaited, so the regions are queried concurrently rather than
        /// one after another.
        /// </summary>
        private async Task<List<T>> GetGenericCollectionAllRegions<T>(Func<IAmazonEC2, CancellationToken, Task<List<T>>> func, CancellationToken token)
        {
            var clients = await GetAllClientsAllRegions(token);
            List<Task<List<T>>> taskResults = new List<Task<List<T>>>();
            foreach (var client in clients)
            {
                // Calling func starts the request; the task is only collected here, not awaited.
                taskResults.Add(func(client, token));
            }

            // WhenAll returns results in the order the tasks were added. If any region's call
            // throws, awaiting it throws and no partial result is returned.
            List<List<T>> result = (await Task.WhenAll(taskResults)).ToList();

            // Flattens the per-region lists in client order; lists of 2, 0 and 5 items give one
            // list of 7.
            return result.SelectMany(x => x).ToList();
        }

        /// <summary>
        /// Returns the cached per-region clients, building them from GetRegions on first use.
        /// </summary>
        private async Task<List<IAmazonEC2>> GetAllClientsAllRegions(CancellationToken token)
        {
            // Any non-empty list, whether injected or built earlier, is treated as complete.
            if (_clients.Count > 0)
            {
                return _clients;
            }

            // If no regions come back, the cache stays empty and the next call queries regions
            // again.
            var regions = await GetRegions(token);

            foreach (var region in regions)
            {
                // The endpoint and the signing region are both set from the region's system name,
                // so each request goes to that region and is signed for it.
                var amazonEC2Config = new AmazonEC2Config
                {
                    RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(region.RegionName),
                    AuthenticationRegion = region.RegionName
                };
                AmazonEC2Client amazonEC2Client = new AmazonEC2Client(_credentials, amazonEC2Config);

                // Appending to the shared field is what lets later calls hit the cache.
                _clients.Add(amazonEC2Client);
            }

            return _clients;
        }

        /// <summary>
        /// Lists regions through the local client; these names decide which per-region clients get
        /// created.
        /// </summary>
        public async Task<List<Region>> GetRegions(CancellationToken token)
        {
            var describeRegionsResponse = await _clientLocal.DescribeRegionsAsync(token);
            return describeRegionsResponse.Regions;
        }
        #endregion
    }
}
