/*
 * Maps a load balancer's JSON. BaseModel supplies the shared fields, and "properties" yields the
 * provisioning state, resource GUID and lists of frontend IP configurations, balancing rules,
 * probes, backend pools and inbound NAT rules. The properties object and every list start
 * non-null, so a missing key gives an empty value rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    class LoadBalancer : BaseModel
    {
        [JsonProperty("properties")]
        internal LoadBalancerProperty LoadBalancerProperty { get; set; } = new LoadBalancerProperty();

        /// <summary>
        /// Has no JSON key mapping and starts empty. It is a different type from the
        /// PublicIpAddressLb used by the frontend configurations.
        /// </summary>
        public List<PublicIpAddress> PublicIpAddress { get; set; } = new List<PublicIpAddress>();

        /// <summary>
        /// These flat strings have no key mapping, unlike the same-named lists under
        /// LoadBalancerProperty that the "properties" object fills.
        /// </summary>
        public string InboundNatRules { get; set; }
        public string HealthProbe { get; set; }
        public string LoadBalancingRule { get; set; }
        public string BackendAddressPools { get; set; }
    }

    class LoadBalancerProperty
    {
        [JsonProperty("provisioningState")]
        public string ProvisioningState { get; set; }

        [JsonProperty("resourceGuid")]
        public string ResourceGuid { get; set; }

        [JsonProperty("frontendIPConfigurations")]
        public List<FrontendIpConfigurations> FrontendIpConfigurations { get; set; } = new List<FrontendIpConfigurations>();

        [JsonProperty("loadBalancingRules")]
        public List<LoadBalancingRule> LoadBalancingRule { get; set; } = new List<LoadBalancingRule>();

        [JsonProperty("probes")]
        public List<Probe> Probes { get; set; } = new List<Probe>();

        [JsonProperty("backendAddressPools")]
        public List<BackendAddressPool> BackendAddressPools { get; set; } = new List<BackendAddressPool>();

        [JsonProperty("inboundNatRules")]
        public List<InboundNatRule> InboundNatRules { get; set; } = new List<InboundNatRule>();
    }

    class FrontendIpConfigurations : BaseModel
    {
        [JsonProperty("properties")]
        public FrontendIpConfigurationsProperties FrontendIpConfigurationsProperties { get; set; }
    }

    class FrontendIpConfigurationsProperties : BaseModel
    {
        /// <summary>
        /// Only the referenced address's BaseModel fields, such as its id, are read here.
        /// </summary>
        [JsonProperty("publicIPAddress")]
        public PublicIpAddressLb PublicIpAddressId { get; set; }
    }

    /// <summary>
    /// These empty subclasses keep only BaseModel's fields from each array entry.
    /// </summary>
    class LoadBalancingRule : BaseModel
    {

    }

    class Probe : BaseModel
    {

    }

    class BackendAddressPool : BaseModel
    {

    }

    class InboundNatRule : BaseModel
    {

    }

    class PublicIpAddressLb : BaseModel
    {

    }
}
