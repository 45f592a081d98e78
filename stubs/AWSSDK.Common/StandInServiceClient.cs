// Stand-in runtime shared by the stubs/AWSSDK.<Service> stand-ins for the AWS service packages that are not served
// (IdentityManagement, RDS, CloudWatch, ElasticLoadBalancingV2, Organizations, ResourceGroupsTaggingAPI, Account).
// It sends an operation to the service endpoint over HTTP, signed with Signature Version 4 on AWSSDK.Core's helpers,
// and maps the XML (Query protocol) or JSON answer onto the model classes by member name. The endpoint is the one the
// SDK itself reads: AWS_ENDPOINT_URL_<SERVICE_ID>, then AWS_ENDPOINT_URL, else the public AWS endpoint.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Amazon.Runtime;
using Amazon.Runtime.Internal.Auth;
using Amazon.Util;

namespace Amazon.Runtime.StandIn
{
    internal sealed class StandInServiceClient
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly AWSCredentials _credentials;
        private readonly string _signingName;
        private readonly string _region;
        private readonly Uri _endpoint;

        /// <param name="endpointPrefix">host prefix of the public endpoint, e.g. "iam"</param>
        /// <param name="serviceId">the SDK's service id for AWS_ENDPOINT_URL_&lt;ID&gt;, e.g. "IAM"</param>
        /// <param name="globalRegion">region of a global service (signing and endpoint), or null for a regional one</param>
        public StandInServiceClient(AWSCredentials credentials, RegionEndpoint region, string signingName, string endpointPrefix, string serviceId, string globalRegion = null)
        {
            _credentials = credentials;
            _signingName = signingName;
            _region = globalRegion ?? (region ?? RegionEndpoint.GetBySystemName(AWSConfigs.AWSRegion ?? "us-east-1")).SystemName;
            string url = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL_" + serviceId) ?? Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
            _endpoint = new Uri(string.IsNullOrEmpty(url) ? "https://" + endpointPrefix + (globalRegion == null ? "." + _region : "") + ".amazonaws.com/" : url);
        }

        /// <summary>Query protocol: form-encoded Action/Version/parameters; returns the &lt;ActionResult&gt; element.</summary>
        public async Task<XmlElement> QueryAsync(string action, string version, object request, CancellationToken token)
        {
            var all = new[] { new KeyValuePair<string, string>("Action", action), new KeyValuePair<string, string>("Version", version) }.Concat(request == null ? new KeyValuePair<string, string>[0] : ToQuery(request));
            string body = string.Join("&", all.Select(p => AWSSDKUtils.UrlEncode(p.Key, false) + "=" + AWSSDKUtils.UrlEncode(p.Value, false)));
            string text = await SendAsync("/", body, "application/x-www-form-urlencoded; charset=utf-8", null, token).ConfigureAwait(false);
            var doc = new XmlDocument();
            doc.LoadXml(text);
            return doc.GetElementsByTagName(action + "Result").OfType<XmlElement>().FirstOrDefault() ?? doc.DocumentElement;
        }

        public async Task<T> QueryAsync<T>(string action, string version, object request, CancellationToken token) where T : new()
            => FromXml<T>(await QueryAsync(action, version, request, token).ConfigureAwait(false));

        /// <summary>JSON protocols: POSTs the body to the path (with X-Amz-Target when given); returns the parsed answer.</summary>
        public async Task<JsonElement> JsonAsync(string path, string target, object body, CancellationToken token)
        {
            string text = await SendAsync(path, JsonSerializer.Serialize(body, new JsonSerializerOptions { DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull }), target == null ? "application/json" : "application/x-amz-json-1.1", target, token).ConfigureAwait(false);
            return JsonDocument.Parse(string.IsNullOrWhiteSpace(text) ? "{}" : text).RootElement;
        }

        public async Task<T> JsonAsync<T>(string path, string target, object body, CancellationToken token) where T : new()
            => FromJson<T>(await JsonAsync(path, target, body, token).ConfigureAwait(false));

