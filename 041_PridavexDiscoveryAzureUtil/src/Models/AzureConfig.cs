/*
 * Holds client credentials, a tenant id and a decimal partition id as plain settings with no JSON
 * key mapping.
 */
namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class AzureConfig
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string TenantId { get; set; }

        public decimal PartitionId { get; set; }
    }
}
