/*
 * Writes the AWS part of an assessment to IT Glue as flexible assets: S3 buckets, RDS instances,
 * enabled services, IAM users and regions, one asset type per method. Each upsert method sets up
 * two bulk queues, a PATCH queue on flexible_assets and a POST queue on the organization's
 * flexible-asset relationships endpoint. It then builds a FATMappingHelper for one asset type with
 * its match traits and field mappings, passes every record to CreateRequest with both queues, and
 * flushes both queues at the end. The DoUpsert wrappers run an upsert delegate and add any
 * exception to glueHelper.Errors. A last helper checks a feature-flag list.
 */
using ITGlueUtil;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.LayoutRenderers.Wrappers;
using NetworkAssessment.aws;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Media;
using System.Data.SqlTypes;
using static ITGlueUtil.ITGlueHelper;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {

        // AWS FUNCTIONS
        private void UpsertAwsS3Bucket(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList)
        {
            // Both queues are scoped to this one call. The POST queue's path embeds
            // organizationId, so a queue is only valid for the organization it was built for.
            var defaultApi = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var flaApi = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // Bucket Name is the match trait and also a mapped field, so the value used to find an
            // existing asset is also written back into it. fmsList and fatm go to the helper with
            // the asset type name "AWS S3 Bucket".
            var s3Mapping = new FATMappingHelper<S3Bucket>("AWS S3 Bucket", fmsList, fatm, organizationId)
                .WithMatchTrait("Bucket Name", u => u.BucketName, false)
                .WithFieldMapping("Bucket Name", u => u.BucketName)
                .WithFieldMapping("MFA Delete Enabled", u => u.MFADeleteEnabled)
                .WithFieldMapping("Is Public", u => u.IsPublic)
                .WithFieldMapping("Block Public Policy", u => u.BlockPublicPolicy)
                .WithFieldMapping("Block Public ACLs", u => u.BlockPublicAcls)
                .WithFieldMapping("Ignore Public ACLs", u => u.IgnorePublicAcls)
                .WithFieldMapping("Restrict Public Buckets", u => u.RestictPublicBuckets)
                .WithFieldMapping("Bucket Key Enabled", u => u.BucketKeyEnabled)
                .WithFieldMappingDate("Creation Date", u => u.CreationDate)
                .WithFieldMapping("Object Count", u => Convert.ToInt32(Math.Ceiling(u.ObjectCount)))
                .WithFieldMapping("Bucket Size", u => Utility.GetBestBucketSizeString(u.BucketSizeBytes));

            foreach (var s3Bucket in data.GetS3Buckets())
            {
                // CreateRequest gets the relationship POST queue first and the PATCH queue second,
                // and this order must match its parameters.
                s3Mapping.CreateRequest(s3Bucket, flaApi, defaultApi);
            }

            // Flushing comes after the loop. If CreateRequest throws partway through, control
            // jumps to the caller's catch and these Flush calls are skipped.
            flaApi.Flush();
            defaultApi.Flush();
        }

        private void UpsertAwsRdsInstance(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList)
        {
            var defaultApi = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var flaApi = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            var rdsMapping = new FATMappingHelper<RDSDatabase>("AWS RDS Instance", fmsList, fatm, organizationId)
                .WithMatchTrait("Instance ID", i => i.InstanceIdentifier, false)
                .WithFieldMapping("Instance ID", i => i.InstanceIdentifier)
                .WithFieldMapping("Engine", i => i.Engine)
                .WithFieldMapping("Availability Zone", i => i.AvailabilityZone)
                .WithFieldMappingDate("Creation Date", i => ReplaceMinDateWithEmpty(i.Created))
                .WithFieldMapping("Instance Status", i => i.InstanceStatus);


            var awsRdsInstances = data.GetRDSDataBases();

            foreach (var rdsInstance in awsRdsInstances)
            {
                rdsMapping.CreateRequest(rdsInstance, flaApi, defaultApi);
            }

            flaApi.Flush();
            defaultApi.Flush();
        }

        private void UpsertAwsEnabledServices(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList)
        {
            var defaultApi = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var flaApi = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // The installed type id of "AWS Region" is read once, before the mapping is built. It
            // is then passed to the Region field mapping so region names can be tied to assets of
            // that type.
            var awsRegionTrait = fatm.GetInstalledTypeId("AWS Region");

            var awsServiceMapping = new FATMappingHelper<AwsService>("AWS Enabled Services List", fmsList, fatm, organizationId)
            .WithMatchTrait("Service Name", i => i.ServiceName, false)
            .WithFieldMapping("Service Name", s => s.ServiceName)
            .WithFieldMappingToAssetsByNames("Region", "AWS Region", awsRegionTrait, s => s.Region.Split(',').Select(r => r.Trim()));

            foreach (var awsService in data.GetServices())
            {
                // Services with Enabled false get no request at all, so this export never creates
                // or updates an asset for them.
                if (awsService.Enabled) awsServiceMapping.CreateRequest(awsService, flaApi, defaultApi);
            }

            flaApi.Flush();
            defaultApi.Flush();
        }

        private void UpsertAwsIamUsers(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList)
        {
            var defaultApi = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var flaApi = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            var userMapping = new FATMappingHelper<IAMUser>("AWS IAM User", fmsList, fatm, organizationId)
                .WithMatchTrait("Username", u => u.UserName, false)
                .WithMatchTrait("User ID", u => u.UserID, false)
                .WithFieldMapping("Username", u => u.UserName)
                .WithFieldMapping("User ID", u => u.UserID)
                .WithFieldMapping("ARN", u => u.ARN)
                .WithFieldMappingDate("Date Created", u => u.CreationDate)
                .WithFieldMappingDate("Last Login", u => ReplaceMinDateWithEmpty(u.LastLogin)); ;


            var awsIamUsers = data.GetIAMUsers();
            
            foreach (var awsIamUser in awsIamUsers)
            {
                userMapping.CreateRequest(awsIamUser, flaApi, defaultApi);
            }

            flaApi.Flush();
            defaultApi.Flush();

        }

        private void UpsertAwsRegions(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList)
        {
            var defaultApi = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var flaApi = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            var regionMapping = new FATMappingHelper<EC2Region>("AWS Region", fmsList, fatm, organizationId)
                .WithMatchTrait("Region Name", r => r.RegionName, false)
                .WithFieldMapping("Region Name", r => r.RegionName)
                .WithFieldMapping("Status", r => r.Status);

            foreach (var region in data.GetRegions())
            {
                regionMapping.CreateRequest(region, flaApi, defaultApi);
            }

            flaApi.Flush();
            defaultApi.Flush();
        }

        /// <summary>
        /// Runs one upsert delegate and keeps any exception from leaving this method. A failed step
        /// is recorded and control returns to the caller, so other steps can still run.
        /// </summary>
        private void DoUpsert(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, UpsertFlexibleAsset upsertDelegate)
        {
            try
            {
                upsertDelegate(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist);
            }
            catch (Exception e)
            {
                // ToString keeps the exception type, message, stack trace and inner exceptions in
                // the stored error text.
                glueHelper.Errors.Add(e.ToString());
            }
        }
        /// <summary>
        /// Same catch-and-record pattern as DoUpsert, with the ExportOptions value passed through
        /// to the delegate as its last argument.
        /// </summary>
        private void DoUpsertWithOptions(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options, UpsertFlexibleAssetWithOptions upsertDelegate)
        {
            try
            {
                upsertDelegate(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, options);
            }
            catch (Exception e)
            {
                glueHelper.Errors.Add(e.ToString());
            }
        }

        /// <summary>
        /// Wraps the delegate form that also takes cloud data, Azure data and the savedServices
        /// array. Errors are recorded in the same shared glueHelper.Errors list.
        /// </summary>
        private void DoUpsertMcam(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, UpsertMcamFlexibleAsset upsertMcamDelegate)
        {
            try
            {
                upsertMcamDelegate(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist);
            }
            catch (Exception e)
            {
                glueHelper.Errors.Add(e.ToString());
            }
        }
        /// <summary>
        /// Options variant of DoUpsertMcam. Arguments are forwarded in the same order with options
        /// appended.
        /// </summary>
        private void DoUpsertMcamWithOptions(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options, UpsertMcamFlexibleAssetWithOptions upsertMcamDelegate)
        {
            try
            {
                upsertMcamDelegate(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, options);
            }
            catch (Exception e)
            {
                glueHelper.Errors.Add(e.ToString());
            }
        }
        /// <summary>
        /// Wrapper for the AWS upsert methods above, whose signature takes AwsData and no
        /// feature-mapping flag. An exception thrown inside one of them, such as from ObjectCount
        /// conversion, ends up here.
        /// </summary>
        private void DoUpsertAws(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList, UpsertAwsFlexibleAsset upsertAwsDelegate)
        {
            try
            {
                upsertAwsDelegate(glueHelper,fatm, ctm, data, organizationId, fmsList);
            }
            catch (Exception e)
            {
                glueHelper.Errors.Add(e.ToString());
            }
        }
        private bool ExportGuestUsersEnabled(List<string> enabledItgNewFeatures)
        {
            // List.Contains uses exact, case-sensitive string equality, so the flag must match
            // this text exactly. A null list throws ArgumentNullException or
            // NullReferenceException rather than returning false.
            if (enabledItgNewFeatures.Contains("EXPORT_AZURE_AD_GUEST_USERS_TO_IT_GLUE"))
            {
                return true;
            }
            return false;
        }

    }
}
