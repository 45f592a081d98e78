/*
 * Maps a restore point's JSON, taking its type and dates from the nested "properties" object.
 */
using AzureDiscovery.Interfaces;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models;

public class RestorePointModel : BaseAzureModel
{
    [JsonPropertyName("properties")]
    public RestorePointPropertiesModel RestorePointProperties { get; set; } = new RestorePointPropertiesModel();
}

public class RestorePointPropertiesModel 
{
    public string RestorePointType { get; set; }
    /// <summary>
    /// Both dates stay raw strings, so they must be parsed before any date comparison.
    /// </summary>
    public string EarliestRestoreDate { get; set; }
    public string RestorePointCreationDate { get; set; }
}
