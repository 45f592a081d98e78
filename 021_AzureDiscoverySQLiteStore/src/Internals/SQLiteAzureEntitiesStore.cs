/*
 * Writes discovered Azure entity models into a SQLite database, with one table per entity kind
 * plus azureEntityRelationship, which links each non-subscription entity to its parent by Id and
 * entity type. TryCreateDBSchema has to run before any Store call so that the INSERT targets
 * exist. ClearTableData deletes rows by UniqueKey across a chosen set of tables. Each Store method
 * opens its own connection and inserts one row per item followed by its relationship row; SQL
 * servers go on to their databases, and cloud services to their slots and roles, on that same
 * connection. One shared cancel flag, set by any OnCancel, halts the running Store and any later
 * one.
 */
using System;
using System.Linq;
using AzureDiscovery.Interfaces;
using AzureDiscovery.Models;
using System.Data.SQLite;

namespace AzureDiscovery.SQLiteStore.Internals
{
    /// <summary>
    /// A single instance serves all seven store interfaces, so they share one connection string and
    /// one cancel flag. Each OnCancel and OnStoreFinished is implemented explicitly per interface,
    /// so callers reach them only through the interface type; every OnCancel sets the same field.
    /// </summary>
    internal class SQLiteAzureEntitiesStore : ISubscriptionStore, IResourceGroupStore, ILoadBalancerStore, IVirtualMachineStore, ISqlServerStore, ICloudServiceStore, IAppServiceStore
    {
        /// <summary>
        /// No connection is held between calls. Every Store, schema and clear method builds a fresh
        /// SQLiteConnection from this string and disposes it before returning.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Read only in ClearTableData through a null-conditional call, so a null logger is
        /// accepted and warnings are then dropped.
        /// </summary>
        private ILogger Logger { get; }
        /// <summary>
        /// One flag covers all seven interfaces, so cancelling through any of them stops whichever
        /// Store is running. Nothing in this class sets it back to false. After a cancel, every
        /// later Store call opens a connection and returns at its first item, writing nothing.
        /// </summary>
        private bool _isCancelled = false;

        /// <summary>
        /// The logger is stored before the null check and may be null. Only the connection string
        /// is validated, and a null one throws ArgumentNullException before any database access.
        /// </summary>
        public SQLiteAzureEntitiesStore(string connectionString, ILogger logger)
        {
            Logger = logger;
            if (connectionString == null)
            {
                throw new ArgumentNullException(nameof(connectionString));
            }

            _connectionString = connectionString;
        }

