/*
 * Syncs Hyper-V guest VMs into ITGlue "Hyper-V Guest" flexible assets. It walks each domain, then
 * the Hyper-V servers stored under that domain's upper-cased name, then each server's guest rows.
 * Each guest is linked to a matching Computer configuration and to its host's "Hyper-V Server"
 * asset. In the mapping branch, the helper's lambdas read the closure variables currentDomain,
 * currentComputer and currentGuestName, so these must be assigned before each CreateRequest call.
 * The other branch builds the requests by hand. New and changed assets are queued and flushed at
 * the end.
 */
using Autofac;
using ITGlueUtil;
using Newtonsoft.Json.Linq;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static ITGlueUtil.BulkJobQueue;
using static ITGlueUtil.ITGlueHelper;

namespace NetworkAssessment.Itglue
{
   public partial class ItglueExporter
   {
      /// <summary>
      /// Sync Hyper-V guest VMs as custom configurations in ITGlue.
      /// </summary>
      /// <param name="data">The opened Assessment database.</param>
      /// <param name="organizationId">Organization id of the customer in ITGlue</param>
      private void UpsertHyperVGuest(ITGlueHelper glueHelper,
         FlexibleAssetTypeManager fatm,
         ConfigurationTypeManager ctm,
         AssessmentData data,
         long organizationId,
         bool itgFatMappingsEnabled, List <Util.FatMappingSelection> fmslist)
      {
         // Updates PATCH the flexible_assets endpoint, and creates POST under the organization;
         // nothing is sent until Flush.
         var updateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
         var createQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

         // The domain list drives the loops. A Hyper-V server stored under a key that matches no
         // domain name is never visited.
         List<SqlDomain> domains = data.GetDomains();
         SortedDictionary<string, List<SqlHyperVServer>> hypervs = data.GetHyperVServers();

         // With no domains nothing is queued, but both queues are still flushed.
         if (domains != null && domains.Count > 0)
         {
            long configurationTypeId = ctm.GetInstalledTypeId("Computer");

            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.Hyper_V_Guest, itgFatMappingsEnabled, fmslist))
            {
               // All configurations of the organization are fetched once, with no type filter, for
               // the Computer mapping to search.
               JArray existingConfigurations = glueHelper.GetConfigurations(organizationId);
               // This branch only looks up the Hyper-V Server type id and does not create the
               // type, unlike the else branch.
               long fatIdHypervServer = fatm.GetInstalledTypeId("Hyper-V Server");

               // These variables are shared with the lambdas below. Each one is reassigned inside
               // the loops so the mappings describe the current guest.
               SqlDomain currentDomain = null;
               Computer currentComputer = null;
               string currentGuestName = "";
               // Guests are matched on guest name alone. The name comes from currentGuestName
               // rather than the row passed in.
               var helperHypervGuest = new FATMappingHelper<DataRow>("Hyper-V Guest", fmslist, fatm, organizationId)
                     .WithMatchTrait("Guest Name", (g) => currentGuestName)
                     .WithFieldMapping("Guest Name", (g) => currentGuestName)
                     .WithFieldMappingToConfiguration("Computer", ctm, existingConfigurations, (g) => data.GetComputerDetailsByDomainAndComputerName(currentDomain.id, currentGuestName), (g) => currentDomain.Name)
                     .WithFieldMapping("State", g =>
                     {
                        // The raw enabledState column is converted into a readable state string by
                        // AssessmentData.HyperVGetStateString.
                        string state = SQLiteDatabase.GetStringFromDataRow(g, "enabledState");
                        return AssessmentData.HyperVGetStateString(state);
                     })
                     .WithFieldMapping("Operating System", (g) => SQLiteDatabase.GetStringFromDataRow(g, "guestOperatingSystem"))
                     .WithFieldMapping("Notes", (g) => SQLiteDatabase.GetStringFromDataRow(g, "notes"))
                     .WithFieldMappingToAssetByName("Host", "Hyper-V Server", fatIdHypervServer, (g) => currentComputer.Name);

               // for each domain, we get the hyper-v servers and their guests
               foreach (var domain in domains)
               {
                  // Set before the server loop so the Computer mapping resolves guests within this
                  // domain.
                  currentDomain = domain;
                  List<SqlHyperVServer> hyperVs = new List<SqlHyperVServer>();
                  // Server keys are upper-case, so the domain name is upper-cased to look them up;
                  // for example "corp.local" looks up "CORP.LOCAL".
                  if (hypervs.ContainsKey(domain.name.ToUpper()))
                  {
                     hyperVs = hypervs[domain.name.ToUpper()];
                  }

                  foreach (var hyperv in hyperVs)
                  {
                     // If the host computer record is missing, all of that server's guests are
                     // skipped. Otherwise it supplies the Host name for the mapping.
                     currentComputer = data.GetComputerDetails(hyperv.ComputerId, AssessmentData.ComputerParts.Base);
                     if (currentComputer == null)
                        continue;

                     // for each discovered hyper-v guest
                     foreach (var rowGuest in hyperv.hypervGuestRows)
                     {
                        // Must be set before CreateRequest, because the match trait, Guest Name
                        // and Computer mappings all read this variable.
                        currentGuestName = SQLiteDatabase.GetStringFromDataRow(rowGuest, "elementName");
                        helperHypervGuest.CreateRequest(rowGuest, createQueue, updateQueue);
                     }
                  }
               }
            }
            else
            {
               // Creates the Hyper-V Guest type from the built-in definition when it is not
               // installed, then reads the guests that already exist.
               long hyperVGuestFatId = fatm.GetInstalledTypeId("Hyper-V Guest");
               if (hyperVGuestFatId < 0)
               {
                  var fat = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.Hyper_V_Guest);
                  JObject result = glueHelper.AddFlexibleAssetType(fat);
                  hyperVGuestFatId = Convert.ToInt64(result["id"]);
               }
               JArray existingHyperVGuests = glueHelper.GetFlexibleAssetByType(hyperVGuestFatId, organizationId);

