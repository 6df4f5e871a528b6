using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Stubs.Services;
using Wms.Bsos.Api.Client.Exceptions;
using Xunit;

namespace Wms.Bsos.Api.Client.Tests
{
    [Collection("StandIn")]
    public class AccessApiClientTests
    {
        private readonly StandInFixture _standIn;
        private readonly AccessStandIn _access;

        public AccessApiClientTests(StandInFixture standIn)
        {
            _standIn = standIn;
            _access = standIn.App.Services.GetRequiredService<AccessStandIn>();
        }

        [Fact]
        public async Task LinkDeviceAnswersTheTrustedClientAndAJpegQrCode()
        {
            var response = await new AccessApiClient(_standIn.Settings, new AuthApiClient(_standIn.Settings)).LinkDeviceAsync();

            Assert.True(response.Success, response.ReasonForFailure);
            // DeviceId is the key under which AccessStandIn stored the trusted client, so the
            // expiry must match the one it set, 30 days ahead.
            Assert.Equal(_access.Clients[response.DeviceId].ExpiredAt, response.ExpiredAt);
            // JPEG data starts with the bytes FF D8, so the first two decoded bytes show that the
            // QR image is a JPEG.
            Assert.Equal(new byte[] {0xFF, 0xD8}, Convert.FromBase64String(response.QrCodeImageAsBase64)[..2]);
        }

        [Fact]
        public async Task LinkDeviceReportsAnUnreachableServiceAsFailure()
        {
            var settings = new BsosApiClientSettings
            {
                GaltelixAuthApiUri = _standIn.Settings.GaltelixAuthApiUri, GaltelixAccessApiUri = "http://127.0.0.1:1/access"
            };

            var response = await new AccessApiClient(settings, new AuthApiClient(settings)).LinkDeviceAsync();

            Assert.False(response.Success);
            Assert.False(string.IsNullOrEmpty(response.ReasonForFailure));
        }

        [Fact]
        public async Task UnlinkDeviceRemovesTheTrustedClientAndRefusesAnUnknownOne()
        {
            var client = new AccessApiClient(_standIn.Settings, new AuthApiClient(_standIn.Settings));
            var deviceId = (await client.LinkDeviceAsync()).DeviceId;

            await client.UnlinkDeviceAsync(deviceId);

            Assert.False(_access.Clients.ContainsKey(deviceId));
            // The second unlink gets 404 from AccessStandIn and must surface as this exception.
            await Assert.ThrowsAsync<AccessApiUnlinkDeviceFailedException>(() => client.UnlinkDeviceAsync(deviceId));
        }
    }
}
