/*
 * Converts Elastic Load Balancing v2 LoadBalancer objects from the AWS SDK into
 * EBSLoadBalancerPELMEVAN rows, one at a time or as a whole list. Each row takes the state code
 * rather than the state object. Availability zones are cut down to their zone names, which go
 * through UtilityHelperAdapters.ListToString into one column.
 */
using System.Collections.Generic;
using System.Linq;
using Amazon.ElasticLoadBalancingV2.Model;
using AWSDataCollectionLib.DataBase.Models;

namespace AWSDataCollectionLib.DataBase.Adapters
{

	internal static class AdapterEBS2PELMEVAN
	{
		//Will call the adapter for a single LoadBalancer
		internal static List<EBSLoadBalancerPELMEVAN> ConvertLoadBalancers(List<LoadBalancer> loadBalancers)

		{
			// One row per load balancer, in input order; an empty list gives an empty list.
			return loadBalancers.Select(ConvertLoadBalancer).ToList();

		}

		//Single LoadBalancer
		public static EBSLoadBalancerPELMEVAN ConvertLoadBalancer(LoadBalancer loadBalancer)
		{
			return new EBSLoadBalancerPELMEVAN
			{
				LoadBalancerName = loadBalancer.LoadBalancerName,
				LoadBalancerArn = loadBalancer.LoadBalancerArn,
				DNSName = loadBalancer.DNSName,
				State = loadBalancer.State.Code,
				VpcID = loadBalancer.VpcId,
				AvailabilityZones = UtilityHelperAdapters.ListToString(loadBalancer.AvailabilityZones.Select(az => az.ZoneName).ToList()),
				Type = loadBalancer.Type,
				CreatedTime = loadBalancer.CreatedTime
			};
		}

	}
}
