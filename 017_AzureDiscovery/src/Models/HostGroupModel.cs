/*
 * Host group resource, which adds its availability zones to the base fields.
 */
namespace AzureDiscovery.Models
{
    public class HostGroupModel : BaseAzureModel
    {
        public string[] Zones { get; set; }
    }
}
