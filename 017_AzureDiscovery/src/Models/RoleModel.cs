/*
 * Maps a role's JSON: the "properties" object yields its input endpoints and a hardware profile,
 * both initialised so a missing key leaves an empty list or object rather than null.
 */
using AzureDiscovery.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models;

public class RoleModel : BaseAzureModel, IUniqueKeyAzureEntityModel
{
    [JsonPropertyName("properties")]
    public RolePropertiesModel RoleProperties { get; set; }
    public string UniqueKey { get; set; }
    public AzureEntityType EntityType { get; set; }
    public AzureEntityModel ParentObjectInfo { get; set; }
}

public class RolePropertiesModel
{
    public List<InputEndpointModel> InputEndpoints { get; set; } = new List<InputEndpointModel>();
    /// <summary>
    /// Binds the "hardwareProfile" key to the role-specific type, whose only field is the
    /// deployment label.
    /// </summary>
    [JsonPropertyName("hardwareProfile")]
    public HardwareProfileRoleModel HardwareProfileRole { get; set; } = new HardwareProfileRoleModel();
}

public class InputEndpointModel
{
    public string PublicIpAddress { get; set; }
    public string PublicPort { get; set; }
    public string Protocol { get; set; }
    public string VirtualIpName { get; set; }
}

public class HardwareProfileRoleModel
{
    public string DeploymentLabel { get; set; }
}
