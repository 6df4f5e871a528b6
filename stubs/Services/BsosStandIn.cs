// Stand-in for the BSOS service: devices, master data uploaded in data transactions, and
// replenishment transactions, all in memory; devices and replenishments come from a seed file.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Daldetro.Bsos.Contracts;
using Daldetro.Bsos.Contracts.Requests;
using Daldetro.Bsos.Contracts.Responses;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;

namespace Stubs.Services
{
    public class BsosStandIn
    {
        public ConcurrentDictionary<string, Device> Devices { get; }
        public List<Replenishment> Replenishments { get; }

        /// <summary>
        /// Pages per upload route of each open data transaction.
        /// </summary>
        public ConcurrentDictionary<string, ConcurrentDictionary<string, List<IList>>> DataTransactions { get; } =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, List<IList>>>();

        /// <summary>
        /// The pages of the last committed data transaction, per upload route.
        /// </summary>
        public IDictionary<string, List<IList>> MasterData { get; private set; } = new Dictionary<string, List<IList>>();

        public BsosStandIn(IConfiguration config)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(config["SeedFile"] ?? "seed.json"), JsonSerializerOptions.Web);
            Devices = new ConcurrentDictionary<string, Device>(seed.Devices.ToDictionary(d => d.Id));
            Replenishments = seed.Replenishments;
        }

        public void Map(RouteGroupBuilder group)
        {
            group.MapGet("/devices/{id}", (string id) => Devices.TryGetValue(id, out var device) ? Results.Json(device) : Results.NotFound());
            group.MapGet("/devices", () => Results.Json(Devices.Values.OrderBy(d => d.Id)));
            group.MapPut("/devices", (UpdateDeviceRequest request) =>
            {
                if (!Devices.TryGetValue(request.Id ?? "", out var device)) return Results.NotFound();
                device.Name = request.Name;
                return Results.NoContent();
            });
            group.MapDelete("/devices/{id}", (string id) => Devices.TryRemove(id, out _) ? Results.NoContent() : Results.NotFound());

            group.MapPost("/datatransactions", () =>
            {
                var transaction = new DataTransaction {Id = Guid.NewGuid().ToString("N")};
                DataTransactions[transaction.Id] = new ConcurrentDictionary<string, List<IList>>();
                return Results.Json(transaction);
            });
            MapUpload<Barcode>(group, "barcodes");
            MapUpload<Product>(group, "products");
            MapUpload<Department>(group, "departments");
            MapUpload<User>(group, "users");
            group.MapPost("/datatransactions/{id}/commit", (string id) =>
            {
                if (!DataTransactions.TryRemove(id, out var pages)) return Results.NotFound();
                MasterData = pages;
                foreach (var (route, list) in pages)
                    Console.WriteLine($"Committed {route}: {list.Sum(p => p.Count)} items in {list.Count} pages");
                return Results.NoContent();
            });

            group.MapGet("/replenishments/waiting", () =>
            {
                var waiting = Replenishments.FirstOrDefault(r => !r.Acknowledged);
                return waiting == null ? Results.NotFound() : Results.Json(waiting.Transaction);
            });
            group.MapPost("/replenishments/download", (ReplenishmentDownloadRequest request) =>
            {
                var replenishment = Replenishments.FirstOrDefault(r => r.Transaction.Id == request.TransactionId);
                if (replenishment == null) return Results.NotFound();
                var start = int.Parse(request.PageCursor ?? "0");
                var end = start + request.Limit;
                return Results.Json(new DownloadResponse<ReplenishmentLine>
                {
                    Data = replenishment.Lines.Skip(start).Take(request.Limit).ToList(),
                    NextPageCursor = end < replenishment.Lines.Count ? end.ToString() : null
                });
            });
            group.MapPost("/replenishments/acknowledge", (ReplenishmentAcknowledgeRequest request) =>
            {
                var replenishment = Replenishments.FirstOrDefault(r => r.Transaction.Id == request.TransactionId);
                if (replenishment == null) return Results.NotFound();
                replenishment.Acknowledged = true;
                return Results.NoContent();
            });
        }

        private void MapUpload<T>(RouteGroupBuilder group, string route) =>
            group.MapPost($"/datatransactions/{{id}}/{route}", (string id, List<T> page) =>
            {
                if (!DataTransactions.TryGetValue(id, out var pages)) return Results.NotFound();
                lock (pages) pages.GetOrAdd(route, _ => new List<IList>()).Add(page);
                return Results.NoContent();
            });

        public class Seed
        {
            public List<Device> Devices { get; set; }
            public List<Replenishment> Replenishments { get; set; }
        }

        public class Replenishment
        {
            public ReplenishmentTransaction Transaction { get; set; }
            public List<ReplenishmentLine> Lines { get; set; }
            public bool Acknowledged { get; set; }
        }
    }
}
