/*
 * Fetches directory audit log entries from the AuditLogs section of Graph. It makes one SDK
 * request after the throttler check and client creation.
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
        public async Task<List<DirectoryAudit>> GetDirectoryAuditsSdkAsync()
        {
            List<DirectoryAudit> rValue = new List<DirectoryAudit>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                DirectoryAuditCollectionResponse? directoryAudits = await graphClient!.AuditLogs.DirectoryAudits.GetAsync().ConfigureAwait(false);
                // Only the entries in this first response page are returned. A null response or
                // Value throws here, is logged, and leaves the list empty.
                rValue.AddRange(directoryAudits!.Value!);
            }
            catch (Exception ex)
            {
                this.LogError("GetDirectoryAudits", ex, "Unable to obtain Directory Audits");
            }

            return rValue;
        }
    }
}
