using System;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using PriveRo.Cryptography;
using PriveRo.Plugin.BrowserExtension;
using PriveRo.Plugin.Crypto;
using PriveRo.Plugin.Crypto.Interfaces;
using PriveRo.Plugin.ServerConnector;
using PriveRo.Plugin.ServerConnector.Clients;
using PriveRo.Plugin.ServerConnector.Domain;
using PriveRo.Plugin.ServerConnector.Server;
using PriveRo.Utils.Configuration;
using PriveRo.Utils.Zip;
using PriveRo.Utils.Zip.Microsoft;
using WebSocketManager;

namespace PriveRo.Plugin
{
    public class Program
    {
        private const string AppName = "Plugin";

        public static void Main(string[] args)
        {
            // Code-page encodings are unavailable in .NET Core until this provider is registered,
            // so registration must come before any code that reads or writes them.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            CertificateConfigurator.InstallCert(AppName);

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = SettingsConfigurator.GetCurrentDirectory() });
            builder.Services.AddControllers();
            builder.Services.AddServerConnector(options => builder.Configuration.Bind(options));
            builder.Services.AddMicrosoftZip();
            builder.Services.AddCryptography();
            builder.Services.AddSingleton<ConnectionManagersContainer>();
            builder.Services.AddSingleton<IPluginCryptoService, PluginCryptoService>();

            var app = builder.Build();
            app.UseWebSockets();
            app.MapWebSocketManager("/plugin", app.Services.GetRequiredService<ServerHandler>());
            app.MapControllerRoute("default", "{controller}/{action}");

            using (var scope = app.Services.CreateScope())
            {
                new FireFox(scope.ServiceProvider.GetRequiredService<IZipService>()).SetupAutoConfigFiles();
            }

            // Falls back to one minute when TimerInterval is not configured.
            var interval = builder.Configuration.GetValue("TimerInterval", TimeSpan.FromMinutes(1));
            // The timer fires at once and then every interval. The using keeps it referenced and
            // stops it once app.Run returns on shutdown. Each tick returns at its first await, so
            // a slow run never delays the next tick and runs may overlap.
            using (new Timer(_ => RunPeriodicTasks(app.Services), null, TimeSpan.Zero, interval))
            {
                app.Run();
            }
        }

        /// <summary>
        /// Проверка обновлений, подпись служебных документов и восстановление сокет-соединений с серверами
        /// </summary>
        private static async void RunPeriodicTasks(IServiceProvider services)
        {
            // An exception escaping an async void method ends the process, so each step catches
            // its own errors, and a failure in one step does not skip the later ones.
            var logger = services.GetRequiredService<ILogger<Program>>();
            using (var scope = services.CreateScope())
            {
                try
                {
                    await scope.ServiceProvider.GetRequiredService<UpdateService>().CheckUpdates();
                }
                catch (Exception e)
                {
                    logger.LogError($"Ошибка обновления плагина: {e.Message}");
                }

                try
                {
                    await scope.ServiceProvider.GetRequiredService<ServiceDocsSigner>().SignServiceFiles();
                }
                catch (Exception e)
                {
                    logger.LogError($"Ошибка подписи служебных файлов: {e.Message}");
                }
            }

            // One host failing to connect does not stop reconnection of the others.
            foreach (var manager in services.GetRequiredService<ConnectionManagersContainer>().Managers)
            {
                try
                {
                    manager.EnsureSocketConnected();
                }
                catch (Exception e)
                {
                    logger.LogError($"Ошибка подключения к хосту {manager.Host}: {e.Message}");
                }
            }
        }
    }
}
