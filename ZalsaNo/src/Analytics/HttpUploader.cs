using System;
using System.IO;
using System.Net;

namespace Analytics
{
    /// <summary>
    /// Each Post carries its own payload and handler through its callbacks, so posts may overlap.
    /// </summary>
    class HttpUploader
    {
        public void Post(Uri uri, byte[] data, ResponseHandler handler)
        {
            Logger.Log("httpPost(uri:" + uri.AbsoluteUri + ",data.length=" + data.Length);

            HttpWebRequest hwr = WebRequest.Create(uri) as HttpWebRequest;
            hwr.Method = "POST";
            hwr.ContentType = "application/x-protobuf";

            // The request object travels as AsyncState so each callback can finish the same
            // request.
            hwr.BeginGetRequestStream(ar => OnRequestStream(ar, data, handler), hwr);
        }

        void OnRequestStream(IAsyncResult asyncResult, byte[] payload, ResponseHandler responseHandler)
        {
            try
            {
                Logger.Log("curl.Disabled.httpPost.beginGetRequestStreamCallback executing asynchronously...");

                var hwr = (HttpWebRequest)asyncResult.AsyncState;
                Stream s = hwr.EndGetRequestStream(asyncResult);

                // Closing the writer also closes the request stream, also when the write fails. The
                // request is not sent until then, so this must come before BeginGetResponse.
                using (BinaryWriter bwrt = new BinaryWriter(s))
                    bwrt.Write(payload);

                Logger.Log("curl.Disabled.httpPost completed synchronous section, waiting for response...");
                hwr.BeginGetResponse(ar => OnResponse(ar, responseHandler), hwr);
            } catch (Exception e)
            {
                // The handler gets null, as for a failed response.
                Logger.Log(Logger.LogLevel.Error, "curl.Disabled.httpPost.beginGetRequestStreamCallback failed: " + e.StackTrace);
                responseHandler(null);
            }
        }

        void OnResponse(IAsyncResult asyncResult, ResponseHandler responseHandler)
        {
            Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback executing asynchronously...");

            HttpWebRequest hwr = asyncResult.AsyncState as HttpWebRequest;

            HttpWebResponse response = null;
            try
            {
                // For error statuses, EndGetResponse throws WebException, so response stays null
                // and the handler gets null; the error response is closed here.
                response = (HttpWebResponse)hwr.EndGetResponse(asyncResult);
                if ((response != null) && (response.StatusCode == HttpStatusCode.OK))
                {
                    Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback got 200 OK response");
                } else {
                    Logger.Log("curl.Disabled.httpPost.beginGetResponseCallback failed.  StatusCode=" + (response == null ? "" : response.StatusCode.ToString()) + ", " + (response == null ? "" : response.ToString()));
                }
            } catch (WebException e)
            {
                if (e.Response != null)
                    e.Response.Close();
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
