using Microsoft.Extensions.DependencyInjection;
using System;

namespace PriveRo.Utils.Configuration.ClientSystem
{
    /// <summary>
    /// Класс ClientSettingsDomain.
    /// </summary>
    public static class ClientSettingsDomain
    {
        /// <summary>
        /// Добавляет конфигурацию клиентской системы в проект PriveRo.
        /// </summary>
        /// <param name="services">Сервис-коллекция(services).</param>
        /// <param name="setup">Настройки/параметры для конфигурации.</param>
        ///
        /// <returns>Сервис-коллекция(services) для дальнейшего создания цепочки вызовов методов.</returns>
        public static IServiceCollection AddClientSettings(
            this IServiceCollection services,
            Action<ClientSystemOptions> setup)
        {
            var options = new ClientSystemOptions();
            // A null setup is skipped, so options keep constructor defaults, including a non-null
            // BrandOptions.
            setup?.Invoke(options);

            // Setup runs once at registration; every consumer receives this same instance.
            services.AddSingleton(options);

            return services;
        }
    }
}
