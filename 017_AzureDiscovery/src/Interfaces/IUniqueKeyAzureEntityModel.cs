namespace AzureDiscovery.Interfaces
{
    public interface IUniqueKeyAzureEntityModel : IUniqueKeyModel, IAzureEntityModel
    {
    }
}
