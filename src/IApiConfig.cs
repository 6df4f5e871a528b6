/*
 * Base URIs of the auth, access and BSOS services.
 */
namespace Wms.Bsos.Api.Client
{
    public interface IApiConfig
    {
        string GaltelixAuthApiUri { get; }
        string GaltelixAccessApiUri { get; }
        string BsosApiUri { get; }
    }
}
