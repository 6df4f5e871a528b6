/*
 * Client id and secret pair read from the credential file.
 */
namespace Wms.Bsos.Api.Client.Helpers
{
    internal class AuthCredentials
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
