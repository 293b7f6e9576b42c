/*
 * Installs two certificates named under SslSettings in appsettings.json: the root one into the
 * Root store and the SSL one into the My store, each tried machine-wide before per-user.
 */
using Microsoft.Extensions.Configuration;

using System.IO;
using System.Security.Cryptography.X509Certificates;

using PriveRo.Cryptography.Services;

namespace PriveRo.Utils.Configuration
{
    /// <summary>
    /// Класс содержит методы для добавления и активации сертификатов в системе.
    /// </summary>
    public static class CertificateConfigurator
    {
        /// <summary>
        /// Добавляет сертификат в хранилище LocalMachine или CurrentUser.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        public static void InstallCert(string appName, bool callConfigure = true)
        {
            // Only the global settings file in the entry assembly's folder is read; if it is
            // absent, every lookup returns null.
            IConfigurationRoot configuration = new ConfigurationBuilder()
                .SetBasePath(SettingsConfigurator.GetCurrentDirectory())
                .AddJsonFile(SettingsConfigurator.GlobalSettingsFileName, optional: true)
                .Build();

            AddCertToStore(configuration, "RootCertName", StoreName.Root);
            AddCertToStore(configuration, "SslCertName", StoreName.My);
        }

        public static void AddCertToStore(IConfigurationRoot configuration, string certName, StoreName storeName)
        {
            string certPath = configuration[$"SslSettings:{certName}"];
            // Example: RootCertName = root.cer resolves to Cert/root.cer under the assembly
            // folder; a null name makes Path.Combine throw.
            string path = Path.Combine(SettingsConfigurator.GetCurrentDirectory(), "Cert", certPath);

            // If adding to LocalMachine reports failure, the CurrentUser store is tried instead;
            // that second result is not checked.
            if (!X509CertificateService.AddCert(path, storeName, StoreLocation.LocalMachine, true))
            {
                X509CertificateService.AddCert(path, storeName, StoreLocation.CurrentUser, false);
            }

        }
    }
}
