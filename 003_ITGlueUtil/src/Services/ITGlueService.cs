/*
 * Service wrapper over an IITGlueBasicHelper. One method creates the helper, and the query methods
 * take it as their first argument and build ITGlue organization paths, filter strings and URLs
 * around its GetArray and DoGet calls. Results come back as raw JSON tokens, except in the
 * filtered GetOrganizations overload, which maps the items into ItGlueOrganization objects and
 * bundles them with the helper's errors.
 */
using System.Collections.Generic;
using System;

using System.Linq;

using Newtonsoft.Json.Linq;

using ITGlueUtil.Services.Interfaces;
using ITGlueUtil.Services.Entities;
using ITGlueUtil.Interfaces;

namespace ITGlueUtil.Services
{
    public class ITGlueService : IITGlueService
    {
        /// <summary>
        /// Callers pass the returned helper into the query methods below.
        /// </summary>
        public IITGlueBasicHelper CreateITGHelper(string endpoint, string apikey, bool useOAuth)
        {
            return new ITGlueHelper(endpoint, apikey) { IsOauth = useOAuth };
        }

        /// <summary>
        /// The three list methods pass a relative relationship path with an empty filter and
        /// forward top unchanged, which defaults to -1.
        /// </summary>
        public JArray GetConfigurationsByOrg(IITGlueBasicHelper helper, long organizationId, int top = -1)
        {
            return helper.GetArray($@"organizations/{organizationId}/relationships/configurations", "", top);
        }

        public JArray GetPasswordsByOrg(IITGlueBasicHelper helper, long organizationId, int top = -1)
        {
            return helper.GetArray($@"organizations/{organizationId}/relationships/passwords", "", top); ;
        }

        public JArray GetPasswordFolders(IITGlueBasicHelper helper, long organizationId, int top = -1)
        {
            return helper.GetArray($@"organizations/{organizationId}/relationships/password_folders", "", top); ;
        }

        /// <summary>
        /// Find the first configuration in an ITGlue Organization that matches either the serial number or hostname provided.
        /// </summary>
        public JToken FindFirstMatchingConfiguration(IITGlueBasicHelper helper,
                                                     long organizationId,
                                                     string serialNo,
                                                     string hostName,
                                                     string macAddress)
        {

            var resourcePath = $@"organizations/{organizationId}/relationships/configurations";
            // Lookups run in order, and each runs only while result is still null: serial plus
            // MAC, then MAC alone, then serial alone, then hostname. Every query asks for one item
            // and keeps the first.
            JToken result = null;

            //By MAC and S/N
            if (string.IsNullOrEmpty(serialNo) == false && string.IsNullOrEmpty(macAddress) == false)
            {
                // EscapeDataString keeps values from breaking the query string; for example,
                // serial AB 1&2 becomes AB%201%262.
                var filters = $@"filter[serial_number]={Uri.EscapeDataString(serialNo)}&filter[mac_address]={Uri.EscapeDataString(macAddress)}";
                var configurations = helper.GetArray(resourcePath, filters, 1);
                if (configurations.Count > 0)
                {
                    result = configurations.First;
                }

            }

            //by MAC Address as backup
            if (result == null && string.IsNullOrEmpty(macAddress) == false)
            {
                var filters = $@"filter[mac_address]={Uri.EscapeDataString(macAddress)}";
                var configurations = helper.GetArray(resourcePath, filters, 1);
                if (configurations.Count > 0)
                {
                    result = configurations.First;
                }
            }

            //by serial number
            if (result == null && string.IsNullOrEmpty(serialNo) == false)
            {
                var filters = $@"filter[serial_number]={Uri.EscapeDataString(serialNo)}";
                var configurations = helper.GetArray(resourcePath, filters, 1);
                if (configurations.Count > 0)
                {
                    result = configurations.First;
                }
            }

            //by DNS hostname
            if (result == null && string.IsNullOrEmpty(hostName) == false)
            {
                //by Hostname
                var ix = hostName.IndexOf(@"\");
                // For a name with a backslash, the text after the first backslash is tried first;
                // for example, CORP\PC01 queries PC01, then falls back to the full CORP\PC01 if
                // nothing matched.
                if (ix >= 0)
                {
                    var filters = $@"filter[name]={Uri.EscapeDataString(hostName.Substring(ix + 1))}";
                    var configurations = helper.GetArray(resourcePath, filters, 1);
                    if (configurations.Count > 0)
                    {
                        result = configurations.First;
                    }
                }

                if (result == null)
                {
                    var filters = $@"filter[name]={Uri.EscapeDataString(hostName)}";
                    var configurations = helper.GetArray(resourcePath, filters, 1);
                    if (configurations.Count > 0)
                    {
                        result = configurations.First;
                    }
                }
            }

            // The list match is used only for its id; a second DoGet on the Endpoint-prefixed URL
            // fetches the configuration with its related objects included and returns the parsed
            // JSON object.
            if (result != null)
            {
                string includedObjects = "include=passwords,attachments,related_items,tickets,dnet_fa_remote_assets";
                var url = $@"{helper.Endpoint}/{resourcePath}/{result["id"]}?{includedObjects}";
                var jsonResult = helper.DoGet(url);
                return JObject.Parse(jsonResult);
            }
            else            
               return null;
        }

        /// <summary>
        /// Retrieve ITGlue Data about a Password from ITGlue based upon its ID.
        /// </summary>
        public JToken GetITGPasswordData(IITGlueBasicHelper helper, long organizationId, long passwordId)
        {
            // The response is parsed as a JSON object, so a body that is not an object makes
            // JObject.Parse throw.
            string url = $@"{helper.Endpoint}/organizations/{organizationId}/relationships/passwords/{passwordId}";
            var password = helper.DoGet(url);

            var jpasswordData = JObject.Parse(password);
            return jpasswordData;
        }

        public JArray GetOrganizations(IITGlueBasicHelper helper)
        {
            return helper.GetArray("organizations", null, -1);
        }


        /// <summary>
        /// Filters are added only for supplied values and joined with &amp;. For example, status 2
        /// and orgtype 5 give filter[organization_status_id]=2&amp;filter[organization_type_id]=5,
        /// and supplying neither gives an empty filter string.
        /// </summary>
        public ItGlueArrayResponse GetOrganizations(IITGlueBasicHelper helper, long? status, long? orgtype)
        {
            var resource = $@"organizations";
            var filters = new List<string>();
            if (status.HasValue) filters.Add($@"filter[organization_status_id]={status}");
            if (orgtype.HasValue) filters.Add($@"filter[organization_type_id]={orgtype}");

            ItGlueArrayResponse response = new ItGlueArrayResponse();
            var jresult = helper.GetArray(resource, string.Join("&", filters.ToArray()));
            // Errors is read right after GetArray, and the helper's own list object is stored, not
            // a copy.
            response.Errors = helper.Errors;

            var orgs = new List<ItGlueOrganization>();
            foreach (var jOrg in jresult)
            {
                // Data ends up holding ItGlueOrganization objects, so GetData<ItGlueOrganization>
                // can cast them back.
                var item = jOrg.ToObject<ItGlueOrganization>();
                orgs.Add(item);
            }

            response.Data = orgs;
            return response;
        }

        public string GetApiUrlFromInstanceUrl(string instanceUrl)
        {
            return ITGlueHelper.GetApiUrlFromInstanceUrl(instanceUrl);
        }
    }
}
