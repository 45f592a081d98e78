/*
 * Lists the kinds of Azure resources that discovery tells apart, from subscriptions down to roles
 * and app services.
 */
namespace AzureDiscovery
{
    public enum AzureEntityType
    {
        Subscription,
        ResourceGroup,
        VirtualMachine,
        LoadBalancer,
        SqlServer,
        Database,
        CloudService,
        Slot,
        Role,
        AppService
    }
}
