/*
 * Fetches the tenant's application registrations from Graph in one SDK request. It first awaits
 * the throttler check and then takes a client from GetGraphClientAsync.
 */
using Microsoft.Graph;
using Microsoft.Graph.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AzureGraphUtil
{
    public partial class AzureGraphHelper
    {
        public async Task<List<Application>> GetApplicationsSdkAsync()
        {
            List<Application> rValue = new List<Application>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                ApplicationCollectionResponse? results = await graphClient!.Applications.GetAsync().ConfigureAwait(false);
                // Only the items in this single response are kept, and no next-page link is
                // followed. A null response or Value throws here; the catch logs it and an empty
                // list is returned.
                rValue.AddRange(results!.Value!);
            }
            catch (Exception ex)
            {
                this.LogError("GetApplications", ex, "Unable to obtain Applications");
            }

            return rValue;
        }
    }
}
