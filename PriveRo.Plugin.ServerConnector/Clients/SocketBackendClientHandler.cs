/*
 * Keeps a WebSocket4Net connection to one server and turns its JSON messages into events. Init
 * closes any previous socket and opens a new one at the server uri, with a ws scheme and
 * "/wsplugin" appended. Each incoming message is a wrapper with a type and a data string. A
 * SocketGuid message yields the socket id, a SignRequest message carries a serialized SignRequest,
 * and other types are ignored. A close of the current socket is passed on as SocketClosed.
 */
using System;
using System.Security.Authentication;
using PriveRo.SignService.RemotePlugin.Abstractions;
using Microsoft.Extensions.Logging;
using WebSocket4Net;
using WebSocketManager.Common;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    public class SocketBackendClientHandler : ISocketBackendClientHandler, IDisposable
    {
        private readonly string                          _uri;
        private readonly ILogger<SocketBackendClientHandler> _logger;
        public const     int                             BufferSize = 4096;

        private WebSocket _websocket;

        public ConnectionStatus GetSocketConnectionStatus
        {
            get
            {
                // The socket is null before the first Init, which reads as Disconnected.
                return _websocket?.State == WebSocketState.Open ? ConnectionStatus.Connected : ConnectionStatus.Disconnected;
            }
        }

        public SocketBackendClientHandler(string uri, ILogger<SocketBackendClientHandler> logger)
        {
            _uri    = uri;
            _logger = logger;
        }

        public void Init()
        {
            // Handlers are removed before closing, so the old socket's close does not raise
            // SocketClosed and its late messages are not passed on.
            if (_websocket != null)
            {
                _websocket.Opened          -= _websocket_Opened;
                _websocket.Closed          -= _websocket_Closed;
                _websocket.MessageReceived -= _websocket_MessageReceived;
                _websocket.Close();
            }

            string url = _uri.Replace("http", "ws").Replace("https", "wss") + "/wsplugin";
            // TLS 1.0, 1.1 and 1.2 are allowed for secure connections.
            _websocket                                     =  new WebSocket(url, "", null, null, "", "", WebSocketVersion.None, null, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, 0);
            _websocket.Opened                              += _websocket_Opened;
            _websocket.Closed                              += _websocket_Closed;
            _websocket.MessageReceived                     += _websocket_MessageReceived;
            // Opening is asynchronous; the link counts as ready once the server sends the
            // SocketGuid message, not when this call returns.
            _websocket.Open();
        }

        public void SendMessage(string message)
        {
            // Requires Init to have run, since _websocket is created there.
            _websocket.Send(message);
        }

        public void Dispose()
        {
            _websocket.Close();
        }

        /// <summary>
        /// Left empty because readiness is reported through the SocketGuid message.
        /// </summary>
        private void _websocket_Opened(object sender, EventArgs e)
        {
        }

        private void _websocket_Closed(object sender, EventArgs e)
        {
            _logger.LogInformation($"Сокет-соединение разорвано с хостом {_uri}.");
            SocketClosed?.Invoke();
        }

        private void _websocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            var msg = Newtonsoft.Json.JsonConvert.DeserializeObject<Message>(e.Message);
            switch (msg.MessageType)
            {
                case MessageType.SocketGuid:

                    // Guid.Parse throws on data that is not a guid.
                    var sockedId = Guid.Parse(msg.Data);
                    _logger.LogInformation($"Сокет соединению с хостом {_uri} присвоен Id - {sockedId}");
                    SocketConnected?.Invoke(sockedId);
                    break;
                case MessageType.SignRequest:

                    // The payload is JSON inside the wrapper's Data string, so it is deserialized
                    // a second time.
                    var signRequest = Newtonsoft.Json.JsonConvert.DeserializeObject<SignRequest>(msg.Data);

                    _logger.LogInformation($"Получен запрос от хоста {_uri} на подпись:{Environment.NewLine}" +
                               $"SignRequestGuid - {signRequest.SignRequestGuid}{Environment.NewLine}" +
                               $"SKID - {signRequest.Skid}");
                    SignRequested?.Invoke(signRequest);
                    break;
            }
        }

        public event SocketConnectedArgs SocketConnected;
        public event SignRequestedArgs   SignRequested;
        public event Action              SocketClosed;
    }
}
