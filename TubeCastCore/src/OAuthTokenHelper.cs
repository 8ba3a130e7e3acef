namespace TubeCastCore
{
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using Google.Apis.Http;

    /// <summary>
    /// Holds the signed-in user's access token, which the sign-in page sets, and puts it on the
    /// API client's requests.
    /// </summary>
    public static class OAuthTokenHelper
    {
        /// <summary>
        /// Access token of the signed-in user; null when nobody is signed in.
        /// </summary>
        public static string AccessToken { get; set; }

        public static bool IsUserLogged()
        {
            return !string.IsNullOrEmpty(AccessToken);
        }

        /// <summary>
        /// Sends the token held at the time of each request as its bearer authorization; a request
        /// made while nobody is signed in goes without one.
        /// </summary>
        internal sealed class BearerTokenInitializer : IConfigurableHttpClientInitializer, IHttpExecuteInterceptor
        {
            public void Initialize(ConfigurableHttpClient httpClient)
            {
                httpClient.MessageHandler.AddExecuteInterceptor(this);
            }

            public Task InterceptAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                string token = AccessToken;
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }
                return Task.CompletedTask;
            }
        }
    }
}
