/*
 * Puts a current token on each outgoing request that already carries an Authorization header,
 * keeping its scheme and replacing its value with the result of AuthenticateAsync, which may be a
 * cached token. Requests without that header are sent unchanged.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Wms.Bsos.Api.Client
{
    public class CustomHttpClientHandler : HttpClientHandler
    {
        private readonly IAuthApiClient _authApiClient;

        public CustomHttpClientHandler(IAuthApiClient authApiClient)
        {
            _authApiClient = authApiClient;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            AuthenticationHeaderValue currentAuthorization = request.Headers.Authorization;
            if (currentAuthorization != null)
            {
                string authToken = await _authApiClient.AuthenticateAsync();
                request.Headers.Authorization = new AuthenticationHeaderValue(currentAuthorization.Scheme, authToken);
            }
            
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
