// Stand-in for the outside Dorterio SOAP service: the program's start.
// Run: dotnet run --project stubs/Dorterio -- --urls http://127.0.0.1:5080
namespace PriveRo.Stubs.Dorterio
{
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Http;
    using Microsoft.Extensions.Logging;

    public static class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Собирает приложение: SOAP-точки /api/autorization и /api/crypto, ящик SMS /sms/{guid}
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            WebApplication app = WebApplication.CreateBuilder(args).Build();
            AuthorizationService authorization = new AuthorizationService(app.Logger);
            CryptoService crypto = new CryptoService(authorization);
            app.MapPost("/api/autorization", context => Soap.Handle(context, authorization.Invoke));
            app.MapPost("/api/crypto", context => Soap.Handle(context, crypto.Invoke));
            app.MapGet("/sms/{guid}", (string guid) =>
                authorization.Sms.TryGetValue(guid, out string password) ? Results.Text(password) : Results.NotFound());
            return app;
        }
    }
}
