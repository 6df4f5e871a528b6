using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Wms.Bsos.Api.Client.Exceptions;
using Xunit;

namespace Wms.Bsos.Api.Client.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so BadCredentialsThrow's rewrite of
    /// the shared key file cannot hit these other tests mid-run.
    /// </summary>
    [Collection("StandIn")]
    public class AuthApiClientTests
    {
        private readonly StandInFixture _standIn;

        public AuthApiClientTests(StandInFixture standIn) => _standIn = standIn;

        [Fact]
        public async Task AuthenticateKeepsTheTokenUntilItNearsExpiry()
        {
            var client = new AuthApiClient(_standIn.Settings);

            var token = await client.AuthenticateAsync();
            Assert.Equal(token, await client.AuthenticateAsync());
            Assert.Equal(HttpStatusCode.OK, (await LinkWithoutLibrary(token)).StatusCode);

            // The stand-in's tokens live 32 s, so after 3 s one is within 30 s of expiry.
            await Task.Delay(3000);
            Assert.NotEqual(token, await client.AuthenticateAsync());
        }

        [Fact]
        public async Task StandInRefusesRequestsWithoutAValidToken()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, (await LinkWithoutLibrary(null)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await LinkWithoutLibrary("not-a-token")).StatusCode);
        }

        /// <summary>
        /// A parsable file with a wrong secret is refused by the token endpoint; "{[" is not valid
        /// JSON, and null leaves no file at all.
        /// </summary>
        [Theory]
        [InlineData("{\"ClientId\": \"wms-backend\", \"ClientSecret\": \"wrong\"}", typeof(BsosApiAuthorizationException))]
        [InlineData("{[", typeof(BsosApiCredentialsNotFoundException))]
        [InlineData(null, typeof(BsosApiCredentialsNotFoundException))]
        public async Task BadCredentialsThrow(string keyFile, Type exception)
        {
            var original = File.ReadAllText(StandInFixture.KeyFile);
            try
            {
                File.Delete(StandInFixture.KeyFile);
                if (keyFile != null) File.WriteAllText(StandInFixture.KeyFile, keyFile);

                await Assert.ThrowsAsync(exception, () => new AuthApiClient(_standIn.Settings).AuthenticateAsync());
            }
            finally
            {
                File.WriteAllText(StandInFixture.KeyFile, original);
            }
        }

        private async Task<HttpResponseMessage> LinkWithoutLibrary(string token)
        {
            using var http = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, _standIn.Settings.GaltelixAccessApiUri + "/tenants/-1/trustedclients");
            if (token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return await http.SendAsync(request);
        }
    }
}
