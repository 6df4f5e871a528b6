/*
 * Links and unlinks devices through a REST access API whose HTTP client routes each request
 * through CustomHttpClientHandler, so tokens come from the shared IAuthApiClient. Linking creates
 * a trusted client for a fixed tenant id, turns the returned client key into a QR image and
 * reports the outcome as a LinkDeviceResponse instead of throwing. Unlinking deletes the trusted
 * client and wraps any failure in its own exception type.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestEase;
using Galtelix.Auth.Contracts.AccessApi;
using Wms.Bsos.Api.Client.Api;
using Wms.Bsos.Api.Client.Exceptions;
using Wms.Bsos.Api.Client.Extensions;
using Wms.Bsos.Api.Client.Models;
using Wms.Bsos.Api.Client.QR;
using HttpClient = System.Net.Http.HttpClient;

namespace Wms.Bsos.Api.Client
{
    public class AccessApiClient : IAccessApiClient
    {
        private readonly IAccessApi _client;
        private const string DaldetroTenantId = "-1";

        public AccessApiClient(IApiConfig config, IAuthApiClient authApiClient)
        {
            var client = new HttpClient(new CustomHttpClientHandler(authApiClient))
                {BaseAddress = new Uri(config.GaltelixAccessApiUri.EnsureTrailingSlash())};

            _client = RestClient.For<IAccessApi>(client);
        }

        /// <summary>
        /// Any exception from creating the client or drawing the QR code is caught and reduced to
        /// its message in a failure response, so callers check Success rather than catching.
        /// </summary>
        public async Task<LinkDeviceResponse> LinkDeviceAsync()
        {
            try
            {
                var clientKeyResponse = await CreateTrustedClientAsync();
                var clientKey = clientKeyResponse.Client;

                var qrData = GenerateQrData(clientKey);
                return LinkDeviceResponse.SuccessResponse(clientKey.ClientId, qrData,clientKeyResponse.ExpiredAt);
            }
            catch (Exception e)
            {
                return LinkDeviceResponse.FailureResponse(e.Message);
            }
        }

        public async Task UnlinkDeviceAsync(string id)
        {
            try
            {
                using var response = await _client.DeleteTrustedClient(id);
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                throw new AccessApiUnlinkDeviceFailedException(e);
            }
        }

        private async Task<ClientKeyResponse> CreateTrustedClientAsync()
        {
            using var response = await _client.CreateDaldetroClient(DaldetroTenantId);
            response.ResponseMessage.EnsureSuccessStatusCode();
            return await response.ResponseMessage.Content.ReadAsAsync<ClientKeyResponse>();
        }

        /// <summary>
        /// The client key is serialized to JSON, UTF-8 encoded and base64 encoded before drawing;
        /// the returned string is the base64 of the JPEG image, not of the key.
        /// </summary>
        private string GenerateQrData(ClientKey clientKey)
        {
            var data = JsonConvert.SerializeObject(clientKey);
            var base64AsStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
            var qrGen = new QRBarcodeImageGenerator();
            return qrGen.GenerateWithDaldetroLogo(base64AsStr);
        }
    }
}
