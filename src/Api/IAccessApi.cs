using System.Net.Http;
using System.Threading.Tasks;
using Galtelix.Auth.Contracts.AccessApi;
using RestEase;

namespace Wms.Bsos.Api.Client.Api
{
    /// <summary>
    /// Routes of the access service. The Authorization header marks every request for
    /// CustomHttpClientHandler, which fills in the token. The client checks the status itself.
    /// </summary>
    [Header("Authorization", "Bearer")]
    [AllowAnyStatusCode]
    public interface IAccessApi
    {
        [Post("tenants/{tenantId}/trustedclients")]
        Task<Response<ClientKeyResponse>> CreateDaldetroClient([Path] string tenantId);

        [Delete("trustedclients/{id}")]
        Task<HttpResponseMessage> DeleteTrustedClient([Path] string id);
    }
}
