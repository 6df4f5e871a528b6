/*
 * Exercises BsosApiClient over HTTP against the app StandInFixture hosts, covering device lookup,
 * update, unlink, transactional barcode upload and replenishment download. Where the client's
 * answer alone can't show an effect, a test reads BsosStandIn's MasterData directly. Every test
 * shares one seeded state, so the device tests each touch a different id and no assertion depends
 * on the order the tests run in.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Microsoft.Extensions.DependencyInjection;
using RestEase;
using Stubs.Services;
using Wms.Bsos.Api.Client.Models;
using Xunit;

namespace Wms.Bsos.Api.Client.Tests
{
    [Collection("StandIn")]
    public class BsosApiClientTests
    {
        private readonly BsosApiClient _client;
        private readonly BsosStandIn _bsos;

        /// <summary>
        /// The client gets the fixture's settings and its own AuthApiClient, while BsosStandIn
        /// comes from the running app's services so tests can see what the server stored.
        /// </summary>
        public BsosApiClientTests(StandInFixture standIn)
        {
            _client = new BsosApiClient(standIn.Settings, new AuthApiClient(standIn.Settings));
            _bsos = standIn.App.Services.GetRequiredService<BsosStandIn>();
        }

        [Fact]
        public async Task GetByIdAnswersASeededDeviceAndNullForAnUnknownId()
        {
            Assert.Equal("device-1", (await _client.GetByIdAsync("device-1")).Id);
            Assert.Null(await _client.GetByIdAsync("unknown"));
        }

        [Fact]
        public async Task GetDevicesListsTheSeededDevices()
        {
            // Only device-1 and device-2 are checked because device-3 is unlinked by another test
            // on the same state, which may run first.
            var ids = (await _client.GetDevicesAsync()).Select(d => d.Id).ToList();

            Assert.Contains("device-1", ids);
            Assert.Contains("device-2", ids);
        }

        [Fact]
        public async Task UpdateDeviceChangesItAndAnswersFalseForAnUnknownId()
        {
            Assert.True(await _client.UpdateDeviceAsync(new UpdateDeviceRequest {Id = "device-2", Name = "Renamed"}));
            Assert.Equal("Renamed", (await _client.GetByIdAsync("device-2")).Name);

            Assert.False(await _client.UpdateDeviceAsync(new UpdateDeviceRequest {Id = "unknown", Name = "Renamed"}));
        }

        [Fact]
        public async Task UnlinkDeviceRemovesIt()
        {
            Assert.True(await _client.UnlinkDeviceAsync("device-3"));

            Assert.Null(await _client.GetByIdAsync("device-3"));
        }

        [Theory]
        [InlineData(1250, new[] {500, 500, 250})]
        [InlineData(1000, new[] {500, 500})]
        public async Task UploadSendsFullPagesThenTheRestAndCommitMakesThemCurrent(int count, int[] pages)
        {
            var transactionId = await _client.StartDataTransactionAsync();

            await _client.TransactionalUploadAsync(transactionId, TransactionalUploadRequest<Barcode>.CreateInstance(Lines(count), 500));
            await _client.CommitDataTransactionAsync(transactionId);

            // Both theory cases commit into the same store, so the exact page list expects a
            // commit to replace what an earlier case left under "barcodes".
            var barcodes = _bsos.MasterData["barcodes"];
            Assert.Equal(pages, barcodes.Select(p => p.Count));
            // The last entry of the last page must be code-count, which shows line order survives
            // paging.
            Assert.Equal($"code-{count}", ((Barcode)barcodes.Last()[^1]).Code);
        }

        [Fact]
        public async Task UploadOfATypeWithoutARouteThrows()
        {
            var transactionId = await _client.StartDataTransactionAsync();

            // Device has no upload route, so NotSupportedException is expected rather than an HTTP
            // error.
            await Assert.ThrowsAsync<NotSupportedException>(() =>
                _client.TransactionalUploadAsync(transactionId, TransactionalUploadRequest<Device>.CreateInstance(Lines(1), 500)));
        }

        [Fact]
        public async Task AnUnknownDataTransactionIsRefused()
        {
            await Assert.ThrowsAsync<ApiException>(() =>
                _client.TransactionalUploadAsync("unknown", TransactionalUploadRequest<Barcode>.CreateInstance(Lines(1), 500)));

            // Commit fails as HttpRequestException carrying the 404 status, while upload fails as
            // RestEase's ApiException.
            var commit = await Assert.ThrowsAsync<HttpRequestException>(() => _client.CommitDataTransactionAsync("unknown"));
            Assert.Contains("404", commit.Message);
        }

        [Fact]
        public async Task ReplenishmentIsDownloadedInPagesAndNoLongerWaitsOnceAcknowledged()
        {
            var transaction = await _client.GetReplenishmentTransactionAsync();
            Assert.Equal(("replenishment-1", "handler-1", "SN-1"), (transaction.Id, transaction.BlockedByHandlerId, transaction.SerialNumber));

            var lines = await _client.DownloadReplenishmentLinesAsync(
                new DownloadReplenishmentRequest {TransactionId = transaction.Id, HandlerId = transaction.BlockedByHandlerId});
            // Barcodes 1 to 1201 must arrive complete and in order.
            Assert.Equal(Enumerable.Range(1, 1201).Select(i => i.ToString()), lines.Select(l => l.Barcode));

            // This acknowledges the only seeded transaction for every later test too.
            await _client.AcknowledgeReplenishmentTransactionAsync(transaction);
            Assert.Null(await _client.GetReplenishmentTransactionAsync());
        }

        [Fact]
        public async Task DownloadWithABlankHandlerThrows()
        {
            await Assert.ThrowsAsync<ArgumentException>(() => _client.DownloadReplenishmentLinesAsync(
                new DownloadReplenishmentRequest {TransactionId = "replenishment-1", HandlerId = " "}));
        }

        /// <summary>
        /// Builds newline-separated JSON objects with no trailing newline; Lines(2) gives a code-1
        /// object, a newline, then a code-2 object.
        /// </summary>
        private static Stream Lines(int count) => new MemoryStream(Encoding.UTF8.GetBytes(string.Join("\n",
            Enumerable.Range(1, count).Select(i => $"{{\"Code\": \"code-{i}\", \"ProductId\": \"product-{i}\"}}"))));
    }
}
