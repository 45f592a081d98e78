/*
 * Common Azure resource fields shared by the resource models here: id, name, type and location.
 */
namespace AzureDiscovery.Models
{
    public class BaseAzureModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Location { get; set; }
    }
}
