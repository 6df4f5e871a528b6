/*
 * Holds the three base URIs that the client classes read through IApiConfig.
 */
namespace Wms.Bsos.Api.Client
{
    public class BsosApiClientSettings : IApiConfig
    {
        public string GaltelixAuthApiUri { get; set; }
        public string GaltelixAccessApiUri { get; set; }
        public string BsosApiUri { get; set; }
    }
}
