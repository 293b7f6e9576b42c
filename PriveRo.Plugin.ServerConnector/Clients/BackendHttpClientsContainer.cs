using System;
using System.Collections.Generic;
using System.Linq;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    public class BackendHttpClientsContainer : IDisposable
    {
        private readonly List<BackendHttpClient> _backendHttpClientsList;

        public BackendHttpClient this[string host] => _backendHttpClientsList.SingleOrDefault(c => c.Host == host);
        public List<BackendHttpClient> ClientsList => _backendHttpClientsList;

        public BackendHttpClientsContainer(BackendHttpClientOptions options)
        {
            _backendHttpClientsList = new List<BackendHttpClient>();
            foreach (var host in options.ServersUri)
            {
                _backendHttpClientsList.Add(new BackendHttpClient(host));
            }
        }

        public void Dispose()
        {
            foreach (var client in _backendHttpClientsList)
            {
                client.Dispose();
            }
        }
    }
}
