/*
 * Maps a subscription's JSON; unlike the other entity models here it does not derive from
 * BaseAzureModel, so it declares its own Id.
 */
using AzureDiscovery.Interfaces;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models;

public class SubscriptionModel : IUniqueKeyAzureEntityModel
{
    /// <summary>
    /// The JSON key is plural but holds one policy object; the initializer keeps it non-null when
    /// the key is absent.
    /// </summary>
    [JsonPropertyName("subscriptionPolicies")]
    public SubscriptionPolicyModel SubscriptionPolicy { get; set; } = new SubscriptionPolicyModel();

    public string SubscriptionId { get; set; }
    public string DisplayName { get; set; }
    public string State { get; set; }
    public string UniqueKey { get; set; }
    public string Id { get; set; }
    public AzureEntityType EntityType { get; set; }
}

public class SubscriptionPolicyModel
{
    public string LocationPlacementId { get; set; }
    public string QuotaId { get; set; }
    public string SpendingLimit { get; set; }
}
