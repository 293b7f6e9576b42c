namespace PriveRo.Plugin.ServerConnector.Domain
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading.Tasks;
    using PriveRo.Plugin.ServerConnector.Clients;
    using PriveRo.Utils.Zip;
    using Microsoft.Extensions.Logging;

    public class UpdateService
    {
        private readonly IUpdateHttpClient _httpClient;
        private readonly IZipService _zipService;
        private readonly ILogger<UpdateService> _logger;

        public UpdateService(IUpdateHttpClient httpClient, IZipService zipService, ILogger<UpdateService> logger)
        {
            _httpClient = httpClient;
            _zipService = zipService;
            _logger = logger;
        }

        public async Task CheckUpdates()
        {
            var currentVersion = Assembly.GetEntryAssembly().GetName().Version;
            var newestVersion = await _httpClient.CheckUpdates(currentVersion);
            // Updates only when the server reports a newer version. An equal, older or null answer
            // does nothing, since any Version compares greater than null.
            if (currentVersion.CompareTo(newestVersion) < 0)
            {
                _logger.LogInformation($"Обнаружена новая версия плагина - {newestVersion}");
                var updatePackagePath = await DownloadPackage(newestVersion);
                _logger.LogInformation("Новая версия плагина скачана");
                var decompressPackgePath = await DecompressPackage(updatePackagePath);
                _logger.LogInformation("Новая версия плагина распакована");
                // The installer must sit at the root of the package.
                var installerPath = Path.Combine(
                    decompressPackgePath, "PriveRo.Plugin.UpdateInstaller.exe");
                // Does not return: the process exits so the installer can overwrite its files.
                RunInstaller(installerPath);
            }
        }

        private async Task<string> DownloadPackage(Version version)
        {
            var packageFile = await _httpClient.GetPluginPackage(version);
            // Always temp\Plugin.zip, overwritten by each download.
            var path = Path.Combine(Path.GetTempPath(), packageFile.Name);
            using (var file = File.Create(path))
            {
                await packageFile.ContentStream.CopyToAsync(file);
            }

            return path;
        }

        private async Task<string> DecompressPackage(string archivePath)
        {
            // Example: temp\Plugin.zip is extracted to temp\Plugin.
            var destinationPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(archivePath));
            if (Directory.Exists(destinationPath))
            {
                // Cleared first, so files left from an earlier package are not copied by the
                // installer.
                Directory.Delete(destinationPath, true);
            }

            using (FileStream fs = new FileStream(archivePath, FileMode.Open))
            {
                var packageFiles = await _zipService.Decompress(fs);

                foreach (var file in packageFiles)
                {
                    var path = Path.Combine(destinationPath, file.Name);
                    await file.WriteToFile(path);
                }
            }

            return destinationPath;
        }

        private void RunInstaller(string installerPath)
        {
            var currentPath = AppDomain.CurrentDomain.BaseDirectory;
            var installerDir = Path.GetDirectoryName(installerPath);
            // Arguments are the update folder and the install folder, quoted for paths with
            // spaces. The installer copies from the first into the second.
            var p = new Process
            {
                StartInfo = { FileName = installerPath, Arguments = $"\"{installerDir}\" \"{currentPath}\"" }
            };
            _logger.LogInformation("Запуск системы обновления плагина");
            p.Start();
            // Exits right after starting the installer, which waits two seconds before copying.
            Environment.Exit(0);
        }
    }
}
