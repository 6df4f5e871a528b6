/*
 * Names the transaction and handler to download replenishment lines for.
 */
namespace Wms.Bsos.Api.Client.Models
{
    public class DownloadReplenishmentRequest
    {
        public string TransactionId { get; set; }
        public string HandlerId { get; set; }
    }
}
