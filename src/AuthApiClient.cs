using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;
using IdentityModel.Client;
using Newtonsoft.Json;
using Wms.Bsos.Api.Client.Exceptions;
using Wms.Bsos.Api.Client.Extensions;
using Wms.Bsos.Api.Client.Helpers;
using HttpClient = System.Net.Http.HttpClient;

namespace Wms.Bsos.Api.Client
{
    public class AuthApiClient : IAuthApiClient
    {
        private string AccessToken { get; set; }
        private readonly HttpClient _httpClient = new HttpClient();
        private const int JwtSecurityTokenSecondsRemaining = 30;
        private readonly string _baseAddress;
        private AuthCredentials _credentials;

        public AuthApiClient(IApiConfig config)
        {
                _baseAddress = config.GaltelixAuthApiUri.RemoveTrailingSlash();
        }

        public async Task<string> AuthenticateAsync()
        {
            if (AccessTokenIsValidAndNotExpiring())
            {
                return AccessToken;
            }

            AccessToken = null;
            GetApiCredentials();

            var tokenEndpoint = await GetTokenEndpointAsync()
                                    .ConfigureAwait(false);

            await GetAccessTokenAsync(tokenEndpoint)
                .ConfigureAwait(false);

            return AccessToken;
        }

        private bool AccessTokenIsValidAndNotExpiring()
        {
            if (AccessToken == null)
            {
                return false;
            }

            try
            {
                var jwtHandler = new JwtSecurityTokenHandler();
                var jwt = jwtHandler.ReadJwtToken(AccessToken);
                var now = DateTime.UtcNow;
                return jwt.ValidTo >= now.AddSeconds(JwtSecurityTokenSecondsRemaining);
            }
            catch (Exception e) when (e is ArgumentNullException || e is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves the credentials from a settings file 
        /// </summary>
        private void GetApiCredentials()
        {
            try
            {
                _credentials = CredentialHelper.GetCredentialsFromFile();

                if (_credentials == null)
                {
                    throw new
                        BsosApiCredentialsNotFoundException("The API credentials could not be retrieved.");
                }
            }
            catch (JsonReaderException ex)
            {
                throw new
                    BsosApiCredentialsNotFoundException($"Invalid format of the credential configuration file: {ex.Message}");
            }
        }

        private async Task GetAccessTokenAsync(string tokenEndpoint)
        {
            AccessToken = null; 
            using var request = new ClientCredentialsTokenRequest
            {
                Address = tokenEndpoint,
                ClientId = _credentials.ClientId,
                ClientSecret = _credentials.ClientSecret,
            };

            TokenResponse tokenResponse = await _httpClient.RequestClientCredentialsTokenAsync(request)
                                              .ConfigureAwait(false);
            tokenResponse = ThrowErrorsIfAny(tokenResponse);

            AccessToken = tokenResponse.AccessToken;
        }

        /// <summary>
        /// Get the token endpoint for the given authority using the .well-known/openid-configuration endpoint.
        /// </summary>
        /// <returns>The token endpoint URI.</returns>
        private async Task<string> GetTokenEndpointAsync()
        {
            using var documentRequest = new DiscoveryDocumentRequest {Address = _baseAddress};

            var response = await _httpClient.GetDiscoveryDocumentAsync(documentRequest)
                               .ConfigureAwait(false);
            return ThrowErrorsIfAny(response).TokenEndpoint;
        }

        private T ThrowErrorsIfAny<T>(T response) where T : ProtocolResponse
        {
            var verboseInformation = "";

#if DEBUG
            verboseInformation = $"Authority: {_baseAddress}, ";
#endif

            if (!response.IsError)
            {
                return response;
            }

            var httpResponseIsNull = response.HttpResponse == null;
            var httpInformation =
                httpResponseIsNull ?
                    string.Empty:
                    $"HTTP status: {(int)response.HttpStatusCode}, ";

            throw new
                BsosApiAuthorizationException($"{verboseInformation}{httpInformation}Details: {response.ErrorType}: {response.Error}");
        }
    }
}
