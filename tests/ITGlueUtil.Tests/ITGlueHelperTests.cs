using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Autofac;
using ITGlueServer;
using ITGlueUtil;
using ITGlueUtil.Services.Entities;
using ITGlueUtil.Services.Interfaces;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ITGlueUtil.Tests
{
    // Every job of 003 through its own classes, against the local IT Glue stand-in (stubs/ITGlueServer).
    public class ITGlueHelperTests
    {
        private const string Key = "test-key";

        private static JObject Resource(string type, object attributes)
        {
            var hyphenated = new JObject(JObject.FromObject(attributes).Properties().Select(p => new JProperty(p.Name.Replace('_', '-'), p.Value)));
            return new JObject { ["type"] = type, ["attributes"] = hyphenated };
        }

        private static JObject Asset(long orgId, long fatId, string domain)
        {
            var asset = Resource("flexible-assets", new { organization_id = orgId, flexible_asset_type_id = fatId });
            asset["attributes"]["traits"] = new JObject { ["domain-name"] = domain, ["netbios-name"] = "" };
            return asset;
        }

        [Fact]
        public void Connect_PagesGets_AndRecordsFailures()
        {
            using var server = new StandInServer(Key).Start();
            for (int i = 0; i < 30; i++) server.Add("organization_types", new { name = "Type " + i });
            var glueHelper = new ITGlueHelper(server.Endpoint, Key);

            glueHelper.TestConnection();
            Assert.Equal(30, glueHelper.GetOrganizationTypes().Count);
            Assert.Equal(2, glueHelper.CallCount); // 25 a page
            Assert.Equal("https://api.eu.itglue.com", ITGlueHelper.GetApiUrlFromInstanceUrl("https://acme.eu.itglue.com"));

            Assert.Throws<WebException>(() => new ITGlueHelper(server.Endpoint, "wrong-key").TestConnection());
            Assert.Null(glueHelper.GetOrganization(999));
            Assert.Contains("HTTP Status Code: 404", glueHelper.Errors);
        }

        [Fact]
        public void Organizations_ListFilterAndGet()
        {
            using var server = new StandInServer(Key).Start();
            long active = server.Add("organization_statuses", new { name = "Active" });
            long client = server.Add("organization_types", new { name = "Client" });
            long orgId = server.Add("organizations", new { name = "Acme", organization_status_id = active, organization_type_id = client });
            server.Add("organizations", new { name = "Globex", organization_type_id = client });
            var glueHelper = new ITGlueHelper(server.Endpoint, Key);

            Assert.Equal(2, glueHelper.GetOrganizations().Count);
            var filtered = glueHelper.GetOrganizations(active, client);
            Assert.Equal("Acme", filtered.Single()["attributes"]["name"].ToString());
            Assert.Equal("Active", glueHelper.GetOrganizationStatuses().Single()["attributes"]["name"].ToString());
            Assert.Single(glueHelper.GetOrganizationTypes());
            Assert.Equal("Client", JObject.Parse(glueHelper.GetOrganization(orgId))["data"]["attributes"]["organization-type-name"].ToString());
        }

        [Fact]
        public void Configurations_AddMatchUpdate_AndInterfaces()
        {
            using var server = new StandInServer(Key).Start();
            long orgId = server.Add("organizations", new { name = "Acme" });
            var glueHelper = new ITGlueHelper(server.Endpoint, Key);
            glueHelper.AddConfigurationType("Computer");
            var installed = glueHelper.GetConfigurationTypes().ToDictionary(t => t["attributes"]["name"].ToString(), t => Convert.ToInt64(t["id"].ToString()));
            var ctm = new ConfigurationTypeManager(installed, glueHelper);
            long typeId = ctm.GetInstalledTypeId("Computer");
            Assert.True(typeId > 0);
            Assert.Equal(-1, ctm.GetInstalledTypeId("Printer"));

            var pc = Resource("configurations", new { name = "PC1", hostname = "pc1", mac_address = "AA-BB", serial_number = "SN1", configuration_type_id = typeId,
                operating_system_notes = "", primary_ip = "10.0.0.4", manufacturer_id = "", model_id = "", operating_system_id = "" });
            glueHelper.AddConfiguration(orgId.ToString(), pc);
            glueHelper.AddConfiguration(orgId.ToString(), Resource("configurations", new { name = "PC2", hostname = "pc2.corp.local", serial_number = "SN1", configuration_type_id = typeId }));
            var configurations = glueHelper.GetConfigurations(orgId, typeId);
            Assert.Equal("PC1", ctm.GetMatchingComputer(configurations, "aa-bb", "SN1", null, null)["attributes"]["name"].ToString());
            Assert.Null(ctm.GetMatchingComputer(configurations, null, "SN1", null, null)); // serial alone must be unique
            Assert.Equal("PC2", ctm.GetMatchingComputer(configurations, null, null, "pc2", "corp.local")["attributes"]["name"].ToString());

            var existing = glueHelper.GetConfigurationByNameAndType("PC1", typeId, orgId);
            Assert.False(ctm.IsDifferent(pc, existing));
            pc["attributes"]["primary-ip"] = "10.0.0.5";
            Assert.True(ctm.IsDifferent(pc, existing));
            long pcId = Convert.ToInt64(existing["id"].ToString());
            Assert.Equal("10.0.0.5", glueHelper.UpdateConfiguration(orgId, pcId, pc)["attributes"]["primary-ip"].ToString());

            glueHelper.AddConfigurationInterface(pcId.ToString(), Resource("configuration-interfaces", new { name = "eth0", ip_address = "10.0.0.5" }));
            var nic = glueHelper.GetConfigurationInterfaceByConfigurationAndIp(pcId.ToString(), "10.0.0.5");
            glueHelper.UpdateConfigurationInterface(pcId.ToString(), nic["id"].ToString(), Resource("configuration-interfaces", new { name = "lan" }));
            Assert.Equal("lan", glueHelper.GetConfigurationInterfaceByConfigurationAndIp(pcId.ToString(), "10.0.0.5")["attributes"]["name"].ToString());
            Assert.Empty(glueHelper.Errors);
        }

        [Fact]
        public void FlexibleAssets_TypesFieldsAndAssets()
        {
            using var server = new StandInServer(Key).Start();
            long orgId = server.Add("organizations", new { name = "Acme" });
            var glueHelper = new ITGlueHelper(server.Endpoint, Key);
            var fatm = new FlexibleAssetTypeManager(new Dictionary<string, long>(), glueHelper);
            Assert.Equal(-1, fatm.GetInstalledTypeId("AD Domain"));
            foreach (JObject definition in fatm.GetAllFlexibleAssetTypes()) glueHelper.AddFlexibleAssetType(definition);
            Assert.Equal(43, glueHelper.GetFlexibleAssetTypes(true).Count);
            long fatId = fatm.GetInstalledTypeId("AD Domain");
            Assert.Equal("AD Domain", glueHelper.GetFlexibleAssetType(fatId)["data"]["attributes"]["name"].ToString());

            var forest = glueHelper.AddFlexibleAssetFieldIfMissing(fatId, "Forest", "Text");
            Assert.Equal(3, (int)forest["attributes"]["order"]);
            Assert.Equal(forest["id"], glueHelper.AddFlexibleAssetFieldIfMissing(fatId, "Forest", "Text")["id"]);
            Assert.Equal(3, glueHelper.GetFlexibleAssetFields(fatId).Count);

            var asset = Asset(orgId, fatId, "corp.local");
            string assetId = glueHelper.AddFlexibleAsset(asset)["id"].ToString();
            var found = glueHelper.GetFlexibleAssetByTypeAndTraits(fatId, new Dictionary<string, string> { ["domain-name"] = "corp.local" }, orgId);
            Assert.Equal(assetId, found["id"].ToString());
            Assert.False(fatm.IsDifferent(asset, found));
            asset["attributes"]["traits"]["netbios-name"] = "CORP";
            Assert.True(fatm.IsDifferent(asset, found));
            glueHelper.UpdateFlexibleAsset(long.Parse(assetId), asset);
            Assert.Equal("CORP", glueHelper.GetFlexibleAssetByType(fatId, orgId)[0]["attributes"]["traits"]["netbios-name"].ToString());
            glueHelper.DeleteFlexibleAsset(assetId);
            Assert.Empty(glueHelper.GetFlexibleAssetByType(fatId, orgId));
        }

        [Fact]
        public void BulkJobs_SendBatchesOfTen_AndReadBack()
        {
            using var server = new StandInServer(Key).Start();
            long orgId = server.Add("organizations", new { name = "Acme" });
            long fatId = server.Add("flexible_asset_types", new { name = "AD Domain" });
            var glueHelper = new ITGlueHelper(server.Endpoint, Key);

            var creates = new BulkJobQueue(glueHelper, $"organizations/{orgId}/relationships/flexible_assets", "POST");
            for (int i = 0; i < 23; i++) creates.AddJob(new BulkJob(Asset(orgId, fatId, "d" + i)));
            creates.Flush();
            var batches = JArray.Parse(glueHelper.GetBatchRequests());
            Assert.Equal(new[] { 10, 10, 3 }, batches.Select(b => b["relationships"]["requests"]["data"].Count()));
            Assert.Equal(23, glueHelper.GetFlexibleAssetByType(fatId, orgId).Count);

            var first = glueHelper.GetFlexibleAssetByType(fatId, orgId)[0];
            var update = Asset(orgId, fatId, "renamed");
            update["attributes"]["id"] = first["id"];
            var updates = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            updates.AddJob(new BulkJob(update));
            updates.Flush();
            Assert.NotNull(glueHelper.GetFlexibleAssetByTypeAndTraits(fatId, new Dictionary<string, string> { ["domain-name"] = "renamed" }, orgId));

            glueHelper.BulkDelete(first["id"].ToString(), true, "flexible_assets", "flexible_assets");
            Assert.Equal(22, glueHelper.GetFlexibleAssetByType(fatId, orgId).Count);
            long lastBatch = Convert.ToInt64(JArray.Parse(glueHelper.GetBatchRequests()).Last["id"].ToString());
            Assert.Equal("complete", JObject.Parse(glueHelper.GetBatchRequest(lastBatch))["data"]["attributes"]["status"].ToString());
            Assert.Empty(glueHelper.Errors);
        }

        [Fact]
        public void ReferenceData_ManufacturersLocationsContacts()
        {
            using var server = new StandInServer(Key).Start();
            long orgId = server.Add("organizations", new { name = "Acme" });
            long us = server.Add("countries", new { name = "United States", iso = "US" });
            long wa = server.Add("regions", new { name = "Washington", iso = "WA", country_id = us });
            server.Add("operating_systems", new { name = "Windows 11" });
            var glueHelper = new ITGlueHelper(server.Endpoint, Key);

            string dellId = glueHelper.AddManufacturer("Dell")["id"].ToString();
            Assert.Equal(dellId, glueHelper.GetManufacturerByName("Dell")["id"].ToString());
            string modelId = glueHelper.AddModelToManufacturer("Latitude", dellId)["id"].ToString();
            Assert.Equal(modelId, glueHelper.GetModelByNameAndManufacturer("Latitude", dellId)["id"].ToString());
            Assert.Single(glueHelper.GetModelsForManufacturer(long.Parse(dellId)));
            Assert.NotNull(glueHelper.GetOperatingSystemsByName("Windows 11"));

            glueHelper.AddLocation(glueHelper.GetCountries(), glueHelper.GetRegions(), orgId, "HQ", "1 Main St", "Seattle", "98101", "WA", "US");
            var hq = glueHelper.GetLocationsByOrgAndName(orgId, "HQ")["attributes"];
            Assert.Equal(new[] { us.ToString(), wa.ToString() }, new[] { hq["country-id"].ToString(), hq["region-id"].ToString() });

            Assert.Empty(glueHelper.GetContacts(orgId));
            glueHelper.AddContact("", "", "Front Desk", "Reception", "Desk@Acme.example", orgId);
            Assert.Equal("Front Desk", glueHelper.GetContactByEmail("desk@acme.example", orgId)["attributes"]["first-name"].ToString());
            glueHelper.AddContact("Ann", "Lee", orgId);
            Assert.NotNull(glueHelper.GetContactByFirstAndLastName("Ann", "Lee", orgId));
            Assert.Equal(2, glueHelper.GetContacts(orgId).Count);
        }

        [Fact]
        public void Documents_FoldersAndUploadsInBatches()
        {
            using var server = new StandInServer(Key).Start();
            long orgId = server.Add("organizations", new { name = "Acme" });
            var glueHelper = new ITGlueHelper(server.Endpoint, Key);

            long reports = Convert.ToInt64(JObject.Parse(glueHelper.CreateDocumentFolder(orgId, "Reports"))["data"]["id"].ToString());
            glueHelper.CreateDocumentFolderBulk(orgId, new List<string> { "Q1", "", "Q2" }, reports);
            var folders = glueHelper.GetDocumentFoldersAsync(orgId).Result;
            Assert.Equal(new[] { "Reports/Q1", "Reports/Q2" }, folders.Where(f => f.path.Count == 2).Select(f => string.Join("/", f.path)));
            Assert.Equal("Reports", glueHelper.GetDocumentFolderAsync(orgId, reports).Result.name);

            var mb4 = new byte[4 * 1024 * 1024];
            var docs = new List<ItGlueDocumentUpload>
            {
                new ItGlueDocumentUpload { DocumentName = "a.pdf", DocumentBytes = mb4, FolderId = reports },
                new ItGlueDocumentUpload { DocumentName = "b.pdf", DocumentBytes = mb4, FolderId = reports },
                new ItGlueDocumentUpload { DocumentName = "big.pdf", DocumentBytes = new byte[8 * 1024 * 1024], FolderId = reports },
            };
            Assert.Equal(2, glueHelper.UploadDocumentsBulkSplitBatches(orgId, docs).Count);
            Assert.Contains("big.pdf (< 7 MB Limit)", glueHelper.Errors);
            var uploaded = glueHelper.GetArray($"organizations/{orgId}/relationships/documents");
            Assert.Equal(new[] { "a.pdf", "b.pdf" }, uploaded.Select(d => d["attributes"]["name"].ToString()));
            Assert.Equal(1, uploaded[0]["relationships"]["attachments"]["data"].Count());
        }

        [Fact]
        public void Service_ResolvedByAutofac_FindsConfigurationsAndPasswords()
        {
            using var server = new StandInServer(Key).Start();
            long active = server.Add("organization_statuses", new { name = "Active" });
            long orgId = server.Add("organizations", new { name = "Acme", organization_status_id = active });
            server.Add("organizations", new { name = "Gone" });
            long pcId = server.Add("configurations", new { name = "pc9", serial_number = "SN9", mac_address = "00-11", organization_id = orgId });
            long pwId = server.Add("passwords", new { name = "admin", organization_id = orgId });
            server.Add("password_folders", new { name = "Servers", organization_id = orgId });
            server.Add("passwords", new { name = "vpn", resource_id = pcId, configuration_id = pcId, organization_id = orgId });

            var builder = new ContainerBuilder();
            ITGlueDependencyInjectionConfig.RegisterTypes(builder);
            var service = builder.Build().Resolve<IITGlueService>();
            var helper = service.CreateITGHelper(server.Endpoint, Key, true);

            ItGlueArrayResponse orgs = service.GetOrganizations(helper, active, null);
            Assert.Equal("Acme", orgs.GetData<ItGlueOrganization>().Single().Name);
            Assert.Equal(2, service.GetOrganizations(helper).Count);
            Assert.Single(service.GetConfigurationsByOrg(helper, orgId));
            Assert.Equal(2, service.GetPasswordsByOrg(helper, orgId).Count);
            Assert.Single(service.GetPasswordFolders(helper, orgId));
            Assert.Equal("admin", service.GetITGPasswordData(helper, orgId, pwId)["data"]["attributes"]["name"].ToString());

            var match = service.FindFirstMatchingConfiguration(helper, orgId, null, @"CORP\pc9", null);
            Assert.Equal(pcId.ToString(), match["data"]["id"].ToString());
            Assert.Equal("vpn", match["included"].Single()["attributes"]["name"].ToString());
            Assert.Null(service.FindFirstMatchingConfiguration(helper, orgId, "none", null, "none"));
            Assert.Empty(helper.Errors);
        }
    }
}
