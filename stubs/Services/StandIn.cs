// Stand-in program for the auth, access and BSOS services: one minimal API with in-memory state,
// listening where its --urls setting says.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Stubs.Services
{
    public static class StandIn
    {
        public static void Main(string[] args) => Build(args).Run();

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.AddSingleton<AuthStandIn>().AddSingleton<AccessStandIn>().AddSingleton<BsosStandIn>();
            var app = builder.Build();

            var auth = app.Services.GetRequiredService<AuthStandIn>();
            auth.Map(app.MapGroup("/auth"));
            RouteGroupBuilder Authorized(string prefix) => app.MapGroup(prefix).AddEndpointFilter(
                async (context, next) => await auth.IsAuthorizedAsync(context.HttpContext.Request) ? await next(context) : Results.Unauthorized());
            app.Services.GetRequiredService<AccessStandIn>().Map(Authorized("/access"));
            app.Services.GetRequiredService<BsosStandIn>().Map(Authorized("/bsos"));
            return app;
        }
    }
}
