using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ITGlueUtil
{
    public class ConfigurationTypeManager : TypeManager
    {

        public ConfigurationTypeManager(Dictionary<string,long> installedConfigurationTypes, ITGlueHelper glueHelper)
            : base(installedConfigurationTypes, glueHelper)
        {
        }

        public JObject GetMatchingComputer(JArray computers, string macAddress, string serialNumber, string name, string domainName)
        {
            JObject matchingComputer = null;
            
            try
            {
                if (computers == null || computers.Count == 0)
                {
                    return null;
                }

                // FIRST: Prioritize MAC address + Serial Number combination match (highest confidence)
                if (!string.IsNullOrWhiteSpace(macAddress) && !string.IsNullOrWhiteSpace(serialNumber))
                {
                    matchingComputer = computers
                        .FirstOrDefault(j =>
                            GetString(j, "attributes", "mac-address").Equals(macAddress, StringComparison.OrdinalIgnoreCase) &&
                            GetString(j, "attributes", "serial-number").Equals(serialNumber, StringComparison.OrdinalIgnoreCase)) as JObject;

                    if (matchingComputer != null)
                        return matchingComputer;
                }

                // SECOND: Try MAC address alone (high confidence)
                if (!string.IsNullOrWhiteSpace(macAddress))
                {
                    matchingComputer = computers
                        .FirstOrDefault(j =>
                            GetString(j, "attributes", "mac-address").Equals(macAddress, StringComparison.OrdinalIgnoreCase)) as JObject;

                    if (matchingComputer != null)
                        return matchingComputer;
                }

                // THIRD: Try serial number alone (medium confidence)
                if (!string.IsNullOrWhiteSpace(serialNumber))
                {
                    var serialMatches = computers
                        .Where(j =>
                            GetString(j, "attributes", "serial-number").Equals(serialNumber, StringComparison.OrdinalIgnoreCase))
                        .ToList();

                    if (serialMatches.Count == 1)  // Only proceed if unique match
                    {
                        matchingComputer = serialMatches[0] as JObject;
                        return matchingComputer;
                    }
                }

                // FOURTH: Try hostname match
                if (!string.IsNullOrWhiteSpace(name))
                {
                    matchingComputer = computers
                        .FirstOrDefault(j =>
                            GetString(j, "attributes", "hostname").Equals(name, StringComparison.OrdinalIgnoreCase)) as JObject;

                    if (matchingComputer != null)
                        return matchingComputer;
                }

                // FIFTH: Try hostname with domain name appended
                if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(domainName))
                {
                    string fullName = name + "." + domainName;

                    matchingComputer = computers
                        .FirstOrDefault(j =>
                            GetString(j, "attributes", "hostname").Equals(fullName, StringComparison.OrdinalIgnoreCase)) as JObject;

                    if (matchingComputer != null)
                        return matchingComputer;
                }

                // SIXTH: Fallback - try name field alone
                if (!string.IsNullOrWhiteSpace(name))
                {
                    matchingComputer = computers
                        .FirstOrDefault(j =>
                            GetString(j, "attributes", "name").Equals(name, StringComparison.OrdinalIgnoreCase)) as JObject;
                }
            }
            catch (Exception ex2)
            {
                // Log exception to GlueHelper Errors collection for debugging
                string errorMsg = $"Error matching computer - MAC: {macAddress ?? "null"}, Serial: {serialNumber ?? "null"}, " +
                                  $"Name: {name ?? "null"}, Domain: {domainName ?? "null"}. Exception: {ex2.Message}";
                GlueHelper?.Errors?.Add(errorMsg);
            }

            return matchingComputer;
        }
        
        public bool IsDifferent(JObject newObject, JObject existingObject)
        {
            bool isDifferent = false;
            string existingObjectConfigType = null;
            // Try to get the configuration type name from the existing object
            try
            {
                existingObjectConfigType = existingObject["attributes"]["configuration-type-name"].ToString();
            }
            catch(Exception)
            {
                //Nothing we can do - just move on
            }
            if (existingObjectConfigType == null)
            {
                return isDifferent;
            }
            List<string> attributesToCompare = new List<string>();
            // Add the attribute names we want to compare based on the configuration type
            if(existingObjectConfigType == "Computer")
            {
                attributesToCompare = GetComputerAttributeNames();
            }
            else if(existingObjectConfigType == "Printer")
            {
                attributesToCompare = GetPrinterAttributeNames();
            }

            // Now compare the attributes
            // Get the attribute objects from both new and existing objects

            JObject newObjectAttributes = newObject["attributes"] as JObject;
            JObject existingObjectAttributes = existingObject["attributes"] as JObject;
            foreach (string attributeName in attributesToCompare)
            {
                try
                {

                    if (newObjectAttributes[attributeName].ToString() != existingObjectAttributes[attributeName].ToString())
                    {
                        isDifferent = true;
                        // No need to check further if we already know they are different
                        break;
                    }
                }catch(Exception ex2)
                {
                    // Log exception for debugging - null reference or missing attribute
                    string errorMsg = $"Error comparing attribute '{attributeName}' between new and existing objects. Exception: {ex2.Message}";
                    GlueHelper?.Errors?.Add(errorMsg);
                    isDifferent = true;
                }
            }
            return isDifferent;
        }

        /// <summary>
        /// Get the list of attribute names used to determine when to update an ITG Object
        /// </summary>
        /// <returns></returns>
        public List<string> GetComputerAttributeNames()
        {
            List<string> ret = new List<string>()
            {
                "name",
                "hostname",
                "operating-system-notes",
                "serial-number",
                "primary-ip",
                "manufacturer-id",
                "model-id",
                "operating-system-id",
            };
            return ret;
        }

        /// <summary>
        /// Get the list of attribute names used to determine when to update an ITG Object
        /// </summary>
        /// <returns></returns>
        public List<string> GetPrinterAttributeNames()
        {
            List<string> ret = new List<string>()
            {
                "name",
            };
            return ret;
        }

        private string GetString(JToken token, params string[] path)
        {
            try
            {
                JToken current = token;
                foreach (var p in path)
                {
                    current = current[p];
                    if (current == null) return string.Empty;
                }
                return current.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
