/*
 * Holds the parts of one HTTP response as settable properties; Dispose only drops the references
 * to the data, text, cookie and header values, and leaves BytesRead and statusCode unchanged.
 */
using System;
using System.Collections.Generic;

namespace BackgroundUpdateLiveTile
{
    public sealed class HttpResponse : IDisposable
    {
        public byte[] Data { get; set; }
        public string Html { get; set; }
        public int BytesRead { get; set; }
        public uint statusCode { get; set; }
        public IDictionary<string, string> cookies { get; set; }
        public IDictionary<string, string> headers { get; set; }

        public void Dispose()
        {
            this.Data = null;
            this.Html = null;
            cookies = null;
            headers = null;
        }
    }
}
