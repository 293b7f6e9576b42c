/*
 * Creates one ApplicationOptions, lets the optional setup delegate fill it (null leaves the
 * defaults), and registers that instance as a singleton, returning the collection for chaining.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace PriveRo.Utils.Configuration.Application
{
    public static class ApplicationSettingsDomain
    {
        public static IServiceCollection AddApplicationSettings(
            this IServiceCollection services,
            Action<ApplicationOptions> setup)
        {
            var options = new ApplicationOptions();
            setup?.Invoke(options);

            services.AddSingleton(options);

            return services;
        }
    }
}
