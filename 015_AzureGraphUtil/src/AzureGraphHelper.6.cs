/*
 * Fetches sign-in log entries from the AuditLogs section of Graph with a single SDK request, after
 * the throttler check and client creation.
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
        public async Task<List<SignIn>> GetSignInsSdkAsync()
        {
            List<SignIn> rValue = new List<SignIn>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                SignInCollectionResponse? signIns = await graphClient!.AuditLogs.SignIns.GetAsync().ConfigureAwait(false);
                // Only this one response page is kept. A null response or Value throws here, and
                // the caller then receives an empty list.
                rValue.AddRange(signIns!.Value!);
            }
            catch (Exception ex)
            {
                this.LogError("GetSignins", ex, "Unable to obtain Sign-Ins");
            }

            return rValue;
        }
    }
}
