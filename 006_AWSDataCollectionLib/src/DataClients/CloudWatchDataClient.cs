/*
 * Reads S3 storage metrics from CloudWatch and writes the latest values onto a given
 * S3BucketPELMEVAN. The caller passes in the bucket object, and it is changed in place rather than
 * returned.
 */
using Amazon.CloudWatch.Model;
using AWSDataCollectionLib.DataBase.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    public class CloudWatchDataClient
    {
        private Amazon.CloudWatch.IAmazonCloudWatch _client;
        private Amazon.Runtime.BasicAWSCredentials _credentials;


        private const string namespaceS3 = "AWS/S3";

        public CloudWatchDataClient(Amazon.CloudWatch.IAmazonCloudWatch amazonCW, Amazon.Runtime.BasicAWSCredentials basicAWSCredentials)
        {
            _client = amazonCW;
            _credentials = basicAWSCredentials;       
        }

        /// <summary>
        /// Lists the metrics in the AWS/S3 namespace and drops the response, so the call only
        /// completes or throws. It takes no cancellation token.
        /// </summary>
        public async Task Test()
        {
            Amazon.CloudWatch.Model.ListMetricsRequest req = new ListMetricsRequest
            {
                Namespace = namespaceS3
            };

            Amazon.CloudWatch.Model.ListMetricsResponse result = await _client.ListMetricsAsync(req);
        }

        /// <summary>
        /// Sets BucketSizeInBytes to the Sum of the newest daily datapoint for the bucket's
        /// StandardStorage class.
        /// </summary>
        public async Task GetBucketSizeBytes(S3BucketPELMEVAN bucketPELMEVAN, CancellationToken token)
        {
            // The window runs from seven days before DateTime.Today up to DateTime.Today, and
            // Period 86400 is one day in seconds, so the response holds at most seven daily
            // datapoints.
            Amazon.CloudWatch.Model.GetMetricStatisticsRequest req = new GetMetricStatisticsRequest()
            {
                MetricName = "BucketSizeBytes",
                Namespace = namespaceS3,
                EndTimeUtc = DateTime.Today,
                Period = 86400,
                StartTimeUtc = DateTime.Today.AddDays(-7),
                Statistics = new List<string>() { "Sum" },
                Dimensions = new List<Amazon.CloudWatch.Model.Dimension>()
                {
                    new Dimension(){ Name = "BucketName", Value = bucketPELMEVAN.BucketName },
                    new Dimension(){ Name = "StorageType", Value = "StandardStorage" }
                }
            };

            Amazon.CloudWatch.Model.GetMetricStatisticsResponse resData = await _client.GetMetricStatisticsAsync(req, token);

            // If no datapoints come back, BucketSizeInBytes is left unchanged.
            if (resData.Datapoints.Count > 0)
            {
                // Datapoints are sorted by Timestamp here because the code does not rely on the
                // response order, so the last element is the most recent day.
                List<Amazon.CloudWatch.Model.Datapoint> ordered = resData.Datapoints.OrderBy(x => x.Timestamp).ToList();

                bucketPELMEVAN.BucketSizeInBytes = ordered[ordered.Count - 1].Sum;
            }
        }

        /// <summary>
        /// Uses the same seven-day daily window as GetBucketSizeBytes, but reads the Average of
        /// NumberOfObjects across AllStorageTypes. NumberOfObjects is left unchanged when there are
        /// no datapoints.
        /// </summary>
        public async Task GetBucketObjCount(S3BucketPELMEVAN bucketPELMEVAN, CancellationToken token)
        {
            Amazon.CloudWatch.Model.GetMetricStatisticsRequest req = new GetMetricStatisticsRequest()
            {
                MetricName = "NumberOfObjects",
                Namespace = namespaceS3,
                EndTimeUtc = DateTime.Today,
                Period = 86400,
                StartTimeUtc = DateTime.Today.AddDays(-7),
                Statistics = new List<string>() { "Average" },
                Dimensions = new List<Amazon.CloudWatch.Model.Dimension>()
                {
                    new Dimension(){ Name = "BucketName", Value = bucketPELMEVAN.BucketName },
                    new Dimension(){ Name = "StorageType", Value = "AllStorageTypes" }
                }
            };

            Amazon.CloudWatch.Model.GetMetricStatisticsResponse data = await _client.GetMetricStatisticsAsync(req, token);

            if (data.Datapoints.Count > 0)
            {
                List<Amazon.CloudWatch.Model.Datapoint> ordered = data.Datapoints.OrderBy(x => x.Timestamp).ToList();

                bucketPELMEVAN.NumberOfObjects = ordered[ordered.Count - 1].Average;
            }
        }
    }
}
