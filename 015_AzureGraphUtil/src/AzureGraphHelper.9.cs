/*
 * Downloads SharePoint usage reports from the Graph reports endpoints and turns each one into a
 * JArray. Every method follows the same path: await the throttler check, get a client from
 * GetGraphClientAsync, request the report stream for a period, read the whole stream into a
 * string, and pass that string to ParseCsvOrJsonToJArray. The period text comes from
 * reportPeriod.ToString(), except in the site detail report, which always asks for D30. On any
 * exception the failure is logged and the empty JArray created at the start is returned.
 */
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading.Tasks;

namespace AzureGraphUtil
{
    public partial class AzureGraphHelper
    {
        public async Task<JArray> GetSharePointSiteCountReportAsync(string displayForUi, IProgress<string>? progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            // The try also covers the throttler check and client creation, so a failure in either
            // is logged too and yields the empty array.
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);
               
                // The period is the text form of reportPeriod, so a value whose ToString() gives
                // "D7" requests the seven-day report. Any other text goes into the request
                // unchanged.
                Stream reportStream = await graphClient.Reports.GetSharePointSiteUsageSiteCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);


                // When the SDK returns no stream, parsing is skipped and the empty JArray is
                // returned. The success log below still runs in that case.
                if (reportStream != null)
                {
                    // Disposing the StreamReader also disposes reportStream, so the stream is
                    // closed even if reading or parsing throws.
                    using (StreamReader reader = new StreamReader(reportStream))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        // rValue is replaced only after parsing completes. A parse exception
                        // therefore leaves the empty array in place for the return.
                        rValue = this.ParseCsvOrJsonToJArray(content);
                    }

                }

                this.LogSuccess($"Unable to obtain {{0}} Sharepoint Site Count Reports");
            }
            catch (Exception ex)
            {
                this.LogError("GetSharePointSiteCountReport", ex, "Unable to obtain {0} Sharepoint Site Count Reports");
            }

            return rValue;
        }

        public async Task<JArray> GetSharePointFileCountReportAsync(string displayForUi, IProgress<string>? progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Follows the same steps as the site count report, except that no success log is
                // written and the error log carries no message text.
                Stream reportStream = await graphClient.Reports.GetSharePointSiteUsageFileCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);


                if (reportStream != null)
                {
                    using (StreamReader reader = new StreamReader(reportStream))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = this.ParseCsvOrJsonToJArray(content);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("GetSharePointFileCountReport", ex);
            }

            return rValue;
        }

        public async Task<JArray> GetSharePointSiteStorageReportAsync(string displayForUi, IProgress<string>? progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Requests storage usage for the chosen period. Everything after the request
                // matches the site count report, including skipping the parse when the stream is
                // null.
                Stream reportStream = await graphClient.Reports.GetSharePointSiteUsageStorageWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);

                if (reportStream != null)
                {
                    using (StreamReader reader = new StreamReader(reportStream))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = this.ParseCsvOrJsonToJArray(content);
                    }

                }

                this.LogSuccess($"Unable to obtain {{0}} Sharepoint Site Storage Reports");
            }
            catch (Exception ex)
            {
                this.LogError("GetSharePointSiteStorageReport", ex, "Unable to obtain {0} Sharepoint Site Storage Reports");
            }

            return rValue;
        }

        public async Task<JArray> GetSharePointSiteDetailReportAsync(string displayForUi, IProgress<string>? progress)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // This report takes no ReportPeriod. The period is fixed at "D30", so callers
                // cannot choose a different one.
                Stream reportStream = await graphClient.Reports.GetSharePointSiteUsageDetailWithPeriod("D30").GetAsync().ConfigureAwait(false);


                if (reportStream != null)
                {
                    using (StreamReader reader = new StreamReader(reportStream))
                    {
                        // ReadToEndAsync loads the whole report into memory before parsing, so
                        // memory use grows with the size of the downloaded report.
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = this.ParseCsvOrJsonToJArray(content);
                    }

                }

                this.LogSuccess($"Unable to obtain {{0}} Sharepoint Site Detail Reports");
            }
            catch (Exception ex)
            {
                this.LogError("GetSharePointSiteDetailReport", ex, "Unable to obtain {0} Sharepoint Site Detail Reports");
            }

            return rValue;
        }

        public async Task<JArray> GetSharePointActivityUserDetailReportAsync(string displayForUi, IProgress<string>? progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Returns per-user SharePoint activity for the chosen period. The rows are
                // whatever ParseCsvOrJsonToJArray builds from the downloaded text.
                Stream reportStream = await graphClient.Reports.GetSharePointActivityUserDetailWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);

                if (reportStream != null)
                {
                    using (StreamReader reader = new StreamReader(reportStream))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = this.ParseCsvOrJsonToJArray(content);
                    }

                }

                this.LogSuccess($"Unable to obtain {{0}} Sharepoint User Detail Reports");
            }
            catch (Exception ex)
            {
                this.LogError("GetSharePointActivityUserDetailReport", ex, "Unable to obtain {0} Sharepoint User Detail Reports");
            }

            return rValue;
        }
        public async Task<JArray> GetSharePointActivityFileCountsReportAsync(string displayForUi, IProgress<string>? progress,  ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // Requests activity file counts for the chosen period. As in the other methods
                // here, the stream is read and parsed only when it is not null.
                Stream reportStream = await graphClient.Reports.GetSharePointActivityFileCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);

                if (reportStream != null)
                {
                    using (StreamReader reader = new StreamReader(reportStream))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = this.ParseCsvOrJsonToJArray(content);
                    }

                }

                this.LogSuccess($"Unable to obtain {{0}} Sharepoint Activity File Counts Reports");
            }
            catch (Exception ex)
            {
                this.LogError("GetSharePointActivityFileCountsReport", ex, "Unable to obtain {0} Sharepoint Activity File Counts Reports");
            }

            return rValue;
        }
    }
}
