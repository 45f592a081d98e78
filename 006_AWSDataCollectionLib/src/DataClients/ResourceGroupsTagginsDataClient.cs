/*
 * Finds which services, from a newline-separated list in an embedded resource, have at least one
 * tagged resource in each configured AWS region, then merges the per-region results into one
 * record per service. GetServiceDetailsAllRegionsAsync creates a tagging client for each region
 * and calls GetAllServicesWithTagsAsync, which sends one GetResources query per list entry. A
 * service enabled in several regions ends up with a comma-separated region string. Cancellation
 * ends a region's scan early, and the outer loop still visits the later regions, which then return
 * empty lists.
 */
using Amazon.EC2.Model;
using Amazon.ResourceGroupsTaggingAPI;
using Amazon.ResourceGroupsTaggingAPI.Model;
using Amazon.Runtime;
using AWSDataCollectionLib.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    public class ResourceGroupsTagginsDataClient : IResourceGroupsTagginsDataClient
    {
        private readonly BasicAWSCredentials _credentials;
        private readonly BasicLogger _logger;
        private readonly List<Region> _regions;

        public ResourceGroupsTagginsDataClient(BasicAWSCredentials credentials, BasicLogger logger, List<Region> regions )
        {
            _credentials = credentials;
            _logger = logger; 
            _regions = regions;
        }

        public async Task<List<ServiceDetailsPELMEVAN>> GetAllServicesWithTagsAsync(IAmazonResourceGroupsTaggingAPI client, CancellationToken token, IProgress<string> progress, string regionName, int regionCount, int regionTotal)
        {
            string dllLocation = Assembly.GetExecutingAssembly().Location;

            // The list is split on any line ending, and blank lines are dropped.
            string allServices = Properties.Resources.Services;

            List<string> services = allServices.Split(new[] { "\r\n", "\r", "\n" },
             StringSplitOptions.RemoveEmptyEntries).ToList();

            // A single resource per page is enough to show that a service is in use. The same
            // request object is reused, and only its filter changes for each entry.
            GetResourcesRequest request = new GetResourcesRequest() { ResourcesPerPage = 1 };

            List<ServiceDetailsPELMEVAN> serviceDetails = new List<ServiceDetailsPELMEVAN>();

            int serviceCount = 0;
            foreach (string service in services)
            {
                serviceCount++;
                // Progress is reported only on every tenth entry, for example 10 and 20, so a
                // final count such as 25 is never reported.
                if (serviceCount % 10 == 0)
                    progress.Report(ProgressHelper(regionCount, regionTotal, regionName,serviceCount, services.Count));
                if (token.IsCancellationRequested)
                {
                    break;
                }
                try
                {
                    // Only the text before the first colon is used as the resource type filter,
                    // while the whole entry is kept as ServiceName. For example, "a:b" filters on
                    // "a".
                    List<string> parts = service.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    request.ResourceTypeFilters = new List<string>() { parts[0] };

                    GetResourcesResponse response = await client.GetResourcesAsync(request, token);

                    // The region comes from the ARN of the first returned resource.
                    if (response.ResourceTagMappingList.Count == 0)
                        serviceDetails.Add(new ServiceDetailsPELMEVAN() { Enabled = false, ServiceName = service });
                    else
                        serviceDetails.Add(new ServiceDetailsPELMEVAN() { Enabled = true, ServiceName = service, Region = ExtractRegionFromARN(response.ResourceTagMappingList[0].ResourceARN) });

                }
                catch
                {
                    // Any exception, including one caused by cancellation, is logged, and the
                    // entry is left out of this region's list.
                    _logger.LogError($"Services [{service}] No longer exist or can no longer be queryed");
                }
            }

            return serviceDetails;
        }

        /// <summary>
        /// count and total give the region's position, and serviceCount and totalServiceCount give
        /// the position within that region's service list.
        /// </summary>
        private string ProgressHelper(int count, int total, string regionName, int serviceCount, int totalServiceCount)
        {
            return $"Gathering enabled services [{serviceCount}/{totalServiceCount}] for region[{regionName}][{count}/{total}]";
        }

        public async Task<List<ServiceDetailsPELMEVAN>> GetServiceDetailsAllRegionsAsync(CancellationToken token, IProgress<string> progress)
        {
            Dictionary<string, ServiceDetailsPELMEVAN> serviceDetails = new Dictionary<string, ServiceDetailsPELMEVAN>();
            int counter = 0;

            foreach (Region region in _regions)
            {
                counter++;
                // A new client is created for each region, using the endpoint looked up by the
                // region's system name.
                IAmazonResourceGroupsTaggingAPI client = new AmazonResourceGroupsTaggingAPIClient(_credentials, Amazon.RegionEndpoint.GetBySystemName(region.RegionName));
                List<ServiceDetailsPELMEVAN> details = await GetAllServicesWithTagsAsync(client, token, progress, region.RegionName, counter, _regions.Count);

                foreach (ServiceDetailsPELMEVAN detail in details)
                {
                    // The first record seen for a service becomes the merged record, and later
                    // regions update it in place.
                    if (!serviceDetails.ContainsKey(detail.ServiceName))
                    {
                        serviceDetails.Add(detail.ServiceName, detail);
                    }

                    if (detail.Enabled)
                    {
                        serviceDetails[detail.ServiceName].Enabled = true;
                        if (string.IsNullOrEmpty(serviceDetails[detail.ServiceName].Region))
                            serviceDetails[detail.ServiceName].Region = detail.Region;
                        else
                        {
                            // A region is appended only if its text is not already in the joined
                            // string. For example, "r1" followed by "r2" gives "r1, r2".
                            if (!serviceDetails[detail.ServiceName].Region.Contains(detail.Region))
                            {
                                serviceDetails[detail.ServiceName].Region = serviceDetails[detail.ServiceName].Region + ", " + detail.Region;
                            }
                        }
                    }
                }
            }
            return serviceDetails.Values.ToList();
        }

        private string ExtractRegionFromARN(string arn)
        {
            // ARN fields are separated by colons, and index 3 holds the region. An ARN with fewer
            // than four fields, or with an empty region field, yields an empty string.
            List<string> parts = arn.Split(new[] { ':' }).ToList();

            if (parts.Count > 3)
            {
                if (String.IsNullOrEmpty(parts[3]))
                    return string.Empty;
                else
                    return parts[3];
            }
            else
                return string.Empty;
        }
    }
}
