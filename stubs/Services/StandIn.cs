// Stand-in program for the auth, access and BSOS services: one minimal API with in-memory state,
// listening where its --urls setting says.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Stubs.Services
{
    public static class StandIn
    {
        public static void Main(string[] args) => Build(args).Run();

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSingleton<AuthStandIn>().AddSingleton<AccessStandIn>();
            var app = builder.Build();

            var auth = app.Services.GetRequiredService<AuthStandIn>();
            auth.Map(app.MapGroup("/auth"));
            app.Services.GetRequiredService<AccessStandIn>().Map(app.MapGroup("/access").AddEndpointFilter(
                async (context, next) => await auth.IsAuthorizedAsync(context.HttpContext.Request) ? await next(context) : Results.Unauthorized()));
            return app;
        }
    }
}
