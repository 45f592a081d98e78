/*
 * Contract for S3 access: listing buckets synchronously or asynchronously, plus an encryption
 * check.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Amazon.S3;
using Amazon.S3.Model;

namespace AWSDataCollectionLib.DataClients
{
    public interface IS3DataClient
    {
        /// <summary>
        /// Returns a bare Task with no value, so any result must surface elsewhere.
        /// </summary>
        public Task GetBucketIsEncrypted(CancellationToken token);

        List<S3Bucket> GetBuckets();
        Task<List<S3Bucket>> GetBucketsAsync(CancellationToken token);
    }
}
