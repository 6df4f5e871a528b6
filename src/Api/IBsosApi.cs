/*
 * Each method binds one HTTP route of the BSOS service, relative to its base address: devices
 * looked up, listed, renamed and removed; data transactions started, filled page by page per
 * master-data type and committed; and the waiting replenishment transaction, its paged line
 * download and its acknowledgement.
 */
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
    /// CustomHttpClientHandler, which fills in the token. Calls whose status the client checks
    /// itself allow any status code; the others throw ApiException on a non-success status.
    /// </summary>
    [Header("Authorization", "Bearer")]
    public interface IBsosApi
    {
        [Get("devices/{id}")]
        Task<Response<Device>> GetDeviceByIdAsync([Path] string id);

        [Get("devices")]
        [AllowAnyStatusCode]
        Task<Response<List<Device>>> GetDevicesAsync();

        [Put("devices")]
        [AllowAnyStatusCode]
        Task<HttpResponseMessage> UpdateDeviceAsync([Body] UpdateDeviceRequest request);

        [Delete("devices/{deviceId}")]
        [AllowAnyStatusCode]
        Task<HttpResponseMessage> UnlinkDeviceAsync([Path] string deviceId);

        /// <summary>
        /// The Id of the returned DataTransaction goes into the path of the upload and commit
        /// routes below.
        /// </summary>
        [Post("datatransactions")]
        [AllowAnyStatusCode]
        Task<Response<DataTransaction>> StartDataTransactionAsync();

        [Post("datatransactions/{transactionId}/commit")]
        [AllowAnyStatusCode]
        Task<HttpResponseMessage> CommitDataTransactionAsync([Path] string transactionId);

        /// <summary>
        /// UploadProviderResolver binds these four upload methods by element type; each takes one
        /// page of items as its body.
        /// </summary>
        [Post("datatransactions/{transactionId}/barcodes")]
        Task UploadBarcodesAsync([Path] string transactionId, [Body] IList<Barcode> data);

        [Post("datatransactions/{transactionId}/products")]
        Task UploadProductsAsync([Path] string transactionId, [Body] IList<Product> data);

        [Post("datatransactions/{transactionId}/departments")]
        Task UploadDepartmentsAsync([Path] string transactionId, [Body] IList<Department> data);

        [Post("datatransactions/{transactionId}/users")]
        Task UploadUsersAsync([Path] string transactionId, [Body] IList<User> data);

        /// <summary>
        /// BsosStandIn answers 404 when nothing waits; because this call lacks AllowAnyStatusCode,
        /// that 404 raises ApiException.
        /// </summary>
        [Get("replenishments/waiting")]
        Task<Response<ReplenishmentTransaction>> GetReplenishmentTransaction();

        /// <summary>
        /// The request's Limit and PageCursor choose the page; a non-empty NextPageCursor in the
        /// response marks that more pages follow, as HasNextPageData checks.
        /// </summary>
        [Post("replenishments/download")]
        [AllowAnyStatusCode]
        Task<Response<DownloadResponse<ReplenishmentLine>>> DownloadReplenishmentsFromBsosAsync([Body] ReplenishmentDownloadRequest request);

        [Post("replenishments/acknowledge")]
        [AllowAnyStatusCode]
        Task<HttpResponseMessage> AcknowledgeReplenishmentTransactionAsync([Body] ReplenishmentAcknowledgeRequest request);
    }
}
