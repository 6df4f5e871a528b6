/*
 * Buffers records of one type into pages for upload: Add appends and counts, IsPageFull reports
 * when the count reaches UploadPageSize, and Reset empties both before the next page. Instances
 * come only from CreateInstance, which also attaches the source stream the uploader reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Wms.Bsos.Api.Client
{
    public class TransactionalUploadRequest<T> where T : class
    {
        internal Stream DataStream;
        public readonly int UploadPageSize;

        public static TransactionalUploadRequest<T> CreateInstance(Stream stream, int uploadPageSize)
        {
            return new TransactionalUploadRequest<T>(uploadPageSize)
            {
                DataStream = stream
            };
        }

        private int _counter;

        public List<T> Data { get; } = new List<T>();

        private TransactionalUploadRequest(int uploadPageSize)
        {
            UploadPageSize = uploadPageSize;
        }
    
        public void Add(T entity)
        {
            Data.Add(entity);
            AddOne();
        }

        /// <summary>
        /// With a page size of zero or less, every record fills a page by itself.
        /// </summary>
        public bool IsPageFull()
        {
            return _counter >= UploadPageSize;
        }

        public bool HasData()
        {
            return Data.Any();
        }

        private void AddOne()
        {
            _counter++;
        }

        public void Reset()
        {
            Data.Clear();
            _counter = 0;
        }
    }
}
