// Stand-in for the PriveRo back-end web server and the plugin update server (neither is in this code base):
// the calls the plugin (004 PriveRo.Plugin.ServerConnector) makes, done for real over what it is given and what it
// receives, plus a few /Test calls through which a run feeds it and reads back what it received.
// Settings (command line or environment): --urls, --FilesFolder (files served by /Files/{guid}, named <guid> or
// <guid>.<ext>), --UpdatesFolder (update packages named <version>.zip). JSON as Newtonsoft writes and reads it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriveRo.SignService.RemotePlugin.Abstractions;
using WebSocketManager;
using WebSocketManager.Common;

namespace BackendServer
{
    public static class Program
    {
        private const string CookieName = ".AspNetCore.Identity.Application";

        public static void Main(string[] args) => Build(args).Run();

        /// <summary>Builds the stand-in; a test may start it in-process (StartAsync) instead of running Main.</summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            var app = builder.Build();
            var filesFolder = app.Configuration["FilesFolder"];
            var updatesFolder = app.Configuration["UpdatesFolder"];
            var state = new ServerState();
            var handler = new PluginSocketHandler(new WebSocketConnectionManager(), state);

            app.UseWebSockets();
            app.MapWebSocketManager("/wsplugin", handler);

            // Back-end server
            app.MapGet("/Plugin/Attach/{socketGuid:guid}", (Guid socketGuid, HttpRequest request) =>
            {
                var cookie = request.Cookies[CookieName];
                var attached = !string.IsNullOrEmpty(cookie) && handler.IsConnected(socketGuid);
                if (attached)
                {
                    lock (state) { state.Attached[socketGuid] = cookie; }
                }

                return Results.Text(attached ? "true" : "false");
            });
            app.MapGet("/Plugin/Detach/{socketGuid:guid}", (Guid socketGuid) =>
            {
                lock (state) { state.Detached.Add(socketGuid); return Results.Text(state.Attached.Remove(socketGuid) ? "true" : "false"); }
            });
            app.MapPost("/Plugin/Signs/Attach", async (HttpRequest request) =>
            {
                if (!HasCookie(request)) return Results.Unauthorized();
                var signResult = await ReadJson<SignResultEntry>(request);
                lock (state) { state.SignResults.Add(signResult); }
                return Results.Ok();
            });
            app.MapGet("/Files/{fileGuid:guid}", (Guid fileGuid, HttpRequest request) =>
            {
                if (!HasCookie(request)) return Results.Unauthorized();
                var path = filesFolder == null || !Directory.Exists(filesFolder) ? null
                    : Directory.GetFiles(filesFolder).FirstOrDefault(f => Path.GetFileName(f) == fileGuid.ToString() || Path.GetFileNameWithoutExtension(f) == fileGuid.ToString());
                return path == null ? Results.NotFound() : Results.File(File.ReadAllBytes(path), "application/octet-stream");
            });
            app.MapGet("/Documents/GetServiceDocumentsForSign", (HttpRequest request) =>
            {
                if (!HasCookie(request)) return Results.Unauthorized();
                lock (state) { return Json(state.ServiceDocuments); }
            });
            app.MapPost("/Documents/ImportServiceFileSigns", async (HttpRequest request) =>
            {
                if (!HasCookie(request)) return Results.Unauthorized();
                var signs = await ReadJson<List<JObject>>(request);
                lock (state)
                {
                    state.ServiceFileSigns.AddRange(signs);
                    var signed = signs.Select(s => (Guid?)s["PackageFileGuid"]).ToHashSet();
                    state.ServiceDocuments.RemoveAll(d => signed.Contains((Guid?)d["PackageFile"]?["FileGuid"]));
                }

                return Results.Ok();
            });

            // Update server
            app.MapGet("/Plugin/Updates/{version}", (string version) =>
            {
                if (!Version.TryParse(version, out var current)) return Results.BadRequest();
                var newest = UpdatePackages().Select(p => p.Version).Where(v => v > current).OrderByDescending(v => v).FirstOrDefault();
                return Json(newest);
            });
            app.MapGet("/Plugin/ServerTime", () => Results.Text(DateTime.Now.ToString("O")));
            app.MapGet("/Plugin/{version}", (string version) =>
            {
                if (!Version.TryParse(version, out var wanted)) return Results.BadRequest();
                var package = UpdatePackages().FirstOrDefault(p => p.Version == wanted);
                return package.Path == null ? Results.NotFound() : Results.File(File.ReadAllBytes(package.Path), "application/zip", Path.GetFileName(package.Path));
            });

