/*
 * Lists S3 buckets through an injected client and fills an S3BucketPELMEVAN record with per-bucket
 * settings. AddMoreInfoToBucket is the entry point for that enrichment. It awaits a fixed series
 * of helpers one after another, and each helper makes one S3 call for the bucket and copies chosen
 * response fields onto the record. Every helper that calls S3 catches any exception, sends its
 * text to LogError and returns. A failed call therefore leaves that helper's fields as they were,
 * and the series carries on with the next helper. LogError writes to the injected logger when one
 * was given and to the console otherwise.
 */
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AWSDataCollectionLib.DataBase.Models;
using System.Text;

namespace AWSDataCollectionLib.DataClients
{
    public class S3DataClient: IS3DataClient
    {
        private IAmazonS3 _client;
        private BasicAWSCredentials _credentials;
        private BasicLogger _logger;

        public S3DataClient(IAmazonS3 amazonS3, BasicAWSCredentials basicAWSCredentials, BasicLogger logger)
        {
            _client = amazonS3;
            _credentials = basicAWSCredentials;
            _logger=logger;
        }
        public List<S3Bucket> GetBuckets()
        {
            var response = _client.ListBuckets();
            return response.Buckets;
        }
        public async Task<List<S3Bucket>> GetBucketsAsync(CancellationToken token)
        {
           
                var results = await _client.ListBucketsAsync(token);
                return results.Buckets;
                
            
        }
        /// <summary>
        /// Returns at once on a null list; otherwise it walks the buckets in order, awaiting one
        /// encryption request and one policy request per bucket. Nothing here catches exceptions,
        /// so the first failing call ends the walk and reaches the caller.
        /// </summary>
        public async Task GetBucketIsEncrypted(CancellationToken token)
        {
            var buckets = await GetBucketsAsync(token);
            if (buckets == null) return;
            foreach (var bucket in buckets)
            {
                var getBucketIsEncryptedRequest = new GetBucketEncryptionRequest() { BucketName = bucket.BucketName };
                var res = await _client.GetBucketEncryptionAsync(getBucketIsEncryptedRequest, token);
               var res2= await _client.GetBucketPolicyAsync(bucket.BucketName, token);
            }
             
        }
        private async Task AddBucketEncrypted(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var GetBucketEncryptionRequest = new GetBucketEncryptionRequest() { BucketName = bucket.BucketName };
                var encrResponse = await _client.GetBucketEncryptionAsync(GetBucketEncryptionRequest, token);
                // Only the first encryption rule is read. An empty rule list records
                // BucketKeyEnabled as false and an empty algorithm string, and a null
                // BucketKeyEnabled also becomes false.
                var rules = encrResponse.ServerSideEncryptionConfiguration.ServerSideEncryptionRules;
                bucket.BucketKeyEnabled = rules.Count > 0 ? rules.First().BucketKeyEnabled.GetValueOrDefault() : false;
                bucket.EncryptionAlgorithm = rules.Count > 0 ? rules.First().ServerSideEncryptionByDefault.ServerSideEncryptionAlgorithm.ToString() : "";
            }
            catch (Exception e)
            {
                LogError(e.ToString());
                return;
            }
        }

