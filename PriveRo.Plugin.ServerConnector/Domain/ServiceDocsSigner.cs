namespace PriveRo.Plugin.ServerConnector.Domain
{
    using PriveRo.Data;
    using PriveRo.Data.Api;
    using PriveRo.Plugin.Crypto;
    using PriveRo.Plugin.ServerConnector.Clients;
    using PriveRo.Utils.Extensions;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Подпись готовых пакетов диктовками для последующей отправки на сервер
    /// </summary>
    public class ServiceDocsSigner
    {
        private readonly BackendHttpClientsContainer _backendHttpClientsContainer;
        private readonly ILogger<ServiceDocsSigner> _logger;

        public ServiceDocsSigner(BackendHttpClientsContainer backendHttpClientsContainer, ILogger<ServiceDocsSigner> logger)
        {
            _backendHttpClientsContainer = backendHttpClientsContainer;
            _logger = logger;
        }

        /// <summary>
        /// Подписать служебные файлы и отправить на сервер, с которого они запрошены
        /// </summary>
        public async Task SignServiceFiles()
        {
            var tempFolder = Path.GetTempPath();
            // Only hosts with a session are asked. A failure on one host is logged and the loop
            // moves on to the next.
            foreach (var client in _backendHttpClientsContainer.ClientsList.Where(c => c.Cookie != null))
            {
                try
                {
                    var files = await client.GetServiceDocumentsForSign();
                    List<FileSignModel> signs = new List<FileSignModel>();
                    foreach (var file in files)
                    {
                        // Named by file guid in the temp folder and deleted right after signing.
                        var path = Path.Combine(tempFolder, file.PackageFile.FileGuid.ToString());
                        File.WriteAllBytes(path, file.PackageFile.Content);
                        Stream streamSign;
                        try
                        {
                            // ProviderId.Value throws when ProviderId is null, which drops the
                            // whole batch for this host.
                            if (Constants.TokenProviders.Contains(file.ProviderId.Value))
                            {
                                streamSign = new BaseTokenCrypt().GetDataSignature(path, file.Skid);
                            }
                            else
                            {
                                streamSign = new CryptoFacade().SignFile(path, file.Skid);
                            }
                        }
                        finally
                        {
                            File.Delete(path);
                        }

                        // Any exception in this loop skips the import for this host, so its signs
                        // are sent all together or not at all.
                        using (streamSign)
                        {
                            signs.Add(new FileSignModel(file.PackageFile.FileGuid, streamSign.GetData().Result.ToBase64()));
                        }
                    }

                    // Nothing is posted when the server returned no documents.
                    if (files.Count > 0)
                    {
                        await client.ImportServiceFileSigns(signs);
                    }
                }
                catch (Exception exc)
                {
                    _logger.LogError($"Ошибка подписи служебных файлов для хоста {client.Host}:{Environment.NewLine}{exc.Message}{Environment.NewLine}{exc.InnerException}");
                }
            }
        }
    }
}
