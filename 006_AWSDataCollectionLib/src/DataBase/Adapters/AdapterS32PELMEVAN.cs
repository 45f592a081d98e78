/*
 * Converts AWS SDK S3 bucket entries into S3BucketPELMEVAN models, one per bucket and in the same
 * order, copying the name and the creation date.
 */
using AWSDataCollectionLib.DataBase.Models;
using System.Collections.Generic;
using System.Linq;

namespace AWSDataCollectionLib.DataBase.Adapters
{
    public static class AdapterS32PELMEVAN
    {
        public static List<S3BucketPELMEVAN> ConvertBuckets(List<Amazon.S3.Model.S3Bucket> buckets)
        {
            return buckets.Select(ConvertBucket).ToList();
        }

        static S3BucketPELMEVAN ConvertBucket(Amazon.S3.Model.S3Bucket bucket) =>
            new()
            {
                BucketName = bucket.BucketName,
                CreationDate = bucket.CreationDate.GetValueOrDefault()
            };
    }
}
