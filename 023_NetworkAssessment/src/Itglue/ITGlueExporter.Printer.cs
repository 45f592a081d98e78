/*
 * Syncs printers from the assessment database into ITGlue flexible assets of two kinds. "Printer
 * (Attached)" covers printers grouped under a print server, and "Printer (Networked)" covers those
 * under the "Networked (from SNMP)" key. Both methods read the same dictionary from
 * data.GetPrinters() and split it by that key, so each printer goes to exactly one of the two
 * methods. For each printer, a method either hands it to a FATMappingHelper built from the user's
 * field-mapping selections, or builds the request by hand against existing assets fetched once up
 * front. Requests for new assets go into a POST queue and changed ones into a PATCH queue. Both
 * queues are flushed at the end of each method, even when no printers were found.
 */
using Autofac;
using ITGlueUtil;
using Newtonsoft.Json.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using static ITGlueUtil.ITGlueHelper;

namespace NetworkAssessment.Itglue
{
   public partial class ItglueExporter
   {
      /// <param name="data">The opened Assessment database.</param>
      /// <param name="organizationId">Organization id of the customer in ITGlue</param>
      private void UpsertPrinterAttached(ITGlueHelper glueHelper,
         FlexibleAssetTypeManager fatm,
         ConfigurationTypeManager ctm,
         AssessmentData data,
         long organizationId,
         bool itgFatMappingsEnabled,
         List<FatMappingSelection> fmslist)
      {
         // Jobs only accumulate here and are sent on Flush. Updates PATCH the flat flexible_assets
         // endpoint, while creates POST to the organization-scoped relationships endpoint, so the
         // organization is fixed by the URL.
         var updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
         var createQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

         // Get all printers
         SortedDictionary<string, List<SqlPrinter>> printersByPrintserver = data.GetPrinters();
         // Looked up before the empty check. In this method only the hand-built branch reads it,
         // to fetch the organization's existing Printer configurations.
         long configurationTypeIdPrinter = ctm.GetInstalledTypeId("Printer");

         // With a null or empty dictionary no jobs are queued, but the two Flush calls at the end
         // still run.
         if (printersByPrintserver != null && printersByPrintserver.Count > 0)
         {
            // Picks between the user's mapping for the Printer_Attached type and the hand-built
            // layout in the else branch.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.Printer_Attached, itgFatMappingsEnabled, fmslist))
            {
               // Name and IP are declared as match traits and the remaining values are field
               // mappings from SqlPrinter. The last mapping links a "Printer" configuration found
               // by the printer's name, mirroring the configuration lookup in the hand-built
               // branch.
               var helperPrinterAttached = new FATMappingHelper<SqlPrinter>("Printer (Attached)", fmslist, fatm, organizationId)
                      .WithMatchTrait("IP Address", (p) => p.ip)
                      .WithMatchTrait("Printer Name", (p) => p.Name)
                      .WithFieldMapping("Printer Name", (p) => p.Name)
                      .WithFieldMapping("Printer Server", (p) => p.accessedFrom)
                      .WithFieldMapping("Location", (p) => p.location)
                      .WithFieldMapping("IP Address", (p) => p.ip)
                      .WithFieldMapping("Comment", (p) => p.comment)
                      .WithFieldMappingToConfigurationByName("Configuration", ctm, "Printer", (p) => p.Name);

               // Keys come out of the SortedDictionary in sorted order, so printers are queued
               // grouped by print server name.
               foreach (string printserver in printersByPrintserver.Keys)
               {
                  // skip Networked (from SNMP)
                  if (printserver == "Networked (from SNMP)")
                     continue;

                  var printers = printersByPrintserver[printserver];
                  foreach (var printer in printers)
                  {
                     // Printers with a null, empty or whitespace name are skipped in both
                     // branches, so they are never sent.
                     if (string.IsNullOrWhiteSpace(printer.Name))
                        continue;

                     // The helper itself decides whether this printer becomes a create job, an
                     // update job, or nothing.
                     helperPrinterAttached.CreateRequest(printer, createQueue, updateQueue);
                  }
               }
            }
            else
            {
               // A negative id means the type is not installed for the account. It is then created
               // from the built-in definition, and the id from the response is used for the rest
               // of the call.
               long printerAttachedFatId = fatm.GetInstalledTypeId("Printer (Attached)");
               if (printerAttachedFatId < 0)
               {
                  var def = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.Printer_Attached);
                  JObject result = glueHelper.AddFlexibleAssetType(def);
                  printerAttachedFatId = Convert.ToInt64(result["id"]);
               }

               // Existing assets and Printer configurations are fetched once per call and then
               // searched in memory for every printer.
               JArray existingPrinterAttachedAssets = glueHelper.GetFlexibleAssetByType(printerAttachedFatId, organizationId);
               JArray existingPrinterConfigurations = glueHelper.GetConfigurations(organizationId, configurationTypeIdPrinter);

               foreach (string printserver in printersByPrintserver.Keys)
               {
                  // skip Networked (from SNMP)
                  if (printserver == "Networked (from SNMP)")
                     continue;

                  var printers = printersByPrintserver[printserver];
                  foreach (var printer in printers)
                  {
                     // skip nameless printers, for now...
                     if (string.IsNullOrWhiteSpace(printer.Name))
                        continue;

                     JObject existingPrinter = null;
                     try
                     {
                        existingPrinter = existingPrinterAttachedAssets.FirstOrDefault(j =>
                                       j["attributes"]?["name"]?.ToString() == printer.Name &&
                                       j["attributes"]?["traits"]?["ip-address"]?.ToString() == printer.ip) as JObject;
                     }
                     catch (Exception e)
                     {
                        glueHelper.Errors.Add($"Error searching Printer (Attached) for '{printer.Name}' with ip '{printer.ip}': {e}");
                     }

                     JObject existingPrinterConfiguration = null;
                     try
                     {
                        // Configurations are matched on name only. If several share the name,
                        // FirstOrDefault takes the first one in the returned array.
                        existingPrinterConfiguration = existingPrinterConfigurations.FirstOrDefault(j =>
                                       j["attributes"]?["name"]?.ToString() == printer.Name) as JObject;
                     }
                     catch (Exception e)
                     {
                        glueHelper.Errors.Add($"Error searching Printer asset for Printer (Attached) with printer name '{printer.Name}': {e}");
                     }

                     JObject request = new JObject();
                     request["type"] = "flexible-assets";

                     JObject attributes = new JObject();
                     // A new asset needs its organization and type id in the body. An existing one
                     // carries only its id, which the PATCH request uses to identify it.
                     if (existingPrinter == null)
                     {
                        attributes["organization-id"] = organizationId;
                        attributes["flexible-asset-type-id"] = printerAttachedFatId;
                     }
                     else
                     {
                        attributes["id"] = existingPrinter["id"];
                     }

                     JObject traits = new JObject();
                     traits["ip-address"] = printer.ip;
                     traits["printer-name"] = printer.Name;
                     // The configuration trait is set only when a match was found; otherwise the
                     // key is left out of the request.
                     if (existingPrinterConfiguration != null)
                        traits["configuration"] = existingPrinterConfiguration["id"].ToString();

                     traits["printer-server"] = printer.accessedFrom;
                     traits["location"] = printer.location;
                     traits["comment"] = printer.comment;
                     attributes["traits"] = traits;
                     request["attributes"] = attributes;

                     // Only existing assets whose data differs per fatm.IsDifferent are queued for
                     // update. An unchanged asset produces no job at all.
                     if (existingPrinter == null)
                     {
                        createQueue.AddJob(new BulkJob(request));
                     }
                     else if (fatm.IsDifferent(request, existingPrinter))
                     {
                        // we have detected that some data is different and needs updating.
                        updateQueue.AddJob(new BulkJob(request));
                     }
                     else
                     {
                        // data is unchanged, no action required
                     }
                  }
               }
            }
         }
         // Creates are flushed before updates, so all new assets are sent first.
         createQueue.Flush();
         updateQueue.Flush();
      }

