/*
 * Contract for the helper that the service methods call: they read Endpoint and Errors, fetch
 * single resources with DoGet, and fetch lists with GetArray by passing a path, a filter string
 * and a count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

namespace ITGlueUtil.Interfaces
{
    public interface IITGlueBasicHelper
    {
        string Endpoint { get; }
        List<string> Errors { get; }

        string DoGet (string uri);
        Task<string> DoGetAsync(string uri);

        JArray GetArray(string url, string filters = null, int top = -1);
        JArray GetFlexibleAssetTypes(bool includeFlexibleAssetFields = false);
        JArray GetFlexibleAssetFields(long id);

        Task<List<DocumentFolderAttributes>> GetDocumentFoldersAsync(long organizationId);
        Task<DocumentFolderAttributes> GetDocumentFolderAsync(long organizationId, long id);
    }
}
