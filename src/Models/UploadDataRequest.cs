/*
 * Carries one stream per data kind plus an upload page size; a page size of zero or less falls
 * back to 500, so 0 or -3 become 500 while 200 is kept. The setter can still assign any value
 * afterwards.
 */
using System.IO;

namespace Wms.Bsos.Api.Client.Models
{
    public class UploadDataRequest
    {
        private const int DefaultUploadPageSize = 500;

        public UploadDataRequest(Stream barcodeStream, Stream productStream, Stream departmentStream, Stream usersStream, int uploadPageSize)
        {
            UploadPageSize = uploadPageSize > 0 ? uploadPageSize : DefaultUploadPageSize;
            BarcodeStream = barcodeStream;
            ProductStream = productStream;
            DepartmentStream = departmentStream;
            UsersStream = usersStream;
        }

        public int UploadPageSize { get; set; }
        public Stream BarcodeStream { get; set; }
        public Stream ProductStream { get; set; }
        public Stream DepartmentStream { get; set; }
        public Stream UsersStream { get; set; }
    }
}
