using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Daldetro.Bsos.Contracts.Responses;
using RestEase;

namespace Wms.Bsos.Api.Client.Api
{
    /// <summary>
    /// Routes of the BSOS service. The Authorization header marks every request for
    /// CustomHttpClientHandler, which fills in the token.
    /// </summary>
    [Header("Authorization", "Bearer")]
    public interface IBsosApi
    {
        [Get("devices/{id}")]
        Task<Response<Device>> GetDeviceByIdAsync([Path] string id);

        [Get("devices")]
        Task<Response<List<Device>>> GetDevicesAsync();

        [Put("devices")]
        [AllowAnyStatusCode]
        Task<HttpResponseMessage> UpdateDeviceAsync([Body] UpdateDeviceRequest request);

        [Delete("devices/{deviceId}")]
        Task<HttpResponseMessage> UnlinkDeviceAsync([Path] string deviceId);

        [Post("datatransactions")]
        Task<Response<DataTransaction>> StartDataTransactionAsync();

        [Post("datatransactions/{transactionId}/commit")]
        Task<HttpResponseMessage> CommitDataTransactionAsync([Path] string transactionId);

        [Post("datatransactions/{transactionId}/barcodes")]
        Task UploadBarcodesAsync([Path] string transactionId, [Body] IList<Barcode> data);

        [Post("datatransactions/{transactionId}/products")]
        Task UploadProductsAsync([Path] string transactionId, [Body] IList<Product> data);

        [Post("datatransactions/{transactionId}/departments")]
        Task UploadDepartmentsAsync([Path] string transactionId, [Body] IList<Department> data);

        [Post("datatransactions/{transactionId}/users")]
        Task UploadUsersAsync([Path] string transactionId, [Body] IList<User> data);

        [Get("replenishments/waiting")]
        Task<Response<ReplenishmentTransaction>> GetReplenishmentTransaction();

        [Post("replenishments/download")]
        Task<Response<DownloadResponse<ReplenishmentLine>>> DownloadReplenishmentsFromBsosAsync([Body] ReplenishmentDownloadRequest request);

        [Post("replenishments/acknowledge")]
        Task<HttpResponseMessage> AcknowledgeReplenishmentTransactionAsync([Body] ReplenishmentAcknowledgeRequest request);
    }
}
