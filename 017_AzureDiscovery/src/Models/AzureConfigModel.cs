namespace AzureDiscovery.Models
{
    public class AzureConfigModel
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TenantId { get; set; }
        public bool UseGCCHighURLs { get; set; } = false;
        // Sign-in and Resource Manager base addresses; null keeps Azure's own (commercial or GCC High)
        public string LoginBaseUrl { get; set; }
        public string ManagementBaseUrl { get; set; }
    }
}
