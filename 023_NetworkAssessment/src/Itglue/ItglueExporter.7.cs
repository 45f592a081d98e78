using System;
using System.Collections.Generic;
using System.Linq;
using ITGlueUtil;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NLog;
using static ITGlueUtil.FlexibleAssetTypeManager;
using static ITGlueUtil.FlexibleAssetTypeManager.FlexibleAssetType;

namespace NetworkAssessment.Itglue
{
	public partial class ItglueExporter
	{
		private void UpsertPrinterShare(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId,
			bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
		{
			BulkJobQueue updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
			BulkJobQueue createQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
			var printerDict = data.GetSharedPrinters(false);
			if (printerDict is {Count: > 0})
			{

				if (FatMappingEnabled(Printer_Share_UP_TO_DATE, itgFatMappingsEnabled, fmslist))
				{

					List<string> _lTrusteeNames = new List<string>();

					FATMappingHelper<NetworkAssessment.SQLite.Data.SqlShare> netPrintShareMapping =
						new FATMappingHelper<NetworkAssessment.SQLite.Data.SqlShare>("Printer (Share)", fmslist, fatm, organizationId)
							.WithMatchTrait("Shared Printer",   ps => ps.name)
							.WithFieldMapping("Shared Printer", ps => (JToken)ps.name)
							.WithFieldMapping("User/Group",     ps => (string.Join(",", _lTrusteeNames)));

					foreach (var key in printerDict.Keys)
					{
						List<NetworkAssessment.SQLite.Data.SqlShare> printers = printerDict[key];
						foreach (var printer in printers)
						{
							if (string.IsNullOrWhiteSpace(printer.name)) continue;

							_lTrusteeNames = new List<string>();
							foreach (var trustee in printer.trusteeList)
							{
								_lTrusteeNames.Add(trustee.Name);
							}

							netPrintShareMapping.CreateRequest(printer, createQueue, updateQueue);
						}
					}
				}
				else
				{

					long existingId = fatm.GetInstalledTypeId("Printer (Share)");

					// Check if the flexible asset "Printer (Share)" exists already
					if (existingId < 0)
					{
						var newtype = fatm.GetFlexibleAssetType(Printer_Share_UP_TO_DATE);
						var result = glueHelper.AddFlexibleAssetType(newtype);
						existingId = Convert.ToInt64(result["id"]);
						}

					JArray existingAssets = glueHelper.GetFlexibleAssetByType(existingId, organizationId);

					// We got here (Set has items) so we know there are printers to add.
					foreach (var key in printerDict.Keys)
					{
						List<NetworkAssessment.SQLite.Data.SqlShare> printers = printerDict[key];
						foreach (var printer in printers)
						{
							if (string.IsNullOrWhiteSpace(printer.name)) continue;

							JObject existingAsset = null;
							try
							{
								existingAsset = existingAssets.FirstOrDefault(j =>
									j["attributes"]?["name"]?.ToString() == printer.name) as JObject;
							}
							catch (Exception e)
							{
								glueHelper.Errors.Add($"Error searching Printer (Share) for '{printer.name}': {e}");
							}

							// Create the root of the JObject
							var root = new JObject();
							root["type"] = "flexible-assets";

							var trustees = new List<string>();
							foreach (var trustee in printer.trusteeList)
							{
								trustees.Add(trustee.Name);
							}

							// Create the attributes and traits
							var attributes = new JObject();
							if (existingAsset == null)
							{
								attributes["organization-id"] = organizationId;
								attributes["flexible-asset-type-id"] = existingId;
							}
							else
							{
								attributes["id"] = existingAsset["id"];
							}

							var traits = new JObject();
							traits["shared-printer"] = printer.name;
							traits["user-group"] = String.Join(",", trustees);
							attributes["traits"] = traits;

							// Attach the attributes to the root object
							root["attributes"] = attributes;

							if (existingAsset == null)
							{
								createQueue.AddJob(new BulkJob(root));
							}
							else
							{
								if (fatm.IsDifferent(root, existingAsset))
								{
									updateQueue.AddJob(new BulkJob(root));
								}
							}
						}
					}
				}
			}

			createQueue.Flush();
			updateQueue.Flush();
		}

		private void UpsertNetworkShare(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId,
			bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
		{
			BulkJobQueue updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
			BulkJobQueue createQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

			// This will be used for every share to get the computer it's attached to
			long id = ctm.GetInstalledTypeId("Computer");

			List<NetworkAssessment.SQLite.Data.SqlDomain> domainList = data.GetDomains();

			// If we have mappings selected, use the Fat Mappings. 
			if (FatMappingEnabled(Network_Share_UP_TO_DATE, itgFatMappingsEnabled, fmslist))
			{
				JArray configList = glueHelper.GetConfigurations(organizationId, false);


				// HACK HACK HACK 
				Computer currentComputer = null;
				NetworkAssessment.SQLite.Data.SqlDomain currentDomain = null;
				FATMappingHelper<Share> netShareMapping =
					new FATMappingHelper<Share>("Network Share", fmslist, fatm, organizationId)
						.WithMatchTrait("Share UNC",        ns => ns.Name)
						.WithFieldMapping("Share UNC",      ns => (JToken)ns.Name)
						.WithFieldMappingToConfiguration("Host", ctm, configList, ns => currentComputer, ns => currentDomain.Name);
				foreach (var domain in data.GetDomains())
				{
					currentDomain = domain;
					foreach (var computer in data.GetComputerDetailsByDomain(domain.id))
					{
						currentComputer = computer;
						foreach (var share in computer.Shares)
						{
							netShareMapping.CreateRequest(share, createQueue, updateQueue);
						}
					}
				}
			}
			else
			{

				long existingId = fatm.GetInstalledTypeId("Network Share");

				// Check if the flexible asset "Network Share" exists already
				if (existingId < 0)
				{
					var newtype = fatm.GetFlexibleAssetType(Network_Share_UP_TO_DATE);
					var result = glueHelper.AddFlexibleAssetType(newtype);
					existingId = Convert.ToInt64(result["id"]);
				}

				JArray existingFlexAssets = glueHelper.GetFlexibleAssetByType(existingId, organizationId);

				// Check for any configs in ITGlue already
				JArray existingConfigs = glueHelper.GetConfigurations(organizationId, false);

				foreach (var domain in data.GetDomains())
				{
					foreach (var computer in data.GetComputerDetailsByDomain(domain.id))
					{

						foreach (var share in computer.Shares)
						{

							// First grab the existing Network Share flexible asset that matches the name of the share
							JObject existingAsset = null;
							try
							{
								existingAsset = existingFlexAssets.FirstOrDefault(j =>
									j["attributes"]?["name"]?.ToString() == share.Name) as JObject;
							}
							catch (Exception e)
							{
								glueHelper.Errors.Add($"Error searching Network Share for '{share.Name}': {e}");
							}

							JToken matchingComputer = null;

							// Find a configuration that matches    any of the MAC address, TAGNAME, or COMPUTERNAME
							// to link this flexible asset to       
							if (computer != null)
							{
								matchingComputer = ctm.GetMatchingComputer(existingConfigs, computer.GetFirstIpv4MacAddress(), computer.ServiceTag, computer.Name,
									domain.Name);
							}

							// Create the root of the JObject
							var root = new JObject();
							root["type"] = "flexible-assets";

							// Create the attributes and traits
							var attributes = new JObject();
							if (existingAsset == null)
							{
								attributes["organization-id"] = organizationId;
								attributes["flexible-asset-type-id"] = existingId;
							}
							else
							{
								attributes["id"] = existingAsset["id"];
							}

							var traits = new JObject();
							traits["share-unc"] = share.Name;
							if (computer != null && matchingComputer != null)
							{
								traits["host"] = ((long) matchingComputer["id"]).ToString();
							}

							attributes["traits"] = traits;

							// Attach the attributes to the root object
							root["attributes"] = attributes;

							if (existingAsset == null)
							{
								createQueue.AddJob(new BulkJob(root));
							}
							else
							{
								// This will remove all no change updates
								if (fatm.IsDifferent(root, existingAsset))
								{
									updateQueue.AddJob(new BulkJob(root));
								}
							}
						}
					}
				}
			}

			createQueue.Flush();
			updateQueue.Flush();
		}

		private void UpsertInstalledApplication(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data,
			long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
		{
			BulkJobQueue updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
			BulkJobQueue createQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

			long computerId = ctm.GetInstalledTypeId("Computer");

			if (FatMappingEnabled(Installed_Application_UP_TO_DATE, itgFatMappingsEnabled, fmslist))
			{
				JArray configList = glueHelper.GetConfigurations(organizationId, false);

				// HACK HACK HACK 
				Computer  currentComputer = null;
				NetworkAssessment.SQLite.Data.SqlDomain currentDomain   = null;
				FATMappingHelper<Application> instAppMapping =
					new FATMappingHelper<Application>("Installed Application", fmslist, fatm, organizationId)
						.WithMatchTrait("Application Name",                ia => ia.Name)
						.WithMatchTagTraitByName("Computer",               ia => currentComputer.Name)
						.WithFieldMapping("Application Name",              ia => (JToken)ia.Name)
						.WithFieldMappingToConfiguration("Computer",    ctm, configList, ia => currentComputer, ia => currentDomain.Name)
						.WithFieldMapping("Version",                       ia => (JToken)ia.Version);

				foreach (var domain in data.GetDomains())
				{
					currentDomain = domain;
					Dictionary<string, Application> appDict  = data.GetWindowsMajorAppsForDomainAllComputers(domain.id);
					List<Computer>  computerList = data.GetComputerDetailsByDomain(domain.id);
					foreach (Application app in appDict.Values)
					{
						foreach (string computerName in app.computerList)
						{
							currentComputer = computerList.FirstOrDefault(c => c.Name == computerName);
							instAppMapping.CreateRequest( app, createQueue, updateQueue);
						}
					}
				}
			}
			else
			{
				// Check to see if the asset type exists already
				long existingId = fatm.GetInstalledTypeId("Installed Application");

				// Check if the flexible asset "Installed Application" exists already
				if (existingId < 0)
				{
					var newtype = fatm.GetFlexibleAssetType(Installed_Application_UP_TO_DATE);
					var result = glueHelper.AddFlexibleAssetType(newtype);
					existingId = Convert.ToInt64(result["id"]);
				}

				JArray existingFlexAssets = glueHelper.GetFlexibleAssetByType(existingId, organizationId);

				// Check for any configs in ITGlue already
				JArray existingConfigs = glueHelper.GetConfigurations(organizationId, false);

				foreach (var domain in data.GetDomains())
				{
					Dictionary<string, Application> appDict = data.GetWindowsMajorAppsForDomainAllComputers(domain.id);

					foreach (var application in appDict.Values)
					{
						// The name of the application plus the computer it's installed on will make it unique
						foreach (var computerName in application.computerList)
						{
							// First grab the existing Installed Application flexible asset that matches the application name
							JObject existingAsset = null;

							try
							{
								// Get all items that match the name

								var assetFilterByAppName =  existingFlexAssets.Where(j =>
									j["attributes"]?["name"]?.ToString() == application.Name).ToList();

								// Filter the assets with the same app name by
								// matching traits[computer][values][0][name] with the computerName
								existingAsset = FilterByComputer(assetFilterByAppName, computerName);

								if (assetFilterByAppName.Count > 0 && existingAsset == null)
								{
									// This happens when I can't figure out the DN has no OU=. 
									return;
								}

							}
							catch (Exception e)
							{
								glueHelper.Errors.Add(
									$"Error searching Installed Application for '{application.Name}' with computer name '{computerName}': {e}");
							}

							// Find a configuration that matches any of the MAC address, TAGNAME, or COMPUTERNAME
							// to link this flexible asset to
							JObject matchingComputer = ctm.GetMatchingComputer(existingConfigs, null, null, computerName, domain.Name);

							// Create the root of the JObject
							var root = new JObject();
							root["type"] = "flexible-assets";

							// Create the attributes and traits
							var attributes = new JObject();
							if (existingAsset == null)
							{
								attributes["organization-id"] = organizationId;
								attributes["flexible-asset-type-id"] = existingId;
							}
							else
							{
								attributes["id"] = existingAsset["id"];
							}

							var traits = new JObject();
							traits["application-name"] = application.Name;
							if (matchingComputer != null)
							{
								traits["computer"] = ((long) matchingComputer["id"]).ToString();
							}
							traits["version"] = application.Version;
							attributes["traits"] = traits;

							// Attach the attributes to the root object
							root["attributes"] = attributes;

							if (existingAsset == null)
							{
								createQueue.AddJob(new BulkJob(root));
							}
							else
							{
								// This will remove all no change updates
								if (fatm.IsDifferent(root, existingAsset))
								{
									updateQueue.AddJob(new BulkJob(root));
								}
							}
						}
					}
				}
			}

			createQueue.Flush();
			updateQueue.Flush();
		}

		private void UpsertLicenseKey(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data,
			long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
		{
			BulkJobQueue updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
			BulkJobQueue createQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

			long computerId = ctm.GetInstalledTypeId("Computer");

			if (FatMappingEnabled(License_Key_UP_TO_DATE, itgFatMappingsEnabled, fmslist))
			{
				JArray configList = glueHelper.GetConfigurations(organizationId, false);
				SortedDictionary<string, List<NetworkAssessment.SQLite.Data.SqlComputer>> computerDict = data.GetProductSerialKeys();
				List<Computer> activeComputers = data.GetActiveComputers(0);

				// HACK HACK HACK 
				NetworkAssessment.SQLite.Data.SqlComputer  currentComputer = null;
				FATMappingHelper<ProductSerialKey> licenseMapping =
					new FATMappingHelper<ProductSerialKey>("License Key", fmslist, fatm, organizationId)
						.WithMatchTrait("Application Name",                psk => psk.productName)
						.WithMatchTagTraitByName("Computer",               psk => currentComputer.name, false)
						.WithFieldMapping("Application Name",              psk => (JToken)psk.productName)
						.WithFieldMappingToConfiguration("Computer",    ctm, configList, psk => currentComputer, psk => data.GetDomainNameForComputerWithName(currentComputer.name, activeComputers))
						.WithFieldMapping("License Key",                   psk =>
						{
							string keyValue = psk.serial;
							if (!string.IsNullOrWhiteSpace(psk.key))
							{
								keyValue += $"({psk.key})";
							}

							return (JToken)keyValue;
						});

				foreach (var key in computerDict.Values)
				{
					foreach (var computer in key)
					{
						currentComputer = computer;
						foreach (ProductSerialKey psk in computer.productSerialKeys)
						{
							licenseMapping.CreateRequest(psk, createQueue, updateQueue);
						}
					}
				}
			}
			else
			{
				long existingId = fatm.GetInstalledTypeId("License Key");

				// Check if the flexible asset "License Key" exists already
				if (existingId < 0)
				{
					var newtype = fatm.GetFlexibleAssetType(License_Key_UP_TO_DATE);
					var result = glueHelper.AddFlexibleAssetType(newtype);
					existingId = Convert.ToInt64(result["id"]);
				}

				JArray existingFlexAssets = glueHelper.GetFlexibleAssetByType(existingId, organizationId);
				JArray existingConfigs = glueHelper.GetConfigurations(organizationId, false);

				SortedDictionary<string, List<NetworkAssessment.SQLite.Data.SqlComputer>> computerDict = data.GetProductSerialKeys();

				List<Computer> activeComputers = data.GetActiveComputers(0);

				foreach (var key in computerDict.Values)
				{
					foreach (var computer in key)
					{
						string domainName = data.GetDomainNameForComputerWithName(computer.name, activeComputers);

						foreach (var psk in computer.productSerialKeys)
						{
							// The name of the application plus the computer it's installed on will make it unique
							// First grab the existing Product Serial Key flexible asset that matches the application name
							JObject existingAsset = null;
							try
							{
								existingAsset = (existingFlexAssets.FirstOrDefault(j =>
									j["attributes"]?["name"]?.ToString() == psk.productName &&
									j["attributes"]?["traits"]?["computer"]?["values"]?[0]?["name"]?.ToString() ==
									computer.name) as JObject);
							}
							catch (Exception e)
							{
								glueHelper.Errors.Add(
									$"Error searching License Key for '{psk.productName}' with computer name '{computer.name}': {e}");
							}

							// Attempt to find the configuration related to this license key
							JToken matchingComputer = null;
							try
							{
								matchingComputer = ctm.GetMatchingComputer(existingConfigs, null, null, computer.name, domainName);
							}
							catch (Exception)
							{
								// No big deal, we just won't attach it to a config
							}

							// Create the root of the JObject
							var root = new JObject();
							root["type"] = "flexible-assets";

							// Create the attributes and traits
							var attributes = new JObject();
							if (existingAsset == null)
							{
								attributes["organization-id"] = organizationId;
								attributes["flexible-asset-type-id"] = existingId;
							}
							else
							{
								attributes["id"] = existingAsset["id"];
							}

							var traits = new JObject();
							traits["application-name"] = psk.productName;
							if (computer != null && matchingComputer != null)
							{
								traits["computer"] = ((long) matchingComputer["id"]).ToString();
							}

							string keyValue = psk.serial;
							if (!string.IsNullOrWhiteSpace(psk.key))
							{
								keyValue += $"({psk.key})";
							}

							traits["license-key"] = keyValue;
							attributes["traits"] = traits;

							// Attach the attributes to the root object
							root["attributes"] = attributes;

							if (existingAsset == null)
							{
								createQueue.AddJob(new BulkJob(root));
							}
							else
							{
								// This will remove all no change updates
								if (fatm.IsDifferent(root, existingAsset))
								{
									updateQueue.AddJob(new BulkJob(root));
								}
							}
						}
					}
				}
			}

			createQueue.Flush();
			updateQueue.Flush();
		}
	}
}
