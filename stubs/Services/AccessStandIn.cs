// Stand-in for the access service: trusted clients for handheld devices, kept in memory.
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Galtelix.Auth.Contracts.AccessApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Stubs.Services
{
    public class AccessStandIn
    {
        public ConcurrentDictionary<string, ClientKeyResponse> Clients { get; } = new ConcurrentDictionary<string, ClientKeyResponse>();

        public void Map(RouteGroupBuilder group)
        {
            group.MapPost("/tenants/{tenantId}/trustedclients", () =>
            {
                var client = new ClientKey {ClientId = Guid.NewGuid().ToString("N"), ClientSecret = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))};
                var response = new ClientKeyResponse {Client = client, ExpiredAt = DateTime.UtcNow.AddDays(30)};
                Clients[client.ClientId] = response;
                return Results.Json(response);
            });
            group.MapDelete("/trustedclients/{id}", (string id) => Clients.TryRemove(id, out _) ? Results.NoContent() : Results.NotFound());
        }
    }
}
