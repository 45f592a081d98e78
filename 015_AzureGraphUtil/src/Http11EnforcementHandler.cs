/*
 * HTTP middleware that pins each request to HTTP/1.1 and then runs Kiota's retry logic, with
 * retries limited to five minutes in total, before passing the request to the supplied
 * HttpClientHandler.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Http.HttpClientLibrary;
using Microsoft.Kiota.Http.HttpClientLibrary.Middleware;
using Microsoft.Kiota.Http.HttpClientLibrary.Middleware.Options;

namespace AzureGraphUtil
{
    public class Http11EnforcementHandler : RetryHandler
    {
        public Http11EnforcementHandler(HttpClientHandler httpClientHandler) : 
            base(new RetryHandlerOption { RetriesTimeLimit = TimeSpan.FromMinutes(5)})
        {
            // A null handler fails here at construction rather than on the first send.
            InnerHandler = httpClientHandler?? throw new ArgumentNullException(nameof(httpClientHandler));
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Set before the base call, so the retry logic only ever sees the request already
            // marked HTTP/1.1.
            request.Version = System.Net.HttpVersion.Version11;

            return base.SendAsync(request, cancellationToken);
        }
    }
}
