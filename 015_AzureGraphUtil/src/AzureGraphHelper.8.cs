/*
 * Collects security data from Graph: secure scores, secure score control profiles and security
 * alerts from Alerts_v2. GetSecureScoresSdkAsync keeps only the first response page. The other two
 * methods hand the first page to the SDK's PageIterator, which walks every following page and
 * feeds each item to a callback that appends it to the result list. Errors are caught and logged,
 * and whatever has been gathered is returned.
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
        public async Task<List<SecureScore>> GetSecureScoresSdkAsync()
        {
            List<SecureScore> rValue = new List<SecureScore>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                SecureScoreCollectionResponse? response = await graphClient!.Security.SecureScores.GetAsync().ConfigureAwait(false);
                // Only the first page of scores is kept. A null response or Value throws here and
                // ends in the catch with an empty list.
                rValue.AddRange(response!.Value!);
            }
            catch (Exception ex)
            {
                this.LogError("GetSecureScores", ex, "Unable to obtain Secure Scores");
            }

            return rValue;
        }

        public async Task<List<SecureScoreControlProfile>> GetSecureScoreControlProfilesSdkAsync()
        {
            List<SecureScoreControlProfile> rValue = new List<SecureScoreControlProfile>();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                var profiles = await graphClient.Security.SecureScoreControlProfiles.GetAsync().ConfigureAwait(false);

                // The throttler is awaited only once, before the first request. The later page
                // requests made by the iterator are not preceded by another ThrottleCheckAsync
                // call.
                var profileIterator = PageIterator<SecureScoreControlProfile, SecureScoreControlProfileCollectionResponse>.CreatePageIterator(
                    graphClient, profiles,
                    profile =>
                    {
                        rValue.Add(profile);
                        // Returning true tells the iterator to keep going; returning false would
                        // stop it after this item.
                        return true;
                    }
                );

                // The callback writes straight into rValue. An exception on a later page therefore
                // still leaves the items from earlier pages in the returned list.
                await profileIterator.IterateAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.LogError("GetSecureScoreControlProfiles", ex, "Unable to obtain Secure Control Profiles");
            }

            return rValue;
        }
        public async Task<List<Microsoft.Graph.Models.Security.Alert>> GetAlertsV2SdkAsync()
        {
            List<Microsoft.Graph.Models.Security.Alert> rValue = new List<Microsoft.Graph.Models.Security.Alert>();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Items are Alert objects from the Microsoft.Graph.Models.Security namespace,
                // which is why the fully qualified type names appear here and on the iterator.
                var alerts = await graphClient.Security.Alerts_v2.GetAsync().ConfigureAwait(false);

                var alertIterator = PageIterator<Microsoft.Graph.Models.Security.Alert, Microsoft.Graph.Models.Security.AlertCollectionResponse>.CreatePageIterator(
                    graphClient, alerts,
                    alert =>
                    {
                        rValue.Add(alert);
                        return true;
                    }
                );

                await alertIterator.IterateAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.LogError("GetAlertsV2", ex, "Unable to obtain Alerts V2");
            }

            return rValue;
        }
    }
}
