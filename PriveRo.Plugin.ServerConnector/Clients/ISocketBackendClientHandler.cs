/*
 * Abstracts one server's websocket: Init opens or reopens it, and the events report assigned
 * socket ids, sign requests and closes.
 */
using System;
using PriveRo.SignService.RemotePlugin.Abstractions;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    public interface ISocketBackendClientHandler
    {
        void Init();

        ConnectionStatus GetSocketConnectionStatus { get; }

        void SendMessage(string message);

        event SocketConnectedArgs SocketConnected;

        event SignRequestedArgs SignRequested;

        event Action SocketClosed;
    }
}
