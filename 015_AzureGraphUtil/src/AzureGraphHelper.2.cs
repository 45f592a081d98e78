/*
 * Fetches the tenant's devices from Graph with a single SDK request. It awaits the throttler check
 * and a client from GetGraphClientAsync beforehand.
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
        public async Task<List<Device>> GetDevicesSdkAsync()
        {
            List<Device> rValue = new List<Device>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                DeviceCollectionResponse? devices = await graphClient!.Devices.GetAsync().ConfigureAwait(false);
                // Only this first response page is copied. A null response or Value throws at this
                // point; the failure is logged below and the caller gets an empty list.
                rValue.AddRange(devices!.Value!);
            }
            catch (Exception ex)
            {
                this.LogError("GetDevices", ex, "Unable to obtain Devices");
            }

            return rValue;
        }
    }
}
