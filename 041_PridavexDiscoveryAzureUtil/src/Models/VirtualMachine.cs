/*
 * Maps a virtual machine's JSON, whose "properties" object holds the VM id and the network,
 * hardware and storage profiles. A public address is reached through nesting:
 * properties.networkProfile.networkInterfaces[].properties.ipConfigurations[].properties.publicIPAddress.properties.ipAddress.
 * Most nested objects and lists start non-null, so missing keys give empty values; the public
 * address and OS disk are exceptions. VmSize is a separate flat record of size figures.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class VirtualMachine : BaseModel
    {
        [JsonProperty("properties")]
        public VirtualMachineProperties VirtualMachineProperties { get; set; }
    }

    public class VirtualMachineProperties
    {
        [JsonProperty("vmId")]
        public string VmId { get; set; }

        /// <summary>
        /// Status, Vcpu, Ram, PublicIpAddress, HostGroup and Host have no explicit key. They stay
        /// null unless the JSON carries a same-named key or they are assigned after
        /// deserialization.
        /// </summary>
        public string Status { get; set; }

        public string Vcpu { get; set; }

        public string Ram { get; set; }

        public string PublicIpAddress { get; set; }

        public string HostGroup { get; set; }

        public string Host { get; set; }

        [JsonProperty("networkProfile")]
        public NetworkProfile NetworkProfile { get; set; } = new NetworkProfile();

        /// <summary>
        /// Internal, yet Newtonsoft still fills it because of the JsonProperty attribute. The same
        /// holds for StorageProfile and the internal types below.
        /// </summary>
        [JsonProperty("hardwareProfile")]
        internal HardwareProfile HardwareProfile { get; set; } = new HardwareProfile();

        [JsonProperty("storageProfile")]
        internal StorageProfile StorageProfile { get; set; } = new StorageProfile();
    }

    public class NetworkProfile
    {
        [JsonProperty("networkInterfaces")]
        public List<NetworkInterface> NetworkInterfaces { get; set; } = new List<NetworkInterface>();
    }

    public class NetworkInterface : BaseModel
    {
        [JsonProperty("properties")]
        public NetworkInterfaceProperties NetworkInterfaceProperties { get; set; } = new NetworkInterfaceProperties();
    }

    public class NetworkInterfaceProperties
    {
        [JsonProperty("macAddress")]
        public string MacAddress { get; set; }

        [JsonProperty("ipConfigurations")]
        public List<IpConfiguration> IpConfigurations { get; set; } = new List<IpConfiguration>();
    }

    public class IpConfiguration : BaseModel
    {
        [JsonProperty("properties")]
        public IpConfigurationProperty IpConfigurationProperties { get; set; } = new IpConfigurationProperty();

        /// <summary>
        /// Bound to a "subnet" key beside "properties" in each configuration entry, not inside it.
        /// </summary>
        [JsonProperty("subnet")]
        public SubNet SubNet { get; set; } = new SubNet();
    }

    public class IpConfigurationProperty
    {
        [JsonProperty("provisioningState")]
        public string ProvisioningState { get; set; }

        [JsonProperty("privateIPAddress")]
        public string PrivateIpAddress { get; set; }

        [JsonProperty("privateIPAllocationMethod")]
        public string PrivateIpAllocationMethod { get; set; }

        [JsonProperty("privateIPAddressVersion")]
        public string PrivateIpAddressVersion { get; set; }

        [JsonProperty("primary")]
        public bool Primary { get; set; }

        /// <summary>
        /// Has no initializer, so it is null when the configuration carries no public address.
        /// Reading IpAddress through it needs a null check.
        /// </summary>
        [JsonProperty("publicIPAddress")]
        public PublicIpAddress PublicIpAddress { get; set; }
    }

    public class PublicIpAddress : BaseModel
    {
        [JsonProperty("properties")]
        public PublicIpAddressProperty PublicIpAddressProperties { get; set; } = new PublicIpAddressProperty();
    }

    public class PublicIpAddressProperty
    {
        [JsonProperty("provisioningState")]
        public string ProvisioningState { get; set; }

        /// <summary>
        /// Typed as Guid, so a non-GUID value fails deserialization. The load balancer model keeps
        /// its resource GUID as a string.
        /// </summary>
        [JsonProperty("resourceGuid")]
        public Guid ResourceGuid { get; set; }

        [JsonProperty("ipAddress")]
        public string IpAddress { get; set; }

        [JsonProperty("publicIPAddressVersion")]
        public string PublicIpAddressVersion { get; set; }

        [JsonProperty("publicIPAllocationMethod")]
        public string PublicIpAllocationMethod { get; set; }

        /// <summary>
        /// An integer here, so a missing key leaves 0.
        /// </summary>
        [JsonProperty("idleTimeoutInMinutes")]
        public int IdleTimeoutInMinutes { get; set; }
    }

    public class SubNet
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    class HardwareProfile
    {
        [JsonProperty("vmSize")]
        internal string VmSize { get; set; }
    }

    class StorageProfile
    {
        /// <summary>
        /// Has no initializer, so a storage profile without "osDisk" leaves it null.
        /// </summary>
        [JsonProperty("osDisk")]
        internal OsDisk OsDisk { get; set; }

        /// <summary>
        /// Named OperatingSystem but bound to "imageReference", from which it takes the offer and
        /// sku.
        /// </summary>
        [JsonProperty("imageReference")]
        internal ImageReference OperatingSystem { get; set; }
    }

    class OsDisk
    {
        [JsonProperty("osType")]
        internal string OsType { get; set; }
    }

    class ImageReference
    {
        [JsonProperty("offer")]
        internal string Offer { get; set; }

        [JsonProperty("sku")]
        internal string Sku { get; set; }
    }

    /// <summary>
    /// Carries no JSON attributes. Every size and count is held as a string, including the MB
    /// figures.
    /// </summary>
    public class VmSize
    {
        public string Name { get; set; }

        public string NumberOfCores { get; set; }

        public string OsDiskSizeInMb { get; set; }

        public string ResourceDiskSizeInMb { get; set; }

        public string MemoryInMb { get; set; }

        public string MaxDataDiskCount { get; set; }
    }
}
