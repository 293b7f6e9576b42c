/*
 * Connects one backend server's socket channel to local signing. The constructor subscribes to the
 * socket handler's events. When the server sends a sign request, the manager fetches the data if
 * needed, signs it through the crypto service and pushes the result back over HTTP. Login state
 * arrives through SetCookie, which detaches, opens a socket or binds the current socket to the
 * user, depending on the cookie and on whether a socket id is known. The id comes from the
 * handler's SocketConnected event and is kept in _socketId, which SetCookie and the connect
 * handler both read.
 */
using System;
using PriveRo.Plugin.Crypto.Interfaces;
using PriveRo.SignService.RemotePlugin.Abstractions;
using PriveRo.Utils.Extensions;
using Microsoft.Extensions.Logging;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    public class ConnectionManager
    {
        private readonly BackendHttpClientsContainer _backendHttpClientsContainer;
        private readonly IPluginCryptoService        _cryptoService;
        private readonly ISocketBackendClientHandler _handler;
        /// <summary>
        /// Stays Guid.Empty until the server assigns an id through SocketConnected; SetCookie uses
        /// Guid.Empty to tell that no socket has been identified yet.
        /// </summary>
        private          Guid                        _socketId;
        private readonly ILogger<ConnectionManager>  _logger;

        public ConnectionManager(string uri, ISocketBackendClientHandler handler, BackendHttpClientsContainer clientsContainer, IPluginCryptoService cryptoService, ILogger<ConnectionManager> logger)
        {
            Host                             =  uri.Replace("https://", "");
            _handler                         =  handler;
            _backendHttpClientsContainer     =  clientsContainer;
            _cryptoService                   =  cryptoService;
            _logger                          =  logger;
            _handler.SocketConnected         += _handler_SocketConnected;
            _handler.SignRequested           += _handler_SignRequested;
            _handler.SocketClosed            += _handler_SocketClosed;
        }

        private void _handler_SocketClosed()
        {
            // Raised only for the handler's current socket; sockets replaced by Init are
            // unsubscribed first and never reach here.
            SocketConnect?.Invoke(ConnectionStatus.Disconnected);
        }

        /// <summary>
        /// Runs as an event handler, so it cannot be awaited. Every failure is caught inside, and
        /// the server always gets a result entry tagged with the request's guid, carrying either
        /// Sign or Error.
        /// </summary>
        private async void _handler_SignRequested(SignRequest signRequest)
        {
            var signResult = new SignResultEntry
                             {
                                 SignRequestGuid = signRequest.SignRequestGuid
                             };

            try
            {
                byte[] dataToSign = signRequest.Data;
                // When a file guid is present, the file downloaded from the same host replaces the
                // inline Data as the bytes to sign.
                if (signRequest.FileGuid.HasValue)
                {
                    dataToSign = await (await _backendHttpClientsContainer[Host].GetFile(signRequest.FileGuid.Value).ConfigureAwait(false)).ContentStream.GetData().ConfigureAwait(false);
                }

                // IsExternal is checked first, so a request flagged both external and token is
                // signed with SignGost; a request with neither flag uses the plain Sign. Each
                // signature is sent base64-encoded.
                if (signRequest.IsExternal)
                {
                    byte[] sign       = await _cryptoService.SignGost(dataToSign, signRequest.Skid).ConfigureAwait(false);
                    signResult.Sign = sign.ToBase64();
                }
                else if (signRequest.IsTokenCert)
                {
                    byte[] sign = await _cryptoService.SignByToken(dataToSign, signRequest.Skid).ConfigureAwait(false);
                    signResult.Sign = sign.ToBase64();
                }
                else
                {
                    byte[] sign = await _cryptoService.Sign(dataToSign, signRequest.Skid).ConfigureAwait(false);
                    signResult.Sign = sign.ToBase64();
                }
            }
            catch (Exception e)
            {
                // The message goes back to the server in place of a signature, so the push below
                // still runs.
                signResult.Error = e.Message;
                _logger.LogError($"Ошибка подписи для хоста {Host}:{Environment.NewLine}{e.Message}{Environment.NewLine}{e.InnerException}");
            }

            try
            {
                // A failed push is only logged.
                await _backendHttpClientsContainer[Host].PushSignResult(signResult).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _logger.LogError($"Ошибка передачи результата подписи на сервер {Host}:{Environment.NewLine}{e.Message}{Environment.NewLine}{e.InnerException}");
            }
        }

        public string Host { get; }

        public event SocketConnectionArgs SocketConnect;

        /// <summary>
        /// Handles three cases. A null cookie detaches a known socket, and does nothing if no id
        /// has arrived yet. A cookie with no socket id opens a new socket and stores the cookie,
        /// leaving the attach to _handler_SocketConnected once the server sends an id. A cookie
        /// with a known id attaches that socket at once. The HTTP calls block the caller until they
        /// finish.
        /// </summary>
        public void SetCookie(string cookie)
        {
            if (cookie is null)
            {
                if (_socketId != Guid.Empty)
                {
                    _logger.LogInformation($"Получено пустое значение cookie. Разлогиниваем сокет {_socketId} для хоста {Host}");
                    _backendHttpClientsContainer[Host].DetachUser(_socketId).Wait();
                }
            }
            else if (_socketId == Guid.Empty)
            {
                _logger.LogInformation($"Получено cookie c хоста {Host}: привязка к пользователю...");
                _handler.Init();
                _backendHttpClientsContainer[Host].AddCookie(cookie).Wait();
            }
            else
            {
                _logger.LogInformation($"Сокет {_socketId} хост {Host}: привязка к пользователю...");
                // Connected is raised only when the server confirms the attach; a false result is
                // only logged.
                bool attachResult = _backendHttpClientsContainer[Host].AttachUser(_socketId, cookie).Result;
                if (attachResult)
                {
                    SocketConnect?.Invoke(ConnectionStatus.Connected);
                }

                _logger.LogInformation(attachResult ? $"Сокет {_socketId} хост {Host} привязан к пользователю" : $"Сокет {_socketId} хост {Host} не привязан к пользователю из-за отсутcтвия сокета");
            }
        }

        public void Init()
        {
            _handler.Init();
        }

        public void EnsureSocketConnected()
        {
            // Reconnects only when a cookie is stored and the socket is not open, so a logged-out
            // host stays without a socket.
            if (!string.IsNullOrEmpty(_backendHttpClientsContainer[Host].Cookie) && _handler.GetSocketConnectionStatus != ConnectionStatus.Connected)
            {
                _logger.LogInformation($"Сокет соединение с хостом {Host} отсутствует. Попытка подключения...");
                _handler.Init();
            }
        }

        private void _handler_SocketConnected(Guid socketId)
        {
            // Stored before anything else, so SetCookie can attach this socket later even if the
            // attach below is skipped or fails.
            _socketId = socketId;
            try
            {
                _logger.LogInformation($"Сокет {_socketId} подключен к хосту {Host}");
                string cookie = _backendHttpClientsContainer[Host].Cookie;
                // No cookie means no logged-in user yet; a later SetCookie call with the known id
                // does the attach.
                if (cookie != null)
                {
                    _backendHttpClientsContainer[Host].AttachUser(_socketId, cookie).Wait();
                    SocketConnect?.Invoke(ConnectionStatus.Connected);
                    _logger.LogInformation($"Сокет {_socketId} на хосте {Host} привязан к пользователю");
                }
            }
            catch (Exception e)
            {
                // Attach errors are logged and not rethrown, since this runs inside the socket's
                // message event.
                _logger.LogError($"Ошибка подключения сокета {socketId} на хосте {Host}: {Environment.NewLine}{e.Message}{e.InnerException}");
            }
        }
    }
}
