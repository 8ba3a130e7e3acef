using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Google.Apis.Http;
using TubeCastCore;
using Xunit;

namespace Tests.TubeCastCore
{
    public class GZipClientTests : IDisposable
    {
        private const string Body = "{\"items\":[\"gzip me\"]}";
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_Url;

        // Serves on 127.0.0.1: "/packed" gzips the body and names, as its content encoding, the
        // encoding that the request asked for; "/plain" answers the body as it is.
        public GZipClientTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            m_Listener.Prefixes.Add(m_Url);
            m_Listener.Start();
            Task.Run(async () =>
            {
                while (m_Listener.IsListening)
                {
                    HttpListenerContext context = await m_Listener.GetContextAsync();
                    byte[] bytes = Encoding.UTF8.GetBytes(Body);
                    if (context.Request.Url.AbsolutePath == "/packed")
                    {
                        MemoryStream packed = new MemoryStream();
                        using (GZipStream gzip = new GZipStream(packed, CompressionMode.Compress))
                            gzip.Write(bytes, 0, bytes.Length);
                        bytes = packed.ToArray();
                        string asked = context.Request.Headers["Accept-Encoding"];
                        if (asked != null)
                            context.Response.AddHeader("Content-Encoding", asked);
                    }
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            m_Listener.Close();
        }

        private HttpClient Client()
        {
            return new YoutubeHelper.MyGZIPHttpClientFactory().CreateHttpClient(new CreateHttpClientArgs { ApplicationName = "tests", GZipEnabled = true });
        }

        [Fact]
        public void GZipReplyIsUnpacked()
        {
            using (HttpClient client = Client())
                Assert.Equal(Body, client.GetStringAsync(m_Url + "packed").Result);
        }

        [Fact]
        public async Task RefusedConnectionReachesTheCallerAsItsOwnError()
        {
            m_Listener.Close();
            using (HttpClient client = Client())
                await Assert.ThrowsAsync<HttpRequestException>(() => client.GetAsync(m_Url + "plain"));
        }

        [Fact]
        public void OtherReplyPassesThroughUnchanged()
        {
            using (HttpClient client = Client())
            using (HttpResponseMessage response = client.GetAsync(m_Url + "plain").Result)
            {
                Assert.Empty(response.Content.Headers.ContentEncoding);
                Assert.Equal(Body, response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
