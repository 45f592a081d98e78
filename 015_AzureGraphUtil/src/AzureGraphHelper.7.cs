/*
 * Reads a SharePoint site and its child collections from Graph by site id: its lists, subsites,
 * drives and default drive. Each method awaits the throttler check, gets a client from
 * GetGraphClientAsync, and then issues one request under Sites[siteId], with the id passed into
 * the path unchanged. Failures are caught and logged with the site id in the context label. The
 * method then returns its empty list or null.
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
        public async Task<Site?> GetSiteSdkAsync(string siteId)
        {
            Site? rValue  = null;

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);
                // rValue stays null when this call throws. A null result can therefore mean either
                // a failed request or a null response from the SDK.
                rValue = await graphClient!.Sites[siteId].GetAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.LogError($"GetSite[{siteId}]", ex);
            }

            return rValue;
        }

        public async Task<List<Microsoft.Graph.Models.List>> GetSiteListsSdkAsync(string siteId)
        {
            List<Microsoft.Graph.Models.List> rValue = new List<Microsoft.Graph.Models.List>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Only the first response page of lists is read. A null response or Value throws
                // on the next line, and the catch then returns an empty list.
                ListCollectionResponse? response = await graphClient!.Sites[siteId].Lists.GetAsync().ConfigureAwait(false);
                rValue.AddRange(response!.Value!);                
            }
            catch (Exception ex)
            {
                this.LogError($"GetSiteLists[{siteId}]", ex);
            }

            return rValue;
        }

        public async Task<List<Site>> GetSiteSitesSdkAsync(string siteId)
        {
            List<Site> rValue = new List<Site>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Child sites of siteId are taken from this single response page. A null response
                // or Value ends in the catch, which logs the failure, and the list stays empty.
                SiteCollectionResponse? response = await graphClient!.Sites[siteId].Sites.GetAsync().ConfigureAwait(false);
                rValue.AddRange(response!.Value!);

                this.LogSuccess($"Unable to obtain {{0}} Sites Sites");
            }
            catch (Exception ex)
            {
                this.LogError($"GetSiteSites[{siteId}]", ex, "Unable to obtain {0} Sites Sites", true);
            }

            return rValue;
        }

        public async Task<List<Drive>> GetSiteDrivesSdkAsync(string siteId)
        {
            List<Drive> rValue = new List<Drive>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Reads every drive listed in the first response page. GetSiteDefaultDriveSdkAsync
                // below instead asks for the single default drive.
                DriveCollectionResponse? response = await graphClient!.Sites[siteId].Drives.GetAsync().ConfigureAwait(false);
                rValue.AddRange(response!.Value!);
            }
            catch (Exception ex)
            {
                this.LogError($"GetSiteDrives[{siteId}]", ex, null, true);
            }

            return rValue;
        }

        public async Task<Drive?> GetSiteDefaultDriveSdkAsync(string siteId)
        {
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                Drive? response = await graphClient!.Sites[siteId].Drive.GetAsync().ConfigureAwait(false);
                // Because the method returns inside the try, the null at the end is reached only
                // after an exception. A null response is passed straight back to the caller.
                return response;
            }
            catch (Exception ex)
            {
                this.LogError($"GetSiteDefaultDrive[{siteId}]", ex,null,true);
            }

            return null;
        }
    }
}
