// Stand-in for the access service's shared contract assembly: only the members that the client
// library and the stand-in service read.
using System;

namespace Galtelix.Auth.Contracts.AccessApi
{
    public class ClientKeyResponse
    {
        public ClientKey Client { get; set; }
        public DateTime? ExpiredAt { get; set; }
    }

    public class ClientKey
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }
}
