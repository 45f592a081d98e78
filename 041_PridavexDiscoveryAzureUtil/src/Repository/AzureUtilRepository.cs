/*
 * Keeps a SQLite file of discovered Azure resources: it creates the file and its folder, creates
 * one table per resource kind, inserts one row per resource, and deletes a client's rows again.
 * Callers need CreateDatabase, then CreateDataBaseSchema, before any insert, because every insert
 * names a table that must already exist. Each method opens and disposes its own connection from
 * the path it is given, so no connection or transaction spans two calls. Child rows carry the ids
 * and names of their resource group and subscription, and some carry parent resource ids, as plain
 * text columns with no declared foreign keys. The only shared state is the log helper, which
 * records each step after it succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.IO;
using Pridavex.DiscoveryAzureUtil.Models;
using Pridavex.DiscoveryAzureUtil.Helpers;

namespace Pridavex.DiscoveryAzureUtil.Repository
{
    /// <summary>
    /// Holds no connection or cached data between calls; the database path is passed to every
    /// method, so one instance can serve several database files.
    /// </summary>
    internal class AzureUtilRepository : IAzureUtilRepository
    {
        /// <summary>
        /// The instance's only state; every method writes a timestamped line to it after success,
        /// and the two setup methods also send the exception text to it before rethrowing.
        /// </summary>
        private readonly LogHelper _logHelper;

        /// <summary>
        /// The log helper is stored as given and used by every method, so it must be usable before
        /// the first call.
        /// </summary>
        public AzureUtilRepository(LogHelper logHelper)
        {
            _logHelper = logHelper;
        }

        /// <summary>
        /// Creates the folder and an empty SQLite file for the path when they are missing, and
        /// leaves an existing file and its data untouched.
        /// </summary>
        public void CreateDatabase(string path)
        {
            try
            {
                // Takes the text after the last backslash as the file name; for C:\data\inv.db
                // this gives inv.db, and for a path with no backslash LastIndexOf returns -1, so
                // the whole path becomes the file name.
                var fileName = path.Substring(path.LastIndexOf('\\') + 1);
                // Removes the file name from the end to get the folder, keeping the trailing
                // backslash: C:\data\inv.db gives C:\data\, while a path with no backslash gives
                // an empty string, which CreateDirectory rejects with an exception.
                var pathName = path.Substring(0, path.Length - fileName.Length);
                // CreateDirectory also builds any missing parent folders, so a nested folder path
                // needs only this one call.
                if (!Directory.Exists(pathName))
                    Directory.CreateDirectory(pathName);
                // CreateFile writes a new empty database file, so it runs only when no file
                // exists, and data from earlier runs is kept.
                if (!File.Exists(path))  SQLiteConnection.CreateFile(path);
            }
            catch (Exception e)
            {
                // Logs the full exception text, including the stack trace, and then rethrows with
                // a bare throw so the caller gets the original exception and its stack.
                _logHelper.Log(new List<string> { e.ToString() });
                throw;
            }
            // Reached only when nothing threw, so this line marks a path that now has both its
            // folder and its file.
            _logHelper.Log(new List<string> { string.Format("{0}: CreateDatabase if not exists.", DateTime.Now) });
        }

        /// <summary>
        /// Creates all ten tables in one pass; because each statement uses IF NOT EXISTS, running
        /// it against a database that already has its tables changes nothing.
        /// </summary>
        public void CreateDataBaseSchema(string path)
        {
            try
            {
                // No table declares a foreign key, so SQLite does not depend on this order, but
                // the first failure stops the sequence and the tables created before it stay in
                // place.
                CreateSubTable(path, new Subscription());
                CreateResourceGroupTable(path, new ResourceGroup(), new Subscription());
                CreateVmTable(path, new VirtualMachine(), new ResourceGroup(), new Subscription());
                CreateSqlInstanceTable(path, new SqlServer(), new ResourceGroup(), new Subscription());
                CreateDataBaseTable(path, new DataBase(), new SqlServer(), new ResourceGroup(), new Subscription());
                CreateCloudServiceTable(path, new CloudService(), new ResourceGroup(), new Subscription());
                CreateSlotCloudServiceTable(path, new Slot(), new CloudService(), new ResourceGroup(), new Subscription());
                CreateRoleCloudServiceTable(path, new Role(), new Slot(), new CloudService(), new ResourceGroup(), new Subscription(), new InputEndpoint());
                CreateLbTables(path, new LoadBalancer(), new ResourceGroup(), new Subscription());
                CreateAppServiceTables(path, new AppService(), new ResourceGroup(), new Subscription());
            }
            catch (Exception e)
            {
                // The failure is logged and rethrown, so the success line below is written only
                // when every table statement ran.
                _logHelper.Log(new List<string> { e.ToString() });
                throw;
            }

            _logHelper.Log(new List<string> { string.Format("{0}: CreateDataBaseSchema if not exists.", DateTime.Now) });
        }

        /// <summary>
        /// Creates the subscription table, keyed on SubscriptionId; a second insert with the same
        /// id then fails with a constraint error.
        /// </summary>
        public void CreateSubTable(string path, Subscription tableDefinition)
        {
            int result;
            // Every method builds this same connection string from the path, so all calls read and
            // write the same file as long as they are given the same path.
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    // IF NOT EXISTS makes the call repeatable, but it also means a changed column
                    // list here is never applied to a table that already exists in a file.
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureSubscription (SubscriptionId TEXT PRIMARY KEY NOT NULL, DisplayName TEXT,ClientId TEXT,State TEXT)";
                    // The value returned by the driver for this statement is kept only so it can
                    // go into the log line.
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            // The log line is written only when the statement succeeded; an exception skips it and
            // goes straight to the caller.
            _logHelper.Log(new List<string> { string.Format("{0}: CreateSubTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }
        /// <summary>
        /// Creates the resource group table, whose SubscriptionId column ties each group to a row
        /// in azureSubscription by value only.
        /// </summary>
        public void CreateResourceGroupTable(string path, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureResourceGroup (ResourceGroupId TEXT PRIMARY KEY NOT NULL, SubscriptionId, Name TEXT, Type TEXT,ClientId TEXT,Location TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateResourceGroupTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }
        /// <summary>
        /// Creates the virtual machine table with 17 columns; resource group and subscription names
        /// are copied into each row, so the table can be read without joins.
        /// </summary>
        public void CreateVmTable(string path, VirtualMachine tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    // Vcpu and Ram are declared TEXT, so they are stored and compared as text, and
                    // sorting on them orders by characters, not numbers.
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureVirtualMachine (VirtualMachineId TEXT PRIMARY KEY NOT NULL, ComputerName TEXT, Type TEXT,Location TEXT,Status TEXT,OsType TEXT,OperatingSystem TEXT,Vcpu TEXT,Ram TEXT,HostGroup TEXT,Host TEXT,PublicIpAddress TEXT,ClientId TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateVmTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }
        /// <summary>
        /// Creates the SQL server table; SqlServerId is the key that the databases table refers
        /// back to.
        /// </summary>
        public void CreateSqlInstanceTable(string path, SqlServer tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureSQLInstance (SqlServerId TEXT PRIMARY KEY NOT NULL, Name TEXT, Type TEXT,Location TEXT,ActiveDirectoryAdminLogin,State TEXT,Version TEXT,AdministratorLogin TEXT,ClientId TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateSqlInstanceTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }
        /// <summary>
        /// Creates the database table; each row stores its server's SqlServerId alongside the group
        /// and subscription columns, so a database can be matched to its azureSQLInstance row.
        /// </summary>
        public void CreateDataBaseTable(string path, DataBase tableDefinition, SqlServer sqlStableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    // RestorePoint holds a single text value, which InsertDataBase fills with only
                    // the earliest restore date of the first restore point.
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureDataBase (DataBaseId TEXT PRIMARY KEY NOT NULL, Name TEXT, Type TEXT,Location TEXT,ElasticPoolName TEXT,Status TEXT,RestorePoint TEXT,ClientId TEXT,SqlServerId TEXT, ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateDataBaseTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }

        /// <summary>
        /// Creates the deployment slot table; CloudServiceId ties each slot to its row in
        /// azureCloudService by value.
        /// </summary>
        public void CreateSlotCloudServiceTable(string path, Slot tableDefinition, CloudService cloudTableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureSlotCloudService (SlotId TEXT PRIMARY KEY NOT NULL, Name TEXT, Type TEXT,Location TEXT,Status TEXT,DeploymentId TEXT,DeploymentName TEXT,Uri TEXT,ClientId TEXT,CloudServiceId TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateSlotCloudServiceTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }
        /// <summary>
        /// Creates the cloud service table, which is the parent that the slot and role tables point
        /// to through CloudServiceId.
        /// </summary>
        public void CreateCloudServiceTable(string path, CloudService tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureCloudService (CloudServiceId TEXT PRIMARY KEY NOT NULL, Name TEXT, Type TEXT,Location TEXT,HostName TEXT,Label TEXT,ProvisioningState TEXT,Status TEXT,ClientId TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateCloudServiceTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }
        /// <summary>
        /// Creates the role table; each role carries both SlotId and CloudServiceId, plus a
        /// PublicIpAddress column that InsertRoleCloudService fills from an input endpoint.
        /// </summary>
        public void CreateRoleCloudServiceTable(string path, Role tableDefinition, Slot slotTableDefinition, CloudService cloudTableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition, InputEndpoint inputEndpoint)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureRoleCloudService (RoleId TEXT PRIMARY KEY NOT NULL, Name TEXT, Type TEXT,Location TEXT,DeploymentLabel TEXT,ClientId TEXT,PublicIpAddress TEXT,CloudServiceId TEXT,SlotId TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateRoleCloudServiceTable if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }

        /// <summary>
        /// Creates the load balancer table; rule, probe, NAT and pool values are kept as single
        /// TEXT columns, and PublicIpAddress holds a comma-joined list.
        /// </summary>
        public void CreateLbTables(string path, LoadBalancer tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureLoadBalancer (LoadBalancerId TEXT PRIMARY KEY NOT NULL, Name TEXT, Type TEXT,Location TEXT,ClientId TEXT,PublicIpAddress TEXT,LoadBalancingRule TEXT,HealthProbe TEXT,InboundNatRules TEXT,BackendAddressPools TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateLbTables if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }

        /// <summary>
        /// Creates the app service table; HostName is a single TEXT column, filled by
        /// InsertAppService with a comma-joined list of host names.
        /// </summary>
        public void CreateAppServiceTables(string path, AppService tableDefinition, ResourceGroup resTableDefinition, Subscription subTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "CREATE TABLE IF NOT EXISTS azureAppService (AppServiceId TEXT PRIMARY KEY NOT NULL, Name TEXT, Type TEXT,Location TEXT,ClientId TEXT,FtpHostName TEXT,FtpUsername TEXT,FtpsHostName TEXT,HostName TEXT,Status TEXT,ResourceGroupId TEXT, ResourceGroupName TEXT, SubscriptionId TEXT, SubscriptionDisplayName TEXT)";
                    result = comm.ExecuteNonQuery();
                }
                conn.Close();
            }
            _logHelper.Log(new List<string> { string.Format("{0}: CreateAppServiceTables if not exists. ExecuteNonQuery = {1}", DateTime.Now, result) });
        }

        /// <summary>
        /// Writes one row to azureDataBase; DataBaseProperties and RestorePoint are read without
        /// null checks, so both must be set on the database object.
        /// </summary>
        public void InsertDataBase(string path, DataBase tableDefinition, Subscription subscription, SqlServer sqlServer, ResourceGroup resTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    // Because the column list names every value, the order here does not have to
                    // match the order of columns in the table definition.
                    comm.CommandText = "INSERT INTO azureDataBase(DataBaseId, Name, Type,Location,ClientId,SqlServerId,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName, ElasticPoolName,Status,RestorePoint) VALUES(@DataBaseId, @Name, @Type,@Location,@ClientId,@SqlServerId,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName, @ElasticPoolName,@Status,@RestorePoint) ";
                    // Each null value is stored as an empty string, not NULL, so queries for
                    // missing values have to compare with '' instead of using IS NULL.
                    comm.Parameters.AddWithValue("@DataBaseId", tableDefinition.Id ?? "");
                    comm.Parameters.AddWithValue("@Name", tableDefinition.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", tableDefinition.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", tableDefinition.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", tableDefinition.ClientId ?? "");
                    comm.Parameters.AddWithValue("@SqlServerId", sqlServer.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resTableDefinition.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resTableDefinition.Name ?? "");
                    // string.Format turns the id of whatever type into text and turns null into an
                    // empty string, so a missing id is stored as '' and not as NULL.
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    comm.Parameters.AddWithValue("@ElasticPoolName", tableDefinition.DataBaseProperties.ElasticPoolName ?? "");
                    comm.Parameters.AddWithValue("@Status", tableDefinition.DataBaseProperties.Status ?? "");
                    // Only the first restore point is used: with two restore points the first
                    // one's EarliestRestoreDate is stored, and with none the column gets an empty
                    // string.
                    var restorePoint = tableDefinition.RestorePoint.Count > 0 ? tableDefinition.RestorePoint[0].RestorePointProperties.EarliestRestoreDate : string.Empty;
                    comm.Parameters.AddWithValue("@RestorePoint", restorePoint ?? "");
                    // A duplicate DataBaseId breaks the primary key, so the insert throws; the
                    // exception goes to the caller and the log line below is skipped.
                    result = comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert Data Base data.", DateTime.Now) });
        }
        /// <summary>
        /// Writes one row to azureSQLInstance; the nested administrator and property objects may be
        /// missing, and any missing value becomes an empty string.
        /// </summary>
        public void InsertSqlInstance(string path, Subscription subscription, SqlServer sqlServer, ResourceGroup resTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureSQLInstance(SqlServerId,Name,Type,Location, ClientId, ResourceGroupId,ResourceGroupName,SubscriptionDisplayName,SubscriptionId,State,ActiveDirectoryAdminLogin,AdministratorLogin,Version) VALUES(@SqlServerId,@Name,@Type,@Location, @ClientId, @ResourceGroupId,@ResourceGroupName,@SubscriptionDisplayName,@SubscriptionId,@State,@ActiveDirectoryAdminLogin,@AdministratorLogin,@Version) ";
                    comm.Parameters.AddWithValue("@SqlServerId", sqlServer.Id ?? "");
                    comm.Parameters.AddWithValue("@Name", sqlServer.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", sqlServer.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", sqlServer.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", sqlServer.ClientId ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resTableDefinition.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resTableDefinition.Name ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    // The chain of ?. operators stops at the first missing object, so a server
                    // with no Administrator or no AdministratorProperties stores '' for the login.
                    comm.Parameters.AddWithValue("@ActiveDirectoryAdminLogin", sqlServer?.Administrator?.AdministratorProperties?.Login ?? "");
                    // SqlServerProperty may be null; then AdministratorLogin, Version and State
                    // are all stored as empty strings.
                    comm.Parameters.AddWithValue("@AdministratorLogin", sqlServer.SqlServerProperty?.AdministratorLogin ?? "");
                    comm.Parameters.AddWithValue("@Version", sqlServer.SqlServerProperty?.Version ?? "");
                    comm.Parameters.AddWithValue("@State", sqlServer.SqlServerProperty?.State ?? "");
                    result = comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert Sql Instance data.", DateTime.Now) });
        }

        /// <summary>
        /// Writes one subscription row; run this once per SubscriptionId, since a repeat breaks the
        /// primary key and throws.
        /// </summary>
        public void InsertSub(string path, Subscription subscription)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureSubscription (SubscriptionId,DisplayName,ClientId,State) VALUES(@SubscriptionId,@DisplayName,@ClientId,@State)";
                    // A null SubscriptionId becomes '', so a second subscription without an id
                    // also collides on the same key.
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@DisplayName", subscription.DisplayName ?? "");
                    comm.Parameters.AddWithValue("@State", subscription.State ?? "");
                    comm.Parameters.AddWithValue("@ClientId", subscription.ClientId ?? "");
                    result = comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert subscription data.", DateTime.Now) });
        }

        /// <summary>
        /// Writes one resource group row and stores the owning subscription's id with it, so the
        /// group can later be matched to its subscription.
        /// </summary>
        public void InsertResourceGroup(string path, ResourceGroup resourceGroup, Subscription subscription)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureResourceGroup(ResourceGroupId, SubscriptionId, Name, Type,Location,ClientId)VALUES(@ResourceGroupId, @SubscriptionId, @Name, @Type,@Location,@ClientId)";
                    // A group with a null Id is stored with key '', so only one such group fits in
                    // the table.
                    comm.Parameters.AddWithValue("@ResourceGroupId", resourceGroup.Id ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@Name", resourceGroup.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", resourceGroup.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", resourceGroup.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", resourceGroup.ClientId ?? "");
                    result = comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert ResourceGroup data.", DateTime.Now) });
        }

        /// <summary>
        /// Writes one virtual machine row, combining the machine, its resource group and its
        /// subscription.
        /// </summary>
        public void InsertVms(string path, Subscription subscription, VirtualMachine virtualMachine, ResourceGroup resTableDefinition)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureVirtualMachine(VirtualMachineId, ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName, ComputerName, Type,Location,ClientId,Status,OsType,OperatingSystem,Vcpu,Ram,HostGroup,Host,PublicIpAddress) VALUES(@VirtualMachineId, @ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName, @ComputerName, @Type,@Location,@ClientId,@Status,@OsType,@OperatingSystem,@Vcpu,@Ram,@HostGroup,@Host,@PublicIpAddress)";
                    comm.Parameters.AddWithValue("@VirtualMachineId", virtualMachine.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resTableDefinition.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resTableDefinition.Name ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    // The resource's Name is stored in the ComputerName column.
                    comm.Parameters.AddWithValue("@ComputerName", virtualMachine.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", virtualMachine.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", virtualMachine.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", virtualMachine.ClientId ?? "");
                    // VirtualMachineProperties is read without ?. here, so it must not be null,
                    // even though the lines below guard against a null.
                    comm.Parameters.AddWithValue("@Status", virtualMachine.VirtualMachineProperties.Status ?? "");
                    comm.Parameters.AddWithValue("@OsType", virtualMachine.VirtualMachineProperties?.StorageProfile?.OsDisk?.OsType ?? "");
                    // The string is Offer, then a space, then Sku, and a null part becomes empty
                    // in the concatenation: Offer "A" with no Sku gives "A ", and with both
                    // missing the value is a single space, never ''.
                    comm.Parameters.AddWithValue("@OperatingSystem", virtualMachine.VirtualMachineProperties?.StorageProfile?.OperatingSystem?.Offer + " " + virtualMachine.VirtualMachineProperties?.StorageProfile?.OperatingSystem?.Sku);
                    comm.Parameters.AddWithValue("@Vcpu", virtualMachine.VirtualMachineProperties?.Vcpu ?? "");
                    comm.Parameters.AddWithValue("@Ram", virtualMachine.VirtualMachineProperties?.Ram ?? "");
                    comm.Parameters.AddWithValue("@HostGroup", virtualMachine.VirtualMachineProperties?.HostGroup ?? "");
                    comm.Parameters.AddWithValue("@Host", virtualMachine.VirtualMachineProperties?.Host ?? "");
                    comm.Parameters.AddWithValue("@PublicIpAddress", virtualMachine.VirtualMachineProperties?.PublicIpAddress ?? "");
                    result = comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert InsertVms data.", DateTime.Now) });
        }
        /// <summary>
        /// Writes one load balancer row; the balancer's list of public addresses is flattened into
        /// one comma-separated text value.
        /// </summary>
        public void InsertLb(string path, LoadBalancer loadBalancer, ResourceGroup resourceGroup, Subscription subscription)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureLoadBalancer(LoadBalancerId, Name, Type,Location,ClientId,PublicIpAddress,LoadBalancingRule,HealthProbe,InboundNatRules,BackendAddressPools,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@LoadBalancerId,@Name, @Type,@Location,@ClientId,@PublicIpAddress,@LoadBalancingRule,@HealthProbe,@InboundNatRules,@BackendAddressPools,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                    comm.Parameters.AddWithValue("@LoadBalancerId", loadBalancer.Id ?? "");
                    comm.Parameters.AddWithValue("@Name", loadBalancer.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", loadBalancer.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", loadBalancer.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", loadBalancer.ClientId ?? "");
                    comm.Parameters.AddWithValue("@LoadBalancingRule", loadBalancer.LoadBalancingRule ?? "");
                    comm.Parameters.AddWithValue("@HealthProbe", loadBalancer.HealthProbe ?? "");
                    comm.Parameters.AddWithValue("@InboundNatRules", loadBalancer.InboundNatRules ?? "");
                    comm.Parameters.AddWithValue("@BackendAddressPools", loadBalancer.BackendAddressPools ?? "");
                    // Starts empty so a balancer with a null or empty address list stores ''.
                    var publicIpAddress = string.Empty;
                    // IsListNullOrEmpty returns true only when the list exists and has at least
                    // one entry, so the join below runs only for a non-empty list.
                    if (IsListNullOrEmpty(loadBalancer.PublicIpAddress))
                    {
                        // Takes each entry's IpAddress in list order; an entry without properties
                        // adds an empty item, so entries x and (missing) give "x,".
                        publicIpAddress = string.Join(",", loadBalancer.PublicIpAddress.Select(x => x.PublicIpAddressProperties?.IpAddress));
                    }
                    comm.Parameters.AddWithValue("@PublicIpAddress", publicIpAddress ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resourceGroup.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resourceGroup.Name ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    result = comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert Lb data.", DateTime.Now) });
        }

        /// <summary>
        /// Writes one cloud service row; every string field of the service is copied directly, and
        /// each null is stored as ''.
        /// </summary>
        public void InsertCloudService(string path, CloudService cloudService, ResourceGroup resourceGroup, Subscription subscription)
        {
            int result;
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureCloudService(CloudServiceId, Name, Type,Location,ClientId,HostName,Label,ProvisioningState,Status,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@CloudServiceId, @Name, @Type,@Location,@ClientId,@HostName,@Label,@ProvisioningState,@Status,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName) ";
                    comm.Parameters.AddWithValue("@CloudServiceId", cloudService.Id ?? "");
                    comm.Parameters.AddWithValue("@Name", cloudService.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", cloudService.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", cloudService.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", cloudService.ClientId ?? "");
                    comm.Parameters.AddWithValue("@HostName", cloudService.HostName ?? "");
                    comm.Parameters.AddWithValue("@Label", cloudService.Label ?? "");
                    comm.Parameters.AddWithValue("@ProvisioningState", cloudService.ProvisioningState ?? "");
                    comm.Parameters.AddWithValue("@Status", cloudService.Status ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resourceGroup.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resourceGroup.Name ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    result = comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert Cloud Service data.", DateTime.Now) });
        }

        /// <summary>
        /// Writes one slot row; SlotProperties must be non-null because Status and Uri are read
        /// from it without ?.
        /// </summary>
        public void InsertSlotCloudService(string path, Slot slot, CloudService cloudService, ResourceGroup resourceGroup, Subscription subscription)
        {
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureSlotCloudService(SlotId, Name, Type,Location,ClientId,Status,DeploymentId,DeploymentName,Uri,CloudServiceId,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@SlotId, @Name, @Type,@Location,@ClientId,@Status,@DeploymentId,@DeploymentName,@Uri,@CloudServiceId,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                    comm.Parameters.AddWithValue("@SlotId", slot.Id ?? "");
                    comm.Parameters.AddWithValue("@Name", slot.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", slot.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", slot.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", slot.ClientId ?? "");
                    // Status and Uri read SlotProperties directly, while DeploymentId and
                    // DeploymentName use ?., so a null SlotProperties throws here before the other
                    // two lines run.
                    comm.Parameters.AddWithValue("@Status", slot.SlotProperties.Status ?? "");
                    comm.Parameters.AddWithValue("@DeploymentId", slot.SlotProperties?.DeploymentId ?? "");
                    comm.Parameters.AddWithValue("@DeploymentName", slot.SlotProperties?.DeploymentName ?? "");
                    comm.Parameters.AddWithValue("@Uri", slot.SlotProperties.Uri ?? "");
                    comm.Parameters.AddWithValue("@CloudServiceId", cloudService.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resourceGroup.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resourceGroup.Name ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    // The row count is not kept, and a duplicate SlotId throws to the caller
                    // before the log line.
                    comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert Slot Cloud Service data.", DateTime.Now) });
        }
        /// <summary>
        /// Writes one role row linked to its slot, cloud service, group and subscription; the input
        /// endpoint is optional.
        /// </summary>
        public void InsertRoleCloudService(string path, Role role, Slot slot, CloudService cloudService, ResourceGroup resourceGroup, Subscription subscription, InputEndpoint inputEndpoint)
        {
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureRoleCloudService(RoleId, Name, Type,Location,ClientId,DeploymentLabel,PublicIpAddress,CloudServiceId,SlotId,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@RoleId, @Name, @Type,@Location,@ClientId,@DeploymentLabel,@PublicIpAddress,@CloudServiceId,@SlotId,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                    comm.Parameters.AddWithValue("@RoleId", role.Id ?? "");
                    comm.Parameters.AddWithValue("@Name", role.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", role.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", role.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", role.ClientId ?? "");
                    // HardwareProfileRole and RoleProperties may be missing, and then
                    // DeploymentLabel is stored as ''.
                    comm.Parameters.AddWithValue("@DeploymentLabel", role.RoleProperties?.HardwareProfileRole?.DeploymentLabel ?? "");
                    // A null inputEndpoint, or one with no PublicIpAddress, stores '' in the
                    // PublicIpAddress column.
                    comm.Parameters.AddWithValue("@PublicIpAddress", inputEndpoint?.PublicIpAddress ?? "");
                    comm.Parameters.AddWithValue("@CloudServiceId", cloudService.Id ?? "");
                    comm.Parameters.AddWithValue("@SlotId", slot.Id ?? "");
                    comm.Parameters.AddWithValue("@CloudServiceId", cloudService.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resourceGroup.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resourceGroup.Name ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert Role Cloud Service.", DateTime.Now) });
        }

        /// <summary>
        /// Writes one app service row; AppServiceProperties is read directly and must not be null.
        /// </summary>
        public void InsertAppService(string path, AppService appService, ResourceGroup resourceGroup, Subscription subscription)
        {
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                using (var comm = new SQLiteCommand(conn))
                {
                    comm.CommandText = "INSERT INTO azureAppService(AppServiceId, Name, Type,Location,ClientId,FtpHostName,FtpUsername,FtpsHostName,HostName,Status,ClientId,ResourceGroupId, ResourceGroupName, SubscriptionId, SubscriptionDisplayName)VALUES(@AppServiceId, @Name, @Type,@Location,@ClientId,@FtpHostName,@FtpUsername,@FtpsHostName,@HostName,@Status,@ClientId,@ResourceGroupId, @ResourceGroupName, @SubscriptionId, @SubscriptionDisplayName)";
                    comm.Parameters.AddWithValue("@AppServiceId", appService.Id ?? "");
                    comm.Parameters.AddWithValue("@Name", appService.Name ?? "");
                    comm.Parameters.AddWithValue("@Type", appService.Type ?? "");
                    comm.Parameters.AddWithValue("@Location", appService.Location ?? "");
                    comm.Parameters.AddWithValue("@ClientId", appService.ClientId ?? "");
                    // Runs only when the FTP host is null or empty and the FTPS host has a value;
                    // an FTP host that is already set is never replaced.
                    if (string.IsNullOrEmpty(appService.AppServiceProperties.FtpHostName) && !string.IsNullOrEmpty(appService.AppServiceProperties.FtpsHostName))
                    {
                        // Changes the caller's object as well as the stored row, and replaces
                        // every occurrence of "ftps", so a value that contains it twice has both
                        // occurrences changed.
                        appService.AppServiceProperties.FtpHostName = appService.AppServiceProperties.FtpsHostName.Replace("ftps", "ftp");
                    }
                    comm.Parameters.AddWithValue("@FtpHostName", appService.AppServiceProperties.FtpHostName ?? "");
                    comm.Parameters.AddWithValue("@FtpUsername", appService.AppServiceProperties.FtpUsername ?? "");
                    comm.Parameters.AddWithValue("@FtpsHostName", appService.AppServiceProperties.FtpsHostName ?? "");
                    // Starts empty so a missing or empty HostName list is stored as ''.
                    string hostName = string.Empty;
                    // True only for a list with at least one entry, the same check used for the
                    // load balancer addresses.
                    if (IsListNullOrEmpty(appService.AppServiceProperties.HostName))
                    {
                        // Joins the host names with commas in list order, so entries a and b give
                        // "a,b".
                        hostName = string.Join(",", appService.AppServiceProperties?.HostName);
                    }
                    comm.Parameters.AddWithValue("@HostName", hostName ?? "");
                    comm.Parameters.AddWithValue("@Status", appService.AppServiceProperties.Status ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupId", resourceGroup.Id ?? "");
                    comm.Parameters.AddWithValue("@ResourceGroupName", resourceGroup.Name ?? "");
                    comm.Parameters.AddWithValue("@SubscriptionId", string.Format("{0}", subscription.SubscriptionId));
                    comm.Parameters.AddWithValue("@SubscriptionDisplayName", subscription.DisplayName ?? "");
                    comm.ExecuteNonQuery();
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Insert App Service data.", DateTime.Now) });
        }
        /// <summary>
        /// Deletes every row whose ClientId matches the given id, in each named table; rows with
        /// other ClientId values are left untouched.
        /// </summary>
        public void ClearTableData(string path, List<string> tables, string clientId)
        {
            using (var conn = new SQLiteConnection("Data Source=" + path + "; Version=3; New=True; Compress=True; "))
            {
                conn.Open();
                // One command is reused for all tables; only its text changes per table, while the
                // parameter stays bound.
                using (var comm = new SQLiteCommand(conn))
                {
                    // Bound once before the loop and reused for every DELETE; a null clientId
                    // becomes '', which matches rows that were inserted with a null ClientId.
                    comm.Parameters.AddWithValue("@ClientId", clientId ?? "");
                    // An empty list runs no statement but still writes the log line; every table
                    // this class creates has a ClientId column, so any of them can be named.
                    foreach (var table in tables)
                    {
                        // SQL parameters can stand for values but not for table names, so each
                        // name is placed into the text and must exactly match a table in the file.
                        comm.CommandText = "DELETE FROM " + table + " WHERE ClientId=@ClientId ";
                        comm.ExecuteNonQuery();
                    }
                }
            }
            _logHelper.Log(new List<string> { string.Format("{0}: Clear Table Data.", DateTime.Now) });
        }

        /// <summary>
        /// Despite its name, it returns true when the list has entries and false when it is null or
        /// empty; both insert methods that call it rely on that meaning.
        /// </summary>
        public bool IsListNullOrEmpty<T>(List<T> list)
        {
            // The null test runs first and && stops there, so Count is never read on a null list.
            return list != null && list.Count > 0;
        }
    }
}
