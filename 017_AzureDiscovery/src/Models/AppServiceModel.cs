/*
 * Describes an app service for discovery. Azure's JSON fields arrive through BaseAzureModel and
 * the "properties" object, with "hostNames" mapped to HostName and "state" to Status. The
 * subscription, resource group, tenant key, entity type and parent link are set afterwards by
 * AzureDiscoveryService.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using AzureDiscovery.Interfaces;

namespace AzureDiscovery.Models
{

    /// <summary>
    /// App Service
    /// </summary>
    public class AppServiceModel : BaseAzureModel, IUniqueKeyAzureEntityModel
    {
        [JsonPropertyName("properties")]
        public AppServiceProperties AppServiceProperties { get; set; }
        public string SubscriptionId { get; set; }
        public string SubscriptionDisplayName { get; set; }
        public string ResourceGroupId { get; set; }
        public string ResourceGroupName { get; set; }
        public string UniqueKey { get; set; }
        public AzureEntityType EntityType { get; set; }
        public AzureEntityModel ParentObjectInfo { get; set; }
    }
    public class AppServiceProperties
    {
        [JsonPropertyName("hostNames")]
        public List<string> HostName { get; set; }

        public string FtpHostName { get; set; }
        public string FtpsHostName { get; set; }
        public string FtpUsername { get; set; }

        [JsonPropertyName("state")]
        public string Status { get; set; }

    }
}
