namespace PriveRo.Plugin.ServerConnector
{
    using System.Collections.Generic;

    public class BackendHttpClientOptions
    {
        /// <summary>
        /// Массив серверов
        /// <example>http(s)://hostName</example>
        /// </summary>
        public string[] ServersUri { get; set; }

        /// <summary>
        /// Сервер обновлений
        /// <example>http(s)://hostName</example>
        /// </summary>
        public string UpdateUri { get; set; }

        /// <summary>
        /// Мапинг доменов для работы через прокси
        /// </summary>
        public Dictionary<string, string> ProxyDomains { get; set; }
    }
}
