// Stand-in for the BSOS service's shared contract assembly: only the members that the client
// library and the stand-in service read.
using System.Collections.Generic;

namespace Daldetro.Bsos.Contracts
{
    public class Device
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class Barcode
    {
        public string Code { get; set; }
        public string ProductId { get; set; }
    }

    public class Department
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class Product
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class User
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class ReplenishmentLine
    {
        public string Barcode { get; set; }
        public int Quantity { get; set; }
    }

    public class ReplenishmentTransaction
    {
        public string Id { get; set; }
        public string BlockedByHandlerId { get; set; }
        public string DeviceId { get; set; }
        public string SerialNumber { get; set; }
        public string Attribute { get; set; }
    }

    public class DataTransaction
    {
        public string Id { get; set; }
    }
}

namespace Daldetro.Bsos.Contracts.Requests
{
    public class UpdateDeviceRequest
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class ReplenishmentDownloadRequest
    {
        public string TransactionId { get; set; }
        public string HandlerId { get; set; }
        public int Limit { get; set; }
        public string PageCursor { get; set; }
    }

    public class ReplenishmentAcknowledgeRequest
    {
        public ReplenishmentAcknowledgeRequest(string transactionId, string handlerId)
        {
            TransactionId = transactionId;
            HandlerId = handlerId;
        }

        public string TransactionId { get; }
        public string HandlerId { get; }
    }
}

namespace Daldetro.Bsos.Contracts.Responses
{
    public class DownloadResponse<T>
    {
        public List<T> Data { get; set; }
        public string NextPageCursor { get; set; }
    }
}
