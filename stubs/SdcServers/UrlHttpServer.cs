// Stand-in for the category web sites of 028's web-filter URL test: an HTTP server that answers every request with a
// page naming the method and path it was sent.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace SdcServers
{
    public class UrlHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public UrlHttpServer(string address, int port)
        {
            listener.Prefixes.Add("http://" + address + ":" + port + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        private void Loop()
        {
            try
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] page = Encoding.UTF8.GetBytes("<html><body>" + WebUtility.HtmlEncode(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery) + "</body></html>");
                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.ContentLength64 = page.Length;
                    context.Response.OutputStream.Write(page, 0, page.Length);
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            try { listener.Close(); } catch (Exception) { }
        }
    }
}