        private async Task<string> SendAsync(string path, string body, string contentType, string target, CancellationToken token)
        {
            var uri = new Uri(_endpoint, path);
            var request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new StringContent(body, Encoding.UTF8) };
            request.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(contentType);
            if (target != null) request.Headers.TryAddWithoutValidation("X-Amz-Target", target);
            Sign(request, uri, body);
            using (var response = await Http.SendAsync(request, token).ConfigureAwait(false))
            {
                string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw ToException(text, response.StatusCode);
                return text;
            }
        }

        private void Sign(HttpRequestMessage request, Uri uri, string body)
        {
            ImmutableCredentials creds = _credentials.GetCredentials();
            DateTime now = DateTime.UtcNow;
            string amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture), date = amzDate.Substring(0, 8);
            var headers = new SortedDictionary<string, string>(StringComparer.Ordinal) { { "host", uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port }, { "x-amz-date", amzDate } };
            if (creds.UseToken) headers["x-amz-security-token"] = creds.Token;
            foreach (var h in headers.Where(h => h.Key != "host")) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            string signedHeaders = string.Join(";", headers.Keys);
            string canonical = string.Join("\n", "POST", uri.AbsolutePath, "", string.Concat(headers.Select(h => h.Key + ":" + h.Value + "\n")), signedHeaders, Hex(Encoding.UTF8.GetBytes(body)));
            string scope = date + "/" + _region + "/" + _signingName + "/aws4_request";
            string toSign = "AWS4-HMAC-SHA256\n" + amzDate + "\n" + scope + "\n" + Hex(Encoding.UTF8.GetBytes(canonical));
            byte[] key = AWS4Signer.ComposeSigningKey(creds.SecretKey, _region, date, _signingName);
            string signature = AWSSDKUtils.ToHex(AWS4Signer.ComputeKeyedHash(SigningAlgorithm.HmacSHA256, key, toSign), true);
            request.Headers.TryAddWithoutValidation("Authorization", "AWS4-HMAC-SHA256 Credential=" + creds.AccessKey + "/" + scope + ", SignedHeaders=" + signedHeaders + ", Signature=" + signature);
        }

        private static string Hex(byte[] data)
        {
            using (var sha = SHA256.Create()) return AWSSDKUtils.ToHex(sha.ComputeHash(data), true);
        }

        private static AmazonServiceException ToException(string text, System.Net.HttpStatusCode status)
        {
            string code = null, message = text;
            try
            {
                if (text.TrimStart().StartsWith("<"))
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(text);
                    code = doc.GetElementsByTagName("Code").OfType<XmlElement>().FirstOrDefault()?.InnerText;
                    message = doc.GetElementsByTagName("Message").OfType<XmlElement>().FirstOrDefault()?.InnerText ?? text;
                }
                else
                {
                    var root = JsonDocument.Parse(text).RootElement;
                    code = root.TryGetProperty("__type", out var t) ? t.GetString().Split('#').Last() : null;
                    message = root.TryGetProperty("message", out var m) || root.TryGetProperty("Message", out m) ? m.GetString() : text;
                }
            }
            catch (Exception) { }
            return new AmazonServiceException(message, null, ErrorType.Unknown, code, null, status);
        }

        /// <summary>Maps an XML element onto T: child elements by member name, lists from their child elements.</summary>
        public static T FromXml<T>(XmlElement element) where T : new() => (T)MapXml(typeof(T), element);

        private static object MapXml(Type type, XmlElement element)
        {
            if (IsScalar(type)) return Scalar(type, element.InnerText);
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>()) list.Add(MapXml(type.GetGenericArguments()[0], child));
                return list;
            }
            object result = Activator.CreateInstance(type);
            foreach (PropertyInfo p in type.GetProperties().Where(p => p.CanWrite))
            {
                XmlElement child = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => string.Equals(c.LocalName, p.Name, StringComparison.OrdinalIgnoreCase));
                if (child != null) p.SetValue(result, MapXml(p.PropertyType, child));
            }
            return result;
        }

        /// <summary>Maps a JSON object onto T: properties by member name, arrays onto lists.</summary>
        public static T FromJson<T>(JsonElement element) where T : new() => (T)MapJson(typeof(T), element);

        private static object MapJson(Type type, JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Null) return null;
            if (IsScalar(type))
            {
                Type t = Nullable.GetUnderlyingType(type) ?? type;
                if (t == typeof(DateTime) && element.ValueKind == JsonValueKind.Number)
                    return DateTimeOffset.FromUnixTimeMilliseconds((long)(element.GetDouble() * 1000)).UtcDateTime;
                return Scalar(type, element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText());
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in element.EnumerateArray()) list.Add(MapJson(type.GetGenericArguments()[0], item));
                return list;
            }
            object result = Activator.CreateInstance(type);
            foreach (PropertyInfo p in type.GetProperties().Where(p => p.CanWrite))
            {
                JsonProperty prop = element.EnumerateObject().FirstOrDefault(j => string.Equals(j.Name, p.Name, StringComparison.OrdinalIgnoreCase));
                if (prop.Value.ValueKind != JsonValueKind.Undefined) p.SetValue(result, MapJson(p.PropertyType, prop.Value));
            }
            return result;
        }

        private static bool IsScalar(Type type) => type == typeof(string) || (Nullable.GetUnderlyingType(type) ?? type).IsPrimitive || (Nullable.GetUnderlyingType(type) ?? type) == typeof(DateTime);

        private static object Scalar(Type type, string text)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string)) return text;
            if (t == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            if (t == typeof(bool)) return bool.Parse(text);
            return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        /// <summary>Query protocol parameters of a request object: members by name (a DateTime "XUtc" as "X"), lists as
        /// Name.member.N, nested objects as Name.Member; unset (null) members are left out.</summary>
        public static IEnumerable<KeyValuePair<string, string>> ToQuery(object request, string prefix = "")
        {
            foreach (PropertyInfo p in request.GetType().GetProperties())
            {
                object value = p.GetValue(request);
                string name = prefix + (p.PropertyType == typeof(DateTime) && p.Name.EndsWith("Utc") ? p.Name.Substring(0, p.Name.Length - 3) : p.Name);
                if (value == null) continue;
                if (value is DateTime time) yield return new KeyValuePair<string, string>(name, time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture));
                else if (value is bool flag) yield return new KeyValuePair<string, string>(name, flag ? "true" : "false");
                else if (IsScalar(value.GetType())) yield return new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture));
                else if (value is IList list)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        string item = name + ".member." + (i + 1);
                        if (IsScalar(list[i].GetType())) yield return new KeyValuePair<string, string>(item, Convert.ToString(list[i], CultureInfo.InvariantCulture));
                        else foreach (var pair in ToQuery(list[i], item + ".")) yield return pair;
                    }
                }
                else foreach (var pair in ToQuery(value, name + ".")) yield return pair;
            }
        }
    }
}
