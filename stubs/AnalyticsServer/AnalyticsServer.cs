// Stand-in for the analytics server that the library posts its reports to: an HTTP endpoint on 127.0.0.1
// that answers 200 to a report POSTed to its URL (a body that starts with the header AnalyticsReport writes)
// and 400 to anything else, and keeps each body it got with the status it answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Stubs
{
    public sealed class AnalyticsServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        readonly List<AnalyticsPost> received = new List<AnalyticsPost>();

        /// <summary>
        /// Starts listening on 127.0.0.1, at a free port.
        /// </summary>
        public AnalyticsServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        /// <summary>
        /// The address that takes reports.
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// Every request body received so far, oldest first, with the status it was answered with.
        /// </summary>
        public AnalyticsPost[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        public void Dispose()
        {
            listener.Close();
        }

        void OnContext(IAsyncResult result)
        {
            try
            {
                var context = listener.EndGetContext(result);
                listener.BeginGetContext(OnContext, null);
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                bool report = context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/" && IsReport(body.ToArray());
                var post = new AnalyticsPost(body.ToArray(), report ? 200 : 400);
                lock (received) received.Add(post);
                context.Response.StatusCode = post.Status;
                context.Response.Close();
            }
            catch (Exception)
            {
                // The server was stopped, or the client went away.
            }
        }

        /// <summary>
        /// The header, little-endian: protocol version 15, three reserved values, record kind 9 and
        /// header length 16.
        /// </summary>
        static bool IsReport(byte[] body)
        {
            if (body.Length < 18)
                return false;
            var reader = new BinaryReader(new MemoryStream(body));
            ushort version = reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadInt64();
            reader.ReadUInt16();
            return version == 15 && reader.ReadUInt16() == 9 && reader.ReadUInt16() == 16;
        }
    }

    /// <summary>
    /// One request body that the server received and the status it answered.
    /// </summary>
    public sealed record AnalyticsPost(byte[] Body, int Status);
}
