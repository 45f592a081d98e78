/*
 * Maps a SQL server's JSON. Kind sits at the top level, and login, version, state, host name and
 * directory admin come from "properties". Administrator, database, subscription and resource-group
 * fields sit alongside.
 */
using AzureDiscovery.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models;

public class SqlServerModel : BaseAzureModel, IUniqueKeyAzureEntityModel
{
    public string Kind { get; set; }
    [JsonPropertyName("properties")]
    public SqlServerPropertyModel SqlServerProperty { get; set; }
    /// <summary>
    /// Administrator starts as an empty object, but Databases has no initializer and stays null
    /// until assigned, so check it before iterating.
    /// </summary>
    public AdministratorModel Administrator { get; set; } = new AdministratorModel();
    public IList<DatabaseModel> Databases { get; set; }
    public string SubscriptionId { get; set; }
    public string SubscriptionDisplayName { get; set; }
    public string ResourceGroupId { get; set; }
    public string ResourceGroupName { get; set; }
    public string UniqueKey { get; set; }
    public AzureEntityType EntityType { get; set; }
    public AzureEntityModel ParentObjectInfo { get; set; }
}

public class SqlServerPropertyModel
{
    public string AdministratorLogin { get; set; }
    public string Version { get; set; }
    public string State { get; set; }
    public string FullyQualifiedDomainName { get; set; }
    public string ActiveDirectoryAdmin { get; set; }
}
