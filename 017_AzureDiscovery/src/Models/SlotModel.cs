/*
 * Maps a deployment slot's JSON: deployment label, id, status and URI come from "properties",
 * while Roles is a separate list of RoleModel entries that starts empty.
 */
using AzureDiscovery.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models;

public class SlotModel : BaseAzureModel, IUniqueKeyAzureEntityModel
{
    [JsonPropertyName("properties")]
    public SlotPropertiesModel SlotProperties { get; set; }
    public IList<RoleModel> Roles { get; set; } = new List<RoleModel>();
    public string UniqueKey { get; set; }
    public AzureEntityType EntityType { get; set; }
    public AzureEntityModel ParentObjectInfo { get; set; }
}

public class SlotPropertiesModel
{
    /// <summary>
    /// The JSON "deploymentLabel" value lands in DeploymentName.
    /// </summary>
    [JsonPropertyName("deploymentLabel")]
    public string DeploymentName { get; set; }
    public string Status { get; set; }
    [JsonPropertyName("deploymentId")]
    public string DeploymentId { get; set; }
    public string Uri { get; set; }
}
