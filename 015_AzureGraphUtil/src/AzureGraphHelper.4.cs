/*
 * Fetches the identity providers configured in the tenant from Graph with one SDK request. The
 * throttler check and client creation come first.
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
        public async Task<List<IdentityProvider>> GetIdentityProvidersSdkAsync()
        {
            List<IdentityProvider> rValue = new List<IdentityProvider>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                IdentityProviderCollectionResponse? identityProviders = await graphClient!.IdentityProviders.GetAsync().ConfigureAwait(false);
                // Only the first response page is copied. A null response or Value throws here and
                // ends in the catch with an empty list.
                rValue.AddRange(identityProviders!.Value!);
            }
            catch (Exception ex)
            {
                // This error log passes only the context label and the exception, with no message
                // text.
                this.LogError("GetIdentityProviders", ex);
            }

            return rValue;
        }
    }
}
