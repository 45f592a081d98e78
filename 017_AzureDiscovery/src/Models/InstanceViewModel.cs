/*
 * Holds a VM instance view: JSON "statuses" maps to StatusVm, which starts as an empty list, and
 * "osName" maps to OsName.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models
{
    public class InstanceViewModel
    {

        [JsonPropertyName("statuses")]
        public List<StatusVmModel> StatusVm { get; set; } = new List<StatusVmModel>();

        [JsonPropertyName("osName")]
        public string OsName { get; set; } = null;
    }
}
