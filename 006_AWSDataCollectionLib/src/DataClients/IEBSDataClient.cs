/*
 * Contract for listing Elastic Load Balancing v2 load balancers, either across all regions or
 * through the variant without the all-regions suffix.
 */
using Amazon.ElasticLoadBalancingV2.Model;
using Amazon.ElasticLoadBalancingV2;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    internal interface IEBSDataClient
    {
        public Task<List<LoadBalancer>> GetLoadBalancersAllRegionsAsync(CancellationToken token);
        public Task<List<LoadBalancer>> GetLoadBalancersAsync(CancellationToken token);
    }
}
