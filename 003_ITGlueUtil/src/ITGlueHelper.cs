/*
 * Wraps a JSON:API style REST service that is reached through Endpoint. It turns typed calls into
 * URIs, sends them with WebClient using the headers from SetHeaders, and returns Newtonsoft
 * JObject or JArray values or raw response strings. List reads go through GetArray or
 * GetArrayAsync, which page until the reported total is reached. Single lookups go through DoGet
 * and take the first element of "data". Writes go through DoPost, which wraps the payload in a
 * "data" envelope. Instance state is shared across calls: CallCount, the Errors log, per-key bulk
 * queues flushed in batches of 25, and a per-organization contacts cache. Document uploads are
 * split into batches under a byte ceiling.
 */
using ITGlueUtil.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace ITGlueUtil
{
    /// <summary>
    /// Every instance keeps its own Errors list, CallCount, bulk queues and contacts cache. Callers
    /// that want one running count or one shared cache must reuse the same instance rather than
    /// creating a new one per call.
    /// </summary>
    public class ITGlueHelper : IITGlueBasicHelper
    {
        /// <summary>
        /// Byte ceiling for the document attachments in one upload request. Both
        /// UploadDocumentsBulkSplitBatches overloads close a batch before it would pass this value,
        /// and UploadDocuments throws when its list is over it. It is compared with raw file sizes,
        /// before the base64 encoding done when the payload is built.
        /// </summary>
        public const int PAYLOAD_FILESIZE_LIMIT_IT_GLUE = 7352941;

        /// <summary>
        /// API Key that should be sent via "x-api-key" request header
        /// </summary>
        public string ApiKey { get; set; }

        /// <summary>
        /// API Endpoint used for making requests. Managed and set via constructors
        /// </summary>
        public string Endpoint { get; set; }

        /// <summary>
        /// List of errors encountered so far
        /// </summary>
        public List<string> Errors { get; set; }

        /// <summary>
        /// Count of the number of calls made to the IT Glue API
        /// </summary>
        public int CallCount { get; set; }

        /// <summary>
        /// Flag to determine if API key should be treated as OAUTH key or IT Glue API key
        /// </summary>
        public bool IsOauth { get; set; }

        /// <summary>
        /// Queues of pending bulk items. Keys are "create_" or "delete_" followed by the caller's
        /// dataType. Each entry is a wrapper object whose "data" holds either the queued resource
        /// or an id string. Entries leave a queue only when BulkMethod or BulkDelete clears it
        /// after calling BulkOperation.
        /// </summary>
        private Dictionary<string, List<JObject>> bulkDataDictionary = new Dictionary<string, List<JObject>>();
        /// <summary>
        /// Contacts per organization id, filled lazily by GetContacts. An entry stays until
        /// InvalidateContactsCache removes it, which both AddContact overloads do after their POST.
        /// Contacts created by any other route are not seen until the entry is invalidated.
        /// </summary>
        private Dictionary<long, JArray> cachedContacts = new Dictionary<long, JArray>();
        /// <summary>
        /// IsOauth keeps its default of false here, so requests send the key as x-api-key unless
        /// the caller sets IsOauth first. Every URI is built as Endpoint + "/" + path, so the
        /// endpoint is expected without a trailing slash, which is the form
        /// GetApiUrlFromInstanceUrl returns.
        /// </summary>
        public ITGlueHelper(string endpoint, string apiKey)
        {
            Endpoint = endpoint;
            ApiKey = apiKey;
            Errors = new List<string>();
            CallCount = 0;
        }

        /// <summary>
        /// Set headers for OAUTH or IT Glue token
        /// </summary>
        /// <param name="headers"></param>
        private void SetHeaders(WebHeaderCollection headers)
        {
            // IsOauth is read on every call, so changing it between requests changes the scheme
            // that later clients use. When it is true, the key goes out as a Bearer token in
            // Authorization; otherwise it goes out as the raw value of x-api-key.
            if (this.IsOauth)
            {
                headers.Add("Authorization", string.Format("Bearer {0}", ApiKey));
            }
            else
            {
                headers.Add("x-api-key", ApiKey);
            }
            // The methods in this class call SetHeaders once on each fresh WebClient. That matters
            // because Add on a name already present appends a second value instead of replacing
            // the first.
            headers.Add("integration-id", "YOUR_INTEGRATION_ID");
            // Content-Type is set to the JSON:API media type. UploadString sends it as the body
            // type for POST, PATCH and DELETE requests.
            headers[HttpRequestHeader.ContentType] = "application/vnd.api+json";
            headers["Accept"] = "*/*";
        }

        #region Util Methods
        /// <summary>
        /// Fetches every organization. GetArray uses 1000 rows per page for exactly the path
        /// "organizations", so large tenants need fewer requests.
        /// </summary>
        public JArray GetOrganizations()
        {
            JArray rValue = GetArray("organizations");
            return rValue;
        }
        /// <summary>
        /// Both filters are optional. With status 2 and orgtype 5 the query is
        /// "filter[organization_status_id]=2&amp;filter[organization_type_id]=5". With both null
        /// the joined string is empty, and GetArray treats it as no filter.
        /// </summary>
        public JArray GetOrganizations(long? status, long? orgtype)
        {
            string url = "organizations";
            List<string> filterList = new List<string>();
            if (status != null)
            {
                filterList.Add(string.Format("filter[organization_status_id]={0}", status));
            }
            if (orgtype != null)
            {
                filterList.Add(string.Format("filter[organization_type_id]={0}", orgtype));
            }
            // The path stays exactly "organizations", so the 1000-row page size still applies when
            // filters are added.
            JArray rValue = GetArray(url, string.Join("&", filterList.ToArray()));
            return rValue;
        }
        /// <summary>
        /// Organization type and status lookups return all rows at the default page size of 25.
        /// </summary>
        public JArray GetOrganizationTypes()
        {
            JArray rValue = GetArray("organization_types");
            return rValue;
        }
        public JArray GetOrganizationStatuses()
        {
            JArray rValue = GetArray("organization_statuses");
            return rValue;
        }

        /// <summary>
        /// Pass the bare resource object, because DoPost adds the outer "data" key. If the request
        /// fails, DoPost logs to Errors and returns null, and parsing that null throws, so a
        /// failure shows up here as an exception.
        /// </summary>
        public JObject AddConfiguration(string organizationId, JObject configuration)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/organizations/{1}/relationships/configurations", Endpoint, organizationId);

            string response = DoPost(_sUri, configuration, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }
        /// <summary>
        /// Same URI shape as AddConfiguration plus the configuration id, sent as PATCH. Everything
        /// is inside a catch-all, so any request or parse failure returns null instead of throwing.
        /// Request failures are still logged in Errors by DoPost.
        /// </summary>
        public JObject UpdateConfiguration(long organizationId, long configurationId, JObject configuration)
        {
            JObject rValue = null;
            try
            {
                string _sUri = string.Format("{0}/organizations/{1}/relationships/configurations/{2}", Endpoint, organizationId, configurationId);

                string response = DoPost(_sUri, configuration, "PATCH");
                JObject _joResponse = JObject.Parse(response);
                rValue = _joResponse["data"] as JObject;
            }
            catch (Exception)
            {

            }
            return rValue;
        }
        /// <summary>
        /// All three filters are combined in one query string. The first matching configuration is
        /// returned, or null when "data" is empty.
        /// </summary>
        public JObject GetConfigurationByNameAndType(string name, long typeId, long organizationId)
        {
            JObject rValue = null;

            string _sUri = string.Format("{0}/configurations?filter[name]={1}&filter[configuration-type-id]={2}&filter[organization-id]={3}", Endpoint, name, typeId, organizationId);

            string response = DoGet(_sUri);

            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            // An empty "data" array is the normal not-found case and leaves rValue null. When
            // several rows match, the order the API returns them in decides which one wins.
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }

            return rValue;
        }

        /// <summary>
        /// Looks up an interface of one configuration by IP address and returns the first match or
        /// null. It follows the same parse and first-element pattern as the other single lookups.
        /// </summary>
        public JObject GetConfigurationInterfaceByConfigurationAndIp(string configurationId, string ip)
        {
            JObject rValue = null;

            string _sUri = string.Format("{0}/configurations/{1}/relationships/configuration_interfaces?filter[ip-address]={2}", Endpoint, configurationId, ip);

            string response = DoGet(_sUri);

            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }

            return rValue;
        }

        /// <summary>
        /// Creates an interface under the given configuration. As with AddConfiguration, a failed
        /// request makes the parse throw.
        /// </summary>
        public JObject AddConfigurationInterface(string configurationId, JObject configurationInterface)
        {
            JObject rValue = null;

            string _sUri = string.Format("{0}/configurations/{1}/relationships/configuration_interfaces", Endpoint, configurationId);

            string response = DoPost(_sUri, configurationInterface, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }
        /// <summary>
        /// PATCH counterpart of AddConfigurationInterface. Its catch-all turns every failure into a
        /// null return.
        /// </summary>
        public JObject UpdateConfigurationInterface(string configurationId, string configurationInterfaceId, JObject configurationInterface)
        {
            JObject rValue = null;

            try
            {
                string _sUri = string.Format("{0}/configurations/{1}/relationships/configuration_interfaces/{2}", Endpoint, configurationId, configurationInterfaceId);

                string response = DoPost(_sUri, configurationInterface, "PATCH");
                JObject _joResponse = JObject.Parse(response);
                rValue = _joResponse["data"] as JObject;
            }
            catch (Exception)
            { }
            return rValue;
        }

        /// <summary>
        /// Returns all configurations across organizations, paged 25 at a time by GetArray.
        /// </summary>
        public JArray GetConfigurations()
        {
            JArray rValue = GetArray("configurations");
            return rValue;
        }
        /// <summary>
        /// With the flag off this is one paged read. With it on, each round reads the full list
        /// twice and repeats until two back-to-back reads serialize to the same text. Each round
        /// therefore costs at least two complete paged reads. GetArray returns what it gathered
        /// when a request fails, so two reads that both come back empty also compare equal and end
        /// the loop.
        /// </summary>
        public JArray GetConfigurations(long organizationId, bool performAdditionalCallsToEnsureLatestResults = false)
        {
            JArray rValue = null;

            JArray prev = null;

            // sometimes the API will return stale results, which creates duplicate entries in a sync
            // the purpose of this code is to take steps to avoid these duplicate entries
            if (performAdditionalCallsToEnsureLatestResults)
            {
                bool sameResults = false;

                // Back-off starts at one second and doubles after every mismatched round.
                int sleepTime = 1000;

                while (!sameResults)
                {
                    rValue = GetArray(string.Format("organizations/{0}/relationships/configurations", organizationId));
                    prev = GetArray(string.Format("organizations/{0}/relationships/configurations", organizationId));

                    // The comparison uses full JSON text, so any difference in order or content
                    // between the two reads counts as a mismatch.
                    if (prev.ToString() == rValue.ToString())
                    {
                        sameResults = true;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(sleepTime);
                        // Worked numbers: mismatches wait 1000 ms, then 2000, then 4000, so three
                        // failed rounds add seven seconds of sleep on top of the requests. The
                        // value is an int and is not capped.
                        sleepTime = sleepTime * 2;
                    }
                }
            }
            else
            {
                rValue = GetArray(string.Format("organizations/{0}/relationships/configurations", organizationId));
            }

            return rValue;
        }
        /// <summary>
        /// Adds a configuration_type_id filter. The path contains the organization id, so it gets
        /// the default page size of 25, not 1000.
        /// </summary>
        public JArray GetConfigurations(long organizationId, long configurationTypeId)
        {
            JArray rValue = GetArray(string.Format("organizations/{0}/relationships/configurations", organizationId), string.Format("filter[configuration_type_id]={0}", configurationTypeId));
            return rValue;
        }

        public JArray GetConfigurationTypes()
        {
            JArray rValue = GetArray("configuration_types");
            return rValue;
        }

        /// <summary>
        /// Runs its own paging loop instead of calling GetArray, so the include parameter can go
        /// before the paging parameters. Unlike GetArray, it neither pauses nor increments
        /// CallCount. A WebException is logged, and the types gathered before the failure are
        /// returned.
        /// </summary>
        public JArray GetFlexibleAssetTypes(bool includeFlexibleAssetFields = false)
        {
            JArray rValue = new JArray();
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    SetHeaders(webClient.Headers);
                    int _iPageNumber = 1;
                    int _iTotalPages = 1;

                    while (_iPageNumber <= _iTotalPages)
                    {
                        // With includeFlexibleAssetFields true, page one is
                        // "{Endpoint}/flexible_asset_types?include=flexible_asset_fields&page[size]=25&page[number]=1".
                        // With it false, the empty string leaves "?page[size]=25&page[number]=1".
                        string _sUri = string.Format("{0}/flexible_asset_types?{1}page[size]=25&page[number]={2}", Endpoint
                            , includeFlexibleAssetFields ? "include=flexible_asset_fields&" : "", _iPageNumber);

                        string response = webClient.DownloadString(new Uri(_sUri));
                        JObject _joResponse = JObject.Parse(response);
                        try
                        {
                            // With total-pages 3, pages 1, 2 and 3 are requested. If "meta" is
                            // missing, the lookup throws, the catch keeps the total at 1, and the
                            // loop stops after the first page.
                            _iTotalPages = Convert.ToInt32(_joResponse["meta"]["total-pages"]);
                        }
                        catch (Exception)
                        { }
                        _iPageNumber++;

                        JArray _joData = _joResponse["data"] as JArray;
                        // Merge appends the page's items to the end of the result, so rows keep
                        // their page order.
                        rValue.Merge(_joData);
                    }

                }

            }
            catch (WebException wex)
            {
                // The error body and the numeric status code are added to Errors. The method then
                // falls through and returns the rows collected so far, possibly none.
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error GETing from /flexible_asset_types"));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (Exception)
            { }
            return rValue;
        }

        /// <summary>
        /// Lists the field definitions of one flexible asset type, using the default page size.
        /// </summary>
        public JArray GetFlexibleAssetFields(long id)
        {
            JArray rValue = GetArray(string.Format("flexible_asset_types/{0}/relationships/flexible_asset_fields", id));
            return rValue;
        }

        /// <summary>
        /// Sends a PATCH of the resource object, which DoPost wraps in "data", and returns the
        /// updated "data".
        /// </summary>
        public JObject UpdateFlexibleAsset(long flexibleAssetId, JObject flexibleAsset)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/flexible_assets/{1}", Endpoint, flexibleAssetId);
            string response = DoPost(_sUri, flexibleAsset, "PATCH");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }

        /// <summary>
        /// Unlike most Add methods, this one checks for a null response, so a failed request
        /// returns null instead of throwing from the parse.
        /// </summary>
        public JObject AddFlexibleAsset(JObject flexibleAsset)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/flexible_assets", Endpoint);
            string response = DoPost(_sUri, flexibleAsset, "POST");
            if (response != null)
            {
                JObject _joResponse = JObject.Parse(response);
                rValue = _joResponse["data"] as JObject;
            }
            return rValue;
        }

        /// <summary>
        /// DELETE goes through DoPost, so it carries the body {"data":{}}. The response is
        /// discarded, and failures are visible only in Errors.
        /// </summary>
        public void DeleteFlexibleAsset(string id)
        {
            string _sUri = string.Format("{0}/flexible_assets/{1}", Endpoint, id);
            JObject data = new JObject();
            string response = DoPost(_sUri, data, "DELETE");
        }

        /// <summary>
        /// Queues one create item under "create_" + dataType. The queue is sent when it reaches 25
        /// items or when flush is true. The uri and method given at flush time apply to every
        /// queued item, so items queued under one dataType must share them. Example: with 24
        /// queued, the 25th call sends all 25 as one batch request and clears the queue.
        /// </summary>
        public void BulkMethod(JObject newData, bool flush, string dataType, string uri, string method)
        {
            string bulkKey = string.Format("create_{0}", dataType);
            if (!this.bulkDataDictionary.ContainsKey(bulkKey))
            {
                this.bulkDataDictionary.Add(bulkKey, new List<JObject>());
            }
            // A null newData adds nothing. Calling with null and flush true just sends whatever is
            // already queued.
            if (newData != (Newtonsoft.Json.Linq.JObject)null)
            {
                JObject newAddedDataWithType = new JObject();
                newAddedDataWithType["data"] = newData;
                this.bulkDataDictionary[bulkKey].Add(newAddedDataWithType);
            }
            // Count >= 25 is the batch size for automatic sends. A flush of an empty queue does
            // nothing, because BulkOperation checks that the count is positive.
            if (flush || this.bulkDataDictionary[bulkKey].Count >= 25)
            {
                BulkOperation(bulkKey, uri, method);
                // The queue is cleared whether or not the batch request succeeded. DoBulkPost does
                // not throw on request failures, so a failed batch leaves only its messages in
                // Errors, and its items are not resent.
                this.bulkDataDictionary[bulkKey].Clear();
            }
        }

        /// <summary>
        /// Works like BulkMethod, but for deletions under "delete_" + dataType. Each entry's "data"
        /// is the id string, and the method is always DELETE. Blank or whitespace ids are not
        /// queued.
        /// </summary>
        public virtual void BulkDelete(string id, bool flush, string dataType, string uri)
        {
            string bulkKey = string.Format("delete_{0}", dataType);
            if (!this.bulkDataDictionary.ContainsKey(bulkKey))
            {
                this.bulkDataDictionary.Add(bulkKey, new List<JObject>());
            }
            if (!string.IsNullOrWhiteSpace(id))
            {
                JObject newAddedDataWithType = new JObject();
                newAddedDataWithType["data"] = id;
                this.bulkDataDictionary[bulkKey].Add(newAddedDataWithType);
            }

            if (flush || this.bulkDataDictionary[bulkKey].Count >= 25)
            {
                BulkOperation(bulkKey, uri, "DELETE");
                this.bulkDataDictionary[bulkKey].Clear();
            }
        }

        /// <summary>
        /// Expects queueKey to exist in the dictionary, because the indexer throws on an unknown
        /// key; BulkMethod and BulkDelete create the key before calling. It unwraps each entry's
        /// "data" into one array. It does not clear the queue itself; its callers do.
        /// </summary>
        public virtual void BulkOperation(string queueKey, string uri, string method)
        {
            if (this.bulkDataDictionary[queueKey] != null && this.bulkDataDictionary[queueKey].Count > 0)
            {
                JArray newAddedDataWithType = new JArray();

                foreach (var item in this.bulkDataDictionary[queueKey])
                {
                    newAddedDataWithType.Add(item["data"]);
                }

                // The batch response is not used. The outcome is reflected only in CallCount and,
                // on failure, in Errors.
                string response = DoBulkPost(Endpoint, uri, newAddedDataWithType, method);
            }
        }

        /// <summary>
        /// Filters by name, type and organization, and returns the first match or null.
        /// </summary>
        public JObject GetFlexibleAssetByNameAndType(string name, long typeId, long organizationId)
        {
            JObject rValue = null;

            string _sUri = string.Format("{0}/flexible_assets?filter[name]={1}&filter[flexible-asset-type-id]={2}&filter[organization-id]={3}", Endpoint, name, typeId, organizationId);

            string response = DoGet(_sUri);

            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }

            return rValue;
        }

        /// <summary>
        /// Returns every flexible asset of one type in one organization, following all pages.
        /// </summary>
        public JArray GetFlexibleAssetByType(long typeId, long organizationId)
        {
            JArray rValue = null;
            string url = "flexible_assets";
            string filter = string.Format("filter[flexible-asset-type-id]={0}&filter[organization-id]={1}", typeId, organizationId);
            rValue = GetArray(url, filter);
            return rValue;
        }
        /// <summary>
        /// Loads all assets of the type in the organization, then returns the first one whose
        /// traits satisfy every key in traits. An empty traits dictionary therefore matches the
        /// first asset. A trait that is missing fails the match. A trait whose string form equals
        /// the value passes. Any other trait passes only if every entry in its "values" array has
        /// that name.
        /// </summary>
        public JObject GetFlexibleAssetByTypeAndTraits(long typeId, Dictionary<string, string> traits, long organizationId)
        {
            JObject rValue = null;
            string url = "flexible_assets";
            string filter = string.Format("filter[flexible-asset-type-id]={0}&filter[organization-id]={1}", typeId, organizationId);

            JArray objects = GetArray(url, filter);

                foreach(JToken item in objects)
                {
                bool fullMatch = true;
                JToken attributes = item["attributes"];
                JToken jtraits = attributes["traits"];
                foreach (string fieldName in traits.Keys)
                {
                    string fieldValue = traits[fieldName];
                    // Trait keys are looked up exactly as given in the dictionary, so they must
                    // match the keys in the asset's "traits" object.
                    JToken jtrait = jtraits[fieldName];
                    if (jtrait == null)
                    {
                        fullMatch = false;
                        break;
                    }
                    try
                    {
                        // For a plain string trait, ToString returns the bare text, so "Active"
                        // equals "Active". For an object trait, ToString returns JSON text, which
                        // differs from the value and falls through to the "values" check.
                        if (jtrait.ToString() == fieldValue)
                        {
                            continue;
                        }
                    }
                    catch (Exception)
                    { }

                    // Example: a trait {"values":[{"name":"Active"}]} matches "Active". If any one
                    // entry's name differs, the asset is rejected. A scalar that did not match
                    // already has no children and is rejected.
                    if (jtrait.HasValues)
                    {
                        foreach (var value in jtrait["values"])
                        {
                            if (value["name"].ToString() != fieldValue)
                            {
                                fullMatch = false;
                                // This break leaves only the values loop. The trait loop keeps
                                // running, but fullMatch cannot be reset to true.
                                break;
                            }
                        }
                    }
                    else
                    {
                        fullMatch = false;
                    }
                }

                // The first asset in API order that fully matches is returned. Later matches are
                // ignored.
                if(fullMatch)
                {
                    rValue = item as JObject;
                    break;
                }
            }

            return rValue;
        }

        /// <summary>
        /// Returns the whole response document, not just "data". The included field definitions
        /// therefore stay available beside the type. An empty or null response from a failed
        /// request gives null.
        /// </summary>
        public JObject GetFlexibleAssetType(long id)
        {
            JObject rValue = null;

            string _sUri = string.Format("{0}/flexible_asset_types/{1}?include=flexible_asset_fields", Endpoint, id);

            string response = DoGet(_sUri);

            if (!string.IsNullOrEmpty(response))
            {
                rValue = JObject.Parse(response);
            }

            return rValue;
        }

        /// <summary>
        /// The result is -1 when no type has the name or when the request failed. Otherwise it is
        /// the id of the first match, parsed from its string form.
        /// </summary>
        public long GetFlexibleAssetTypeByName(string name)
        {
            long id = -1;

            string _sUri = string.Format("{0}/flexible_asset_types?filter[name]={1}", Endpoint, name);

            string response = DoGet(_sUri);

            if (!string.IsNullOrEmpty(response))
            {
                JObject _joResponse = JObject.Parse(response);
                JArray _joData = _joResponse["data"] as JArray;
                if (_joData.Count > 0)
                {
                    id = Convert.ToInt64(_joData[0]["id"].ToString());
                }
            }

            return id;
        }

        /// <summary>
        /// Creates a flexible asset type from the supplied resource object. A failed request makes
        /// the parse throw.
        /// </summary>
        public JObject AddFlexibleAssetType(JObject flexibleAssetType)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/flexible_asset_types", Endpoint);
            string response = DoPost(_sUri, flexibleAssetType, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }

        /// <summary>
        /// Builds a minimal configuration-types resource with only a name. If the response cannot
        /// be parsed, the raw response text is added to Errors before the exception is rethrown to
        /// the caller.
        /// </summary>
        public JObject AddConfigurationType(string configurationTypeName)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/configuration_types", Endpoint);
            JObject jData = new JObject();
            jData["type"] = "configuration-types";
            JObject jAttributes = new JObject();
            jAttributes["name"] = configurationTypeName;
            jData["attributes"] = jAttributes;
            string response = DoPost(_sUri, jData, "POST");
            try
            {
                JObject _joResponse = JObject.Parse(response);
                rValue = _joResponse["data"] as JObject;
            }
            catch (Exception ex)
            {
                Errors.Add("Response from server: " + response);
                throw ex;
            }
            return rValue;
        }

        /// <summary>
        /// Sends a PATCH for a flexible asset type and returns the updated "data".
        /// </summary>
        public JObject UpdateFlexibleAssetType(long flexibleAssetTypeId, JObject flexibleAssetType)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/flexible_asset_types/{1}", Endpoint, flexibleAssetTypeId);
            string response = DoPost(_sUri, flexibleAssetType, "PATCH");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }

        /// <summary>
        /// Returns the existing field when one with the same name and kind is found. Otherwise it
        /// creates the field at the next order number and returns the created "data". The whole
        /// body sits in a catch-all, so any failure, including an existing field without an order,
        /// returns null.
        /// </summary>
        public JObject AddFlexibleAssetFieldIfMissing(long flexibleAssetTypeId, string fieldName, string fieldKind, string tagType = null, string defaultValue = null)
        {
            JObject rValue = null;

            try
            {
                JArray matchingKinds = GetFlexibleAssetFields(flexibleAssetTypeId);

                JObject matchField = GetFlexibleAssetFieldByNameAndKind(matchingKinds, fieldName, fieldKind);
                if (matchField == null)
                {
                    // The new order is one more than the highest existing order, and at least 1.
                    // Example: orders 1, 2, 5 raise the running value to 2, then 3, then 6, so the
                    // new field gets 6. With no fields the result is 1.
                    int iMaxOrder = 1;
                    foreach (int iCurrent in from jo in matchingKinds
                                             select Convert.ToInt32(jo["attributes"]["order"].ToString()))
                    {
                        if (iCurrent >= iMaxOrder)
                        {
                            iMaxOrder = iCurrent + 1;
                        }
                    }

                    matchField = new JObject();
                    matchField["type"] = "flexible-asset-fields";
                    JObject jAttributes = new JObject();
                    matchField["attributes"] = jAttributes;
                    jAttributes["name"] = fieldName;
                    jAttributes["kind"] = fieldKind;
                    jAttributes["order"] = iMaxOrder;

                    // tag-type and default-value are sent only when non-empty. Otherwise the
                    // server defaults apply.
                    if (!string.IsNullOrEmpty(tagType))
                    {
                        jAttributes["tag-type"] = tagType;
                    }
                    if (!string.IsNullOrEmpty(defaultValue))
                    {
                        jAttributes["default-value"] = defaultValue;
                    }

                    // Posts to the type's fields relationship. A null or empty response leaves
                    // rValue null without a parse.
                    string _sUri = string.Format("{0}/flexible_asset_types/{1}/relationships/flexible_asset_fields", Endpoint, flexibleAssetTypeId);
                    string response = DoPost(_sUri, matchField, "POST");
                    if (!string.IsNullOrEmpty(response))
                    {
                        JObject _joResponse = JObject.Parse(response);
                        rValue = _joResponse["data"] as JObject;
                    }
                }
                else
                {
                    rValue = matchField;
                }
            }
            catch (Exception)
            {

            }

            return rValue;
        }

        /// <summary>
        /// Scans the given field list in order and returns the first one whose name and kind both
        /// match exactly, with case counting. Items whose attributes object is empty are skipped.
        /// The method makes no requests.
        /// </summary>
        public JObject GetFlexibleAssetFieldByNameAndKind(JArray flexibleAssetFields, string fieldName, string fieldKind)
        {
            JObject rValue = null;

            foreach (var jo in flexibleAssetFields)
            {
                JToken attributes = jo["attributes"];
                if (attributes.HasValues)
                {
                    if ((attributes["name"].ToString() == fieldName) && (attributes["kind"].ToString() == fieldKind))
                    {
                        rValue = jo as JObject;
                        break;
                    }
                }
            }

            return rValue;
        }

        public JArray GetManufacturers()
        {
            JArray rValue = GetArray("manufacturers");
            return rValue;
        }

        /// <summary>
        /// Returns the first manufacturer the name filter matches, or null.
        /// </summary>
        public JObject GetManufacturerByName(string name)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/manufacturers?filter[name]={1}", Endpoint, name);
            string response = DoGet(_sUri);
            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }
            return rValue;
        }

        /// <summary>
        /// Creates a manufacturer with only a name. The request body becomes
        /// {"data":{"type":"manufacturers","attributes":{"name":...}}}.
        /// </summary>
        public JObject AddManufacturer(string name)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/manufacturers", Endpoint);

            JObject jData = new JObject();
            jData["type"] = "manufacturers";
            JObject jAttributes = new JObject();
            jAttributes["name"] = name;
            jData["attributes"] = jAttributes;

            string response = DoPost(_sUri, jData, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }

        /// <summary>
        /// Looks up models under one manufacturer by name, taking the first match.
        /// </summary>
        public JObject GetModelByNameAndManufacturer(string name, string manufacturerId)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/manufacturers/{1}/relationships/models?filter[name]={2}", Endpoint, manufacturerId, name);
            string response = DoGet(_sUri);
            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }
            return rValue;
        }

        /// <summary>
        /// The manufacturer id appears both in the path and as the manufacturer-id attribute of the
        /// new model.
        /// </summary>
        public JObject AddModelToManufacturer(string name, string manufacturerId)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/manufacturers/{1}/relationships/models", Endpoint, manufacturerId);
            JObject jData = new JObject();
            jData["type"] = "models";
            JObject jAttributes = new JObject();
            jAttributes["name"] = name;
            jAttributes["manufacturer-id"] = manufacturerId;
            jData["attributes"] = jAttributes;
            string response = DoPost(_sUri, jData, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }

        /// <summary>
        /// Both location lists use the default page size. The second one reads through the
        /// organization's relationship path.
        /// </summary>
        public JArray GetLocations()
        {
            JArray rValue = GetArray("locations");
            return rValue;
        }
        public JArray GetLocations(long organizationId)
        {
            JArray rValue = GetArray(string.Format("organizations/{0}/relationships/locations", organizationId));
            return rValue;
        }

        /// <summary>
        /// Returns the first location in the organization matching the name filter, or null.
        /// </summary>
        public JObject GetLocationsByOrgAndName(long organizationId, string name)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/organizations/{1}/relationships/locations?filter[name]={2}", Endpoint, organizationId, name);
            string response = DoGet(_sUri);
            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }
            return rValue;
        }

        /// <summary>
        /// Returns the first operating system matching the name filter, or null.
        /// </summary>
        public JObject GetOperatingSystemsByName(string name)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/operating_systems?filter[name]={1}", Endpoint, name);
            string response = DoGet(_sUri);
            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }
            return rValue;
        }
        public JArray GetModels()
        {
            JArray rValue = GetArray("models");
            return rValue;
        }

        public JArray GetModelsForManufacturer(long manufacturerId)
        {
            JArray rValue = GetArray(string.Format("manufacturers/{0}/relationships/models", manufacturerId));
            return rValue;
        }

        /// <summary>
        /// The first call for an organization reads every page of contacts. Later calls return the
        /// same JArray instance from the cache without any request, so changes a caller makes to it
        /// are seen by later callers.
        /// </summary>
        public JArray GetContacts(long organizationId)
        {
            // Check cache first
            if (!cachedContacts.ContainsKey(organizationId))
            {
                cachedContacts[organizationId] = GetArray(string.Format("organizations/{0}/relationships/contacts", organizationId));
            }
            return cachedContacts[organizationId];
        }

        /// <summary>
        /// Clear the cached contacts for an organization so that subsequent calls to GetContacts get the latest results
        /// </summary>
        /// <param name="organizationId"></param>
        public void InvalidateContactsCache(long organizationId)
        {
            // Remove returns false without throwing when nothing is cached for the id, so this can
            // be called freely.
            cachedContacts.Remove(organizationId);
        }

        /// <summary>
        /// Both name filters go into the query together, so only contacts matching both first and
        /// last name are returned. The first match is used.
        /// </summary>
        public JObject GetContactByFirstAndLastName(string firstName, string lastName, long organizationId)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/organizations/{1}/relationships/contacts?filter[first_name]={2}&filter[last_name]={3}", Endpoint, organizationId, firstName, lastName);
            string response = DoGet(_sUri);
            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }
            return rValue;
        }

        public JObject GetContactByEmail(string email, long organizationId)
        {
            JObject rValue = null;
            string escapedEmail = email?.ToLower();
            if (!string.IsNullOrEmpty(escapedEmail))
            {
                escapedEmail = Uri.EscapeDataString(escapedEmail);
            }
            string _sUri = string.Format("{0}/organizations/{1}/relationships/contacts?filter[primary_email]={2}", Endpoint, organizationId, escapedEmail);
            string response = DoGet(_sUri);
            JObject _joResponse = JObject.Parse(response);
            JArray _joData = _joResponse["data"] as JArray;
            if (_joData.Count > 0)
            {
                rValue = _joData[0] as JObject;
            }
            return rValue;
        }

        /// <summary>
        /// Sets the organization id both in the path and as an attribute. The cache is invalidated
        /// only after the response parses, so a failed request throws first and leaves the cache
        /// untouched.
        /// </summary>
        public JObject AddContact(string firstName, string lastName, long organizationId)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/organizations/{1}/relationships/contacts", Endpoint, organizationId);
            JObject jData = new JObject();
            jData["type"] = "contacts";
            JObject jAttributes = new JObject();
            jAttributes["first-name"] = firstName;
            jAttributes["last-name"] = lastName;
            jAttributes["organization-id"] = organizationId;
            jData["attributes"] = jAttributes;
            string response = DoPost(_sUri, jData, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;

            InvalidateContactsCache(organizationId);

            return rValue;

        }

        /// <summary>
        /// Trim is called on firstName, lastName and title, and on displayName in the fallback
        /// branch, so these arguments must not be null. If first or last name is blank after
        /// trimming, the name goes into first-name only. Example: first "", last "Smith" and
        /// display " Front Desk " send first-name "Front Desk" with no last-name.
        /// </summary>
        public JObject AddContact(string firstName, string lastName, string displayName, string title, string email, long organizationId)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/organizations/{1}/relationships/contacts", Endpoint, organizationId);
            JObject jData = new JObject();
            jData["type"] = "contacts";
            JObject jAttributes = new JObject();
            if (!string.IsNullOrEmpty(firstName.Trim()) && !string.IsNullOrEmpty(lastName.Trim()))
            {
                jAttributes["first-name"] = firstName.Trim();
                jAttributes["last-name"] = lastName.Trim();
            }
            else
            {
                /*
                 Some orgs have a default contact that only has a full name, and no first/last name.
                 */

                string strDisplayName = displayName.Trim();
                // The fallback order for first-name is the trimmed display name, then the raw
                // email, then "N/A".
                if (string.IsNullOrEmpty(strDisplayName))
                {
                    if (!string.IsNullOrEmpty(email))
                    {
                        strDisplayName = email;
                    }
                    else
                    {
                        strDisplayName = "N/A";   // Because this is a required field, just set it to N/A
                    }
                }

                jAttributes["first-name"] = strDisplayName;
            }

            jAttributes["title"] = title.Trim();

            // The email is always sent as one primary entry labelled "Work", even when it is null
            // or empty.
            JObject jsonPrimaryEmail = new JObject();
            jsonPrimaryEmail["value"] = email;
            jsonPrimaryEmail["primary"] = true;
            jsonPrimaryEmail["label-name"] = "Work";
            JArray jaEmail = new JArray();
            jaEmail.Add(jsonPrimaryEmail);

            jAttributes["contact-emails"] = jaEmail;
            jAttributes["organization-id"] = organizationId;
            jData["attributes"] = jAttributes;
            string response = DoPost(_sUri, jData, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            InvalidateContactsCache(organizationId);
            return rValue;
        }

        /// <summary>
        /// Countries and regions use 1000-row pages in GetArray. Their results are the lookup
        /// tables that AddLocation expects.
        /// </summary>
        public JArray GetCountries()
        {
            JArray rValue = GetArray("countries");
            return rValue;
        }

        public JArray GetRegions()
        {
            JArray rValue = GetArray("regions");
            return rValue;
        }

        /// <summary>
        /// Countries are matched by exact name or iso against the supplied list, and regions only
        /// within the matched country. Example: country "US" matches on iso. Then stateprovince
        /// "NY" is compared only with regions whose country-id equals that country's id. Unmatched
        /// values leave country_id or region_id out of the payload.
        /// </summary>
        public JObject AddLocation(JArray countries, JArray regions, long organizationId, string locationName, string address1, string city, string postalcode, string stateprovince, string country)
        {
            JObject rValue = null;
            string _sUri = string.Format("{0}/organizations/{1}/relationships/locations", Endpoint, organizationId);

            JObject jData = new JObject();
            jData["type"] = "locations";
            JObject jAttributes = new JObject();
            jAttributes["name"] = locationName;
            jAttributes["address_1"] = address1;
            jAttributes["city"] = city;
            jAttributes["postal_code"] = postalcode;
            // The empty string means no country was matched, and it gates the region search that
            // follows.
            string countryId = "";
            if (!string.IsNullOrEmpty(country))
            {
                foreach (JObject jo in countries)
                {
                    if (jo["attributes"]["name"].ToString().Equals(country) || jo["attributes"]["iso"].ToString().Equals(country))
                    {
                        jAttributes["country_id"] = jo["id"].ToString();
                        countryId = jo["id"].ToString();
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(countryId))
            {
                foreach (JObject jo in regions)
                {
                    // The ids are compared as strings, because both sides come from the JSON as
                    // text.
                    string currCountryId = jo["attributes"]["country-id"].ToString();
                    if (currCountryId.Equals(countryId))
                    {
                        if (jo["attributes"]["name"].ToString().Equals(stateprovince) || jo["attributes"]["iso"].ToString().Equals(stateprovince))
                        {
                            jAttributes["region_id"] = jo["id"].ToString();
                            break;
                        }
                    }
                }
            }

            jData["attributes"] = jAttributes;

            string response = DoPost(_sUri, jData, "POST");
            JObject _joResponse = JObject.Parse(response);
            rValue = _joResponse["data"] as JObject;
            return rValue;
        }


        #endregion util methods

        #region Web Methods
        /// <summary>
        /// Pauses 110 ms before every request, and counts the call even if it fails. It returns the
        /// UTF-8 body, or null on any exception. For a WebException, the URI, error body and status
        /// code are added to Errors.
        /// </summary>
        public virtual string DoGet(string uri)
        {
            System.Threading.Thread.Sleep(110);
            CallCount++;
            string rValue = null;
            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    SetHeaders(client.Headers);
                    rValue = client.DownloadString(new Uri(uri));
                }
            }
            catch (WebException wex)
            {
                // The server's error body is read from the failed response, so Errors records the
                // API's own message and not only the exception.
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error GETing from url: {0}", uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (Exception)
            { }
            return rValue;

        }
        /// <summary>
        /// Async form of DoGet. It uses Task.Delay for the pause so the thread is not held. It
        /// returns the same values and logs the same error entries.
        /// </summary>
        public virtual async Task<string> DoGetAsync(string uri)
        {
            await Task.Delay(110);
            CallCount++;
            string rValue = null;
            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    SetHeaders(client.Headers);
                    rValue = await client.DownloadStringTaskAsync(new Uri(uri));
                }
            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = await sr.ReadToEndAsync();
                    Errors.Add(string.Format("Error GETing from url: {0}", uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;

        }
        /// <summary>
        /// Wraps data in a "data" key and sends it with the given verb. Example: AddManufacturer's
        /// object becomes {"data":{"type":"manufacturers",...}}, sent without indentation. It
        /// returns the response body, or null after logging the method, URI, body and status.
        /// </summary>
        internal string DoPost(string uri, Newtonsoft.Json.Linq.JToken data, string method = "POST")
        {
            System.Threading.Thread.Sleep(110);
            CallCount++;
            string rValue = null;
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    SetHeaders(webClient.Headers);
                    JObject jsonData = new JObject();
                    jsonData["data"] = data;
                    string jsonPayload = jsonData.ToString(Formatting.None);
                    // UploadString uses the method argument as the HTTP verb, so PATCH and DELETE
                    // also carry the JSON body.
                    rValue = webClient.UploadString(new Uri(uri), method, jsonPayload);
                }
            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error {0}ing to url: {1}", method, uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;
        }

        /// <summary>
        /// Packs many operations into one batch-requests resource posted to
        /// {endpoint}/batch_requests. Each item becomes a "requests" entry with the lowercased
        /// method, the path "/" + uri, and the payload {"data": item}. Example: two items with uri
        /// "flexible_assets" and method "PATCH" give two entries with request_method "patch" and
        /// path "/flexible_assets". The whole batch counts as one call.
        /// </summary>
        internal string DoBulkPost(string endpoint, string uri, Newtonsoft.Json.Linq.JToken data, string method = "POST")
        {
            System.Threading.Thread.Sleep(110);
            CallCount++;
            string rValue = null;
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    SetHeaders(webClient.Headers);

                    JObject jsonData = new JObject();
                    jsonData["data"] = new JObject();
                    jsonData["data"]["type"] = "batch-requests";
                    jsonData["data"]["attributes"] = new JObject();
                    jsonData["data"]["relationships"] = new JObject();
                    jsonData["data"]["relationships"]["requests"] = new JObject();
                    jsonData["data"]["relationships"]["requests"]["data"] = new JArray();

                    // Each element of the array is one operation. For deletes it is the id string
                    // queued by BulkDelete, which becomes the payload's "data".
                    foreach (var something in data)
                    {
                        JObject dataLayer = new JObject();
                        dataLayer["data"] = something;
                        JObject requestsLayer = new JObject();

                        requestsLayer["type"] = "requests";
                        requestsLayer["attributes"] = new JObject();
                        // The per-request verb is lowercased, while the outer request is always an
                        // uppercase POST.
                        requestsLayer["attributes"]["request_method"] = method.ToLower();
                        // A slash is prefixed here, so uri is expected without a leading slash.
                        requestsLayer["attributes"]["path"] = "/" + uri;
                        requestsLayer["attributes"]["payload"] = dataLayer;
                        (jsonData["data"]["relationships"]["requests"]["data"] as JArray).Add(requestsLayer);
                    }

                    string jsonPayload = jsonData.ToString(Formatting.None);

                    // The outer call always goes to the batch_requests collection. The method
                    // parameter affects only the per-request entries.
                    string x = string.Format("{0}/{1}", endpoint, "batch_requests");
                    rValue = webClient.UploadString(new Uri(x), "POST", jsonPayload);


                }
            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error {0}ing to url: {1}", method, uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;
        }
        /// <summary>
        /// Reads every page of a collection and returns the concatenated "data". The page size is
        /// 25, or 1000 for exactly "organizations", "countries" or "regions". A positive top
        /// replaces it and stops the loop once that many rows are held. Each page pauses 110 ms and
        /// counts one call. A failure logs to Errors and returns the rows gathered so far.
        /// </summary>
        public virtual JArray GetArray(string url, string filters = null, int top = -1)
        {
            int pagesize = 25;
            // The comparison is an exact string match. A path such as
            // "organizations/5/relationships/locations" keeps the default of 25.
            if (url.Equals("organizations"))
            {
                pagesize = 1000;
            }

            if (url.Equals("countries") || url.Equals("regions"))
            {
                pagesize = 1000;
            }

            // if the client only wants the top X, use that as the pagesize
            if (top > 0)
            {
                pagesize = top;
            }

            JArray rValue = new JArray();
            try
            {
                using (var webClient = new WebClient())
                {
                    SetHeaders(webClient.Headers);
                    int _iPageNumber = 1;
                    int _iTotalPages = 1;

                    while (_iPageNumber <= _iTotalPages)
                    {
                        string _sUri = null;
                        // Filters, when present, come before the paging parameters. For example,
                        // "configurations" with "filter[x]=1" on page 2 becomes
                        // "{Endpoint}/configurations?filter[x]=1&page[size]=25&page[number]=2".
                        if (string.IsNullOrWhiteSpace(filters))
                        {
                            _sUri = string.Format("{0}/{1}?page[size]={2}&page[number]={3}", Endpoint, url, pagesize, _iPageNumber);
                        }
                        else
                        {
                            _sUri = string.Format("{0}/{1}?{2}&page[size]={3}&page[number]={4}", Endpoint, url, filters, pagesize, _iPageNumber);
                        }
                        CallCount++;
                        System.Threading.Thread.Sleep(110);
                        webClient.Encoding = Encoding.UTF8;
                        string response = webClient.DownloadString(new Uri(_sUri));
                        JObject _joResponse = JObject.Parse(response);
                        try
                        {
                            // The total is re-read from every page's "meta". With total-pages 4
                            // the loop makes four requests and adds 4 to CallCount. If "meta" is
                            // missing, the exception is caught and the previous total stays, which
                            // is 1 after the first page.
                            _iTotalPages = Convert.ToInt32(_joResponse["meta"]["total-pages"]);
                        }
                        catch (Exception)
                        { }
                        _iPageNumber++;

                        JArray _joData = _joResponse["data"] as JArray;
                        rValue.Merge(_joData);

                        // With top 10 the page size is also 10, so a single page normally
                        // satisfies the limit. The check stops further pages once the count
                        // reaches top.
                        if (top > 0)
                        {
                            if (rValue.Count >= top)
                            {
                                break;
                            }
                        }
                    }

                }

            }
            catch (WebException wex)
            {
                // The log entry holds the relative path passed in, not the full URI with its page
                // number.
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error GETing from url: {0}", url));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;
        }
        /// <summary>
        /// Same paging, page-size and top rules as GetArray, with the downloads awaited. The pause
        /// between pages is still Thread.Sleep, not Task.Delay. The error body is read
        /// asynchronously before being logged.
        /// </summary>
        public virtual async Task<JArray> GetArrayAsync(string url, string filters = null, int top = -1)
        {
            int pagesize = 25;
            if (url.Equals("organizations"))
            {
                pagesize = 1000;
            }

            if (url.Equals("countries") || url.Equals("regions"))
            {
                pagesize = 1000;
            }

            // if the client only wants the top X, use that as the pagesize
            if (top > 0)
            {
                pagesize = top;
            }

            JArray rValue = new JArray();
            try
            {
                using (var webClient = new WebClient())
                {
                    SetHeaders(webClient.Headers);
                    int _iPageNumber = 1;
                    int _iTotalPages = 1;

                    while (_iPageNumber <= _iTotalPages)
                    {
                        string _sUri = null;
                        if (string.IsNullOrWhiteSpace(filters))
                        {
                            _sUri = string.Format("{0}/{1}?page[size]={2}&page[number]={3}", Endpoint, url, pagesize, _iPageNumber);
                        }
                        else
                        {
                            _sUri = string.Format("{0}/{1}?{2}&page[size]={3}&page[number]={4}", Endpoint, url, filters, pagesize, _iPageNumber);
                        }
                        CallCount++;
                        System.Threading.Thread.Sleep(110); // pausing to avoid hitting API too fast

                        webClient.Encoding = Encoding.UTF8;

                        string response = await webClient.DownloadStringTaskAsync(new Uri(_sUri));
                        JObject _joResponse = JObject.Parse(response);
                        try
                        {
                            _iTotalPages = Convert.ToInt32(_joResponse["meta"]["total-pages"]);
                        }
                        catch (Exception ex)
                        {

                        }
                        _iPageNumber++;

                        JArray _joData = _joResponse["data"] as JArray;
                        rValue.Merge(_joData);

                        // if an explicit record limit was given, check to see if we have enough data and break out of the page loop if we do
                        if (top > 0)
                        {
                            if (rValue.Count >= top)
                            {
                                break;
                            }
                        }
                    }

                }

            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = await sr.ReadToEndAsync();
                    Errors.Add(string.Format("Error GETing from url: {0}", url));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;
        }

        #endregion web methods
        #region document specific
        /// <summary>
        /// Requests one organization with page size 1 and parses the reply. It does not catch
        /// anything, so a bad key, an unreachable endpoint or an unparsable reply reaches the
        /// caller as an exception. It does not add to CallCount.
        /// </summary>
        public void TestConnection()
        {
            string _sUri = "organizations";

            using (var webClient = new WebClient())
            {
                SetHeaders(webClient.Headers);
                int _iPageNumber = 1;
                string _sUriWithLimit = string.Format("{0}/{1}?page[size]=1&page[number]={2}", Endpoint, _sUri, _iPageNumber);
                string response = webClient.DownloadString(new Uri(_sUriWithLimit));
                JObject _joResponse = JObject.Parse(response);

                return;
            }
        }

        /// <summary>
        /// Reads every folder of the organization, converts the rows to DocumentFolderApiItem, and
        /// builds each folder's name path with GetFolderPaths. Each folder is returned with its id,
        /// name and a path from the root down to itself.
        /// </summary>
        public async Task<List<DocumentFolderAttributes>> GetDocumentFoldersAsync(long organizationId)
        {
            JArray docFolderJarr = await GetArrayAsync(string.Format("organizations/{0}/relationships/document_folders", organizationId), null, -1);
            var folders = ((JToken)docFolderJarr).ToObject<List<DocumentFolderApiItem>>();
            var keyedPaths = GetFolderPaths(folders);

            List<DocumentFolderAttributes> rValue = new List<DocumentFolderAttributes>();

            foreach (var folder in folders)
            {
                var path = new List<string>();
                // The path is copied into a new list, so a returned object does not share its list
                // with the dictionary built by GetFolderPaths.
                if (keyedPaths.ContainsKey(folder.Id))
                {
                    path.AddRange(keyedPaths[folder.Id]);
                }
                rValue.Add(new DocumentFolderAttributes()
                {
                    id = folder.Id,
                    name = folder.Attributes?.Name,
                    path = path
                });
            }

            return rValue;
        }

        /// <summary>
        /// Builds, for each folder id, the names of its ancestors that are present in the list, in
        /// AncestorIds order, followed by its own name. Example: 1 "Root"; 2 "Sub" with ancestors
        /// [1]; 3 "Leaf" with ancestors [1,2]. This gives 3 → ["Root","Sub","Leaf"]. Ancestors
        /// missing from the list are skipped, and a duplicate id keeps the last folder.
        /// </summary>
        public Dictionary<long, List<string>> GetFolderPaths(List<DocumentFolderApiItem> folders)
        {
            Dictionary<long, DocumentFolderApiItem> keyedDict = new Dictionary<long, DocumentFolderApiItem>();
            foreach (var folder in folders)
            {
                keyedDict[folder.Id] = folder;
            }

            Dictionary<long, List<string>> rValue = new Dictionary<long, List<string>>();

            foreach (var folder in folders)
            {
                var path = new List<string>();
                if (folder.Attributes?.AncestorIds != null)
                {
                    foreach (long ancestor in folder.Attributes.AncestorIds)
                    {
                        if (keyedDict.ContainsKey(ancestor))
                        {
                            // A name can be null when an ancestor has no attributes, and null is
                            // added as it is.
                            path.Add(keyedDict[ancestor].Attributes?.Name);
                        }
                    }
                }
                // The folder's own name is always the last element, so a root folder's path has
                // exactly one entry.
                path.Add(folder.Attributes?.Name);  // folder also contains itself in it's hierarchy
                rValue[folder.Id] = path;
            }

            return rValue;
        }

        /// <summary>
        /// Fetches one folder through DoGetAsync. It returns null when the request failed or "data"
        /// holds no items. "data" is read as a list and only the first item's id and name are
        /// copied. The path is not filled in.
        /// </summary>
        public async Task<DocumentFolderAttributes> GetDocumentFolderAsync(long organizationId, long id)
        {
            string _sUri = string.Format("{0}/organizations/{1}/relationships/document_folders/{2}", Endpoint, organizationId, id);

            string response = await DoGetAsync(_sUri);
            if (string.IsNullOrWhiteSpace(response))
            {
                return null;
            }
            JObject _joResponse = JObject.Parse(response);
            var items = _joResponse["data"]?.ToObject<List<DocumentFolderApiItem>>();
            if (items == null || items.Count == 0)
            {
                return null;
            }

            return new DocumentFolderAttributes()
            {
                id = items[0].Id,
                name = items[0].Attributes?.Name
            };
        }

        /// <summary>
        /// Creates one unrestricted folder and returns the raw response, or null after logging. It
        /// waits a full second first, longer than the 110 ms used by the generic helpers. parent_id
        /// is sent only when the caller passes a value other than -1.
        /// </summary>
        public string CreateDocumentFolder(long orgId, string documentFolderName, long parentId = -1)
        {
            string strRootUri = this.Endpoint;
            string uri = "organizations/" + orgId.ToString() + "/relationships/document_folders";
            string method = "POST";
            System.Threading.Thread.Sleep(1000);

            string rValue = null;
            CallCount++;
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    SetHeaders(webClient.Headers);

                    JObject jsonData = new JObject();
                    jsonData["data"] = new JObject();
                    jsonData["data"]["type"] = "document-folders";
                    jsonData["data"]["attributes"] = new JObject();
                    jsonData["data"]["attributes"]["name"] = documentFolderName;
                    jsonData["data"]["attributes"]["restricted"] = false;
                    if (parentId != -1)
                    {
                        jsonData["data"]["attributes"]["parent_id"] = parentId;
                    }
                    string jsonPayload = jsonData.ToString(Newtonsoft.Json.Formatting.None);
                    string endPointUri = string.Format("{0}/{1}", strRootUri, uri);
                    rValue = webClient.UploadString(new Uri(endPointUri), "POST", jsonPayload);

                }
            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error {0}ing to url: {1}", method, uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;
        }
        /// <summary>
        /// Sends several folders in one POST, with "data" as an array of folder resources. All of
        /// them share one parent. Null or empty names are skipped, so an empty or all-blank list
        /// posts {"data":[]}. Unlike CreateDocumentFolder, no restricted attribute is sent.
        /// </summary>
        public string CreateDocumentFolderBulk(long orgId, List<string> documentFolderNames, long parentId = -1)
        {
            string strRootUri = this.Endpoint;
            string uri = "organizations/" + orgId.ToString() + "/relationships/document_folders";
            string method = "POST";
            System.Threading.Thread.Sleep(1000);

            string rValue = null;
            CallCount++;
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    SetHeaders(webClient.Headers);

                    JArray jr = new JArray();
                    foreach (string strFolderName in documentFolderNames)
                    {
                        if (string.IsNullOrEmpty(strFolderName))
                        {
                            continue;
                        }

                        JObject jsonAttributes = new JObject();
                        jsonAttributes["type"] = "document-folders";
                        jsonAttributes["attributes"] = new JObject();
                        jsonAttributes["attributes"]["name"] = strFolderName;
                        if (parentId != -1)
                        {
                            jsonAttributes["attributes"]["parent_id"] = parentId;
                        }
                        jr.Add(jsonAttributes);
                    }

                    JObject jsonData = new JObject();
                    jsonData["data"] = jr;
                    string jsonPayload = jsonData.ToString(Newtonsoft.Json.Formatting.None);
                    string sExportUri = string.Format("{0}/{1}", strRootUri, uri);
                    rValue = webClient.UploadString(new Uri(sExportUri), "POST", jsonPayload);

                }
            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error {0}ing to url: {1}", method, uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;
        }

        /// <summary>
        /// Uploads a bunch of documents, given import path and itglue destination
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="moduleSubFoldersAndIdsDict">path, id pairs</param>
        /// <param name="exportPathsAndFoldersDictAll">File paths on disk, destination paths on IT Glue</param>
        /// <returns></returns>
        public List<string> UploadDocumentsBulkSplitBatches(long orgId, Dictionary<string, long> moduleSubFoldersAndIdsDict, Dictionary<string, string> exportPathsAndFoldersDictAll)
        {
            // Keys are file paths on disk, and values are destination folder paths that must be
            // keys of moduleSubFoldersAndIdsDict. The method sizes files first, then sends one
            // POST per batch. It returns one response string for each batch that succeeded, in
            // batch order.
            List<string> rValue = new List<string>();
            string strRootUri = this.Endpoint;
            string uri = "organizations/" + orgId.ToString() + "/relationships/documents";
            string method = "POST";

            //Split our payload into batches based on the payload size limit of IT Glue
            var documentBatches = new List<Dictionary<string, string>>();
            long payloadTotal = 0;
            var currentPaths = new Dictionary<string, string>();
            // Files are grouped in dictionary order, and a batch closes just before a file would
            // push it over the limit. Example: sizes 3,000,000, 3,000,000 and 2,000,000 give
            // totals of 6,000,000, then 8,000,000, which is over 7,352,941. So the first two files
            // form one batch and the third starts the next. A file larger than the limit is sent
            // in a batch with no other file.
            foreach (var pair in exportPathsAndFoldersDictAll)
            {
                var filePathOnDisk = pair.Key;
                // This sizing pass is outside any try, so a missing file throws before any upload
                // is sent.
                var fileInfo = new FileInfo(filePathOnDisk);
                long fileSize = fileInfo.Length;

                if ((payloadTotal + fileSize) > PAYLOAD_FILESIZE_LIMIT_IT_GLUE)
                {
                    // The batch is copied before currentPaths is cleared and reused. Storing the
                    // live dictionary would let Clear empty the batch just recorded.
                    var pathCopy = new Dictionary<string, string>();
                    foreach (var entry in currentPaths)
                    {
                        pathCopy.Add(entry.Key, entry.Value);
                    }
                    documentBatches.Add(pathCopy);
                    currentPaths.Clear();
                    // The new batch starts with the current file's size, not zero, because that
                    // file is its first entry.
                    payloadTotal = fileSize;
                    currentPaths.Add(pair.Key, pair.Value);
                }
                else
                {
                    payloadTotal += fileSize;
                    currentPaths.Add(pair.Key, pair.Value);
                }
            }

            if (currentPaths.Count > 0)
            {
                var pathCopy = new Dictionary<string, string>();
                foreach (var entry in currentPaths)
                {
                    pathCopy.Add(entry.Key, entry.Value);
                }
                documentBatches.Add(pathCopy);
            }

            //Loop through our batches and send the request
            foreach (var docBatch in documentBatches)
            {
                // There is a one-second pause and one counted call per batch, not per file.
                System.Threading.Thread.Sleep(1000);
                string response = null;
                CallCount++;
                try
                {
                    using (var webClient = new WebClient())
                    {
                        webClient.Encoding = Encoding.UTF8;
                        SetHeaders(webClient.Headers);

                        var documentUploadContainer = new DocumentUploadContainer();
                        // documentSize is the next free slot in the array. It advances only after
                        // an entry is fully built.
                        documentUploadContainer.data = new DocumentUploadData[docBatch.Count];
                        long documentSize = 0;

                        //Add the items to the payload
                        foreach (var pair in docBatch)
                        {
                            try
                            {
                                documentUploadContainer.data[documentSize] = new DocumentUploadData();
                                var documentUploadData = documentUploadContainer.data[documentSize];
                                documentUploadData.type = "documents";
                                documentUploadData.attributes = new DocumentAttributes();
                                documentUploadData.attributes.organization_id = orgId;
                                documentUploadData.attributes.name = Path.GetFileName(pair.Key);
                                documentUploadData.attributes.is_uploaded = true;
                                // A destination path with no folder id throws a
                                // KeyNotFoundException here. The inner catch then skips that file,
                                // and the rest of the batch is still sent.
                                documentUploadData.attributes.document_folder_id = moduleSubFoldersAndIdsDict[pair.Value];
                                documentUploadData.relationships = new DocumentRelationships();
                                documentUploadData.relationships.attachments = new DocumentAttachmentsContainer();
                                documentUploadData.relationships.attachments.data = new DocumentAttachmentData[1];
                                documentUploadData.relationships.attachments.data[0] = new DocumentAttachmentData();
                                documentUploadData.relationships.attachments.data[0].type = "attachments";
                                documentUploadData.relationships.attachments.data[0].attributes = new DocumentAttachmentAttributesAttachmentContainer();
                                documentUploadData.relationships.attachments.data[0].attributes.attachment = new DocumentAttachmentAttributesAttachment();
                                // The whole file is read into memory and base64-encoded into the
                                // attachment content. The file name also becomes the document
                                // name.
                                var bytes = File.ReadAllBytes(pair.Key);
                                var base64 = Convert.ToBase64String(bytes);
                                documentUploadData.relationships.attachments.data[0].attributes.attachment.content = base64;
                                documentUploadData.relationships.attachments.data[0].attributes.attachment.file_name = Path.GetFileName(pair.Key);
                                documentSize++;
                            }
                            catch (Exception ex)
                            {

                            }
                        }

                        string json = JsonConvert.SerializeObject(documentUploadContainer);
                        string x = string.Format("{0}/{1}", strRootUri, uri);
                        response = webClient.UploadString(new Uri(x), "POST", json);
                        // Only a successful batch adds a response. A failed batch is logged in
                        // Errors, and the loop goes on with the next batch.
                        rValue.Add(response);
                    }
                }
                catch (WebException wex)
                {
                    using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                    {
                        var exResponse = sr.ReadToEnd();
                        Errors.Add(string.Format("Error {0}ing to url: {1}", method, uri));
                        Errors.Add(string.Format("Error Response {0}", exResponse));
                        try
                        {
                            HttpWebResponse httpW = wex.Response as HttpWebResponse;
                            if (httpW != null)
                            {
                                Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                            }
                        }
                        catch (Exception ex)
                        { }
                    }
                }
                catch (Exception ex)
                { }
            }

            return rValue;
        }

        /// <summary>
        /// Note, this will skip any documents that exceed the required limit
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="documents"></param>
        /// <returns></returns>
        public List<string> UploadDocumentsBulkSplitBatches(long orgId, List<ItGlueDocumentUpload> documents)
        {
            // Batches documents that are already in memory. A document over the limit is skipped,
            // with its name added to Errors. The others are grouped so that a batch stays below
            // the limit, and each batch is sent through UploadDocuments. The result holds one
            // response per batch sent, including the empty string UploadDocuments returns on
            // failure.
            List<string> rValue = new List<string>();
            List<ItGlueDocumentUpload> currentBatch = new List<ItGlueDocumentUpload>();
            foreach (var doc in documents)
            {
                if (doc.DocumentBytes.Length > PAYLOAD_FILESIZE_LIMIT_IT_GLUE)
                {
                    //this document is just too big to send to IT Glue, skip it, but log an error
                    Errors.Add(string.Format("{0} (< 7 MB Limit)", doc.DocumentName));
                }
                else
                {
                    // The batch total is summed again for every document. Sending happens when the
                    // sum reaches the limit or more, which is stricter than the over-the-limit
                    // check in UploadDocuments. Example: 5,000,000 already queued plus 2,352,941
                    // equals 7,352,941, which is not below the limit, so the queued batch is sent
                    // and the new document starts the next one.
                    long currentTotal = currentBatch.Sum(bd => bd.DocumentBytes.Length);
                    if ((currentTotal + doc.DocumentBytes.Length) < PAYLOAD_FILESIZE_LIMIT_IT_GLUE)
                    {
                        currentBatch.Add(doc);
                    }
                    else
                    {
                        //Batch is getting too large, push it now and start the next one
                        var response = UploadDocuments(orgId, currentBatch);
                        rValue.Add(response);
                        currentBatch.Clear();
                        // The document that did not fit becomes the first entry of the next batch.
                        currentBatch.Add(doc);
                    }
                }
            }

            // Documents left after the loop are sent as a final batch. An empty or all-oversized
            // input makes no request.
            if (currentBatch.Count > 0)
            {
                var response = UploadDocuments(orgId, currentBatch);
                rValue.Add(response);
            }

            return rValue;
        }

        /// <summary>
        /// Sends one POST with every document as a base64 attachment and returns the raw response.
        /// The byte total is checked first, and a total over the limit throws before any request or
        /// pause. rValue starts as the empty string, so a failed request returns "" after logging,
        /// not null.
        /// </summary>
        public string UploadDocuments(long orgId, List<ItGlueDocumentUpload> documents)
        {
            string rValue = string.Empty;
            string strRootUri = this.Endpoint;
            string uri = "organizations/" + orgId.ToString() + "/relationships/documents";
            string method = "POST";

            long payloadSizeTotal = 0;
            foreach (var doc in documents)
            {
                // The sizes are summed into a long, so many large arrays cannot wrap the total.
                payloadSizeTotal = payloadSizeTotal + (long)doc.DocumentBytes.Length;
            }
            if (payloadSizeTotal > PAYLOAD_FILESIZE_LIMIT_IT_GLUE)
            {
                throw new Exception("IT Glue Document Payload too large");
            }

            System.Threading.Thread.Sleep(1000);
            CallCount++;
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    SetHeaders(webClient.Headers);

                    var documentUploadContainer = new DocumentUploadContainer();
                    documentUploadContainer.data = new DocumentUploadData[documents.Count];
                    // The slot index advances only once an entry is complete, like the path-based
                    // overload.
                    int documentSize = 0;

                    //Add the items to the payload
                    foreach (var doc in documents)
                    {
                        try
                        {
                            documentUploadContainer.data[documentSize] = new DocumentUploadData();
                            var documentUploadData = documentUploadContainer.data[documentSize];
                            documentUploadData.type = "documents";
                            documentUploadData.attributes = new DocumentAttributes();
                            documentUploadData.attributes.organization_id = orgId;
                            documentUploadData.attributes.name = doc.DocumentName;
                            documentUploadData.attributes.is_uploaded = true;
                            documentUploadData.attributes.document_folder_id = doc.FolderId;
                            documentUploadData.relationships = new DocumentRelationships();
                            documentUploadData.relationships.attachments = new DocumentAttachmentsContainer();
                            documentUploadData.relationships.attachments.data = new DocumentAttachmentData[1];
                            documentUploadData.relationships.attachments.data[0] = new DocumentAttachmentData();
                            documentUploadData.relationships.attachments.data[0].type = "attachments";
                            documentUploadData.relationships.attachments.data[0].attributes = new DocumentAttachmentAttributesAttachmentContainer();
                            documentUploadData.relationships.attachments.data[0].attributes.attachment = new DocumentAttachmentAttributesAttachment();
                            var base64 = Convert.ToBase64String(doc.DocumentBytes);
                            documentUploadData.relationships.attachments.data[0].attributes.attachment.content = base64;
                            documentUploadData.relationships.attachments.data[0].attributes.attachment.file_name = doc.DocumentName;
                            documentSize++;
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    string json = JsonConvert.SerializeObject(documentUploadContainer);
                    string x = string.Format("{0}/{1}", strRootUri, uri);
                    rValue = webClient.UploadString(new Uri(x), "POST", json);
                }
            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error {0}ing to url: {1}", method, uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return rValue;
        }

        /// <summary>
        /// Returns the raw JSON of one organization, or null after logging. The log records the
        /// relative path, not the full URI.
        /// </summary>
        public string GetOrganization(long orgId)
        {
            string strRootUri = this.Endpoint;
            string uri = "organizations/" + orgId.ToString();

            var endPointUri = string.Format("{0}/{1}", strRootUri, uri);

            System.Threading.Thread.Sleep(110);
            string response = null;
            CallCount++;
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    SetHeaders(webClient.Headers);
                    response = webClient.DownloadString(new Uri(endPointUri));
                }
            }
            catch (WebException wex)
            {
                using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                {
                    var exResponse = sr.ReadToEnd();
                    Errors.Add(string.Format("Error GETing from url: {0}", uri));
                    Errors.Add(string.Format("Error Response {0}", exResponse));
                    try
                    {
                        HttpWebResponse httpW = wex.Response as HttpWebResponse;
                        if (httpW != null)
                        {
                            Errors.Add("HTTP Status Code: " + ((int)httpW.StatusCode).ToString());
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }
            catch (Exception ex)
            { }
            return response;
        }

        #endregion document specific
        #region batch request specific
        /// <summary>
        /// Get all batch requests, bypass object model because payload JSON is unique
        /// </summary>
        /// <returns></returns>
        public string GetBatchRequests()
        {
            // Reads all pages of batch requests and returns them as one compact JSON array string.
            JArray joTemp = GetArray("batch_requests");
            return joTemp.ToString(Formatting.None);
        }

        /// <summary>
        /// Returns the raw body for one batch request, or null when DoGet failed.
        /// </summary>
        public string GetBatchRequest(long id)
        {
            string _sUri = string.Format("{0}/batch_requests/{1}", Endpoint, id);
            string response = DoGet(_sUri);
            return response;
        }
        #endregion
        #region static
        /// <summary>
        /// Maps an instance URL to the base API URL used as Endpoint, with no trailing slash. The
        /// regional checks run one after the other, so when both region strings occur the second
        /// one wins. Any other URL gets the default host. A null instanceUrl throws at Contains.
        /// </summary>
        public static string GetApiUrlFromInstanceUrl(string instanceUrl)
        {
            string apiUrl = "https://api.itglue.com";
            if (instanceUrl.Contains("eu.itglue.com"))
            {
                apiUrl = "https://api.eu.itglue.com";
            }
            if (instanceUrl.Contains("au.itglue.com"))
            {
                apiUrl = "https://api.au.itglue.com";
            }

            return apiUrl;
        }
        #endregion
    }

}