        /// <summary>
        /// Subscriptions are the roots of the hierarchy, so unlike the other Store methods this one
        /// writes no relationship row. Parameters are bound by name, so the order of AddWithValue
        /// calls (State before UniqueKey here) need not match the column list. There is no explicit
        /// transaction, so SQLite commits each INSERT on its own. A repeated Id violates the
        /// primary key and throws out of Store, and rows inserted before it stay.
        /// </summary>
        public void Store(SubscriptionModel[] items)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                foreach (var item in items)
                {
                    // Checked before each item rather than once, so a cancel raised from another
                    // caller mid-loop takes effect at the next item. Returning here leaves the
                    // using block, so the connection is still disposed.
                    if (_isCancelled) return;

                    // A new command per item means parameters from the previous row never carry
                    // over. Each row binds a full, fresh parameter set.
                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "INSERT INTO azureSubscription (Id,SubscriptionId,EntityType,DisplayName,UniqueKey,State) VALUES(@Id,@SubscriptionId,@EntityType,@DisplayName,@UniqueKey,@State)";
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@SubscriptionId", item.SubscriptionId);
                        cmd.Parameters.AddWithValue("@EntityType", item.EntityType);
                        cmd.Parameters.AddWithValue("@DisplayName", item.DisplayName);
                        cmd.Parameters.AddWithValue("@State", item.State);
                        cmd.Parameters.AddWithValue("@UniqueKey", item.UniqueKey);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the flag shared by every store interface. Cancelling subscriptions also stops
        /// resource groups, VMs and the rest.
        /// </summary>
        void ISubscriptionStore.OnCancel()
        {
            _isCancelled = true;
        }

        /// <summary>
        /// Has no body. Every INSERT has already executed by the time Store returns, so there is
        /// nothing left to flush here.
        /// </summary>
        void ISubscriptionStore.OnStoreFinished()
        {
        }

        /// <summary>
        /// Writes each resource group row and then its parent link on the same open connection. The
        /// relationship row comes after the entity row, so a failure in the entity INSERT throws
        /// before any link for that item is written.
        /// </summary>
        public void Store(ResourceGroupModel[] items)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                foreach (var item in items)
                {
                    if (_isCancelled) return;

                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "INSERT INTO azureResourceGroup(Id, EntityType, SubscriptionId, Name, Type,Location,UniqueKey)VALUES(@Id, @EntityType, @SubscriptionId, @Name, @Type,@Location,@UniqueKey)";
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@EntityType", item.EntityType);
                        cmd.Parameters.AddWithValue("@SubscriptionId", item.SubscriptionId);
                        cmd.Parameters.AddWithValue("@Name", item.Name);
                        cmd.Parameters.AddWithValue("@Type", item.Type);
                        cmd.Parameters.AddWithValue("@Location", item.Location);
                        cmd.Parameters.AddWithValue("@UniqueKey", item.UniqueKey);
                        cmd.ExecuteNonQuery();
                    }

                    // ParentObjectInfo must be non-null, because InsertRelationship reads its Id
                    // and EntityType directly to build the link.
                    InsertRelationship(connection, item, item.ParentObjectInfo);
                }
            }
        }

        void IResourceGroupStore.OnCancel()
        {
            _isCancelled = true;
        }

        void IResourceGroupStore.OnStoreFinished()
        {
        }

        /// <summary>
        /// Stores load balancers, with their rule, probe, NAT and pool values bound as the model
        /// holds them. Their public IP list is flattened into one text column.
        /// </summary>
        public void Store(LoadBalancerModel[] items)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                foreach (var item in items)
                {
                    if (_isCancelled) return;

                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "INSERT INTO azureLoadBalancer(Id, EntityType, Name, Type,Location,UniqueKey,PublicIpAddress,LoadBalancingRule,HealthProbe,InboundNatRules,BackendAddressPools,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@Id,@EntityType, @Name, @Type,@Location,@UniqueKey,@PublicIpAddress,@LoadBalancingRule,@HealthProbe,@InboundNatRules,@BackendAddressPools,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@EntityType", item.EntityType);
                        cmd.Parameters.AddWithValue("@Name", item.Name);
                        cmd.Parameters.AddWithValue("@Type", item.Type);
                        cmd.Parameters.AddWithValue("@Location", item.Location);
                        cmd.Parameters.AddWithValue("@UniqueKey", item.UniqueKey);
                        cmd.Parameters.AddWithValue("@LoadBalancingRule", item.LoadBalancingRule);
                        cmd.Parameters.AddWithValue("@HealthProbe", item.HealthProbe);
                        cmd.Parameters.AddWithValue("@InboundNatRules", item.InboundNatRules);
                        cmd.Parameters.AddWithValue("@BackendAddressPools", item.BackendAddressPools);

                        // Defaults to an empty string, so the column gets '' rather than nothing
                        // when the model has no IP list.
                        var publicIpAddress = string.Empty;
                        if (item.PublicIpAddress != null)
                        {
                            var publicIpAddresses = item.PublicIpAddress.Where(x => x.PublicIpAddressProperties?.IpAddress != null).Select(x => x.PublicIpAddressProperties.IpAddress).ToList();
                            publicIpAddress = string.Join(",", publicIpAddresses);
                        }

                        cmd.Parameters.AddWithValue("@PublicIpAddress", publicIpAddress);
                        cmd.Parameters.AddWithValue("@ResourceGroupId", item.ResourceGroupId);
                        cmd.Parameters.AddWithValue("@ResourceGroupName", item.ResourceGroupName);
                        cmd.Parameters.AddWithValue("@SubscriptionId", item.SubscriptionId);
                        cmd.Parameters.AddWithValue("@SubscriptionDisplayName", item.SubscriptionDisplayName);
                        cmd.ExecuteNonQuery();
                    }

                    InsertRelationship(connection, item, item.ParentObjectInfo);
                }
            }
        }

        void ILoadBalancerStore.OnCancel()
        {
            _isCancelled = true;
        }

        void ILoadBalancerStore.OnStoreFinished()
        {
        }

        /// <summary>
        /// Stores virtual machines, reading most details from the nested VirtualMachineProperties
        /// through null-conditional chains. A VM lacking an OS disk or an image reference still
        /// gets a row.
        /// </summary>
        public void Store(VirtualMachineModel[] items)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                foreach (var item in items)
                {
                    if (_isCancelled) return;
                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "INSERT INTO azureVirtualMachine(Id, EntityType, ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName, ComputerName, Type,Location,UniqueKey,Status,OsType,OperatingSystem,Vcpu,Ram,HostGroup,Host,PublicIpAddress) VALUES(@Id, @EntityType, @ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName, @ComputerName, @Type,@Location,@UniqueKey,@Status,@OsType,@OperatingSystem,@Vcpu,@Ram,@HostGroup,@Host,@PublicIpAddress)";
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@EntityType", item.EntityType);
                        cmd.Parameters.AddWithValue("@ResourceGroupId", item.ResourceGroupId);
                        cmd.Parameters.AddWithValue("@ResourceGroupName", item.ResourceGroupName);
                        cmd.Parameters.AddWithValue("@SubscriptionId", item.SubscriptionId);
                        cmd.Parameters.AddWithValue("@SubscriptionDisplayName", item.SubscriptionDisplayName);
                        // The table calls the column ComputerName, but it is filled from the
                        // model's Name.
                        cmd.Parameters.AddWithValue("@ComputerName", item.Name);
                        cmd.Parameters.AddWithValue("@Type", item.Type);
                        cmd.Parameters.AddWithValue("@Location", item.Location);
                        cmd.Parameters.AddWithValue("@UniqueKey", item.UniqueKey);
                        cmd.Parameters.AddWithValue("@Status", item.VirtualMachineProperties.Status);
                        cmd.Parameters.AddWithValue("@OsType",
                            item.VirtualMachineProperties?.StorageProfile?.OsDisk?.OsType);
                        // Offer and Sku are joined with one space. For example, Offer "X" and Sku
                        // "Y" give "X Y". When both are null, string concatenation turns the nulls
                        // into empty text, so the column receives a single space rather than null.
                        cmd.Parameters.AddWithValue("@OperatingSystem",
                            item.VirtualMachineProperties?.StorageProfile?.OperatingSystem?.Offer + " " +
                            item.VirtualMachineProperties?.StorageProfile?.OperatingSystem?.Sku);
                        cmd.Parameters.AddWithValue("@Vcpu", item.VirtualMachineProperties?.Vcpu);
                        cmd.Parameters.AddWithValue("@Ram", item.VirtualMachineProperties?.Ram);
                        cmd.Parameters.AddWithValue("@HostGroup", item.VirtualMachineProperties?.HostGroup);
                        cmd.Parameters.AddWithValue("@Host", item.VirtualMachineProperties?.Host);
                        cmd.Parameters.AddWithValue("@PublicIpAddress",
                            item.VirtualMachineProperties?.PublicIpAddress);
                        cmd.ExecuteNonQuery();
                    }

                    InsertRelationship(connection, item, item.ParentObjectInfo);
                }
            }
        }

        void IVirtualMachineStore.OnCancel()
        {
            _isCancelled = true;
        }

        void IVirtualMachineStore.OnStoreFinished()
        {
        }

        /// <summary>
        /// Stores SQL servers and then, for each server, its databases. Each database row copies
        /// resource group and subscription columns from the server, and these child rows go over
        /// the same open connection.
        /// </summary>
        public void Store(SqlServerModel[] items)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                foreach (var item in items)
                {
                    if (_isCancelled) return;
                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "INSERT INTO azureSQLServer(Id,Name,EntityType,Type,Location, UniqueKey, ResourceGroupId,ResourceGroupName,SubscriptionDisplayName,SubscriptionId,State,ActiveDirectoryAdminLogin,AdministratorLogin,Version) VALUES(@Id,@Name,@EntityType,@Type,@Location, @UniqueKey, @ResourceGroupId,@ResourceGroupName,@SubscriptionDisplayName,@SubscriptionId,@State,@ActiveDirectoryAdminLogin,@AdministratorLogin,@Version)";

                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@EntityType", item.EntityType);
                        cmd.Parameters.AddWithValue("@Name", item.Name);
                        cmd.Parameters.AddWithValue("@Type", item.Type);
                        cmd.Parameters.AddWithValue("@Location", item.Location);
                        cmd.Parameters.AddWithValue("@UniqueKey", item.UniqueKey);
                        cmd.Parameters.AddWithValue("@ResourceGroupId", item.ResourceGroupId);
                        cmd.Parameters.AddWithValue("@ResourceGroupName", item.ResourceGroupName);
                        cmd.Parameters.AddWithValue("@SubscriptionId", item.SubscriptionId);
                        cmd.Parameters.AddWithValue("@SubscriptionDisplayName", item.SubscriptionDisplayName);
                        // The Active Directory admin login comes from the separate Administrator
                        // object. AdministratorLogin, Version and State come from
                        // SqlServerProperty, and any of them is null when its parent object is
                        // missing.
                        cmd.Parameters.AddWithValue("@ActiveDirectoryAdminLogin",
                            item.Administrator?.AdministratorProperties?.Login);
                        cmd.Parameters.AddWithValue("@AdministratorLogin",
                            item.SqlServerProperty?.AdministratorLogin);
                        cmd.Parameters.AddWithValue("@Version",
                            item.SqlServerProperty?.Version);
                        cmd.Parameters.AddWithValue("@State",
                            item.SqlServerProperty?.State);
                        cmd.ExecuteNonQuery();
                    }

                    InsertRelationship(connection, item, item.ParentObjectInfo);

                    // A server with no database list still keeps its own row and relationship.
                    // Only the child loop is skipped, and the outer loop moves on to the next
                    // server.
                    if (item.Databases == null) continue;
                    foreach (var db in item.Databases)
                    {
                        InsertDatabase(connection, item, db);
                    }
                }
            }
        }

        void ISqlServerStore.OnCancel()
        {
            _isCancelled = true;
        }

        void ISqlServerStore.OnStoreFinished()
        {
        }

        /// <summary>
        /// Stores cloud services, then each slot, and within each slot its roles. Both slots and
        /// roles receive the cloud service's Id, resource group and subscription columns.
        /// </summary>
        public void Store(CloudServiceModel[] items)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                foreach (var item in items)
                {
                    if (_isCancelled) return;
                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "INSERT INTO azureCloudService(Id, EntityType, Name, Type,Location,UniqueKey,HostName,Label,ProvisioningState,Status,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@Id, @EntityType, @Name, @Type,@Location,@UniqueKey,@HostName,@Label,@ProvisioningState,@Status,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@EntityType", item.EntityType);
                        cmd.Parameters.AddWithValue("@Name", item.Name);
                        cmd.Parameters.AddWithValue("@Type", item.Type);
                        cmd.Parameters.AddWithValue("@Location", item.Location);
                        cmd.Parameters.AddWithValue("@UniqueKey", item.UniqueKey);
                        cmd.Parameters.AddWithValue("@HostName", item.HostName);
                        cmd.Parameters.AddWithValue("@Label", item.Label);
                        cmd.Parameters.AddWithValue("@ProvisioningState", item.ProvisioningState);
                        cmd.Parameters.AddWithValue("@Status", item.Status);
                        cmd.Parameters.AddWithValue("@ResourceGroupId", item.ResourceGroupId);
                        cmd.Parameters.AddWithValue("@ResourceGroupName", item.ResourceGroupName);
                        cmd.Parameters.AddWithValue("@SubscriptionId", item.SubscriptionId);
                        cmd.Parameters.AddWithValue("@SubscriptionDisplayName", item.SubscriptionDisplayName);
                        cmd.ExecuteNonQuery();
                    }

                    InsertRelationship(connection, item, item.ParentObjectInfo);

                    // A null slot list skips only the children. The cloud service row and its
                    // relationship are already written at this point.
                    if (item.Slots == null) continue;
                    foreach (var slot in item.Slots)
                    {
                        InsertSlotCloudService(connection, slot, item);
                    }
                }
            }
        }

        void ICloudServiceStore.OnCancel()
        {
            _isCancelled = true;
        }

        void ICloudServiceStore.OnStoreFinished()
        {
        }

        /// <summary>
        /// Stores app services, filling in a missing FTP host name from the FTPS one and flattening
        /// host names into a comma-separated column.
        /// </summary>
        public void Store(AppServiceModel[] items)
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                foreach (var item in items)
                {
                    if (_isCancelled) return;
                    using (var cmd = new SQLiteCommand(connection))
                    {
                        cmd.CommandText =
                            "INSERT INTO azureAppService(Id, EntityType, Name, Type,Location,UniqueKey,FtpHostName,FtpUsername,FtpsHostName,HostName,Status,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@Id, @EntityType, @Name, @Type,@Location,@UniqueKey,@FtpHostName,@FtpUsername,@FtpsHostName,@HostName,@Status,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                        cmd.Parameters.AddWithValue("@Id", item.Id);
                        cmd.Parameters.AddWithValue("@EntityType", item.EntityType);
                        cmd.Parameters.AddWithValue("@Name", item.Name);
                        cmd.Parameters.AddWithValue("@Type", item.Type);
                        cmd.Parameters.AddWithValue("@Location", item.Location);
                        cmd.Parameters.AddWithValue("@UniqueKey", item.UniqueKey);

                        if (string.IsNullOrEmpty(item.AppServiceProperties.FtpHostName) && !string.IsNullOrEmpty(item.AppServiceProperties.FtpsHostName))
                        {
                            item.AppServiceProperties.FtpHostName = item.AppServiceProperties.FtpsHostName.Replace("ftps", "ftp");
                        }

                        cmd.Parameters.AddWithValue("@FtpHostName", item.AppServiceProperties.FtpHostName);
                        cmd.Parameters.AddWithValue("@FtpUsername", item.AppServiceProperties.FtpUsername);
                        cmd.Parameters.AddWithValue("@FtpsHostName", item.AppServiceProperties.FtpsHostName);
                        // Host names are joined with commas, and an empty string stands in when
                        // there are none. For example, entries "a.net" and "b.net" become
                        // "a.net,b.net".
                        var hostName = string.Empty;
                        if (item.AppServiceProperties?.HostName != null)
                            hostName = string.Join(",", item.AppServiceProperties.HostName);
                        cmd.Parameters.AddWithValue("@HostName", hostName);
                        cmd.Parameters.AddWithValue("@Status", item.AppServiceProperties.Status);
                        cmd.Parameters.AddWithValue("@ResourceGroupId", item.ResourceGroupId);
                        cmd.Parameters.AddWithValue("@ResourceGroupName", item.ResourceGroupName);
                        cmd.Parameters.AddWithValue("@SubscriptionId", item.SubscriptionId);
                        cmd.Parameters.AddWithValue("@SubscriptionDisplayName", item.SubscriptionDisplayName);
                        cmd.ExecuteNonQuery();
                    }

                    InsertRelationship(connection, item, item.ParentObjectInfo);
                }
            }
        }

        void IAppServiceStore.OnCancel()
        {
            _isCancelled = true;
        }

        void IAppServiceStore.OnStoreFinished()
        {
        }

        /// <summary>
        /// Every statement is CREATE TABLE IF NOT EXISTS, so calling this again leaves existing
        /// tables and their rows alone. An existing table with different columns is not altered
        /// either. Each helper opens its own connection, and an exception from one stops the tables
        /// after it from being created.
        /// </summary>
        public void TryCreateDBSchema()
        {
            CreateSubscriptionTable();
            CreateResourceGroupTable();
            CreateVmTable();
            CreateSqlServerTable();
            CreateDatabaseTable();
            CreateCloudServiceTable();
            CreateSlotCloudServiceTable();
            CreateRoleCloudServiceTable();
            CreateLoadBalancerTable();
            CreateAppServiceTable();
            CreateAzureEntityRelationshipTable();
        }

        /// <summary>
        /// Deletes, from each named table, the rows whose UniqueKey equals the given key. With no
        /// tables given, it targets all eleven tables that TryCreateDBSchema creates.
        /// </summary>
        public void ClearTableData(string uniqueKey, params string[] tables)
        {
            // Both a null and an empty params array fall back to the full list. A caller cannot
            // ask for "no tables".
            if (tables == null || tables.Length == 0)
            {
                tables = new[]
                {
                    "azureEntityRelationship", "azureCloudServiceRole", "azureCloudServiceSlot", "azureCloudService",
                    "azureAppService", "azureDatabase", "azureSQLServer", "azureLoadBalancer", "azureVirtualMachine",
                    "azureResourceGroup", "azureSubscription"
                };
            }

            try
            {
                using (var connection = new SQLiteConnection(_connectionString))
                {
                    connection.Open();
                    using (var cmd = new SQLiteCommand(connection))
                    {
                        // A null key is replaced with an empty string. Rows whose UniqueKey is
                        // NULL are never matched, because SQL equality with NULL is never true.
                        // The parameter is added once and stays bound as the command text changes
                        // for each table.
                        cmd.Parameters.AddWithValue("@UniqueKey", uniqueKey ?? string.Empty);
                        foreach (var table in tables)
                        {
                            // Table names cannot be bound as parameters, so each name is put
                            // directly into the SQL text. A name that is not an existing table
                            // makes ExecuteNonQuery throw.
                            cmd.CommandText = $"DELETE FROM {table} WHERE UniqueKey=@UniqueKey";
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a bad table name or a locked file, is logged as a warning
                // instead of rethrown. The deletes already run stay done, and the remaining tables
                // in the list are skipped.
                Logger?.Warn("Failed to clear DB data", ex);
            }
        }

        /// <summary>
        /// Writes one azureEntityRelationship row linking an entity to its parent by Id and entity
        /// type, tagged with the child's UniqueKey. The table's key is (Id, ParentId, UniqueKey),
        /// so writing the same child, parent and key twice throws a constraint error out of the
        /// calling Store.
        /// </summary>
        private void InsertRelationship(SQLiteConnection connection, IUniqueKeyAzureEntityModel entity, IAzureEntityModel parentEntity)
        {
            // Because the flag is checked again here, a cancel that arrives after an entity row
            // was inserted leaves that row without its relationship row.
            if (_isCancelled) return;
            var relationship = new AzureEntityRelationshipModel()
            {
                Id = entity.Id,
                EntityType = entity.EntityType,
                ParentId = parentEntity.Id,
                ParentEntityType = parentEntity.EntityType,
                UniqueKey = entity.UniqueKey
            };

            using (var cmd = new SQLiteCommand(connection))
            {
                cmd.CommandText = "INSERT INTO azureEntityRelationship(Id, EntityType, ParentId, ParentEntityType, UniqueKey) VALUES(@Id, @EntityType, @ParentId, @ParentEntityType, @UniqueKey)";
                cmd.Parameters.AddWithValue("@Id", relationship.Id);
                cmd.Parameters.AddWithValue("@EntityType", relationship.EntityType);
                cmd.Parameters.AddWithValue("@ParentId", relationship.ParentId);
                cmd.Parameters.AddWithValue("@ParentEntityType", relationship.ParentEntityType);
                cmd.Parameters.AddWithValue("@UniqueKey", relationship.UniqueKey);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one database row for the given server. Resource group and subscription columns
        /// are taken from the server rather than the database, and SqlServerId records the owning
        /// server. The relationship row then uses the database's own ParentObjectInfo.
        /// </summary>
        private void InsertDatabase(SQLiteConnection connection, SqlServerModel sqlServer, DatabaseModel db)
        {
            if (_isCancelled) return;
            using (var cmd = new SQLiteCommand(connection))
            {
                cmd.CommandText = "INSERT INTO azureDatabase(Id, EntityType, Name, Type,Location,UniqueKey,SqlServerId,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName, ElasticPoolName,Status,RestorePoint) VALUES(@Id, @EntityType, @Name, @Type,@Location,@UniqueKey,@SqlServerId,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName, @ElasticPoolName,@Status,@RestorePoint)";

                cmd.Parameters.AddWithValue("@Id", db.Id);
                cmd.Parameters.AddWithValue("@EntityType", db.EntityType);
                cmd.Parameters.AddWithValue("@Name", db.Name);
                cmd.Parameters.AddWithValue("@Type", db.Type);
                cmd.Parameters.AddWithValue("@Location", db.Location);
                cmd.Parameters.AddWithValue("@UniqueKey", db.UniqueKey);
                cmd.Parameters.AddWithValue("@SqlServerId", sqlServer.Id);
                cmd.Parameters.AddWithValue("@ResourceGroupId", sqlServer.ResourceGroupId);
                cmd.Parameters.AddWithValue("@ResourceGroupName", sqlServer.ResourceGroupName);
                cmd.Parameters.AddWithValue("@SubscriptionId", sqlServer.SubscriptionId);
                cmd.Parameters.AddWithValue("@SubscriptionDisplayName", sqlServer.SubscriptionDisplayName);

                cmd.Parameters.AddWithValue("@ElasticPoolName", db.DatabaseProperties.ElasticPoolName);
                cmd.Parameters.AddWithValue("@Status", db.DatabaseProperties.Status);
                var restorePoint = string.Empty;
                // Only the first restore point is kept. A null list makes the null-conditional
                // Count comparison false, just as an empty list does, so both leave the column as
                // an empty string.
                if (db.RestorePoint?.Count > 0)
                    restorePoint = db.RestorePoint[0].RestorePointProperties.EarliestRestoreDate;
                cmd.Parameters.AddWithValue("@RestorePoint", restorePoint);
                cmd.ExecuteNonQuery();
            }

            InsertRelationship(connection, db, db.ParentObjectInfo);
        }

        /// <summary>
        /// Inserts a slot row that points at its cloud service through CloudServiceId, writes its
        /// relationship row, and then inserts its roles.
        /// </summary>
        private void InsertSlotCloudService(SQLiteConnection connection, SlotModel slot, CloudServiceModel cloudService)
        {
            if (_isCancelled) return;
            using (var cmd = new SQLiteCommand(connection))
            {
                cmd.CommandText = "INSERT INTO azureCloudServiceSlot(Id, EntityType, Name, Type,Location,UniqueKey,Status,DeploymentId,DeploymentName,Uri,CloudServiceId,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@Id, @EntityType, @Name, @Type,@Location,@UniqueKey,@Status,@DeploymentId,@DeploymentName,@Uri,@CloudServiceId,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                cmd.Parameters.AddWithValue("@Id", slot.Id);
                cmd.Parameters.AddWithValue("@EntityType", slot.EntityType);
                cmd.Parameters.AddWithValue("@Name", slot.Name);
                cmd.Parameters.AddWithValue("@Type", slot.Type);
                cmd.Parameters.AddWithValue("@Location", slot.Location);
                cmd.Parameters.AddWithValue("@UniqueKey", slot.UniqueKey);
                cmd.Parameters.AddWithValue("@Status", slot.SlotProperties.Status);
                cmd.Parameters.AddWithValue("@DeploymentId", slot.SlotProperties?.DeploymentId);
                cmd.Parameters.AddWithValue("@DeploymentName", slot.SlotProperties?.DeploymentName);
                cmd.Parameters.AddWithValue("@Uri", slot.SlotProperties.Uri);
                cmd.Parameters.AddWithValue("@CloudServiceId", cloudService.Id);
                cmd.Parameters.AddWithValue("@ResourceGroupId", cloudService.ResourceGroupId);
                cmd.Parameters.AddWithValue("@ResourceGroupName", cloudService.ResourceGroupName);
                cmd.Parameters.AddWithValue("@SubscriptionId", cloudService.SubscriptionId);
                cmd.Parameters.AddWithValue("@SubscriptionDisplayName", cloudService.SubscriptionDisplayName);
                cmd.ExecuteNonQuery();
            }

            InsertRelationship(connection, slot, slot.ParentObjectInfo);

            // Roles are written after their slot's row and link, still on the same connection.
            // Their rows carry the slot's Id as SlotId.
            InsertCloudServiceRoles(connection, slot, cloudService);
        }

        /// <summary>
        /// Inserts one row per role with its first input endpoint's public IP. The cancel check
        /// sits inside the loop, so a cancel partway through keeps the roles already written.
        /// </summary>
        private void InsertCloudServiceRoles(SQLiteConnection connection, SlotModel slot, CloudServiceModel cloudService)
        {
            if (slot.Roles == null) return;
            foreach (var role in slot.Roles)
            {
                if (_isCancelled) return;
                // When a role has no properties, no endpoint list or an empty one, a blank
                // InputEndpointModel stands in. PublicIpAddress can then be read without a null
                // check, and the column gets that blank model's value.
                var endpointModel = role.RoleProperties?.InputEndpoints?.FirstOrDefault() ??
                                    new InputEndpointModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText = "INSERT INTO azureCloudServiceRole(Id, EntityType, Name, Type,Location,UniqueKey,DeploymentLabel,PublicIpAddress,CloudServiceId,SlotId,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@Id, @EntityType, @Name, @Type,@Location,@UniqueKey,@DeploymentLabel,@PublicIpAddress,@CloudServiceId,@SlotId,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                    cmd.Parameters.AddWithValue("@Id", role.Id);
                    cmd.Parameters.AddWithValue("@EntityType", role.EntityType);
                    cmd.Parameters.AddWithValue("@Name", role.Name);
                    cmd.Parameters.AddWithValue("@Type", role.Type);
                    cmd.Parameters.AddWithValue("@Location", role.Location);
                    cmd.Parameters.AddWithValue("@UniqueKey", role.UniqueKey);
                    cmd.Parameters.AddWithValue("@DeploymentLabel", role.RoleProperties?.HardwareProfileRole?.DeploymentLabel);
                    cmd.Parameters.AddWithValue("@PublicIpAddress", endpointModel.PublicIpAddress);
                    cmd.Parameters.AddWithValue("@CloudServiceId", cloudService.Id);
                    cmd.Parameters.AddWithValue("@SlotId", slot.Id);
                    cmd.Parameters.AddWithValue("@CloudServiceId", cloudService.Id);
                    cmd.Parameters.AddWithValue("@ResourceGroupId", cloudService.ResourceGroupId);
                    cmd.Parameters.AddWithValue("@ResourceGroupName", cloudService.ResourceGroupName);
                    cmd.Parameters.AddWithValue("@SubscriptionId", cloudService.SubscriptionId);
                    cmd.Parameters.AddWithValue("@SubscriptionDisplayName", cloudService.SubscriptionDisplayName);
                    cmd.ExecuteNonQuery();
                }

                InsertRelationship(connection, role, role.ParentObjectInfo);
            }
        }

        /// <summary>
        /// Creates the subscription table with Id as its primary key. This is the only entity table
        /// that also requires SubscriptionId to be non-null.
        /// </summary>
        private void CreateSubscriptionTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new SubscriptionModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureSubscription (Id TEXT PRIMARY KEY NOT NULL, SubscriptionId TEXT NOT NULL, EntityType INT NOT NULL, DisplayName TEXT,UniqueKey TEXT,State TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateResourceGroupTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new ResourceGroupModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    // SubscriptionId is declared with no type, which SQLite allows. Values in that
                    // column keep whatever type they were bound with.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureResourceGroup (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, SubscriptionId, Name TEXT, Type TEXT,UniqueKey TEXT,Location TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateVmTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new VirtualMachineModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    // Vcpu and Ram are TEXT columns. Under SQLite's type affinity, numeric values
                    // bound to them are stored as text.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureVirtualMachine (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, ComputerName TEXT, Type TEXT,Location TEXT,Status TEXT,OsType TEXT,OperatingSystem TEXT,Vcpu TEXT,Ram TEXT,HostGroup TEXT,Host TEXT,PublicIpAddress TEXT,UniqueKey TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateSqlServerTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new SqlServerModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    // ActiveDirectoryAdminLogin has no declared type. All other non-key columns
                    // are TEXT apart from the integer EntityType.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureSQLServer (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, Name TEXT, Type TEXT,Location TEXT,ActiveDirectoryAdminLogin,State TEXT,Version TEXT,AdministratorLogin TEXT,UniqueKey TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateDatabaseTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var sqlModel = new SqlServerModel();
                var model = new DatabaseModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    // SqlServerId is the only link from a database row back to its server in this
                    // table. The parent link used for hierarchy lives in azureEntityRelationship.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureDatabase (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, Name TEXT, Type TEXT,Location TEXT,ElasticPoolName TEXT,Status TEXT,RestorePoint TEXT,UniqueKey TEXT,SqlServerId TEXT, ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateSlotCloudServiceTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new SlotModel();
                var cloudServiceModel = new CloudServiceModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    // CloudServiceId ties each slot row to its cloud service. Roles are tied back
                    // to slots through SlotId in the role table.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureCloudServiceSlot (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, Name TEXT, Type TEXT,Location TEXT,Status TEXT,DeploymentId TEXT,DeploymentName TEXT,Uri TEXT,UniqueKey TEXT,CloudServiceId TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateCloudServiceTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new CloudServiceModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureCloudService (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, Name TEXT, Type TEXT,Location TEXT,HostName TEXT,Label TEXT,ProvisioningState TEXT,Status TEXT,UniqueKey TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateRoleCloudServiceTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new RoleModel();
                var slotModel = new SlotModel();
                var cloudServiceModel = new CloudServiceModel();
                var endpointModel = new InputEndpointModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    // Role rows carry both CloudServiceId and SlotId, so a role can be matched to
                    // its service without going through the slot table.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureCloudServiceRole (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, Name TEXT, Type TEXT,Location TEXT,DeploymentLabel TEXT,UniqueKey TEXT,PublicIpAddress TEXT,CloudServiceId TEXT,SlotId TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateLoadBalancerTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new LoadBalancerModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureLoadBalancer (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, Name TEXT, Type TEXT,Location TEXT,UniqueKey TEXT,PublicIpAddress TEXT,LoadBalancingRule TEXT,HealthProbe TEXT,InboundNatRules TEXT,BackendAddressPools TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateAppServiceTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new AppServiceModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureAppService (Id TEXT PRIMARY KEY NOT NULL, EntityType INT NOT NULL, Name TEXT, Type TEXT,Location TEXT,UniqueKey TEXT,FtpHostName TEXT,FtpUsername TEXT,FtpsHostName TEXT,HostName TEXT,Status TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }

        private void CreateAzureEntityRelationshipTable()
        {
            using (var connection = new SQLiteConnection(_connectionString))
            {
                connection.Open();
                var model = new AzureEntityRelationshipModel();
                using (var cmd = new SQLiteCommand(connection))
                {
                    // Unlike the entity tables, the key is composite. One child Id may have
                    // several rows, one for each distinct parent or UniqueKey. Every column is NOT
                    // NULL, so an entity or parent with a null Id makes the insert fail.
                    cmd.CommandText =
                        "CREATE TABLE IF NOT EXISTS azureEntityRelationship (Id TEXT NOT NULL, EntityType INT NOT NULL, ParentId TEXT NOT NULL, ParentEntityType INT NOT NULL, UniqueKey TEXT NOT NULL, PRIMARY KEY(Id, ParentId, UniqueKey))";
                    cmd.ExecuteNonQuery();
                }

                connection.Close();
            }
        }
    }
}
