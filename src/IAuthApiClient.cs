/*
 * Yields a bearer token, which the tests expect to be reused until near expiry.
 */
using System.Threading.Tasks;

namespace Wms.Bsos.Api.Client
{
    public interface IAuthApiClient
    {
        Task<string> AuthenticateAsync();
    }
}
