/*
 * Registers X509CertificateService in the service collection as scoped, so it resolves as
 * IX509Service or as the concrete class, and returns the same collection for chaining.
 */
using Microsoft.Extensions.DependencyInjection;
using PriveRo.Cryptography.Abstractions;
using PriveRo.Cryptography.Services;

namespace PriveRo.Cryptography
{
    public static class Cryptography
    {
        public static IServiceCollection AddCryptography(this IServiceCollection services)
        {
            services.AddScoped<IX509Service, X509CertificateService>();
            services.AddScoped<X509CertificateService>();
            return services;
        }
    }

}
