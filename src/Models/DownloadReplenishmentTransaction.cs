/*
 * Client model of a replenishment transaction; its Id and BlockedByHandlerId make up the
 * acknowledge request.
 */
namespace Wms.Bsos.Api.Client.Models
{
    public class DownloadReplenishmentTransaction
    {
        public string Id { get; set; }
        public string BlockedByHandlerId  { get; set; }
        public string DeviceId { get; set; }
        public string SerialNumber { get; set; }
        public string Attribute { get; set; }
    }
}
