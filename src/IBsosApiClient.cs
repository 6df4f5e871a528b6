/*
 * Client-side operations on the BSOS service: devices, data transactions and replenishments. A
 * data transaction runs StartDataTransactionAsync, then TransactionalUploadAsync for each element
 * type with the returned id, then CommitDataTransactionAsync. A replenishment transaction is
 * fetched, its lines are downloaded, and then it is acknowledged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Wms.Bsos.Api.Client.Models;

namespace Wms.Bsos.Api.Client
{
    public interface IBsosApiClient
    {
        Task<Device> GetByIdAsync(string id);
        Task<List<Device>> GetDevicesAsync();
        Task<bool> UnlinkDeviceAsync(string deviceId);
        Task TransactionalUploadAsync<T>(string transactionId, TransactionalUploadRequest<T> transactionalUploadRequest) where T : class;
        Task CommitDataTransactionAsync(string transactionId);
        Task<string> StartDataTransactionAsync();
        Task<bool> UpdateDeviceAsync(UpdateDeviceRequest request);
        Task<DownloadReplenishmentTransaction> GetReplenishmentTransactionAsync();
        Task<List<ReplenishmentLine>> DownloadReplenishmentLinesAsync(DownloadReplenishmentRequest downloadRequest);
        Task AcknowledgeReplenishmentTransactionAsync(DownloadReplenishmentTransaction transaction);
    }
}
