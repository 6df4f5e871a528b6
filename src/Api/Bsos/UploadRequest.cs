using System.Collections.Generic;

namespace Wms.Bsos.Api.Client.Api.Bsos
{
    /// <summary>
    /// One page of master data for a data transaction.
    /// </summary>
    public class UploadRequest<T> where T : class
    {
        public UploadRequest(string transactionId, IList<T> data)
        {
            TransactionId = transactionId;
            Data = data;
        }

        public string TransactionId { get; }
        public IList<T> Data { get; }
    }
}
