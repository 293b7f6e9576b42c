namespace PriveRo.Plugin.ServerConnector
{
    using System;
    using PriveRo.Plugin.ServerConnector.Clients;
    using PriveRo.Plugin.ServerConnector.Domain;
    using Microsoft.Extensions.DependencyInjection;
    using WebSocketManager;

    public static class ServicesExtensions
    {
        public static IServiceCollection AddServerConnector(this IServiceCollection services, Action<BackendHttpClientOptions> setup)
        {
            var options = new BackendHttpClientOptions();
            // setup runs immediately, and this same instance is registered.
            setup(options);
            services.AddSingleton(options);
            services.AddSingleton<BackendHttpClientsContainer>();
            services.AddSingleton<Server.ServerHandler>();
            services.AddSingleton<WebSocketConnectionManager>();
            // Scoped, unlike the rest, so each scope gets its own instance.
            services.AddScoped<UpdateService>();
            services.AddScoped<ServiceDocsSigner>();
            services.AddSingleton<DataSigner>();
            services.AddSingleton<IUpdateHttpClient, UpdateHttpClient>();
            return services;
        }
    }
}