            // Test calls: feed the stand-in and read back what it received
            app.MapPost("/Test/ServiceDocuments", async (HttpRequest request) =>
            {
                var documents = await ReadJson<List<JObject>>(request);
                lock (state) { state.ServiceDocuments.AddRange(documents); }
                return Results.Ok();
            });
            app.MapPost("/Test/SignRequest", async (HttpRequest request) =>
            {
                var signRequest = await ReadJson<SignRequest>(request);
                List<Guid> targets;
                lock (state) { targets = state.Attached.Keys.Where(handler.IsConnected).ToList(); }
                var message = new Message { MessageType = MessageType.SignRequest, Data = JsonConvert.SerializeObject(signRequest) };
                foreach (var socketGuid in targets)
                {
                    await handler.SendMessageAsync(socketGuid.ToString(), message);
                }

                return Json(new { signRequest.SignRequestGuid, Sockets = targets }, targets.Count == 0 ? StatusCodes.Status409Conflict : StatusCodes.Status200OK);
            });
            app.MapGet("/Test/Received", () =>
            {
                lock (state)
                {
                    return Json(new
                    {
                        ConnectedSockets = handler.ConnectedSockets(),
                        AttachedSockets = state.Attached.Select(p => new { SocketGuid = p.Key, Cookie = p.Value }),
                        state.Detached,
                        state.SignResults,
                        state.ServiceFileSigns,
                        PendingServiceDocuments = state.ServiceDocuments
                    });
                }
            });

            IEnumerable<(Version Version, string Path)> UpdatePackages()
            {
                if (updatesFolder == null || !Directory.Exists(updatesFolder)) yield break;
                foreach (var path in Directory.GetFiles(updatesFolder, "*.zip"))
                {
                    if (Version.TryParse(Path.GetFileNameWithoutExtension(path), out var version)) yield return (version, path);
                }
            }

            return app;
        }

        private static bool HasCookie(HttpRequest request) => !string.IsNullOrEmpty(request.Cookies[CookieName]);

        private static async Task<T> ReadJson<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }

        private static IResult Json(object value, int statusCode = StatusCodes.Status200OK) =>
            Results.Content(JsonConvert.SerializeObject(value), "application/json", null, statusCode);
    }

    /// <summary>What the stand-in was given and what it received.</summary>
    public class ServerState
    {
        public Dictionary<Guid, string> Attached { get; } = new Dictionary<Guid, string>();
        public List<Guid> Detached { get; } = new List<Guid>();
        public List<SignResultEntry> SignResults { get; } = new List<SignResultEntry>();
        public List<JObject> ServiceDocuments { get; } = new List<JObject>();
        public List<JObject> ServiceFileSigns { get; } = new List<JObject>();
    }

    /// <summary>The /wsplugin socket: tells each plugin socket its id; closing it drops its attachment.</summary>
    public class PluginSocketHandler : WebSocketHandler
    {
        private readonly ServerState _state;

        public PluginSocketHandler(WebSocketConnectionManager manager, ServerState state) : base(manager)
        {
            _state = state;
        }

        public bool IsConnected(Guid socketGuid) => WebSocketConnectionManager.GetSocketById(socketGuid.ToString())?.State == WebSocketState.Open;

        public List<string> ConnectedSockets() => WebSocketConnectionManager.GetAll().Where(p => p.Value.State == WebSocketState.Open).Select(p => p.Key).ToList();

        public override async Task OnConnected(WebSocket socket)
        {
            await base.OnConnected(socket);
            await SendMessageAsync(socket, new Message { MessageType = MessageType.SocketGuid, Data = WebSocketConnectionManager.GetId(socket) });
        }

        public override async Task OnDisconnected(WebSocket socket)
        {
            var id = WebSocketConnectionManager.GetId(socket);
            if (id != null)
            {
                lock (_state) { _state.Attached.Remove(Guid.Parse(id)); }
            }

            await base.OnDisconnected(socket);
        }

        public override Task ReceiveAsync(WebSocket socket, WebSocketReceiveResult result, string serializedInvocationDescriptor) => Task.CompletedTask;
    }
}
