/*
 * Wraps the BSOS REST API for devices, transactional data uploads and replenishment downloads,
 * with every call going through an HttpClient whose CustomHttpClientHandler supplies the access
 * token. Upload calls share a transaction id that StartDataTransactionAsync returns and that
 * TransactionalUploadAsync and CommitDataTransactionAsync take. Uploads are cut into pages and
 * handed to a provider picked by record type. Replenishment work reads the current transaction,
 * pages through its lines with a cursor, then acknowledges it with retries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Polly;
using RestEase;
using Galtelix.Infra.Util;
using Wms.Bsos.Api.Client.Api;
using Wms.Bsos.Api.Client.Api.Bsos;
using Wms.Bsos.Api.Client.Extensions;
using Wms.Bsos.Api.Client.Models;
using HttpClient = System.Net.Http.HttpClient;
using Device = Daldetro.Bsos.Contracts.Device;
using ReplenishmentAcknowledgeRequest = Daldetro.Bsos.Contracts.Requests.ReplenishmentAcknowledgeRequest;

namespace Wms.Bsos.Api.Client
{
    public class BsosApiClient : IBsosApiClient
    {
        private readonly IBsosApi _client;

        public BsosApiClient(IApiConfig config, IAuthApiClient authApiClient)
        {
            var client = new HttpClient(new CustomHttpClientHandler(authApiClient))
                {BaseAddress = new Uri(config.BsosApiUri.EnsureTrailingSlash())};

            _client = RestClient.For<IBsosApi>(client);
        }

        /// <summary>
        /// A 404 that surfaces as a RestEase ApiException yields null; any other ApiException is
        /// rethrown unchanged, and other exception types are not caught here.
        /// </summary>
        public async Task<Device> GetByIdAsync(string id)
        {
            try
            {
                using var response = await _client.GetDeviceByIdAsync(id).ConfigureAwait(false);
                response.ResponseMessage.EnsureSuccessStatusCode();
                return await response.ResponseMessage.Content.ReadAsAsync<Device>().ConfigureAwait(false);
            }
            catch (ApiException e)
            {
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw;
            }
        }

        public async Task<List<Device>> GetDevicesAsync()
        {
            using var response = await _client.GetDevicesAsync().ConfigureAwait(false);
            response.ResponseMessage.EnsureSuccessStatusCode();
            var devices = await response.ResponseMessage.Content.ReadAsAsync<IEnumerable<Device>>().ConfigureAwait(false);
            return devices.ToList();
        }

        /// <summary>
        /// Returns true only on success; a failure status throws from EnsureSuccessStatusCode
        /// rather than returning false.
        /// </summary>
        public async Task<bool> UnlinkDeviceAsync(string deviceId)
        {
            using var response = await _client.UnlinkDeviceAsync(deviceId);
            response.EnsureSuccessStatusCode();
            return true;
        }

        /// <summary>
        /// Reads one record per line from the request's stream and uploads a page each time it
        /// fills, clearing it after each upload. Example with page size 500 and 1,200 lines:
        /// uploads of 500 and 500 happen inside the loop and the remaining 200 after it. Disposing
        /// the reader also disposes the request's DataStream.
        /// </summary>
        public async Task TransactionalUploadAsync<T>(string transactionId, TransactionalUploadRequest<T> transactionalUploadRequest) where T : class
        {
            using (var dataFileReader = new JsonBlobReader<T>(transactionalUploadRequest.DataStream))
            {
                while (dataFileReader.Read())
                {
                    transactionalUploadRequest.Add(dataFileReader.Current);

                    if (!transactionalUploadRequest.IsPageFull()) continue;
                    await UploadData(transactionId, transactionalUploadRequest.Data);
                    transactionalUploadRequest.Reset();
                }
            }

            // Sends the last partial page; nothing is sent here when the record count was an exact
            // multiple of the page size, because Reset left the page empty.
            if (transactionalUploadRequest.HasData())
            {
                await UploadData(transactionId, transactionalUploadRequest.Data);
            }
        }

        private async Task UploadData<T>(string transactionId, IList<T> data) where T : class
        {
            // The provider is picked from the record type T, so one generic path serves every kind
            // of record.
            var uploadProvider = UploadProviderResolver.Resolve<T>(_client);
            var request = new UploadRequest<T>(transactionId, data);
            await uploadProvider.Upload(request);
        }

        public async Task CommitDataTransactionAsync(string transactionId)
        {
            using var response = await _client.CommitDataTransactionAsync(transactionId)
                                              .ConfigureAwait(false);
            await response.EnsureSuccessStatusCodeAsync();
        }


        /// <summary>
        /// The response is disposed before the id is returned; that id is what the upload and
        /// commit calls take.
        /// </summary>
        public async Task<string> StartDataTransactionAsync()
        {
            string id;
            using (var response = await _client.StartDataTransactionAsync().ConfigureAwait(false))
            {
                await response.ResponseMessage.EnsureSuccessStatusCodeAsync();
                var dataTransaction = await response.ResponseMessage.Content.ReadAsAsync<DataTransaction>().ConfigureAwait(false);
                id = dataTransaction.Id;
            }

            return id;
        }

        /// <summary>
        /// Unlike the other calls, a failure status is reported as false instead of throwing.
        /// </summary>
        public async Task<bool> UpdateDeviceAsync(UpdateDeviceRequest request)
        {
            using var response = await _client.UpdateDeviceAsync(request).ConfigureAwait(false);
            return response.IsSuccessStatusCode;
        }

        public async Task<DownloadReplenishmentTransaction> GetReplenishmentTransactionAsync()
        {
            try
            {
                using var response = await _client.GetReplenishmentTransaction().ConfigureAwait(false);
                await response.ResponseMessage.EnsureSuccessStatusCodeAsync();
                var replenishmentTransaction = await response.ResponseMessage.Content.ReadAsAsync<ReplenishmentTransaction>().ConfigureAwait(false);
                // A transaction without an id is rejected before it is mapped to the client model.
                ThrowIf.Argument.IsNullOrWhiteSpace(replenishmentTransaction.Id, nameof(replenishmentTransaction.Id));
                return replenishmentTransaction.ToDaldetroModel();
            }
            catch (ApiException e)
            {
                // A 404 yields null, as in GetByIdAsync; other ApiExceptions are rethrown.
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw;
            }
        }

        /// <summary>
        /// Collects every line of one transaction page by page: the first request goes without a
        /// cursor, and each later one carries the NextPageCursor of the previous response. It stops
        /// early on a page with null or no data, otherwise once the response reports no next page;
        /// 1,200 lines in pages of 500 take three requests returning 500, 500 and 200.
        /// </summary>
        public async Task<List<ReplenishmentLine>> DownloadReplenishmentLinesAsync(DownloadReplenishmentRequest downloadRequest)
        {
            ThrowIf.Argument.IsNull(downloadRequest, nameof(downloadRequest));
            ThrowIf.Argument.IsNullOrWhiteSpace(downloadRequest.TransactionId, nameof(downloadRequest.TransactionId));
            ThrowIf.Argument.IsNullOrWhiteSpace(downloadRequest.HandlerId, nameof(downloadRequest.HandlerId));

            var lines = new List<ReplenishmentLine>();

            Daldetro.Bsos.Contracts.Responses.DownloadResponse<ReplenishmentLine> downloadResponse = null;
            var bsosDownloadRequest = downloadRequest.ToBsosModel();
            const int pageSize = 500; //defined in the BSOS api spec
            bsosDownloadRequest.Limit = pageSize;

            do
            {
                bsosDownloadRequest.PageCursor = downloadResponse?.NextPageCursor;
                downloadResponse = await DownloadReplenishmentsFromBsosAsync(bsosDownloadRequest);

                if (downloadResponse.Data == null || !downloadResponse.Data.Any())
                {
                    return lines;
                }

                lines.AddRange(downloadResponse.Data);
            } while (downloadResponse.HasNextPageData());

            return lines;
        }

        private async Task<Daldetro.Bsos.Contracts.Responses.DownloadResponse<ReplenishmentLine>> DownloadReplenishmentsFromBsosAsync(
            ReplenishmentDownloadRequest downloadRequest)
        {
            using var response = await _client.DownloadReplenishmentsFromBsosAsync(downloadRequest).ConfigureAwait(false);
            await response.ResponseMessage.EnsureSuccessStatusCodeAsync();
            return response.GetContent();
        }

        public async Task AcknowledgeReplenishmentTransactionAsync(DownloadReplenishmentTransaction transaction)
        {
            // Retries only when a HttpRequestException escapes the call, up to three times after
            // the first attempt, waiting 2, 4 and 8 seconds (2 raised to the retry number).
            var policy = Policy.Handle<HttpRequestException>()
                .WaitAndRetryAsync(3, retryCount => TimeSpan.FromSeconds(Math.Pow(2, retryCount)));

            // The request is built once and reused on every attempt.
            var request = new ReplenishmentAcknowledgeRequest(transaction.Id, transaction.BlockedByHandlerId);
                
            await policy.ExecuteAsync(async () =>
            {
                using var response = await _client.AcknowledgeReplenishmentTransactionAsync(request).ConfigureAwait(false);
                await response.EnsureSuccessStatusCodeAsync();
            });
        }
    }
}
