// Stand-in for the OpenID auth service: a discovery document with an empty key set, and a token
// endpoint for the client-credentials grant that accepts only the client of its key file.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace Stubs.Services
{
    public class AuthStandIn
    {
        private readonly SymmetricSecurityKey _key = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly int _tokenLifetimeSeconds;

        public AuthStandIn(IConfiguration config)
        {
            using var keyFile = JsonDocument.Parse(File.ReadAllText(config["AuthKeyFile"] ?? "daldetropro-bsos-authkey.json"));
            _clientId = keyFile.RootElement.GetProperty("ClientId").GetString();
            _clientSecret = keyFile.RootElement.GetProperty("ClientSecret").GetString();
            _tokenLifetimeSeconds = config.GetValue("TokenLifetimeSeconds", 3600);
        }

        public void Map(RouteGroupBuilder group)
        {
            group.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
            {
                var issuer = Issuer(request);
                return Results.Json(new {issuer, token_endpoint = issuer + "/connect/token", jwks_uri = issuer + "/jwks"});
            });
            // Unlike an OpenID provider, whose jwks document holds the keys that verify its
            // tokens, this one signs with an HMAC key kept in memory, so only IsAuthorizedAsync
            // can check its tokens.
            group.MapGet("/jwks", () => Results.Json(new {keys = Array.Empty<object>()}));
            group.MapPost("/connect/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var (id, secret) = ((string)form["client_id"], (string)form["client_secret"]);
                var header = request.Headers.Authorization.ToString();
                if (header.StartsWith("Basic "))
                {
                    var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header[6..])).Split(':', 2);
                    (id, secret) = (Uri.UnescapeDataString(pair[0]), Uri.UnescapeDataString(pair[1]));
                }

                if (form["grant_type"] != "client_credentials")
                    return Results.Json(new {error = "unsupported_grant_type"}, statusCode: 400);
                if (id != _clientId || secret != _clientSecret)
                    return Results.Json(new {error = "invalid_client"}, statusCode: 401);

                var token = new JwtSecurityToken(Issuer(request), claims: new[] {new Claim("jti", Guid.NewGuid().ToString())},
                    expires: DateTime.UtcNow.AddSeconds(_tokenLifetimeSeconds),
                    signingCredentials: new SigningCredentials(_key, SecurityAlgorithms.HmacSha256));
                return Results.Json(new
                {
                    access_token = new JwtSecurityTokenHandler().WriteToken(token),
                    token_type = "Bearer",
                    expires_in = _tokenLifetimeSeconds
                });
            });
        }

        /// <summary>
        /// True for a bearer token that this stand-in issued and that has not expired.
        /// </summary>
        public async Task<bool> IsAuthorizedAsync(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ")) return false;

            // Clock skew is zero, whereas TokenValidationParameters defaults to five minutes, so a
            // token is refused the moment it expires.
            var result = await new JsonWebTokenHandler().ValidateTokenAsync(header[7..], new TokenValidationParameters
            {
                ValidateIssuer = false, ValidateAudience = false, IssuerSigningKey = _key, ClockSkew = TimeSpan.Zero
            });
            return result.IsValid;
        }

        private static string Issuer(HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}/auth";
    }
}
