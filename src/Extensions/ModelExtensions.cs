/*
 * Copies fields between the BSOS contract types and the client's models, and tells whether a
 * download page has a successor.
 */
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Daldetro.Bsos.Contracts.Responses;
using Wms.Bsos.Api.Client.Models;

namespace Wms.Bsos.Api.Client.Extensions
{
    /// <summary>
    /// Conversions between the BSOS contracts and the client's models.
    /// </summary>
    public static class ModelExtensions
    {
        /// <summary>
        /// A null or empty cursor marks the last page; BsosStandIn, given 5 lines and a limit of 2,
        /// returns the cursors "2", "4", then null.
        /// </summary>
        public static bool HasNextPageData<T>(this DownloadResponse<T> response) =>
            !string.IsNullOrEmpty(response.NextPageCursor);

        public static DownloadReplenishmentTransaction ToDaldetroModel(this ReplenishmentTransaction transaction) =>
            new DownloadReplenishmentTransaction
            {
                Id = transaction.Id,
                BlockedByHandlerId = transaction.BlockedByHandlerId,
                DeviceId = transaction.DeviceId,
                SerialNumber = transaction.SerialNumber,
                Attribute = transaction.Attribute
            };

        /// <summary>
        /// Only the two ids are copied; Limit and PageCursor keep their defaults, 0 and null.
        /// </summary>
        public static ReplenishmentDownloadRequest ToBsosModel(this DownloadReplenishmentRequest request) =>
            new ReplenishmentDownloadRequest {TransactionId = request.TransactionId, HandlerId = request.HandlerId};
    }
}
