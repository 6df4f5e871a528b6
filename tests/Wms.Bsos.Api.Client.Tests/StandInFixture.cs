using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Stubs.Services;
using Xunit;

namespace Wms.Bsos.Api.Client.Tests
{
    /// <summary>
    /// Starts the stand-in services once on a free loopback port; the tests that use it share
    /// the credentials file beside the library, so they run one after another.
    /// </summary>
    public class StandInFixture : IAsyncLifetime
    {
        public static readonly string KeyFile = Path.Combine(AppContext.BaseDirectory, "daldetropro-bsos-authkey.json");

        public WebApplication App { get; private set; }
        public BsosApiClientSettings Settings { get; private set; }

        public async Task InitializeAsync()
        {
            App = StandIn.Build(new[] {"--urls", "http://127.0.0.1:0", "--AuthKeyFile", KeyFile, "--TokenLifetimeSeconds", "32"});
            await App.StartAsync();
            var uri = App.Urls.First();
            Settings = new BsosApiClientSettings
            {
                GaltelixAuthApiUri = uri + "/auth", GaltelixAccessApiUri = uri + "/access", BsosApiUri = uri + "/bsos"
            };
        }

        public async Task DisposeAsync() => await App.DisposeAsync();
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