               // The Hyper-V Server type is also created if missing, so each guest's host link has
               // existing server assets to search.
               long hyperVServerFatId = fatm.GetInstalledTypeId("Hyper-V Server");
               if (hyperVServerFatId < 0)
               {
                  var fat = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.Hyper_V);
                  JObject result = glueHelper.AddFlexibleAssetType(fat);
                  hyperVServerFatId = Convert.ToInt64(result["id"]);
               }
               JArray existingHyperVServers = glueHelper.GetFlexibleAssetByType(hyperVServerFatId, organizationId);

               // Fetched once, without a type filter, and searched by ctm.GetMatchingComputer for
               // each guest.
               JArray existingConfigurations = glueHelper.GetConfigurations(organizationId);

               // for each domain, we get the hyper-v servers and their guests
               foreach (var domain in domains)
               {
                  List<SqlHyperVServer> hyperVs = new List<SqlHyperVServer>();
                  if (hypervs.ContainsKey(domain.name.ToUpper()))
                  {
                     hyperVs = hypervs[domain.name.ToUpper()];
                  }

                  foreach (var hyperv in hyperVs)
                  {
                     // the parent hyper-v server
                     Computer serverComputer = data.GetComputerDetails(hyperv.ComputerId, AssessmentData.ComputerParts.Base);
                     if (serverComputer == null)
                        continue;

                     // Unlike the mapping branch, a null or empty guest list is checked here
                     // before looping.
                     List<DataRow> guests = hyperv.hypervGuestRows;

                     if (guests != null && guests.Count > 0)
                     {
                        // for each discovered hyper-v guest
                        foreach (var g in guests)
                        {
                           //Get information necessary for Hyper-V Guest asset
                           string guestName = SQLiteDatabase.GetStringFromDataRow(g, "elementName");
                           String operatingSystem = SQLiteDatabase.GetStringFromDataRow(g, "guestOperatingSystem");
                           string notes = SQLiteDatabase.GetStringFromDataRow(g, "notes");
                           String enabledState = SQLiteDatabase.GetStringFromDataRow(g, "enabledState");
                           string state = AssessmentData.HyperVGetStateString(enabledState);

                           // get domain computer
                           Computer computer = data.GetComputerDetailsByDomainAndComputerName(domain.id, guestName);

                           // we need to find any Configuration with our domain computer.
                           JObject existingConfiguration = null;
                           // With no domain computer of the guest's name, no configuration is
                           // looked up and the computer trait is left out.
                           if (computer != null)
                           {
                              // Matching is delegated to ctm.GetMatchingComputer, which is given
                              // the first IPv4 MAC address, the service tag, the computer name and
                              // the domain name.
                              existingConfiguration = ctm.GetMatchingComputer(existingConfigurations, computer.GetFirstIpv4MacAddress(), computer.ServiceTag, computer.Name, domain.Name);
                           }

                           JObject request = new JObject();
                           request["type"] = "flexible-assets";

                           JObject attributes = new JObject();

                           // determine if our Hyper-V Guest FA exists for the organization
                           // Hyper-V Guest names are unique in ITG.
                           // search for the Hyper-V Guest
                           JObject existingHyperVGuest = null;
                           try
                           {
                              // Guests are matched by name only. With duplicate names, the first
                              // asset in the array wins. A failed search is recorded and the guest
                              // is queued for creation.
                              existingHyperVGuest = existingHyperVGuests.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == guestName) as JObject;
                           }
                           catch (Exception e)
                           {
                              glueHelper.Errors.Add($"Error searching Hyper-V Guest for '{guestName}': {e}");
                           }

                           // A new guest gets its organization and type id in the body; an
                           // existing one carries only its id for the PATCH.
                           if (existingHyperVGuest == null)
                           {
                              attributes["organization-id"] = organizationId;
                              attributes["flexible-asset-type-id"] = hyperVGuestFatId;
                           }
                           else
                           {
                              attributes["id"] = existingHyperVGuest["id"];
                           }


                           JObject traits = new JObject();
                           traits["guest-name"] = guestName;

                           JObject existingServer = null;
                           try
                           {
                              // The host is found by matching a Hyper-V Server asset's name to the
                              // parent server's computer name. If none matches, the host trait is
                              // left out.
                              existingServer = existingHyperVServers.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == serverComputer.Name) as JObject;
                           }
                           catch (Exception e)
                           {
                              glueHelper.Errors.Add($"Error searching Hyper-V Server in a Hyper-V Guest scope for '{serverComputer.Name}': {e}");
                           }
                           if (existingServer != null)
                              traits["host"] = existingServer["id"].ToString();

                           if (existingConfiguration != null)
                              traits["computer"] = existingConfiguration["id"].ToString();

                           traits["state"] = state;
                           traits["operating-system"] = operatingSystem;
                           traits["notes"] = notes;
                           attributes["traits"] = traits;
                           request["attributes"] = attributes;

                           // Queues a create for an unmatched guest, or an update only when
                           // fatm.IsDifferent reports changed data.
                           if (existingHyperVGuest == null)
                           {
                              createQueue.AddJob(new BulkJob(request));
                           }
                           else if (fatm.IsDifferent(request, existingHyperVGuest))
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
            }
         }
         // Creates are flushed before updates, and both run even when no domain or guest was
         // processed.
         createQueue.Flush();
         updateQueue.Flush();
      }

   }
}
