/*
 * Links a device and reports any failure in the response, or unlinks a device by id.
 */
using System.Threading.Tasks;
using Wms.Bsos.Api.Client.Models;

namespace Wms.Bsos.Api.Client
{
    public interface IAccessApiClient
    {
        Task<LinkDeviceResponse> LinkDeviceAsync();
        Task UnlinkDeviceAsync(string id);
    }
}
