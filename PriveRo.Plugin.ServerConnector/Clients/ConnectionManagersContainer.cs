/*
 * Builds one socket handler and one ConnectionManager for each server uri in the options. All
 * managers share the same HTTP clients container, crypto service and loggers, and a manager is
 * found by its host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriveRo.Plugin.Crypto.Interfaces;
using PriveRo.SignService.RemotePlugin.Abstractions;
using Microsoft.Extensions.Logging;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    public class ConnectionManagersContainer
    {
        private readonly List<ConnectionManager> _connectionManagersList;

        /// <summary>
        /// Returns the live list, so changes made by callers affect lookups through the indexer.
        /// </summary>
        public List<ConnectionManager> Managers
        {
            get
            {
                return _connectionManagersList;
            }
        }

        public ConnectionManagersContainer(BackendHttpClientOptions options, BackendHttpClientsContainer backendHttpClientsContainer, IPluginCryptoService cryptoService, ILogger<ConnectionManager> connectionLogger, ILogger<SocketBackendClientHandler> handlerLogger)
        {
            _connectionManagersList = new List<ConnectionManager>();
            foreach (string server in options.ServersUri)
            {
                var handler = new SocketBackendClientHandler(server, handlerLogger);
                _connectionManagersList.Add(new ConnectionManager(server, handler, backendHttpClientsContainer, cryptoService, connectionLogger));
            }
        }

        public ConnectionManager this[string host]
        {
            get
            {
                return _connectionManagersList.SingleOrDefault(c => c.Host == host);
            }
        }
    }

    public enum ConnectionStatus
    {
        Connected,
        Disconnected
    }

    public delegate void SocketConnectedArgs(Guid socketId);

    public delegate void SocketConnectionArgs(ConnectionStatus status);

    public delegate void SignRequestedArgs(SignRequest signRequest);
}
