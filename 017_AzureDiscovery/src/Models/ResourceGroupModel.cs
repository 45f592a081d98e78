/*
 * Maps a resource group's JSON, reading its provisioning state from the nested "properties"
 * object, which has no initializer and is null when absent, and carrying subscription id, key,
 * entity type and parent info alongside.
 */
using System.Text.Json.Serialization;
using AzureDiscovery.Interfaces;

namespace AzureDiscovery.Models;

public class ResourceGroupModel : BaseAzureModel, IUniqueKeyAzureEntityModel
{
    [JsonPropertyName("properties")]
    public ResourceGroupPropertiesModel ResourceGroupProperties { get; set; }
    public string SubscriptionId { get; set; }
    public string UniqueKey { get; set; }
    public AzureEntityType EntityType { get; set; }
    public AzureEntityModel ParentObjectInfo { get; set; }
}

public class ResourceGroupPropertiesModel
{
    public string ProvisioningState { get; set; }
}
