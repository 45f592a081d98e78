/*
 * Maps a load balancer's JSON for System.Text.Json. The "properties" object goes into
 * LoadBalancerPropertiesModel. Its rule, probe, pool and NAT-rule lists hold empty BaseAzureModel
 * subclasses, and each frontend IP configuration nests a public-IP object. The flat strings,
 * public-IP list and subscription, group and key fields are not read from that nested object.
 */
using AzureDiscovery.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models;

public class LoadBalancerModel : BaseAzureModel, IUniqueKeyAzureEntityModel
{
    /// <summary>
    /// The property is internal, so JsonInclude is what lets the serializer bind "properties" to
    /// it. The initializer keeps it non-null when the key is absent.
    /// </summary>
    [JsonPropertyName("properties")]
    [JsonInclude]
    internal LoadBalancerPropertiesModel LoadBalancerProperties { get; set; } = new LoadBalancerPropertiesModel();
    public string InboundNatRules { get; set; }
    public string HealthProbe { get; set; }
    public string LoadBalancingRule { get; set; }
    public string BackendAddressPools { get; set; }
    /// <summary>
    /// Reuses the PublicIpAddress type from the virtual machine models and starts empty, not null.
    /// </summary>
    public List<PublicIpAddress> PublicIpAddress { get; set; } = new List<PublicIpAddress>();

    public string SubscriptionId { get; set; }
    public string SubscriptionDisplayName { get; set; }
    public string ResourceGroupId { get; set; }
    public string ResourceGroupName { get; set; }
    public string UniqueKey { get; set; }
    public AzureEntityType EntityType { get; set; }
    public AzureEntityModel ParentObjectInfo { get; set; }
}

public class LoadBalancerPropertiesModel
{
    public string ProvisioningState { get; set; }
    public string ResourceGuid { get; set; }
    public List<FrontendIpConfigurationsModel> FrontendIpConfigurations { get; set; } = new List<FrontendIpConfigurationsModel>();
    /// <summary>
    /// The JSON key is plural while the C# name is singular, so the list fills only because of this
    /// explicit name.
    /// </summary>
    [JsonPropertyName("loadBalancingRules")]
    public List<LoadBalancingRuleModel> LoadBalancingRule { get; set; } = new List<LoadBalancingRuleModel>();
    public List<ProbeModel> Probes { get; set; } = new List<ProbeModel>();
    public List<BackendAddressPoolModel> BackendAddressPools { get; set; } = new List<BackendAddressPoolModel>();
    public List<InboundNatRuleModel> InboundNatRules { get; set; } = new List<InboundNatRuleModel>();
}

public class FrontendIpConfigurationsModel : BaseAzureModel
{
    [JsonPropertyName("properties")]
    public FrontendIpConfigurationsPropertiesModel FrontendIpConfigurationsProperties { get; set; }
}

public class FrontendIpConfigurationsPropertiesModel : BaseAzureModel
{
    [JsonPropertyName("publicIPAddress")]
    public PublicIpAddressLbModel PublicIpAddressId { get; set; }
}

public class LoadBalancingRuleModel : BaseAzureModel
{
}

public class ProbeModel : BaseAzureModel
{
}


public class BackendAddressPoolModel : BaseAzureModel
{
}

public class InboundNatRuleModel : BaseAzureModel
{
}

public class PublicIpAddressLbModel : BaseAzureModel
{
}
