/*
 * Wraps Microsoft Graph access behind MSAL sign-in and the Graph SDK. A token comes from one of
 * three connect methods (interactive or silent, client secret, or a saved token JSON) and is kept
 * in AccessToken, TenantId and ClientApp. Every data call awaits the shared throttler and gets a
 * fresh GraphServiceClient from GetGraphClientAsync, which re-runs ConnectInteractivelyAsync
 * unless the connection came from a saved token. All requests share one HttpClient, and their base
 * address comes from baseUrl, so GraphBaseUrl must be set before connecting. Failures go to
 * LogError, and the caller gets an empty list or null instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Runtime;
using System.Runtime.CompilerServices;

using Microsoft.CSharp;

using Microsoft.Identity.Client;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.Security;
using Microsoft.Graph.Users;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Kiota.Http.HttpClientLibrary;

using System.Dynamic;

using Utility.TaskUtils;

namespace AzureGraphUtil {
    public partial class AzureGraphHelper : IDisposable {

        #region Debug support

        /// <summary>
        /// Both switches are constants, so logging is turned on by changing the value here and
        /// rebuilding; the path string is handed to AppendAllText as the file to append to.
        /// </summary>
        public const bool OUTPUT_LOG = false;
        public const string OUTPUT_LOG_DIRECTORY = @"C:\temp\log.txt";

        #region Log methods

        /// <summary>
        /// Each call stamps the line with local time and appends a CRLF; AppendAllText opens and
        /// closes the file per line, and any I/O exception is swallowed so logging cannot break the
        /// caller.
        /// </summary>
        public static void LogOutput(string logtext) {
            if(OUTPUT_LOG) {
                try {
                    // Generic log file to track output that is generated
                    // on different threads
                    string line = DateTime.Now + ": " + logtext + "\r\n";
                    System.IO.File.AppendAllText(OUTPUT_LOG_DIRECTORY, line);
                } catch { }
            }
        }

        public const bool OUTPUT_SAVEOBJECT_LOG = false;
        public const string OUTPUT_SAVEOBJECT_LOG_DIRECTORY = @"C:\temp\logsaveobject.txt";

        /// <summary>
        /// Same pattern as LogOutput, but gated by its own switch and writing to a separate file.
        /// </summary>
        public static void LogOutputSaveObject(string logtext) {
            if(OUTPUT_SAVEOBJECT_LOG) {
                try {
                    // Generic log file to track output that is generated
                    // on different threads
                    string line = DateTime.Now + ": " + logtext + "\r\n";
                    System.IO.File.AppendAllText(OUTPUT_SAVEOBJECT_LOG_DIRECTORY, line);
                } catch { }
            }
        }

        #endregion Log methods

        #region Dispose

        /// <summary>
        /// The throttler is released first, then the client and its handler; every exception is
        /// swallowed, so Dispose never throws.
        /// </summary>
        public void Dispose() {
            try {
                throttler?.Dispose();

                if(httpClient != null) {
                    httpClient.Dispose();
                }

                if(httpClientHandler != null) {
                    httpClientHandler.Dispose();
                }
            } catch { }
        }

        #endregion Dispose

        #endregion Debug support

        #region Fields and properties

        /// <summary>
        /// Starts as the public client built in the constructor; ConnectWithClientSecret replaces
        /// it with a confidential client, and ConnectInteractivelyAsync chooses its fallback branch
        /// by which kind is held here.
        /// </summary>
        private IClientApplicationBase ClientApp;
        /// <summary>
        /// Set only by ConnectFromSavedToken; CheckTokenExpiration compares it with the current UTC
        /// time.
        /// </summary>
        private DateTimeOffset? _tokenExpiresOn;

        private readonly HttpClientHandler httpClientHandler;
        private readonly HttpClient httpClient;

        private const int THROTTLE_CALL_THRESHOLD = 200;
        /// <summary>
        /// Built in the constructor from the one-second window and the threshold of 200; all Graph
        /// methods await ThrottleCheckAsync on it before sending requests.
        /// </summary>
        private readonly Throttler throttler;

        /// <summary>
        /// Evaluated on every read, so a base changed by the GCC High flag or GraphBaseUrl reaches
        /// all later requests; the default base gives the base plus /v1.0 and /beta.
        /// </summary>
        private string productionApiBaseUrl => baseUrl + "/v1.0";
        private string betaApiBaseUrl => baseUrl + "/beta";

        public string ApplicationId { get; set; }
        public List<string> Scopes { get; set; }
        public string TenantId { get; set; }
        public string AccessToken { get; set; }
        private AuthenticationResult AuthResult { get; set; }
        public List<string> Errors { get; set; }
        public int GeneralErrorsCount { get; set; }
        public int CollectionStatusCount { get; set; }
        public bool ConnectedFromToken { get; set; }
        /// <summary>
        /// Once CheckTokenExpiration sets this to true, it stops rechecking; the flag only reports
        /// expiry, and calls go on using the old token.
        /// </summary>
        public bool IsTokenExpiredDuringScan { get; private set; }
        // Settings: another Graph base address and sign-in (token) base address; empty keeps the code's own.
        public string GraphBaseUrl { get => baseUrl; set { if(!string.IsNullOrEmpty(value)) baseUrl = value.TrimEnd('/'); } }
        /// <summary>
        /// ConnectWithClientSecret reads this; a non-empty value installs
        /// LoginRedirectHttpClientFactory on the MSAL builder for token requests.
        /// </summary>
        public string LoginBaseUrl { get; set; }

        private string version = "2021.09.30.01";
        private DateTime startTime = DateTime.Now;
        private bool UseGCCHighURLs = false;
        private string baseUrl = "https://graph.microsoft.com";
        /// <summary>
        /// Sent as $top on the user listing, so each page asks for up to 500 users.
        /// </summary>
        private int pageSize = 500;
        private int throttleDelay = 60;
        private int userCount = 0;
        private long startTick = 0L;
        private readonly TimeSpan THROTTLE_CALL_TIMESPAN = TimeSpan.FromSeconds(1);
        private DateTime? progressReportTime = null;

        public Dictionary<string, CollectionErrorDetail> CollectionErrorMessages { get; set; } = new Dictionary<string, CollectionErrorDetail>();

        #endregion Fields and properties

        /// <summary>
        /// Maps a report period to its day count, e.g. D30 gives 30; any other value yields 0,
        /// which callers must treat as unknown.
        /// </summary>
        public int GetReportPeriodDays(ReportPeriod reportPeriod) {
            switch(reportPeriod) {
                case ReportPeriod.D7:
                    return 7;
                case ReportPeriod.D30:
                    return 30;
                case ReportPeriod.D90:
                    return 90;
                case ReportPeriod.D180:
                    return 180;
                default:
                    return 0;
            }
        }

        #region Constructor

        /// <summary>
        /// The GCC High flag changes baseUrl before any URL is derived from it, but the default
        /// public client below is still built against the public cloud authority.
        /// </summary>
        public AzureGraphHelper(bool UseGCCHighURLs = false) {
            throttler = new Throttler(THROTTLE_CALL_TIMESPAN, THROTTLE_CALL_THRESHOLD);

            httpClientHandler = new HttpClientHandler();
            // Passing true makes the HttpClient own and dispose the wrapping handler chain; the
            // five-minute timeout replaces HttpClient's 100-second default for every Graph
            // request.
            httpClient = new HttpClient(new Http11EnforcementHandler(httpClientHandler), true) {
                Timeout = TimeSpan.FromMinutes(5)
            };

            if(UseGCCHighURLs) {
                baseUrl = "https://graph.microsoft.us";
            }
            this.UseGCCHighURLs = UseGCCHighURLs;

            ApplicationId = "00000000-0000-0000-0000-000000000000";
            // These delegated permission names are used by the silent and interactive paths only;
            // the client-credential paths request the resource's /.default scope instead.
            Scopes = new List<string>() {
                "User.Read",
                "User.Read.All",
                "User.ReadBasic.All",
                "Group.Read.All",
                "Directory.Read.All",
                "AuditLog.Read.All",
                "IdentityProvider.Read.All",
                "Reports.Read.All",
                "SecurityEvents.Read.All",
                "SecurityAlert.Read.All",
                "Sites.Read.All",
                "Notes.Read.All"
            };

            Errors = new List<string>();
            GeneralErrorsCount = 0;
            CollectionStatusCount = 0;

            // The "common" tenant lets any tenant's account sign in; a tenant-specific authority
            // is applied per call when TenantId is known.
            ClientApp = PublicClientApplicationBuilder.Create(ApplicationId)
                .WithAuthority(AzureCloudInstance.AzurePublic, "common", true)
                .Build();
        }

        #endregion Constructor

        #region Connection

        /// <summary>
        /// Tries a silent token for the first cached account first; when that throws (for example,
        /// no cached account), a public client prompts with an account picker, and a confidential
        /// client requests an app-only token. On success, it stores the token and the lowercased
        /// tenant; any failure is logged and false is returned.
        /// </summary>
        public async Task<bool> ConnectInteractivelyAsync() {
            bool rValue = false;

            try {
                IEnumerable<IAccount> accounts = await ClientApp.GetAccountsAsync().ConfigureAwait(false);

                try {
                    // With no cached account, the null-conditional chain yields null, which
                    // differs from a set TenantId, so the silent attempt targets that tenant's
                    // authority and then throws into the fallback.
                    if(ClientApp is IPublicClientApplication && TenantId != null && accounts.FirstOrDefault()?.HomeAccountId?.TenantId != TenantId) {
                        AuthResult = await ClientApp.AcquireTokenSilent(Scopes, accounts.FirstOrDefault())
                            .WithAuthority(AzureCloudInstance.AzurePublic, TenantId, true)
                            .ExecuteAsync().ConfigureAwait(false);
                    } else {
                        AuthResult = await ClientApp.AcquireTokenSilent(Scopes, accounts.FirstOrDefault())
                            .ExecuteAsync().ConfigureAwait(false);
                    }
                } catch(Exception) {
                    if(ClientApp is IPublicClientApplication publicApp) {
                        AuthResult = await publicApp.AcquireTokenInteractive(Scopes)
                            .WithAccount(accounts.FirstOrDefault())
                            .WithPrompt(Microsoft.Identity.Client.Prompt.SelectAccount)
                            .ExecuteAsync().ConfigureAwait(false);
                    } else {
                        // The client-credential flow takes only the resource's /.default scope,
                        // which grants the application permissions already consented in the
                        // tenant.
                        List<string> _lsScopes = new List<string>() { baseUrl + "/.default" };
                        AuthResult = await ((IConfidentialClientApplication)ClientApp).AcquireTokenForClient(_lsScopes)
                            .ExecuteAsync().ConfigureAwait(false);
                    }
                }

                AccessToken = AuthResult.AccessToken;
                // Falls back to the configured tenant when the result carries none; lowercasing
                // keeps the value consistent with the comparison against the cached account's
                // tenant on later calls.
                TenantId = AuthResult.TenantId == null ? ClientApp.AppConfig.TenantId.ToLower() : AuthResult.TenantId.ToLower();
                rValue = true;
            } catch(Exception exc) {
                LogError("ConnectInteractively", exc, null, false);
            }

            return rValue;
        }

        /// <summary>
        /// Builds a confidential client for the given tenant and assigns it to ClientApp before the
        /// token call, so ClientApp stays confidential even if acquisition fails. Only AccessToken
        /// is set here, and later GetGraphClientAsync calls re-acquire app-only tokens through the
        /// confidential branch of ConnectInteractivelyAsync.
        /// </summary>
        public async Task<bool> ConnectWithClientSecret(string tenantId, string clientId, string secret) {
            bool rValue = false;
            List<string> scopes = new List<string>() { baseUrl + "/.default" };

            try {
                ConfidentialClientApplicationBuilder builder = ConfidentialClientApplicationBuilder.Create(clientId)
                    .WithTenantId(tenantId)
                    .WithClientSecret(secret);

                // Moves the authority to the US Government cloud for the same tenant, matching the
                // graph.microsoft.us base chosen in the constructor.
                if(UseGCCHighURLs) {
                    builder.WithAuthority(AzureCloudInstance.AzureUsGovernment, tenantId, true);
                }
                if(!string.IsNullOrEmpty(LoginBaseUrl)) {
                    builder.WithHttpClientFactory(new LoginRedirectHttpClientFactory(LoginBaseUrl));
                }

                ClientApp = builder.Build();

                AuthenticationResult tokens = await ((IConfidentialClientApplication)ClientApp).AcquireTokenForClient(scopes)
                    .ExecuteAsync().ConfigureAwait(false);
                AccessToken = tokens.AccessToken;
                rValue = true;
            } catch(Exception exc) {
                LogError($"ConnectWithClientSecret[{tenantId}]", exc, null, false);
            }

            return rValue;
        }

        /// <summary>
        /// ParseAuthFromToken returns null on any malformed input; the next line that reads
        /// AuthResult.AccessToken then throws into the catch here, so the method returns false.
        /// </summary>
        public bool ConnectFromSavedToken(JObject token) {
            bool rValue = false;

            try {
                AuthResult = ParseAuthFromToken(token);
                ConnectedFromToken = true;
                AccessToken = AuthResult.AccessToken;
                TenantId = AuthResult.TenantId.ToLower();
                _tokenExpiresOn = AuthResult.ExpiresOn;
                rValue = true;
            } catch(Exception exc) {
                LogError("ConnectFromSavedToken", exc, null, false);
            }

            return rValue;
        }

        /// <summary>
        /// Expects a JSON object with accessToken, uniqueId, expiresOn, extExpiresOn, tenantId,
        /// idToken, a scopes array, a GUID correlationId and an account object with environment,
        /// homeAccountId and username. Any missing key or unparsable value makes the method return
        /// null instead of throwing.
        /// </summary>
        private AuthenticationResult ParseAuthFromToken(JObject token) {
            AuthenticationResult rValue = null;

            try {
                dynamic account = new ExpandoObject();
                account.Environment = token["account"]["environment"].ToString();
                account.HomeAccountId = token["account"]["homeAccountId"].ToString();
                account.Username = token["account"]["username"].ToString();

                List<string> scopes = new List<string>();
                DateTimeOffset expiresOn, extExpiresOn;

                foreach(JToken scope in token["scopes"]) {
                    scopes.Add(scope.ToString());
                }

                // Invariant culture with AssumeUniversal reads a timestamp without an offset as
                // UTC; expiresOn later drives CheckTokenExpiration.
                expiresOn = DateTimeOffset.Parse(token["expiresOn"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.RoundtripKind);
                extExpiresOn = DateTimeOffset.Parse(token["extExpiresOn"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.RoundtripKind);

                rValue = new AuthenticationResult(
                    token["accessToken"].ToString(),
                    false,
                    token["uniqueId"].ToString(),
                    expiresOn,
                    extExpiresOn,
                    token["tenantId"].ToString(),
                    account as IAccount,
                    token["idToken"].ToString(),
                    scopes,
                    Guid.Parse(token["correlationId"].ToString()),
                    "Bearer",
                    null,
                    null,
                    null,
                    null);
            } catch(Exception) { }

            return rValue;
        }

        /// <summary>
        /// Acts only for saved-token connections with a known expiry and not yet flagged; e.g.
        /// expiry 10:00 UTC and now 10:00:01 UTC sets the flag, while 09:59 leaves it clear.
        /// </summary>
        private void CheckTokenExpiration() {
            if(!_tokenExpiresOn.HasValue || !ConnectedFromToken || IsTokenExpiredDuringScan) {
                return;
            }

            bool expired = _tokenExpiresOn.Value.UtcDateTime <= DateTime.UtcNow;
            if(expired) {
                IsTokenExpiredDuringScan = true;
            }
        }

        /// <summary>
        /// Probes the connection by listing users without the license message; it returns true only
        /// when at least one user comes back, and it logs only an exception whose message is
        /// exactly "Not Authenticated".
        /// </summary>
        public async Task<bool> IsConnectedAsync() {
            bool rValue = false;

            try {
                List<User> connectTest = await GetUsersSdkAsync(false).ConfigureAwait(false);
                if(connectTest != null && connectTest.Count > 0) {
                    rValue = true;
                }
            } catch(Exception exc) {
                if(exc.Message == "Not Authenticated") {
                    LogError("IsConnected", exc, null, false);
                }
            }

            return rValue;
        }

        /// <summary>
        /// Hands Kiota the token captured at construction for every request, ignoring the URI and
        /// context, so a client built before a token refresh keeps sending the older token.
        /// </summary>
        public class TokenProvider : IAccessTokenProvider {
            private readonly string _accessToken;

            public TokenProvider(string accessToken) {
                _accessToken = accessToken;
            }

            public Task<string> GetAuthorizationTokenAsync(Uri uri = null, Dictionary<string, object> additionalAuthenticationContext = null, CancellationToken cancellationToken = default) {
                return Task.FromResult(_accessToken);
            }

            public AllowedHostsValidator AllowedHostsValidator { get; } = new AllowedHostsValidator();
        }

        /// <summary>
        /// Creates a new client on every call over the shared HttpClient. For connections not made
        /// from a saved token, it first re-runs ConnectInteractivelyAsync, which normally returns
        /// silently from the MSAL cache, so AccessToken is current when captured. useBeta selects
        /// the beta or v1.0 base for SDK requests.
        /// </summary>
        private async Task<GraphServiceClient> GetGraphClientAsync(bool useBeta = false) {
            if(ConnectedFromToken) {
                CheckTokenExpiration();
            }

            bool connected = ConnectedFromToken || await ConnectInteractivelyAsync().ConfigureAwait(false);

            TokenProvider tokenProvider = new TokenProvider(AccessToken);
            BaseBearerTokenAuthenticationProvider authProvider = new BaseBearerTokenAuthenticationProvider(tokenProvider);
            HttpClientRequestAdapter adapter = new HttpClientRequestAdapter(authProvider, httpClient: httpClient) {
                BaseUrl = useBeta ? betaApiBaseUrl : productionApiBaseUrl
            };

            GraphServiceClient graphClient = new GraphServiceClient(adapter);
            return graphClient;
        }

        #endregion Connection

        #region Users

        /// <summary>
        /// Tries the 14-field selection that includes signInActivity, and on any exception retries
        /// with the 13 basic fields. If the retry also fails, the outer catch clears
        /// premiumCallFailed so only the general error is logged, and the empty list is returned.
        /// Passing false suppresses the license message, as IsConnectedAsync does.
        /// </summary>
        public async Task<List<User>> GetUsersSdkAsync(bool reportNonPremiumError = true) {
            List<User> rValue = new List<User>();
            bool premiumCallFailed = false;
            Exception premiumException = null;

            try {
                GraphServiceClient gsc = await GetGraphClientAsync(false).ConfigureAwait(false);
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                List<string> nonPremiumCustomerSelection = new List<string>() {
                    "businessPhones",
                    "displayName",
                    "givenName",
                    "jobTitle",
                    "mail",
                    "mobilePhone",
                    "officeLocation",
                    "preferredLanguage",
                    "surname",
                    "userPrincipalName",
                    "id",
                    "accountEnabled",
                    "userType"
                };
                // Copies the basic list before adding, so the basic selection used in the retry
                // stays unchanged.
                List<string> premiumCustomerSelection = new List<string>(nonPremiumCustomerSelection) { "signInActivity" };

                try {
                    rValue = await GetUsersSdkWithColumnsAsync(gsc, premiumCustomerSelection).ConfigureAwait(false);
                } catch(Exception exc) {
                    premiumCallFailed = true;
                    premiumException = exc;
                    rValue = await GetUsersSdkWithColumnsAsync(gsc, nonPremiumCustomerSelection).ConfigureAwait(false);
                }
            } catch(Exception exc) {
                premiumCallFailed = false;
                LogError("GetUsers", exc, "Unable to obtain Users", false);
            }

            if(premiumCallFailed && reportNonPremiumError) {
                LogError("GetUsers", premiumException, "The current license for the Microsoft Tenant does not allow data collection of sign in activity for users", false);
            }

            return rValue;
        }

        /// <summary>
        /// Fetches the first page with $select and $top, then PageIterator follows each next link
        /// until none remains; the callback returns true to keep going. For example, 1,200 users at
        /// pageSize 500 arrive as pages of 500, 500 and 200, all held in memory. The throttler is
        /// checked once after the first page, not between later pages.
        /// </summary>
        private async Task<List<User>> GetUsersSdkWithColumnsAsync(GraphServiceClient gsc, List<string> columns) {
            List<User> rValue = new List<User>();

            UserCollectionResponse users = await gsc.Users.GetAsync(config => {
                config.QueryParameters.Select = columns.ToArray();
                config.QueryParameters.Top = pageSize;
            }).ConfigureAwait(false);

            await throttler.ThrottleCheckAsync().ConfigureAwait(false);

            var pageIterator = PageIterator<User, UserCollectionResponse>
                .CreatePageIterator(gsc, users, (user) => {
                    rValue.Add(user);
                    return true;
                });

            await pageIterator.IterateAsync().ConfigureAwait(false);

            return rValue;
        }

        /// <summary>
        /// Uses a hand-built request because the data comes from the beta endpoint while the client
        /// is created for v1.0; a 403 ApiException gets the license-specific message, and any
        /// failure returns whatever was collected, normally an empty list.
        /// </summary>
        public async Task<List<UserRegistrationDetails>> GetUserRegistrationDetailsAsync(IProgress<string> progress) {
            List<UserRegistrationDetails> details = new List<UserRegistrationDetails>();

            try {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync(false).ConfigureAwait(false);

                // The {+baseurl} reserved expansion of URI Templates keeps the slashes and colon
                // of the absolute base address from being percent-encoded.
                RequestInformation requestInformation = new RequestInformation() {
                    HttpMethod = Method.GET,
                    UrlTemplate = "{+baseurl}/reports/authenticationMethods/userRegistrationDetails",
                    PathParameters = new Dictionary<string, object>() {
                        { "baseurl", betaApiBaseUrl }
                    }
                };

                Task<UserRegistrationDetailsCollectionResponse> request = graphClient.RequestAdapter.SendAsync<UserRegistrationDetailsCollectionResponse>(
                    requestInformation,
                    UserRegistrationDetailsCollectionResponse.CreateFromDiscriminatorValue);

                UserRegistrationDetailsCollectionResponse response = await request.ConfigureAwait(false);

                // A null response or null Value skips paging and leaves the list empty rather than
                // throwing.
                if(response?.Value != null) {
                    var pageIterator = PageIterator<UserRegistrationDetails, UserRegistrationDetailsCollectionResponse>
                        .CreatePageIterator(graphClient, response, (detail) => {
                            details.Add(detail);
                            return true;
                        });

                    await pageIterator.IterateAsync().ConfigureAwait(false);
                }
            } catch(ApiException exc) {
                LogError("GetUserRegistrationDetailsAsync error", exc,
                    exc.ResponseStatusCode == 403
                        ? "The current license for the Microsoft Tenant does not allow data collection of information related to user registration details. Typically, Premium licenses support full API usage but other configurations may allow data collection."
                        : "Unable to obtain User Registration Details",
                    false);
            } catch(Exception exc) {
                LogError("GetUserRegistrationDetailsAsync", exc, "Unable to obtain User Registration Details", false);
            }

            return details;
        }

        /// <summary>
        /// Returns null on any failure and logs it with the user id in the label; no $select is
        /// sent, so Graph returns its default property set.
        /// </summary>
        public async Task<User> GetUserSdkAsync(string userId) {
            User rValue = null;

            try {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await GetGraphClientAsync(false).ConfigureAwait(false);
                rValue = await gsc.Users[userId].GetAsync().ConfigureAwait(false);
            } catch(Exception exc) {
                LogError($"GetUser[{userId}]", exc, null, false);
            }

            return rValue;
        }

        public async Task<User> GetMeSdkAsync() {
            User rValue = null;

            try {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await GetGraphClientAsync(false).ConfigureAwait(false);
                rValue = await gsc.Me.GetAsync().ConfigureAwait(false);
            } catch(Exception exc) {
                LogError("GetMe", exc, "Unable to obtain Logged User Details", false);
            }

            return rValue;
        }

        /// <summary>
        /// Returns the photo's metadata object, not the image bytes; null on any failure, including
        /// users without a photo.
        /// </summary>
        public async Task<ProfilePhoto> GetUserPhotoSdkAsync(string userId) {
            ProfilePhoto rValue = null;

            try {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await GetGraphClientAsync(false).ConfigureAwait(false);
                rValue = await gsc.Users[userId].Photo.GetAsync().ConfigureAwait(false);
            } catch(Exception exc) {
                LogError($"GetUserPhoto[{userId}]", exc, null, true);
            }

            return rValue;
        }

        /// <summary>
        /// The manager endpoint returns a DirectoryObject, so a second throttled request loads the
        /// full User only when the manager is a user; otherwise null is returned. A user with no
        /// manager makes Graph return an error, which is logged and also gives null.
        /// </summary>
        public async Task<User> GetUserManagerSdkAsync(string userId) {
            User rValue = null;

            try {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await GetGraphClientAsync(false).ConfigureAwait(false);
                DirectoryObject directoryObject = await gsc.Users[userId].Manager.GetAsync().ConfigureAwait(false);

                if(directoryObject is User manager) {
                    await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                    rValue = await gsc.Users[manager.Id].GetAsync().ConfigureAwait(false);
                }
            } catch(Exception exc) {
                LogError("GetUserManager[" + userId + "]", exc, null, true);
            }

            return rValue;
        }

        #endregion Users

    }
}
