/*
 * Maps a subscription: its GUID id, display name and state, the location placement, quota and
 * spending limit policies, and a ClientId with no mapping.
 */
using Newtonsoft.Json;
using System;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class Subscription
    {
        /// <summary>
        /// Typed as Guid, so a value that is not a GUID string fails deserialization.
        /// </summary>
        [JsonProperty("subscriptionId")]
        public Guid SubscriptionId { get; set; }

        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        public string ClientId { get; set; }

        /// <summary>
        /// Starts non-null, so a missing key still leaves a policy object.
        /// </summary>
        [JsonProperty("subscriptionPolicies")]
        public SubscriptionPolicy SubscriptionPolicy { get; set; } = new SubscriptionPolicy();
    }

    public class SubscriptionPolicy
    {
        [JsonProperty("locationPlacementId")]
        public string LocationPlacementId { get; set; }

        [JsonProperty("quotaId")]
        public string QuotaId { get; set; }

        [JsonProperty("spendingLimit")]
        public string SpendingLimit { get; set; }
    }
}
