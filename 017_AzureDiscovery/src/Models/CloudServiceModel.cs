/*
 * Describes a cloud service and the slots nested under it. Slots starts as an empty list, so it is
 * non-null unless replaced. AzureDiscoveryService fills the subscription, resource group, key,
 * type and parent fields and stamps each slot and role beneath it.
 */
using System.Collections.Generic;
using AzureDiscovery.Interfaces;

namespace AzureDiscovery.Models
{
    public class CloudServiceModel : BaseAzureModel, IUniqueKeyAzureEntityModel
    {
        public string ProvisioningState { get; set; }
        public string Status { get; set; }
        public string Label { get; set; }
        public string HostName { get; set; }
        public IList<SlotModel> Slots { get; set; } = new List<SlotModel>();
        public string SubscriptionId { get; set; }
        public string SubscriptionDisplayName { get; set; }
        public string ResourceGroupId { get; set; }
        public string ResourceGroupName { get; set; }
        public string UniqueKey { get; set; }
        public AzureEntityType EntityType { get; set; }
        public AzureEntityModel ParentObjectInfo { get; set; }
    }
}
