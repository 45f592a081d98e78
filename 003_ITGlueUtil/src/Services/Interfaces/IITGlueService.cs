/*
 * Contract for the ITGlue service: callers get a helper from CreateITGHelper and pass it to each
 * query that takes one. Those queries return raw JArray or JToken results, except the filtered
 * GetOrganizations overload, which returns typed organizations together with errors.
 */
using Newtonsoft.Json.Linq;
using ITGlueUtil.Services.Entities;
using ITGlueUtil.Interfaces;

namespace ITGlueUtil.Services.Interfaces
{
    public interface IITGlueService
    {
        IITGlueBasicHelper CreateITGHelper(string endpoint, string apikey, bool useOAuth);

        /// <summary>
        /// In these list queries, top defaults to -1, which the implementation forwards to
        /// GetArray.
        /// </summary>
        JArray GetConfigurationsByOrg(IITGlueBasicHelper helper, long organizationId, int top = -1);
        JArray GetPasswordsByOrg(IITGlueBasicHelper helper, long organizationId, int top = -1);
        JArray GetPasswordFolders(IITGlueBasicHelper helper, long organizationId, int top = -1);

        JToken FindFirstMatchingConfiguration(IITGlueBasicHelper helper,
                                                     long organizationId,
                                                     string serialNo,
                                                     string hostName,
                                                     string macAddress);


        JToken GetITGPasswordData(IITGlueBasicHelper helper, long organizationId, long passwordId);
        string GetApiUrlFromInstanceUrl(string instanceUrl);

        JArray GetOrganizations(IITGlueBasicHelper helper);


        ItGlueArrayResponse GetOrganizations(IITGlueBasicHelper helper, long? status, long? orgtype);
    }
}
