using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;

namespace PriveRo.Utils.Configuration
{
    /// <summary>
    /// Класс со статические методами для конфигурирования настроек приложения, созданного на платформе ASP.NET CORE.
    /// Данный класс активно используется в приложениях, созданных на .net framework и .net core. При необходимости поддержки старых приложений, 
    /// для данного класса нельзя использовать возможности ASP.net core, например, конфигуратор окружения и пр.
    /// </summary>
    public class SettingsConfigurator
    {
        public const string ClientSystemEnvironmentName = "AR5_CLIENT_SYSTEM";
        public const string HostingEnvironmentName = "ASPNETCORE_ENVIRONMENT";
        public const string ClientSystemByDefault = "AR";
        public const string HostingEnvironmentByDefault = "Development";

        public const string HOSTING_ENVIRONMENT_PRODUCTION = "Production";

        public const string GlobalSettingsFileName = "appsettings.json";
        public const string SpecialSettingsFileName = "appsettings.Special.json";
        public const string ConnectionSettingsFileName = "appsettings.Connection.json";

        /// <summary>
        /// Использование данного метода предполагает, что конфиги должны быть добавлен в папке "Config"
        /// и иметь следующее название: appsettings.{AR5_CLIENT_SYSTEM}.{ASPNETCORE_ENVIRONMENT}.json. 
        /// А также общий конфиг вида appsettings.json и конфигконнекция appsettings.Connection.json.
        /// 
        /// Также, необходимо в окружениях переменную AR5_CLIENT_SYSTEM указать соответствующее значения ("AR", "GST", "NPS")
        /// и ASPNETCORE_ENVIRONMENT ("Development", "Staging", "Production").
        /// 
        /// В случае, если переменные окружений AR5_CLIENT_SYSTEM и ASPNETCORE_ENVIRONMENT отсутствуют в окружении, происходит их инициализация значениями по умолчанию
        /// ("AR" и "Development" соответственно). После, они используются для составления путей к конфигам.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ConfigureSettingFiles(string basePath, string appName)
        {
            // Marked Conditional on DEBUG: calls are dropped from callers compiled without that
            // symbol, so release builds never set defaults or copy files.
            string clientSystem = Environment.GetEnvironmentVariable(ClientSystemEnvironmentName);
            string hostingEnvironment = Environment.GetEnvironmentVariable(HostingEnvironmentName);

            if (string.IsNullOrEmpty(clientSystem))
            {
                clientSystem = ClientSystemByDefault;
                // The default is written back to the process environment so IsProduction,
                // GetLocalUrl and the name getters see the same value later.
                Environment.SetEnvironmentVariable(ClientSystemEnvironmentName, clientSystem);
            }

            if (string.IsNullOrEmpty(hostingEnvironment))
            {
                hostingEnvironment = HostingEnvironmentByDefault;
                Environment.SetEnvironmentVariable(HostingEnvironmentName, hostingEnvironment);
            }

            string globalCfgFileName = Path.Combine(basePath, "..", "Config", GlobalSettingsFileName);
            // Sources live in a Config folder one level above basePath. Example: AR and
            // Development give Config/appsettings.AR.Development.json, copied over
            // appsettings.Special.json beside the app, so the app always reads fixed names.
            string specialFileName = Path.Combine(basePath, "..", "Config", $@"appsettings.{clientSystem}.{hostingEnvironment}.json");
            string connectionFileName = Path.Combine(basePath, "..", "Config", $@"appsettings.Connection.{appName}.json");

            try
            {
                File.Copy(globalCfgFileName, Path.Combine(basePath, GlobalSettingsFileName), overwrite: true);
                File.Copy(specialFileName, Path.Combine(basePath, SpecialSettingsFileName), overwrite: true);
                File.Copy(connectionFileName, Path.Combine(basePath, ConnectionSettingsFileName), overwrite: true);
            }
            catch (Exception ex)
            {
                // Only the message of the failed copy is kept; the original exception type and
                // stack trace are not passed on.
                throw new Exception($"Ошибка инициализации файлов конфигов:{Environment.NewLine}{ex.Message}");
            }
        }

        /// <summary>
        /// Данный метод необходим для определения необходимости отключения функции проверки соединения,
        /// а также отключения функции создания шаблонов БД на старте приложения (Db First).
        /// </summary>
        public static bool IsProduction()
        {
            // Ordinal, case-sensitive comparison: "production" in lower case does not count, while
            // GetLocalUrl ignores case.
            return Environment.GetEnvironmentVariable(HostingEnvironmentName) == HOSTING_ENVIRONMENT_PRODUCTION;
        }

        /// <summary>
        /// Получить локальный URL, основываясь на переменных окружения, применяется на локальной машине программиста.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        public static string GetLocalUrl(string appName)
        {
            appName = appName.ToUpper();

            StringBuilder builder = new StringBuilder("https://localhost:");

            // An unset or unlisted value, including AR, falls to 20.
            switch (Environment.GetEnvironmentVariable(ClientSystemEnvironmentName))
            {
                case "SELVOZO":
                        builder.Append("40");
                        break;

                case "GALBEREL":
                        builder.Append("30");
                        break;

                default:
                        builder.Append("20");
                        break;
            }

            if (appName == "WEB")
            {
                builder.Append("0");
            }
            else
            {
                builder.Append("1");
            }

            // The fallback keeps ToLower from throwing when the variable is unset; an unknown
            // value appends nothing and leaves a three-digit port such as 201.
            switch ((Environment.GetEnvironmentVariable(HostingEnvironmentName) ?? string.Empty).ToLower())
            {
                case "development":
                        builder.Append("1");
                        break;

                case "staging":
                        builder.Append("2");
                        break;

                case "production":
                        builder.Append("3");
                        break;
            }

            return builder.ToString();
        }

        public static void SetHostForDebug(KestrelServerOptions options)
        {
        }

        /// <summary>
        /// Получение имени системы клиента на основании переменной окружения. "AR", "SELVOZO", "GALBEREL"
        /// </summary>
        public static string GetClientSystemName()
        {
            return Environment.GetEnvironmentVariable(ClientSystemEnvironmentName);
        }

        /// <summary>
        /// Получение имени среды разработки на основании переменной окружения. "Development", "Staging", "Production"
        /// </summary>
        public static string GetEnvironmentName()
        {
            return Environment.GetEnvironmentVariable(HostingEnvironmentName);
        }

        public static string GetCurrentDirectory()
        {
            // Directory of the entry assembly, not the working directory; config and certificate
            // paths are resolved from here.
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        public static string GetDataPath()
        {
            // Relative, so it resolves against the process working directory, which may differ
            // from GetCurrentDirectory.
            return "Data";
        }
    }
}
