/*
 * Writes a JSON seed file, boots StandIn with it on a port the OS picks, then builds
 * BsosApiClientSettings from the address actually bound. xUnit runs InitializeAsync before the
 * tests and DisposeAsync after them, and App and Settings stay null until the app has started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Daldetro.Bsos.Contracts;
using Microsoft.AspNetCore.Builder;
using Stubs.Services;
using Xunit;

namespace Wms.Bsos.Api.Client.Tests
{
    /// <summary>
    /// Starts the stand-in services once on a free loopback port, seeded with three devices and
    /// one replenishment transaction of 1,201 lines; the tests that use it share the credentials
    /// file beside the library and the stand-in's state, so they run one after another.
    /// </summary>
    public class StandInFixture : IAsyncLifetime
    {
        public static readonly string KeyFile = Path.Combine(AppContext.BaseDirectory, "daldetropro-bsos-authkey.json");

        public WebApplication App { get; private set; }
        public BsosApiClientSettings Settings { get; private set; }

        public async Task InitializeAsync()
        {
            var seed = new BsosStandIn.Seed
            {
                Devices = new[] {"device-1", "device-2", "device-3"}.Select(id => new Device {Id = id, Name = id}).ToList(),
                Replenishments = new List<BsosStandIn.Replenishment>
                {
                    new BsosStandIn.Replenishment
                    {
                        Transaction = new ReplenishmentTransaction {Id = "replenishment-1", BlockedByHandlerId = "handler-1", SerialNumber = "SN-1"},
                        Lines = Enumerable.Range(1, 1201).Select(i => new ReplenishmentLine {Barcode = i.ToString(), Quantity = i}).ToList()
                    }
                }
            };
            var seedFile = Path.Combine(AppContext.BaseDirectory, "seed.json");
            // Web serializer options write camelCase property names.
            File.WriteAllText(seedFile, JsonSerializer.Serialize(seed, JsonSerializerOptions.Web));

            // Port 0 lets the OS pick a free port, and tokens issued by the app expire after 32
            // seconds.
            App = StandIn.Build(new[]
            {
                "--urls", "http://127.0.0.1:0", "--AuthKeyFile", KeyFile, "--TokenLifetimeSeconds", "32", "--SeedFile", seedFile
            });
            await App.StartAsync();
            // Urls is read after StartAsync so it holds the bound port rather than 0.
            var uri = App.Urls.First();
            Settings = new BsosApiClientSettings
            {
                GaltelixAuthApiUri = uri + "/auth", GaltelixAccessApiUri = uri + "/access", BsosApiUri = uri + "/bsos"
            };
        }

        public async Task DisposeAsync() => await App.DisposeAsync();
    }

    /// <summary>
    /// This name ties BsosApiClientTests' Collection attribute to one shared fixture instance.
    /// </summary>
    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
