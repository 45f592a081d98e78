using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using AzureDiscovery.Models;
using AzureDiscovery.SQLiteStore;
using AzureServer;
using Xunit;

namespace AzureDiscovery.Tests
{
    // 021's facade run the way msclouddc (010 AZDFScanHelper.RunScan) sets it up, against the Azure stand-in.
    public class AzureDiscoveryTests : IDisposable
    {
        private const string ClientId = "8e6f4a2c-1d3b-4c5e-9f7a-0b2d4e6f8a1c";
        private const string Secret = "test-secret";
        private const string TenantId = "4D2C8E1A-5B3F-4E6D-9A7C-1F0E2D3C4B5A";
        private const string DbParams = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=test";
        private static readonly string[] Tables =
        {
            "azureSubscription", "azureResourceGroup", "azureVirtualMachine", "azureLoadBalancer", "azureSQLServer", "azureDatabase",
            "azureCloudService", "azureCloudServiceSlot", "azureCloudServiceRole", "azureAppService", "azureEntityRelationship"
        };

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "azdisc-" + Guid.NewGuid().ToString("N"));
        private string DbPath => Path.Combine(_dir, "test-azdf.s3db");

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_dir, true);
        }

        private void Run(string resourcesJson, string secret = Secret, CancellationToken cancellationToken = default)
        {
            using (var server = new AzureStandIn(ClientId, Secret, resourcesJson))
            {
                new SQLiteAzureDiscoveryFacade(new DiscoveryOptions
                {
                    LogFileNamePrefix = "test-azdf",
                    LogFileAppendDate = false,
                    LogFileCreateNew = true,
                    LogDirectoryPath = Path.Combine(_dir, "log"),
                    SQListDBFullPath = DbPath,
                    MaxSizeOfLogFolderBytes = 20000000,
                    DbConnectionParams = DbParams,
                    AzureCredentials = new AzureConfigModel
                    {
                        ClientId = ClientId, ClientSecret = secret, TenantId = TenantId,
                        LoginBaseUrl = server.BaseUrl, ManagementBaseUrl = server.BaseUrl
                    }
                }).RunDiscovery(cancellationToken);
            }
        }

        private List<object> Query(string sql)
        {
            var values = new List<object>();
            using (var connection = new SQLiteConnection($"Data Source = {DbPath}; {DbParams}"))
            {
                connection.Open();
                using (var reader = new SQLiteCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                        values.Add(reader.GetValue(0));
            }
            return values;
        }

        private string Counts() => string.Join(",", Array.ConvertAll(Tables, t => Query("SELECT COUNT(*) FROM " + t)[0]));

        private static string Resources => File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources.json"));

        [Fact]
        public void DiscoveryStoresEveryResourceOnceUnderTheTenantKey()
        {
            Run(Resources);
            Run(Resources); // the tenant's rows are replaced, not added to

            Assert.Equal("2,2,1,1,1,2,1,1,1,1,11", Counts());
            var keys = Query("SELECT DISTINCT UniqueKey FROM azureEntityRelationship UNION SELECT UniqueKey FROM azureSubscription");
            Assert.Single(keys);
            Assert.StartsWith("4d2c8e1a5b3f4e6d9a7c1f0e2d3c4b5a", (string)keys[0]);
            Assert.Equal(new object[] { "VM running", "2 vcpus", "4096 memory (MB)", "20.50.1.10", " web-hg", " web-host1" },
                Query("SELECT Status FROM azureVirtualMachine UNION ALL SELECT Vcpu FROM azureVirtualMachine UNION ALL SELECT Ram FROM azureVirtualMachine UNION ALL SELECT PublicIpAddress FROM azureVirtualMachine UNION ALL SELECT HostGroup FROM azureVirtualMachine UNION ALL SELECT Host FROM azureVirtualMachine"));
            Assert.Equal(new object[] { "20.50.1.20", "rdp", "http.", "http-probe.", "web-pool." },
                Query("SELECT PublicIpAddress FROM azureLoadBalancer UNION ALL SELECT InboundNatRules FROM azureLoadBalancer UNION ALL SELECT LoadBalancingRule FROM azureLoadBalancer UNION ALL SELECT HealthProbe FROM azureLoadBalancer UNION ALL SELECT BackendAddressPools FROM azureLoadBalancer"));
            Assert.Equal(new object[] { "sql-admins", "data-pool", "2026-12-06T00:00:00Z" },
                Query("SELECT ActiveDirectoryAdminLogin FROM azureSQLServer UNION ALL SELECT ElasticPoolName FROM azureDatabase WHERE Name='orders' UNION ALL SELECT RestorePoint FROM azureDatabase WHERE Name='orders'"));
            Assert.Equal(new object[] { "web-rg", "ftp://waws-prod-am2-001.ftp.azurewebsites.windows.net/site/wwwroot" },
                Query("SELECT ResourceGroupName FROM azureAppService UNION ALL SELECT FtpHostName FROM azureAppService"));
        }

        [Fact]
        public void RefusedTokenFailsTheRunAndStoresNothing()
        {
            var error = Assert.Throws<Exception>(() => Run(Resources, "wrong-secret"));

            Assert.Contains("Failed to obtain token", error.Message);
            Assert.Equal("0,0,0,0,0,0,0,0,0,0,0", Counts());
        }

        [Fact]
        public void EmptySubscriptionIsStoredAlone()
        {
            Run("[{\"id\":\"/subscriptions/s1\",\"subscriptionId\":\"s1\",\"displayName\":\"Empty\",\"state\":\"Enabled\"}]");

            Assert.Equal("1,0,0,0,0,0,0,0,0,0,0", Counts());
        }

        [Fact]
        public void CancelStopsTheRunBeforeAnythingIsStored()
        {
            Assert.ThrowsAny<OperationCanceledException>(() => Run(Resources, cancellationToken: new CancellationToken(true)));

            Assert.Equal("0,0,0,0,0,0,0,0,0,0,0", Counts());
        }
    }
}
