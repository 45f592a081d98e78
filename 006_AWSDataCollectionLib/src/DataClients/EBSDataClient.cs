/*
 * Lists Elastic Load Balancing v2 load balancers, either through the client passed in or across a
 * list of regions. For the all-regions path, one client per region is built lazily and cached on
 * first use. A request is then started for every region at once, and the per-region lists are
 * flattened into one result. Each region call pages through DescribeLoadBalancers until no marker
 * remains.
 */
namespace AWSDataCollectionLib.DataClients
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Amazon;
    using Amazon.EC2.Model;
    using Amazon.ElasticLoadBalancingV2;
    using Amazon.ElasticLoadBalancingV2.Model;
    using Amazon.Runtime;

    internal class EBSDataClient : IEBSDataClient
    {
        private IAmazonElasticLoadBalancingV2 _clientLocal;
        private BasicAWSCredentials _credentials;
        /// <summary>
        /// Per-region clients, filled once by GetAllClients and reused on later calls.
        /// </summary>
        private List<IAmazonElasticLoadBalancingV2> _clients = new List<IAmazonElasticLoadBalancingV2>();
        /// <summary>
        /// Regions queried by the all-regions methods. When the second constructor is used, this
        /// stays empty, so GetLoadBalancersAllRegionsAsync returns an empty list.
        /// </summary>
        private List<Region> _regions = new List<Region>();
        public EBSDataClient(IAmazonElasticLoadBalancingV2 client, BasicAWSCredentials credentials, List<Region> regions)
        {
            _clientLocal = client;
            _credentials = credentials;
            _regions = regions;
        }

        public EBSDataClient(IAmazonElasticLoadBalancingV2 client, BasicAWSCredentials credentials)
        {
            _clientLocal = client;
            _credentials = credentials;
        }

        public async Task<List<LoadBalancer>> GetLoadBalancersAsync(CancellationToken token)
        {
            return await GetLoadBalancersAsync(_clientLocal, token);
        }

        private async Task<List<LoadBalancer>> GetLoadBalancersAsync(IAmazonElasticLoadBalancingV2 client, CancellationToken token)
        {
            Amazon.ElasticLoadBalancingV2.Model.DescribeLoadBalancersRequest request = new Amazon.ElasticLoadBalancingV2.Model.DescribeLoadBalancersRequest();

            List<Amazon.ElasticLoadBalancingV2.Model.LoadBalancer> result = new List<Amazon.ElasticLoadBalancingV2.Model.LoadBalancer>();

            // The do-while sends the first request without a marker and then follows NextMarker. A
            // null marker ends the loop, so two pages mean two requests before returning.
            do
            {
                Amazon.ElasticLoadBalancingV2.Model.DescribeLoadBalancersResponse res = await client.DescribeLoadBalancersAsync(request, token);

                result.AddRange(res.LoadBalancers);

                request.Marker = res.NextMarker;

            } while (request.Marker != null);

            return result;
        }


        public async Task<List<LoadBalancer>> GetLoadBalancersAllRegionsAsync(CancellationToken token)
        {
            return await GetGenericCollectionAllRegions<LoadBalancer>(GetLoadBalancersAsync, token);
        }

        private List<IAmazonElasticLoadBalancingV2> GetAllClients()
        {


            // Clients are created only while the cache is empty. For example, three regions give
            // three clients on the first call, and the same three are returned on later calls.
            if (_clients.Count == 0)
            {
                foreach (Region item in _regions)
                {
                    // The endpoint is resolved from the region's system name, and the client signs
                    // its requests with the stored credentials.
                    Amazon.ElasticLoadBalancingV2.AmazonElasticLoadBalancingV2Config config = new Amazon.ElasticLoadBalancingV2.AmazonElasticLoadBalancingV2Config { RegionEndpoint = Amazon.RegionEndpoint.GetBySystemName(item.RegionName) };

                    Amazon.ElasticLoadBalancingV2.AmazonElasticLoadBalancingV2Client customclient = new Amazon.ElasticLoadBalancingV2.AmazonElasticLoadBalancingV2Client(_credentials, config);

                    _clients.Add(customclient);
                }
                return _clients;
            }

            return _clients;
        }

        private async Task<List<T>> GetGenericCollectionAllRegions<T>(Func<IAmazonElasticLoadBalancingV2, CancellationToken, Task<List<T>>> func, CancellationToken token)
        {
            var clients = GetAllClients();

            var taskResults = new List<Task<List<T>>>();

            foreach (var client in clients)
            {
                // All calls are started before any of them is awaited, so the regions are queried
                // at the same time.
                taskResults.Add(func(client, token));
            }

            // WhenAll returns the per-region results in client order. If any region fails, the
            // whole call fails.
            var result = (await Task.WhenAll(taskResults)).ToList();

            // The per-region lists are joined into one list in the same order as the regions.
            return result.SelectMany(x => x).ToList();
        }
    }
}
