/*
 * Declares the HTTP operations the connector needs: a backend client for documents, signatures,
 * files and socket-to-user binding, and an update client for plugin versions, packages and server
 * time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriveRo.Data.Api;
using PriveRo.SignService.RemotePlugin.Abstractions;
using PriveRo.Utils.IO;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    public interface IBackendHttpClient : IDisposable
    {
        Task<List<SignDocumentModel>> GetServiceDocumentsForSign();

        Task ImportServiceFileSigns(List<FileSignModel> signs);

        Task PushSignResult(SignResultEntry signResult);

        Task<StreamedFile> GetFile(Guid fileGuid);

        /// <summary>
        /// The bool tells whether the server bound the socket to the cookie's user;
        /// ConnectionManager raises Connected only on true.
        /// </summary>
        Task<bool> AttachUser(Guid socketId, string cookie);

        Task DetachUser(Guid socketId);
    }

    public interface IUpdateHttpClient : IDisposable
    {
        Task<Version> CheckUpdates(Version currentVersion);

        Task<StreamedFile> GetPluginPackage(Version version);

        Task<string> GetServerTime();
    }
}
