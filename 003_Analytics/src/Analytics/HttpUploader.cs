using Analytics;
using System;
using System.IO;
using System.Net;

namespace Analytics
{
    /// <summary>
    /// One uploader holds one payload and one handler. A second Post before the first finishes
    /// replaces both, so the earlier request writes or reports the later data.
    /// </summary>
    class HttpUploader
    {
        private byte[] payload;
        private ResponseHandler responseHandler;

        public void Post(Uri uri, byte[] data, ResponseHandler handler)
        {
            Logger.Log("httpPost(uri:" + uri.AbsoluteUri + ",data.length=" + data.Length);

            this.payload = data;
            this.responseHandler = handler;

            HttpWebRequest hwr = WebRequest.Create(uri) as HttpWebRequest;
            hwr.Method = "POST";
            hwr.ContentType = "application/x-protobuf";

            // The request object travels as AsyncState so each callback can finish the same
            // request.
            IAsyncResult result = hwr.BeginGetRequestStream(new AsyncCallback(OnRequestStream), hwr);
        }

        void OnRequestStream(IAsyncResult asyncResult)
        {
            try
            {
                Logger.Log("curl.Disabled.httpPost.beginGetRequestStreamCallback executing asynchronously...");

                var hwr = (HttpWebRequest)asyncResult.AsyncState;
                Stream s = hwr.EndGetRequestStream(asyncResult);

                BinaryWriter bwrt = new BinaryWriter(s);
                bwrt.Write(payload);
                // Closing the writer also closes the request stream. The request is not sent until
                // then, so this must come before BeginGetResponse.
                bwrt.Close();

                Logger.Log("curl.Disabled.httpPost completed synchronous section, waiting for response...");
                IAsyncResult result = hwr.BeginGetResponse(new AsyncCallback(OnResponse), hwr);
            } catch (Exception e)
            {
                // On this path the handler is never called, so the caller gets no callback at all.
                Logger.Log(Logger.LogLevel.Error, "curl.Disabled.httpPost.beginGetRequestStreamCallback failed: " + e.StackTrace);
            }
        }

        void OnResponse(IAsyncResult asyncResult)
        {
            Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback executing asynchronously...");

            HttpWebRequest hwr = asyncResult.AsyncState as HttpWebRequest;

            HttpWebResponse response = null;
            try
            {
                // For error statuses, EndGetResponse throws WebException, so response stays null
                // and the handler gets null.
                response = (HttpWebResponse)hwr.EndGetResponse(asyncResult) as HttpWebResponse;
                if ((response != null) && (response.StatusCode == HttpStatusCode.OK))
                {
                    Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback got 200 OK response");
                } else {
                    Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback failed.  StatusCode=" + (response == null ? "" : response.StatusCode.ToString()) + ", " + (response == null ? "" : response.ToString()));
                }
            } catch (WebException e)
            {
                Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback failed: " + e.StackTrace);
            } catch (Exception e)
            {
                Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback failed: " + e.StackTrace);
            }

            Logger.Log("curl.Disabled.httpGet.continueWith [get task.Result] completing...");
            // This always runs, with null on failure. Handlers must check for null and dispose of
            // a non-null response.
            responseHandler(response);
        }

        public delegate void ResponseHandler(HttpWebResponse response);
    }
}
