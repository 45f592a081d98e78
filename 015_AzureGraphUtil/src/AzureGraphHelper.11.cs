/*
 * Fetches Microsoft 365 usage reports from Microsoft Graph for a chosen report period and returns
 * each report's rows as a JArray. Every method follows the same path: wait on the shared
 * throttler, get a Graph client, request the report using the period's ToString() text, read the
 * returned stream fully as text, and hand that text to ParseCsvOrJsonToJArray. Exceptions are
 * caught and passed to LogError, so callers get an empty JArray rather than an exception. Six of
 * the eight methods also call LogSuccess with the same text their catch block uses, which builds
 * per-report tallies of attempts and failures.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Graph;
using System.IO.Compression;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Tar;
using Newtonsoft.Json.Linq;

namespace AzureGraphUtil
{
    public partial class AzureGraphHelper
    {
        /// <summary>
        /// Obtains Graph API based SharePoint Activity User Counts record using the the current preferred settings.
        /// </summary>
        /// <param name="progress">Progress state to report, while obtaining the user count/s.</param>
        /// <returns>Returns an async Task promise containing the report rows as a <see cref="JArray"/>.</returns>
        public async Task<JArray> GetSharePointActivityUserCountsReportAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            // Starts empty, so a null response stream or a caught exception still returns an empty
            // array rather than null.
            JArray rValue = new JArray();
            try
            {
                // Waits on the class's shared throttler before the Graph request, so report calls
                // are paced together with other calls that use it.
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetSharePointActivityUserCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);
                // A null stream skips parsing but still reaches LogSuccess below, so it counts as
                // a successful attempt that returns no rows.
                if (data != null)
                {
                    // Disposing the reader also disposes the response stream it wraps.
                    using (var reader = new StreamReader(data))
                    {
                        // The whole report body is read into one string before parsing, so the
                        // full report is held in memory at once.
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
                // Records success under exactly the text the catch block passes to LogError, so
                // one CollectionErrorMessages entry holds both the total attempts and the failures
                // for this report.
                LogSuccess("Unable to obtain {0} Sharepoint Activity User Counts Reports");
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; the method falls through and returns rValue,
                // which is normally still the empty array.
                this.LogError("GetSharePointActivityUserCountsReport", ex, "Unable to obtain {0} Sharepoint Activity User Counts Reports");
            }
            return rValue;
        }

        /// <summary>
        /// Follows the same path as the SharePoint method but never calls LogSuccess, so its
        /// failure entry counts only failures and has no successful attempts in its Total.
        /// </summary>
        public async Task<JArray> GetTeamsUserActivityUserCountsReportAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetTeamsUserActivityUserCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);
                if (data != null)
                {
                    using (var reader = new StreamReader(data))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
            }
            catch (Exception ex)
            {
                // This failure text has no {0} placeholder and no matching LogSuccess call, so it
                // forms an entry of its own.
                this.LogError("GetTeamsUserActivityUserCountsReport", ex, "Unable to obtain Teams User Activity User Counts Report");
            }
            return rValue;
        }


        /// <summary>
        /// Returns per-account OneDrive rows for the period, using the same throttle, fetch, read
        /// and parse path.
        /// </summary>
        public async Task<JArray> GetOneDriveUsageAccountDetailAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetOneDriveUsageAccountDetailWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);
                if (data != null)
                {
                    using (var reader = new StreamReader(data))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
                // Matches the failure text in the catch block below, so successes and failures for
                // this report share one tally entry.
                LogSuccess("Unable to obtain {0} OneDrive Usage Account Detail Reports");
            }
            catch (Exception ex)
            {
                this.LogError("GetOneDriveUsageAccountDetail", ex, "Unable to obtain {0} OneDrive Usage Account Detail Reports");
            }
            return rValue;
        }



        /// <summary>
        /// Uses the same success and failure text as GetOneDriveUsageAccountDetailAsync, so calls
        /// to either report add to a single CollectionErrorMessages entry.
        /// </summary>
        public async Task<JArray> GetOneDriveUsageFileCountsAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetOneDriveUsageFileCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);
                if (data != null)
                {
                    using (var reader = new StreamReader(data))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
                LogSuccess("Unable to obtain {0} OneDrive Usage Account Detail Reports");
            }
            catch (Exception ex)
            {
                this.LogError("GetOneDriveUsageAccountDetail", ex, "Unable to obtain {0} OneDrive Usage Account Detail Reports");
            }

            return rValue;
        }


        /// <summary>
        /// Returns OneDrive storage usage rows for the period and keeps its own success and failure
        /// tally.
        /// </summary>
        public async Task<JArray> GetOneDriveUsageStorageAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetOneDriveUsageStorageWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);
                if (data != null)
                {
                    using (var reader = new StreamReader(data))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
                LogSuccess("Unable to obtain {0} OneDrive Storage Usage Reports");
            }
            catch (Exception ex)
            {
                LogError("GetOneDriveUsageStorage", ex, "Unable to obtain {0} OneDrive Storage Usage Reports");
            }
            return rValue;
        }


        /// <summary>
        /// Reads the Graph email activity counts report for the period as the Outlook summary.
        /// </summary>
        public async Task<JArray> GetOutlookActivitySummaryAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetEmailActivityCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);

                if (data != null)
                {
                    using (var reader = new StreamReader(data))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
                // The success key matches the catch block's failure text, so this report's
                // attempts and failures are tallied together.
                LogSuccess("Unable to obtain {0} Outlook Activity Summary reports");
            }
            catch (Exception ex)
            {
                LogError("GetOutlookActivitySummary", ex, "Unable to obtain {0} Outlook Activity Summary reports");
            }
            return rValue;
        }

        /// <summary>
        /// Reads the email activity user counts report; like the Teams method, it records no
        /// success tally.
        /// </summary>
        public async Task<JArray> GetOutlookActivityUserCountsAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetEmailActivityUserCountsWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);

                if (data != null)
                {
                    using (var reader = new StreamReader(data))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError("GetOutlookActivityUserCounts", ex, "Unable to obtain Outlook Activity User Count reports");
            }
            return rValue;
        }

        /// <summary>
        /// Reads the per-user email activity detail report for the period and tallies successes and
        /// failures under one key.
        /// </summary>
        public async Task<JArray> GetOutlookActivityUserActivityDetailAsync(string displayForUi, IProgress<string> progress, ReportPeriod reportPeriod)
        {
            JArray rValue = new JArray();
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                var graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);
                var data = await graphClient.Reports.GetEmailActivityUserDetailWithPeriod(reportPeriod.ToString()).GetAsync().ConfigureAwait(false);
                if (data != null)
                {
                    using (var reader = new StreamReader(data))
                    {
                        string content = await reader.ReadToEndAsync().ConfigureAwait(false);
                        rValue = ParseCsvOrJsonToJArray(content);
                    }
                }
                LogSuccess("Unable to obtain {0} Outlook User Activity Detail reports");
            }
            catch (Exception ex)
            {
                LogError("GetOutlookActivityUserActivityDetail", ex, "Unable to obtain {0} Outlook User Activity Detail reports");
            }
            return rValue;
        }
    }
}
