namespace AzureDiscovery.Models
{
    public class AzureConfigModel
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TenantId { get; set; }
        public bool UseGCCHighURLs { get; set; } = false;
    }
}
