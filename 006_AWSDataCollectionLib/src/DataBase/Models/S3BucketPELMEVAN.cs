/*
 * Row model for S3 buckets, mapped to the RDSBucketsPELMEVAN table and keyed by BucketName. It
 * holds creation date, encryption, region, payer, and versioning and other bucket settings as
 * strings. It also stores public-access flags, size and object count, ARN and tags.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace AWSDataCollectionLib.DataBase.Models
{
	[Table("RDSBucketsPELMEVAN")]
	public class S3BucketPELMEVAN
	{
		//Since our database does not have an "Index" column"
		//Set BucketName as the table key
		[System.ComponentModel.DataAnnotations.Key]
		public string BucketName { get; set; }
		public DateTime CreationDate { get; set; }
		public bool BucketKeyEnabled { get; set; }
		public string EncryptionAlgorithm { get; set; }
		public string Region { get; set; }
		public string Payer { get; set; }
		/// <summary>
		/// Versioning, MFA delete, website, object lock, logging and acceleration settings are
		/// stored as strings, not bools.
		/// </summary>
		public string VersionEnabled { get; set; }
		public string MfaDeleteEnable { get; set; }
		public string StaticWebSiteHosting { get; set; }
		public string ObjLock { get; set; }
		public string ServerAccessLoggin { get; set; }
		public string TransferAccelerate { get; set; }
		public bool IsPublic { get; set; }
		/// <summary>
		/// Size and object count are doubles, not integer counts.
		/// </summary>
		public double BucketSizeInBytes { get; set; }

		public double NumberOfObjects { get; set; }
		/// <summary>
		/// The four public access block settings are kept as separate bool columns.
		/// </summary>
		public bool BlockPublicAcls { get; set; }
		public bool BlockPublicPolicy { get; set; }
		public bool IgnorePublicAcls { get; set; }
		public bool RestrictPublicBuckets { get; set; }
		public string ARN { get; set; }
		/// <summary>
		/// All tags of a bucket share this one string column.
		/// </summary>
		public string Tags { get; set; }

	}

}