      /// <param name="data">The opened Assessment database.</param>
      /// <param name="organizationId">Organization id of the customer in ITGlue</param>
      private void UpsertPrinterNetworked(ITGlueHelper glueHelper,
         FlexibleAssetTypeManager fatm,
         ConfigurationTypeManager ctm,
         AssessmentData data,
         long organizationId,
         bool itgFatMappingsEnabled,
         List<FatMappingSelection> fmslist)
      {
         // Same queue setup as the attached method: a PATCH for updates and an organization-scoped
         // POST for creates.
         var updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
         var createQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

         // Get all networked printers
         SortedDictionary<string, List<SqlPrinter>> printersByPrintserver = data.GetPrinters();
         long configurationTypeIdPrinter = ctm.GetInstalledTypeId("Printer");

         if (printersByPrintserver != null && printersByPrintserver.Count > 0)
         {
            // Uses the Printer_Networked mapping selection, which is independent of the attached
            // one.
            if( FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.Printer_Networked, itgFatMappingsEnabled, fmslist))
            {
               // Hostname, description and alerts replace the print-server, location and comment
               // fields used for attached printers. Alerts are joined with commas, and an empty or
               // null list yields null rather than an empty string.
               var helperPrinterNetworked = new FATMappingHelper<SqlPrinter>("Printer (Networked)", fmslist, fatm, organizationId)
                      .WithMatchTrait("IP Address", (d) => d.ip)
                      .WithMatchTrait("Printer Name", (d) => d.Name)
                      .WithFieldMapping("Printer Name", (d) => d.Name)
                      .WithFieldMapping("Hostname", (d) => d.hostname)
                      .WithFieldMapping("IP Address", (d) => d.ip)
                      .WithFieldMapping("Description", (d) => d.description)
                      .WithFieldMappingToConfigurationByName("Configuration", ctm, "Printer", (p) => p.Name)
                      .WithFieldMapping("Alerts", (p) =>
                      {
                         if (p.alerts != null && p.alerts.Any())
                         {
                            // For example, alerts ["Toner Low", "Paper Jam"] become "Toner
                            // Low,Paper Jam".
                            return string.Join(",", p.alerts);
                         }
                         return null;
                     });

               // This is the inverse of the attached method's filter: only the SNMP key is
               // processed here.
               foreach (string printserver in printersByPrintserver.Keys)
               {
                  // ONLY Networked (from SNMP)
                  if (printserver != "Networked (from SNMP)")
                     continue;

                  var printers = printersByPrintserver[printserver];
                  foreach (var printer in printers)
                  {
                     if (string.IsNullOrWhiteSpace(printer.Name))
                        continue;

                     helperPrinterNetworked.CreateRequest(printer, createQueue, updateQueue);
                  }
               }
            }
            else
            {
               // Creates the Printer (Networked) type from the built-in definition when it is not
               // installed, as the attached method does.
               long printerNetworkedFatId = fatm.GetInstalledTypeId("Printer (Networked)");
               if (printerNetworkedFatId < 0)
               {
                  var def = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.Printer_Networked);
                  JObject result = glueHelper.AddFlexibleAssetType(def);
                  printerNetworkedFatId = Convert.ToInt64(result["id"]);
               }

               JArray existingPrinterNetworkedAssets = glueHelper.GetFlexibleAssetByType(printerNetworkedFatId, organizationId);
               JArray existingPrinterConfigurations = glueHelper.GetConfigurations(organizationId, configurationTypeIdPrinter);

               foreach (string printserver in printersByPrintserver.Keys)
               {
                  // ONLY Networked (from SNMP)
                  if (printserver != "Networked (from SNMP)")
                     continue;

                  var printers = printersByPrintserver[printserver];
                  foreach (var printer in printers)
                  {
                     // skip nameless printers, for now...
                     if (string.IsNullOrWhiteSpace(printer.Name))
                        continue;

                     JObject existingPrinterNetworked = null;
                     try
                     {
                        // Matches on both name and ip-address, so a printer with a changed IP is
                        // queued as a new asset.
                        existingPrinterNetworked = existingPrinterNetworkedAssets.FirstOrDefault(j =>
                                       j["attributes"]?["name"]?.ToString() == printer.Name &&
                                       j["attributes"]?["traits"]?["ip-address"]?.ToString() == printer.ip) as JObject;
                     }
                     catch (Exception e)
                     {
                        glueHelper.Errors.Add($"Error searching Printer (Networked) for '{printer.Name}' with ip '{printer.ip}': {e}");
                     }

                     JObject existingPrinterConfiguration = null;
                     try
                     {
                        existingPrinterConfiguration = existingPrinterConfigurations.FirstOrDefault(j =>
                                       j["attributes"]?["name"]?.ToString() == printer.Name) as JObject;
                     }
                     catch (Exception e)
                     {
                        glueHelper.Errors.Add($"Error searching Printer asset for Printer (Networked) with printer name '{printer.Name}': {e}");
                     }

                     JObject request = new JObject();
                     request["type"] = "flexible-assets";

                     JObject attributes = new JObject();
                     if (existingPrinterNetworked == null)
                     {
                        attributes["organization-id"] = organizationId;
                        attributes["flexible-asset-type-id"] = printerNetworkedFatId;
                     }
                     else
                     {
                        attributes["id"] = existingPrinterNetworked["id"];
                     }

                     JObject traits = new JObject();
                     // add the various required and optional traits
                     traits["ip-address"] = printer.ip;
                     traits["printer-name"] = printer.Name;
                     if (existingPrinterConfiguration != null)
                        traits["configuration"] = existingPrinterConfiguration["id"].ToString();

                     traits["hostname"] = printer.hostname;
                     traits["description"] = printer.description;
                     // The alerts are copied into a fresh list, so a null or empty printer.alerts
                     // ends up as an empty trait string ("") here, whereas the mapping branch
                     // yields null.
                     List<string> alerts = new List<string>();
                     if (printer.alerts != null && printer.alerts.Count > 0)
                     {
                        foreach (var a in printer.alerts)
                        {
                           alerts.Add(a);
                        }
                     }
                     traits["alerts"] = String.Join(",", alerts.ToArray());
                     attributes["traits"] = traits;
                     request["attributes"] = attributes;


                     // Same three-way decision as the attached method: create, update if
                     // different, otherwise skip.
                     if (existingPrinterNetworked == null)
                     {
                        createQueue.AddJob(new BulkJob(request));
                     }
                     else if (fatm.IsDifferent(request, existingPrinterNetworked))
                     {
                        // we have detected that some data is different and needs updating.
                        updateQueue.AddJob(new BulkJob(request));
                     }
                     else
                     {
                        // data is unchanged, no action required
                     }
                  }
               }
            }
         }
         // Both queues are flushed regardless of which branch ran or whether any SNMP printers
         // existed.
         createQueue.Flush();
         updateQueue.Flush();
      }
   }
}
