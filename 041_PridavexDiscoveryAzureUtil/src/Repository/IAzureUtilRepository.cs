/*
 * Declares an internal contract of void members that each take a path string as their first
 * argument, followed by model objects. The Create members receive a model as a table definition
 * along with the models that enclose it, such as ResourceGroup and Subscription. The Insert
 * members take the same kinds of objects. The interface itself fixes no order of calls.
 */
using Pridavex.DiscoveryAzureUtil.Models;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Repository
{
    /// <summary>
    /// Being internal, this contract can only be implemented and used inside its own assembly.
    /// </summary>
    internal interface IAzureUtilRepository
    {
        void CreateDatabase(string path);

        void CreateDataBaseSchema(string path);

        void CreateSubTable(string path, Subscription tableDefinition);

        void CreateResourceGroupTable(string path, ResourceGroup resTableDefinition,  Subscription subTableDefinition);

        void CreateVmTable(string path, VirtualMachine tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition);

        void CreateSqlInstanceTable(string path, SqlServer tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition);

        /// <summary>
        /// The database members carry the SqlServer as well, one level deeper than the other
        /// resource kinds, so the chain runs DataBase, SqlServer, ResourceGroup, Subscription.
        /// </summary>
        void CreateDataBaseTable(string path, DataBase tableDefinition, SqlServer sqlStableDefinition,  ResourceGroup resTableDefinition, Subscription subTableDefinition);

        void CreateCloudServiceTable(string path, CloudService tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition);

        void CreateSlotCloudServiceTable(string path, Slot slot, CloudService tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition);

        /// <summary>
        /// Besides the Slot and CloudService chain, the role members also take an InputEndpoint as
        /// their last parameter.
        /// </summary>
        void CreateRoleCloudServiceTable(string path, Role role, Slot slotTableDefinition, CloudService tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition, InputEndpoint inputEndpoint);

        void CreateLbTables(string path, LoadBalancer tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition);

        void CreateAppServiceTables(string path, AppService tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition);

        void InsertSub(string path, Subscription subscription);

        void InsertResourceGroup(string path, ResourceGroup resourceGroup, Subscription subscription);

        /// <summary>
        /// The order of the Subscription parameter varies between members: here it comes before the
        /// model, while InsertLb puts it last. Callers must follow each signature rather than a
        /// single pattern.
        /// </summary>
        void InsertVms(string path, Subscription subscription, VirtualMachine virtualMachine, ResourceGroup resourceGroup);

        void InsertSqlInstance(string path, Subscription subscription, SqlServer sqlServer, ResourceGroup resourceGroup);

        void InsertDataBase(string path, DataBase dataBase, Subscription subscription, SqlServer sqlServer, ResourceGroup resourceGroup);

        void InsertLb(string path, LoadBalancer loadBalancer, ResourceGroup resourceGroup, Subscription subscription);

        void InsertCloudService(string path, CloudService cloudService, ResourceGroup resourceGroup, Subscription subscription);

        void InsertRoleCloudService(string path, Role role, Slot slot, CloudService cloudService, ResourceGroup resourceGroup, Subscription subscription, InputEndpoint inputEndpoint);

        void InsertSlotCloudService(string path, Slot slot, CloudService cloudService, ResourceGroup resourceGroup, Subscription subscription);

        void InsertAppService(string path, AppService appService, ResourceGroup resourceGroup, Subscription subscription);

        /// <summary>
        /// Takes a list of table names and a clientId string, and returns nothing.
        /// </summary>
        void ClearTableData(string path, List<string> tables, string clientId);

        /// <summary>
        /// A generic helper sits on the contract itself, so every implementation must supply this
        /// check too.
        /// </summary>
        bool IsListNullOrEmpty<T>(List<T> list);

    }
}
