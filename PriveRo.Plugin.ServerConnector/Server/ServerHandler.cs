namespace PriveRo.Plugin.ServerConnector.Server
{
    using System.Net.WebSockets;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using PriveRo.Plugin.ServerConnector.Clients;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using WebSocketManager;
    using WebSocketManager.Common;

    public class ServerHandler : WebSocketHandler
    {
        private readonly ConnectionManagersContainer _pluginManager;
        private readonly ILogger<ServerHandler> _logger;
        private readonly BackendHttpClientOptions _options;

        public ServerHandler(WebSocketConnectionManager manager, ConnectionManagersContainer pluginManager, ILogger<ServerHandler> logger, BackendHttpClientOptions options) : base(manager)
        {
            _pluginManager = pluginManager;
            _logger = logger;
            _options = options;
        }

        public override async Task ReceiveAsync(WebSocket socket, WebSocketReceiveResult result, string serializedInvocationDescriptor)
        {
            try
            {
                var msg = JsonConvert.DeserializeObject<Message>(serializedInvocationDescriptor);

                if (msg.MessageType == MessageType.PLUGIN_COOKIE)
                {
                    var msgHost = msg.Host;
                    if (_options.ProxyDomains.ContainsKey(msg.Host))
                    {
                        msgHost = _options.ProxyDomains[msg.Host];
                    }

                    _logger.LogInformation($"Прием cookie с хоста {msg.Host} - {msgHost}");
                    var cookie = GetCookieValue(msg.Data);
                    _pluginManager[msgHost].SetCookie(cookie);
                }
            }
            catch (System.Exception exc)
            {
                _logger.LogError($"{exc.Message}{System.Environment.NewLine}{exc.InnerException}");
            }
        }

        private string GetCookieValue(string cookieString)
        {
            var regex = new Regex(@"(?<name>.AspNetCore.Identity.Application=)(?<data>[A-z0-9_-]+;)");
            var regMatch = regex.Match(cookieString + ";");
            if (!regMatch.Success)
            {
                throw new System.InvalidOperationException(
                    $"Некорректное значение cookie:{System.Environment.NewLine}{cookieString}");
            }

            return regMatch.Groups["data"].Value.TrimEnd(';');
        }
    }
}
