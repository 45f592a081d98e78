/*
 * Builds the RDS reserved instance, RDS snapshot and S3 parts of a Word change report that sets
 * the current assessment `_aws` against an optional earlier one `_awsOld`. Each table section
 * defines localized column headers with widths, then one group of caption/getter pairs per column,
 * and hands both to `AddSummaryComparisonTables` together with the current list, the old list and
 * a predicate that pairs the same item across the two runs. When `_awsOld` is null, the `?.` calls
 * pass null as the old data. The S3 summary goes through `AddVerticalComparisonTable` instead. S3
 * tag rows are built at run time from the tag keys found in both runs. The nested classes hold
 * section metadata and cell text settings, and CS8618 is silenced for the whole file and restored
 * at its end.
 */
#pragma warning disable CS8618

using NetworkAssessment.aws;
using Independentsoft.Office.Word;
using System;
using System.Linq;
using Independentsoft.Office;
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using System.Data;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    public partial class AWSAssessmentChangeReport
    {
        /// <summary>
        /// Writes the RDS reserved instance comparison tables; entry group i supplies the content
        /// of column i, so `columns` and `entries` must stay the same length and in the same order.
        /// </summary>
        private void RDSReservedInstancesSection(WordDocument doc)
        {
            // The widths here add up to 100, as in every column set of this file; the third
            // argument of each `_getstring` call is the text used for the key's fallback.
            var columns = new[]
            {
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S164", "Reserved Instance ID"), 20),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S165", "Product Description"), 30),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S86", "Details"), 25),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S68", "Status"), 25)
            };

            // The first two groups hold one getter with a null caption, while the Details and
            // Status groups hold several captioned rows; how a null caption is shown is left to
            // `AddSummaryComparisonTables`.
            var entries =
                new List<KeyValuePair<string, Func<RDSReservedInstance, string>>>[]
                {
                    // S164: Reserved Instance ID
                    new(){new(null,                                            o => o.ReservedInstanceId) ,},
                     // S165: Product Description
                    new(){new(null,                                            o => o.ProductDescription) ,},
                     // S86: Details
                    new(){new(IL8NHelper._getstring(category, "S166", "Instance Class"),         o => o.DBInstanceClass),
                          new(IL8NHelper._getstring(category, "S167", "Instance Count"),         o => o.DBInstanceCount.ToString()),
                          new(IL8NHelper._getstring(category, "S168", "Offering Type"),          o => o.OfferingType),
                          new(IL8NHelper._getstring(category, "S169", "Multi-AZ"),  o => GetYesNoFromBool(o.MultiAZ))},
                    // S68: Status
                    new(){new(IL8NHelper._getstring(category, "S82", "State"),           o => o.State),
                          new(IL8NHelper._getstring(category, "S170", "Start Time"),          o => o.StartTime),
                          new(IL8NHelper._getstring(category, "S171", "Duration"),          o => o.GetDurationFormatted())}
                 };

            // Reserved instances are paired across the two runs by `ReservedInstanceId`, so an ID
            // present in only one run has no partner to compare against.
            AddSummaryComparisonTables(doc, columns, entries, _aws.GetRDSReservedInstances(), _awsOld?.GetRDSReservedInstances(), (a, b) => a.ReservedInstanceId == b.ReservedInstanceId);
        }

        /// <summary>
        /// Writes the RDS snapshot comparison tables, using four columns whose widths again total
        /// 100.
        /// </summary>
        private void RDSSnapshotsSection(WordDocument doc)
        {
            // The third header is an empty string so that the snapshot details can spread over the
            // second and third columns; the third entry group below fills that unnamed column.
            var columns = new[]
            {
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S172", "Snapshot ARN"), 30),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                new KeyValuePair<string,int>("", 25),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S173", "Instance Details"), 25)
            };

            // There are four groups for four columns: ARN, the first half of the details, the
            // second half of the details, and instance details.
            var entries =
                new List<KeyValuePair<string, Func<RDSDBSnapshot, string>>>[]
                {
                    // S172: Snapshot ARN
                    new(){new(null,                                    o => o.SnapshotARN) ,},
                    // S86:Details
                    new(){new(IL8NHelper._getstring(category, "S174", "Instance Identifier"),       o => o.DBInstanceIdentifier),
                          new(IL8NHelper._getstring(category, "S175", "Snapshot Type"),              o => o.SnapshotType),
                          new(IL8NHelper._getstring(category, "S68", "Status"),         o => o.Status),
                          new(IL8NHelper._getstring(category, "S176", "VPC ID"),              o => o.VPCId)
                        },
                    new(){new (IL8NHelper._getstring(category, "S177", "Snapshot Creation Time"),   o => o.SnapshotCreateTime),
                          new (IL8NHelper._getstring(category, "S144", "Allocated Storage"),           o => o.AllocatedStorage.ToString() + " GiB"),
                          new (IL8NHelper._getstring(category, "S178", "Storage Type"),                o => o.StorageType),
                          new (IL8NHelper._getstring(category, "S118", "Encrypted"),              o => GetYesNoFromBool(o.Encrypted)),
                          new (IL8NHelper._getstring(category, "S179", "Timezone"),              o => o.Timezone)},
                    // S173: Instance Details
                    new(){new (IL8NHelper._getstring(category, "S180", "Instance Creation Time"),   o => o.InstanceCreateTime),
                          new (IL8NHelper._getstring(category, "S143", "Engine"),              o => o.Engine),
                          new (IL8NHelper._getstring(category, "S181", "Port"),                   o => o.Port.ToString()),
                          new (IL8NHelper._getstring(category, "S123", "Availability Zone"),            o => o.AvailabilityZone),
                          new (IL8NHelper._getstring(category, "S183", "Latest Transaction"),              o => ReplaceDateMinValueWithEmpty(o.LastDBTransactionTime))
                        }
                 };

            // Snapshots are paired across runs by `SnapshotARN`.
            AddSummaryComparisonTables(doc, columns, entries, _aws.GetRDSDBSnapshots(), _awsOld?.GetRDSDBSnapshots(), (a, b) => a.SnapshotARN == b.SnapshotARN);
        }

        /// <summary>
        /// Writes a single vertical table that shows account-wide S3 totals for the current run
        /// next to the earlier run.
        /// </summary>
        void S3SummarySection(WordDocument doc)
        {
            // The second tuple item is null when there is no earlier assessment; each getter below
            // is applied to both items by `AddVerticalComparisonTable`.
            var tuple = new Tuple<S3Summary, S3Summary>(_aws.GetS3Summary(), _awsOld?.GetS3Summary());

            // Adds a blank paragraph so the table does not sit directly under the preceding
            // content.
            OfficeWordAPIUtil.AddEmptyPara(doc);

            AddVerticalComparisonTable(doc, tuple, new[]
            {
                new KeyValuePair<string, Func<S3Summary, string>>(IL8NHelper._getstring(category, "S243", "Total Storage"), x => x.TotalBucketSize),
                new KeyValuePair<string, Func<S3Summary, string>>(IL8NHelper._getstring(category, "S244", "Object Count"), x => x.ObjectCount),
                new KeyValuePair<string, Func<S3Summary, string>>(IL8NHelper._getstring(category, "S245", "Avg. Object Size"), x => x.AvgObjectSize)
            });
        }

        /// <summary>
        /// Writes the S3 bucket comparison tables across six columns whose widths total 100.
        /// </summary>
        void S3BucketsSection(WordDocument doc)
        {

            var columns = new[]
            {
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S152", "Bucket Name"),15),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S246", "Versioning"), 15),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S247", "Public Access"), 18),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S109", "Encryption"), 17),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S248", "Tags"), 15)
            };

            // Both lists are fetched once into locals because the same lists feed the tag-row
            // builder and the comparison call, so the tag rows match the buckets actually
            // compared.
            List<S3Bucket> currentBuckets = _aws.GetS3Buckets();
            List<S3Bucket> oldBuckets = _awsOld?.GetS3Buckets();
            // There are six groups for the six columns; the last group is not fixed but comes from
            // `GetS3BucketsTagEntries`, one row per distinct tag key.
            var entries =
                new List<KeyValuePair<string, Func<S3Bucket, string>>>[]
                {
                    // NB: Bucket Name
                    new(){new KeyValuePair<string, Func<S3Bucket, string>>(null,                                               o => o.BucketName)},
                    // S246: Versioning
                    new(){new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S249", "Versioning Status"),                o => o.VersioningStatus),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S250", "MFA Delete Enabled"),                o => GetYesNoFromBool(o.MFADeleteEnabled)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S251", "Object Lock"),                              o => (o.ObjLock))
                        },
                    // S247: Public Access
                    new(){new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S252", "Is Public"),                o => GetYesNoFromBool(o.IsPublic)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S253", "Block Public Policy"),                     o => GetYesNoFromBool(o.BlockPublicPolicy)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S254", "Block Public ACLs"),                    o => GetYesNoFromBool(o.BlockPublicAcls)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S255", "Ignore Public ACLs"),                   o => GetYesNoFromBool(o.IgnorePublicAcls)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S256", "Restrict Public Buckets"),                    o => GetYesNoFromBool(o.RestictPublicBuckets))
                        },
                    // S109: Encryption
                    new(){new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S257", "Bucket Key Enabled"),               o => GetYesNoFromBool(o.BucketKeyEnabled)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S258", "Encryption Algorithm"),                     o => o.EncryptionAlgorithm)
                        },
                    // S86: Details
                    new(){new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S60", "ARN"),                         o => o.ARN),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"),               o => o.CreationDate),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S51", "Region"),                     o => o.Region),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S259", "Payer"),                      o => o.Payer),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S260", "Server Access Logging"),                      o => GetEnabledDisabledFromBool(o.ServerAccessLogging)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S261", "Static Website Hosting"),                     o => GetEnabledDisabledFromBool(o.StaticWebsiteHosting)),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S262", "Transfer Acceleration"),                     o => o.TransferAccelerate),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S263", "Object Count"),                     o => o.ObjectCount.ToString()),
                          new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S267", "Bucket Size"),                     o => GetBestBucketSizeString(o.BucketSizeBytes))
                        },
                    GetS3BucketsTagEntries(currentBuckets, oldBuckets)
                 };

            // Buckets are paired across runs by ARN and ordered by `BucketName`;
            // `string.CompareTo` sorts by the current culture, not by ordinal value.
            AddSummaryComparisonTables(doc, columns, entries, currentBuckets, oldBuckets,
                (a, b) => a.ARN == b.ARN, (a, b) => a.BucketName.CompareTo(b.BucketName));
        }

        /// <summary>
        /// Scales a byte count to decimal units in steps of 1000, not 1024. Example: 1,500,000,000
        /// is greater than 1e9, so val is 1.5 and the result is "1.50 GB".
        /// </summary>
        private string GetBestBucketSizeString(double sizeInBytes)
        {
            double val = sizeInBytes;
            string unit = " B";

            // The checks use strict `>`, so exactly 1000 bytes stays "1000 B" and exactly 1e12
            // becomes "1,000.00 GB". Values of zero or below fall through to the bytes branch.
            if (sizeInBytes > 1000000000000d) // TB
            {
                val = sizeInBytes / 1000000000000d;
                unit = " TB";
            }
            else if (sizeInBytes > 1000000000d) // GB
            {
                val = sizeInBytes / 1000000000d;
                unit = " GB";
            }
            else if (sizeInBytes > 1000000d) // MB
            {
                val = sizeInBytes / 1000000d;
                unit = " MB";
            }
            else if (sizeInBytes > 1000d) // KB
            {
                val = sizeInBytes / 1000d;
                unit = " KB";
            }

            // The bytes branch uses default formatting. The scaled branches use "N2", which gives
            // two decimals and group separators based on the current culture, so 2,500,000,000,000
            // becomes "2.50 TB".
            if (unit == " B") // dont want decimals for bytes
                return val.ToString() + unit;
            else
                return val.ToString("N2") + unit;
        }
        /// <summary>
        /// Collects every tag key from the current buckets and, if present, the old buckets, so a
        /// tag removed since the earlier run still gets a row. `currentBuckets` must be non-null
        /// and every bucket's `Tags` must be non-null; `oldBuckets` may be null.
        /// </summary>
        private List<KeyValuePair<string, Func<S3Bucket, string>>> GetS3BucketsTagEntries(List<S3Bucket> currentBuckets, List<S3Bucket> oldBuckets)
        {
            // A `HashSet` removes duplicate keys across buckets and runs, but it does not promise
            // any enumeration order, so the order of the tag rows is not defined.
            HashSet<string> tagKeys = new HashSet<string>();
            foreach (var bucket in currentBuckets)
            {
                foreach (var tagKey in bucket.Tags.Keys)
                {
                    tagKeys.Add(tagKey);
                }
            }
            if(oldBuckets != null)
            {
                foreach (var bucket in oldBuckets)
                {
                    foreach (var tagKey in bucket.Tags.Keys)
                    {
                        tagKeys.Add(tagKey);
                    }
                }
            }

            // Each key becomes its own caption and a getter that reads that key through
            // `GetTagValue`. The `Select` parameter gives every lambda its own `tag`, so the
            // getters do not all share the last key.
            var tagEntries = tagKeys.Select(tag => new KeyValuePair<string, Func<S3Bucket, string>>(tag,(bucket => bucket.GetTagValue(tag)))).ToList();

            return tagEntries;
        }

        /// <summary>
        /// Describes one report section: the constructor takes its title and the delegate that
        /// writes it, while `BookmarkId` and `SectionNumber` are left null until assigned through
        /// their setters.
        /// </summary>
        private class ReportSection
        {
            public string Title { get; set; }
            public Action<WordDocument> Render { get; set; }
            public string BookmarkId { get; set; }
            public string SectionNumber { get; set; }

            public ReportSection(string title, Action<WordDocument> render)
            {
                Title = title;
                Render = render;
            }
        }

        /// <summary>
        /// Holds the text of one table cell along with its styling. Bold defaults to false and
        /// colour defaults to an empty string.
        /// </summary>
        private class BasicColumnEntry
        {
            public string Text { get; set; }
            public bool Bold { get; set; }
            public string Color { get; set; }

            public BasicColumnEntry(string text, bool bold = false, string color = "")
            {
                Text = text;
                Bold = bold;
                Color = color;
            }
        }
    }
}
#pragma warning restore
