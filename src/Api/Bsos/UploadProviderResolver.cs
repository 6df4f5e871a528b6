/*
 * Maps a master-data element type to its IBsosApi upload method and wraps that method in an
 * UploadProvider, whose Upload sends one page (the transaction id with its items) through it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Daldetro.Bsos.Contracts;

namespace Wms.Bsos.Api.Client.Api.Bsos
{
    /// <summary>
    /// Picks the upload route of the element type; each master-data type has its own.
    /// </summary>
    public static class UploadProviderResolver
    {
        public static UploadProvider<T> Resolve<T>(IBsosApi api) where T : class
        {
            // Types are compared exactly, so a subclass of Barcode finds no route; for T = Product
            // the delegate built is Func<string, IList<Product>, Task>, which is why the cast
            // below succeeds.
            Delegate upload = typeof(T) == typeof(Barcode) ? new Func<string, IList<Barcode>, Task>(api.UploadBarcodesAsync)
                : typeof(T) == typeof(Product) ? new Func<string, IList<Product>, Task>(api.UploadProductsAsync)
                : typeof(T) == typeof(Department) ? new Func<string, IList<Department>, Task>(api.UploadDepartmentsAsync)
                : typeof(T) == typeof(User) ? new Func<string, IList<User>, Task>(api.UploadUsersAsync)
                : null;

            if (upload == null)
            {
                throw new NotSupportedException($"No upload route for {typeof(T).Name}.");
            }

            return new UploadProvider<T>((Func<string, IList<T>, Task>)upload);
        }
    }

    public class UploadProvider<T> where T : class
    {
        private readonly Func<string, IList<T>, Task> _upload;

        public UploadProvider(Func<string, IList<T>, Task> upload)
        {
            _upload = upload;
        }

        public Task Upload(UploadRequest<T> request) => _upload(request.TransactionId, request.Data);
    }
}
