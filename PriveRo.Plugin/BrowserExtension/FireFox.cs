using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PriveRo.Utils.Configuration;
using PriveRo.Utils.Zip;
using Microsoft.Win32;

namespace PriveRo.Plugin.BrowserExtension
{
    public class FireFox
    {
        private readonly IZipService _zipService;
        public FireFox(IZipService zipService)
        {
            _zipService = zipService;
        }

        /// <summary>
        /// Получает из реестра директорию установки Firefox
        /// </summary>
        private string GetInstallationDir()
        {
            // The Wow6432Node key is tried first, and the native key is used only when that one is
            // missing.
            using (var rootKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Mozilla\Mozilla Firefox\") ??
                Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Mozilla\Mozilla Firefox\"))
            {
                // With no Mozilla key, or one without version subkeys, the path comes from the App
                // Paths entry for firefox.exe instead.
                if (rootKey == null || rootKey.SubKeyCount < 1)
                {
                    return Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\firefox.exe", "Path", null)?.ToString();
                }

                //Проходимся по версиям и берем первую без разбора
                using (var subKey = rootKey.OpenSubKey(rootKey.GetSubKeyNames().First()))
                {
                    // The version is whichever subkey name the registry lists first. A version key
                    // with no subkeys of its own gives null.
                    if (subKey == null || subKey.SubKeyCount < 1)
                    {
                        return null;
                    }
                    using (var version = subKey.OpenSubKey("Main"))
                    {
                        if (version == null || version.ValueCount < 1)
                        {
                            return null;
                        }

                        return version.GetValue("Install Directory")?.ToString(); //Получаем установку из ключа HKEY_LOCAL_MACHINE\SOFTWARE\Mozilla\Mozilla Firefox\{version}\Main
                    }
                }
            }
        }

        /// <summary>
        /// Проверяет состояние браузера (запущен/не запущен)
        /// </summary>
        public bool IsRunning()
        {
            // The match is exact and case-sensitive on the process name without extension. Any
            // firefox process counts, whoever owns it.
            return Process.GetProcesses().Any(i => i.ProcessName == "firefox");
        }

        /// <summary>
        /// Устанавливает файлы проверки и настройки браузера
        /// </summary>
        public bool SetupAutoConfigFiles()
        {
            try
            {
                var installDir = GetInstallationDir();
                if (string.IsNullOrEmpty(installDir))
                {
                    return false;
                }

                // An existing cck2 folder blocks setup, so nothing is unpacked.
                if (Directory.Exists(Path.Combine(installDir, "cck2"))) //Для запуска через exe (без .bat) старая версия плагина мешает
                {
                    return false;
                }

                var configPath = GetConfigPath();
                if(!File.Exists(configPath))
                {
                    return false;
                }

                // The archive is unpacked straight into the Firefox installation directory.
                _zipService.UnzipFile(configPath, installDir);
            }
            catch (Exception ex)
            {
                // Registry, IO and unzip errors all end here. The caller only sees false, and the
                // message goes to the console.
                Console.WriteLine($"Произошла ошибка приложения: {ex.Message} ");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Путь к архиву с файлами для расширения
        /// </summary>
        public static string GetConfigPath()
        {
            // Resolved against the plugin's current directory, not the browser's.
            return Path.Combine(SettingsConfigurator.GetCurrentDirectory(), "Content", "autoconfig.zip");

        }
    }
}
