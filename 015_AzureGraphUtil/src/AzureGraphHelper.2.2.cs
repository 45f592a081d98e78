/*
 * Keeps the helper's error and success tallies and controls how often progress is reported during
 * a collection run. LogError classifies an exception, raises GeneralErrorsCount for network,
 * timeout or Graph "generalException" failures, and counts tracked failures in
 * CollectionErrorMessages; LogSuccess adds to the totals in that same dictionary. LogError,
 * LogSuccess and UpdateCollectionStatus all lock on the instance. UpdateCollectionStatus builds a
 * status line with GetStatusWithEstimateString, reports it at most once every three seconds, and
 * logs it on every call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text;
using Microsoft.Identity.Client;
using Microsoft.Graph;
using Utility;
using System.Data.SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Kiota.Abstractions;

namespace AzureGraphUtil
{
    /// <summary>
    /// Utility actions that can be reused in projects.
    /// </summary>
    public partial class AzureGraphHelper : IDisposable
    {
        /// <summary>
        /// message labels the Errors entry; failureMessage is the tally key, and when it is null or
        /// empty the error is only added to Errors and not counted.
        /// </summary>
        private void LogError(string message, Exception ex, string failureMessage = null, bool ignoreNullReferenceEx = false)
        {
            // Locking on the instance serializes updates to the counters, the dictionary and
            // Errors among concurrent report calls; LogSuccess and UpdateCollectionStatus take the
            // same lock.
            lock (this)
            {
                int? statusCode = null;
                var msg = ex.Message;
                string code = null;
                // ApiException supplies the HTTP status; its ODataError subtype also carries
                // Graph's error code and a more specific message, which replaces ex.Message when
                // present.
                if (ex is ApiException)
                {
                    statusCode = (int)((ApiException)ex).ResponseStatusCode;
                    if (ex is ODataError err2)
                    {
                        code = err2.Error?.Code;
                        msg = err2.Error?.Message ?? msg;
                    }
                }
                else if ((ex is WebException) || (ex is HttpRequestException) || (ex is TaskCanceledException))
                    this.GeneralErrorsCount++;
                // A Graph error code of "generalException", in any letter case, also counts as a
                // general error.
                if (string.Equals(code, "generalException", StringComparison.OrdinalIgnoreCase))
                    GeneralErrorsCount++;
                // Looks for Graph's missing-license text in the message, so these failures get the
                // extra explanation added to their key below.
                var usesO365License = msg.IndexOf("Ensure user has a valid Office365 license assigned", StringComparison.OrdinalIgnoreCase) >= 0;
                // The tally is skipped when there is no failure message, when a
                // NullReferenceException is flagged to be ignored, or when the status is 404; for
                // example, an ODataError with status 404 is only written to Errors.
                if (!string.IsNullOrEmpty(failureMessage) && !(ignoreNullReferenceEx && ex is NullReferenceException)
                    && (!statusCode.HasValue || statusCode.Value != 404)) // 404 for Sharepoint folder
                {
                    if (usesO365License)
                    {
                        // Appending this text changes the key, so license failures are tallied
                        // apart from other failures that use the same base message.
                        failureMessage += ". The current license for some users does not allow data collection of Office 365 content. An active Office 365 License is required for collection";
                    }
                    // The first failure for a key creates an entry with Failures 1 and Total 1,
                    // and later failures raise both counts, so Total minus Failures equals the
                    // successes LogSuccess added.
                    if (!this.CollectionErrorMessages.ContainsKey(failureMessage))
                        this.CollectionErrorMessages[failureMessage] = new CollectionErrorDetail { Message = failureMessage, Failures = 1, Total = 1 };
                    else
                    {
                        this.CollectionErrorMessages[failureMessage].Failures++;
                        this.CollectionErrorMessages[failureMessage].Total++;
                    }
                }
                // Track both tracked and non-tracked errors in the logs
                this.Errors.Add(string.Format("{0} - {1}: {2}", DateTime.Now, message, ex));
            }
        }

        /// <summary>
        /// Raises only Total for the key; the first call creates the entry with Failures 0, so an
        /// entry that never fails shows a zero failure count.
        /// </summary>
        private void LogSuccess(string failureMessage)
        {
            lock (this)
            {
                if (!CollectionErrorMessages.ContainsKey(failureMessage))
                    CollectionErrorMessages[failureMessage] = new CollectionErrorDetail { Message = failureMessage, Failures = 0, Total = 1 };
                else
                    CollectionErrorMessages[failureMessage].Total++;
            }
        }


        private void UpdateCollectionStatus(SQLiteTransaction transaction, IProgress<string> progress, SqlLiteHelper slh, SQLiteConnection db, string status, StringBuilder sbReusedClearAtStart)
        {
            try
            {
                // Counted on every call, outside the lock and before any formatting that might
                // throw.
                CollectionStatusCount++;
                var s = GetStatusWithEstimateString(status, userCount, startTick);
                lock (this)
                {
                    // Reports only if nothing has been reported yet or more than three seconds
                    // have passed; calls at 0 s, 1 s and 4 s report at 0 s and 4 s only.
                    if (!progressReportTime.HasValue || ((DateTime.Now - progressReportTime) > TimeSpan.FromSeconds(3)))
                    {
                        progress.Report(s);
                        progressReportTime = DateTime.Now;
                    }
                }
                // Logged on every call, including calls whose progress report was skipped.
                LogOutput(s + " " + DateTime.Now.ToString() + "\n");
            }
            catch (Exception)
            {
                // If building, reporting or logging the status throws, the bare status is saved to
                // the SQLite debug log within the given transaction, and the exception is not
                // rethrown.
                slh.SaveDebugLog(transaction, db, status);
            }
        }

        public static string GetStatusWithEstimateString(string statusNoEstimate, int userCountPassed, long startTickPassed)
        {
            // With a user count of zero or less there is nothing to estimate, so the status is
            // returned unchanged at the end.
            if (userCountPassed > 0)
            {
                // Around 10 seconds per user
                // We break it down (below) as hours
                var ticksEstimate = userCountPassed * 10;
                string en;
                // The estimate is in seconds: 300 users give 3000 seconds, which is below 3600, so
                // the text is "<1 Hour".
                if (ticksEstimate < 3600)
                {
                    en = @"<1 Hour";
                }
                else
                {
                    // Whole hours from integer division plus one: 500 users give 5000 s, 5000 /
                    // 3600 = 1, then 2, shown as "2 Hours"; 720 users give 7200 s and "3 Hours".
                    var hours = ticksEstimate / 3600;
                    hours += 1;
                    en = string.Format("{0} Hours", hours);
                }

                // startTickPassed is taken as a DateTime.Ticks value, so the difference is in
                // 100-nanosecond ticks, which the TimeSpan constructor expects.
                var ticksNow = DateTime.Now.Ticks - startTickPassed;
                var ticksNowSpan = new TimeSpan(ticksNow);

                // Flooring TotalHours keeps counting past a day instead of wrapping, so 26 hours
                // and 5 minutes shows as "26h 5m 0s".
                var ticksNowString = string.Format("{0}h {1}m {2}s", (int)Math.Floor(ticksNowSpan.TotalHours), ticksNowSpan.Minutes, ticksNowSpan.Seconds);
                // The fixed run of spaces separates the estimate from the elapsed time on the
                // second line of the status.
                var s = string.Format("{0}{1}Estimated Time: {2}{3}Elapsed Time: {4}", statusNoEstimate, Environment.NewLine, en, "             ", ticksNowString);

                return s;
            }
            return statusNoEstimate;
        }
    }
}
