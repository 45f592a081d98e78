/*
 * Maps a virtual machine's JSON as a tree. "properties" leads to network, hardware and storage
 * profiles, and each network interface leads to its IP configurations. Each of those holds an
 * optional public IP whose own "properties" carry the address. Most nested objects and lists are
 * initialised, so missing keys leave empties rather than nulls, and the gaps are noted where they
 * occur. VmSizeModel is a separate shape for size descriptions.
 */
using AzureDiscovery.Interfaces;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models;

public class VirtualMachineModel : BaseAzureModel, IUniqueKeyAzureEntityModel
{
    /// <summary>
    /// No initializer here, so VirtualMachineProperties is null if the JSON lacks "properties".
    /// </summary>
    [JsonPropertyName("properties")]
    public VirtualMachineProperties VirtualMachineProperties { get; set; }
    public string SubscriptionId { get; set; }
    public string SubscriptionDisplayName { get; set; }
    public string ResourceGroupId { get; set; }
    public string ResourceGroupName { get; set; }
    public string UniqueKey { get; set; }
    public AzureEntityType EntityType { get; set; }
    public AzureEntityModel ParentObjectInfo { get; set; }
}

public class VirtualMachineProperties
{
    public NetworkProfile NetworkProfile { get; set; } = new NetworkProfile();
    public HardwareProfile HardwareProfile { get; set; } = new HardwareProfile();
    public StorageProfile StorageProfile { get; set; } = new StorageProfile();
    public string VmId { get; set; }
    public string Status { get; set; }
    /// <summary>
    /// Vcpu and Ram are strings, unlike the integer counts in VmSizeModel.
    /// </summary>
    public string Vcpu { get; set; }
    public string Ram { get; set; }
    public string PublicIpAddress { get; set; }
    public string HostGroup { get; set; }
    public string Host { get; set; }
}

public class NetworkProfile
{
    public List<NetworkInterface> NetworkInterfaces { get; set; } = new List<NetworkInterface>();
}

public class NetworkInterface : BaseAzureModel
{
    [JsonPropertyName("properties")]
    public NetworkInterfaceProperties NetworkInterfaceProperties { get; set; } = new NetworkInterfaceProperties();
}

public class NetworkInterfaceProperties
{
    public string MacAddress { get; set; }
    public List<IpConfiguration> IpConfigurations { get; set; } = new List<IpConfiguration>();
}

public class IpConfiguration : BaseAzureModel
{
    [JsonPropertyName("properties")]
    public IpConfigurationProperty IpConfigurationProperties { get; set; } = new IpConfigurationProperty();
    public SubNet SubNet { get; set; } = new SubNet();
}

public class IpConfigurationProperty
{
    public string ProvisioningState { get; set; }
    public string PrivateIpAddress { get; set; }
    public string PrivateIpAllocationMethod { get; set; }
    public string PrivateIpAddressVersion { get; set; }
    public bool Primary { get; set; }
    /// <summary>
    /// Left uninitialised, so it is null for an IP configuration without a public address; check it
    /// before reading PublicIpAddressProperties.IpAddress.
    /// </summary>
    public PublicIpAddress PublicIpAddress { get; set; }
}

/// <summary>
/// Also used by LoadBalancerModel's PublicIpAddress list.
/// </summary>
public class PublicIpAddress : BaseAzureModel
{
    [JsonPropertyName("properties")]
    public PublicIpAddressProperty PublicIpAddressProperties { get; set; } = new PublicIpAddressProperty();
}

public class PublicIpAddressProperty
{
    public string ProvisioningState { get; set; }
    /// <summary>
    /// Typed as Guid, so a JSON value that is not a valid GUID string makes deserialization throw.
    /// </summary>
    public Guid ResourceGuid { get; set; }
    public string IpAddress { get; set; }
    public string PublicIpAddressVersion { get; set; }
    public string PublicIpAllocationMethod { get; set; }
    public int IdleTimeoutInMinutes { get; set; }
}

public class SubNet
{
    public string Id { get; set; }
}

public class HardwareProfile
{
    public string VmSize { get; set; }
}

public class StorageProfile
{
    /// <summary>
    /// OsDisk and OperatingSystem have no initializer and may be null; OperatingSystem reads the
    /// "imageReference" key, giving offer and SKU.
    /// </summary>
    public OsDisk OsDisk { get; set; }
    [JsonPropertyName("imageReference")]
    public ImageReference OperatingSystem { get; set; }
}

public class OsDisk
{
    public string OsType { get; set; }
}

public class ImageReference
{
    public string Offer { get; set; }
    public string Sku { get; set; }
}

public class VmSizeModel
{
    public string Name { get; set; }
    public int NumberOfCores { get; set; }
    public int OsDiskSizeInMb { get; set; }
    public int ResourceDiskSizeInMb { get; set; }
    /// <summary>
    /// Sizes are whole megabytes, e.g. MemoryInMb 8192 is 8192 / 1024 = 8 GiB.
    /// </summary>
    public int MemoryInMb { get; set; }
    public int MaxDataDiskCount { get; set; }
} 