        private async Task AddBucketLocation(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var locRes = await _client.GetBucketLocationAsync(bucket.BucketName, token);
                bucket.Region = locRes.Location.Value;
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }
        }

        private async Task AddBucketPayment(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var payment = await _client.GetBucketRequestPaymentAsync(bucket.BucketName, token);
                bucket.Payer = payment.Payer;
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }
        }
        private async Task AddBucketVersioning(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var GetBucketVersioningRequest = new GetBucketVersioningRequest() { BucketName = bucket.BucketName };
                var versioning = await _client.GetBucketVersioningAsync(GetBucketVersioningRequest);
                bucket.VersionEnabled = versioning.VersioningConfig.Status;
                // The flag's text is lower-cased, so True is stored as true.
                bucket.MfaDeleteEnable = versioning.VersioningConfig.EnableMfaDelete.ToString().ToLower();
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }
        }
        private async Task AddBucketWebsite(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var getBucketWebsiteRequest = new GetBucketWebsiteRequest() { BucketName=bucket.BucketName};
                var website = await _client.GetBucketWebsiteAsync(getBucketWebsiteRequest, token);
                // Records "true" only when the website configuration redirects all requests; a
                // website set up without such a redirect is stored as "false".
                bucket.StaticWebSiteHosting = website.WebsiteConfiguration.RedirectAllRequestsTo!=null?"true":"false";
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }
        }
        private async Task AddBucketObjLock(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var getObjectLockConfigurationRequest = new GetObjectLockConfigurationRequest() { BucketName = bucket.BucketName };
                var lockConfig = await _client.GetObjectLockConfigurationAsync(getObjectLockConfigurationRequest, token);
                bucket.ObjLock = lockConfig.ObjectLockConfiguration.ObjectLockEnabled;

            }
            catch (Exception e)
            {
                LogError(e.ToString());

            }
        }
        private async Task AddBucketObjRetention(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var getObjectRetentionRequest = new GetObjectRetentionRequest() { BucketName = bucket.BucketName };
                var retention = await _client.GetObjectRetentionAsync(getObjectRetentionRequest, token);
            }
            catch (Exception e)
            {
                LogError(e.ToString());

            }
        }

        private async Task AddBucketPolicy(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                GetBucketPolicyStatusRequest request = new GetBucketPolicyStatusRequest() { BucketName = bucket.BucketName };
                GetBucketPolicyStatusResponse polRes= await _client.GetBucketPolicyStatusAsync(request, token);
                // A policy status with no IsPublic value is recorded as not public.
                bucket.IsPublic = polRes.PolicyStatus.IsPublic.GetValueOrDefault();
            }
            catch(Exception e)
            {
                LogError(e.ToString());
            }
        }

        private async Task AddBucketLogging(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var log = await _client.GetBucketLoggingAsync(bucket.BucketName, token);
                // Server access logging counts as on exactly when the logging configuration names
                // a target bucket.
                bucket.ServerAccessLoggin = string.IsNullOrEmpty(log.BucketLoggingConfig.TargetBucketName) ? "false" : "true";
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }
          
        }
        private async Task AddBucketAccelerate(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var acc = await _client.GetBucketAccelerateConfigurationAsync(bucket.BucketName, token);
                // A bucket whose accelerate status was never set comes back with a null status,
                // which is stored as "Disabled".
                bucket.TransferAccelerate = acc.Status==null ? "Disabled" : acc.Status.Value;

            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }

        }
        private async Task AddBucketPublicBlockAccess(S3BucketPELMEVAN bucket, CancellationToken token)
        {
          
            try
            {
                var request = new GetPublicAccessBlockRequest() { BucketName = bucket.BucketName };
                var res = await _client.GetPublicAccessBlockAsync(request, token);
                // Each of the four public access block flags is copied separately, and an unset
                // flag is stored as false.
                bucket.BlockPublicAcls = res.PublicAccessBlockConfiguration.BlockPublicAcls.GetValueOrDefault();
                bucket.BlockPublicPolicy = res.PublicAccessBlockConfiguration.BlockPublicPolicy.GetValueOrDefault();
                bucket.IgnorePublicAcls = res.PublicAccessBlockConfiguration.IgnorePublicAcls.GetValueOrDefault();
                bucket.RestrictPublicBuckets = res.PublicAccessBlockConfiguration.RestrictPublicBuckets.GetValueOrDefault();
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }
        }
        private void AddBucketARN(S3BucketPELMEVAN bucket)
        {
            // Built from the bucket name alone, with no region or account part and no S3 call, so
            // this step cannot fail.
            bucket.ARN = $"arn:aws:s3:::{bucket.BucketName}";
        }
   

        private async Task AddBucketTagging(S3BucketPELMEVAN bucket, CancellationToken token)
        {
            try
            {
                var request = new GetBucketTaggingRequest() { BucketName=bucket.BucketName};
                var res = await _client.GetBucketTaggingAsync(request, token);
                StringBuilder sb = new StringBuilder();
                // Each tag becomes a space, the key, a comma and space, and the value, with a
                // semicolon between tags. Tags env=prod and team=ops give " env, prod; team, ops",
                // and an empty tag set gives an empty string.
                for (int i = 0; i < res.TagSet.Count; i++)
                {
                   sb.Append(" ");
                    sb.Append(res.TagSet[i].Key);
                    sb.Append(", ");
                    sb.Append(res.TagSet[i].Value);
                    if (i<res.TagSet.Count - 1)
                        sb.Append(";");
                }
                bucket.Tags = sb.ToString();
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }

        }
        /// <summary>
        /// Public, so callers outside the class can log through the same logger-or-console
        /// fallback.
        /// </summary>
        public void LogError(string str)
        {
            if (_logger != null)
                _logger.LogError(str);
            else
                Console.WriteLine(str);
        }
        /// <summary>
        /// The helpers run one at a time in this order. Each one catches its own failures, so a
        /// failed lookup for one setting never stops the ones after it, and the ARN is always set.
        /// </summary>
        public async Task AddMoreInfoToBucket(S3BucketPELMEVAN bucket, CancellationToken token)
        {
           await AddBucketEncrypted(bucket, token);
           await AddBucketLocation(bucket, token);
           await AddBucketPayment(bucket, token);
           await AddBucketVersioning(bucket, token);
           await AddBucketWebsite(bucket, token);
           await AddBucketObjLock(bucket, token);
           await AddBucketPolicy(bucket, token);
           await AddBucketLogging(bucket, token);
           await AddBucketAccelerate(bucket, token);
           await AddBucketPublicBlockAccess(bucket, token);
           AddBucketARN(bucket);
           await AddBucketTagging(bucket, token);

        }


    }
}
