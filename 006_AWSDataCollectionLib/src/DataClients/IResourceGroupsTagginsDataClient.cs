/*
 * Contract for collecting tagged resources through the Resource Groups Tagging API as
 * ServiceDetailsPELMEVAN models, either for one client or across all regions with progress
 * messages.
 */
using Amazon.ResourceGroupsTaggingAPI;
using Amazon.ResourceGroupsTaggingAPI.Model;
using AWSDataCollectionLib.DataBase;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    internal interface IResourceGroupsTagginsDataClient
    {
        /// <summary>
        /// regionName, regionCount and regionTotal let progress text show which region is being
        /// scanned, out of how many.
        /// </summary>
        public Task<List<ServiceDetailsPELMEVAN>> GetAllServicesWithTagsAsync(IAmazonResourceGroupsTaggingAPI client,
            CancellationToken token, IProgress<string> progress, string regionName, int regionCount, int regionTotal);

        public Task<List<ServiceDetailsPELMEVAN>> GetServiceDetailsAllRegionsAsync(CancellationToken token, IProgress<string> progress);
    }
}
