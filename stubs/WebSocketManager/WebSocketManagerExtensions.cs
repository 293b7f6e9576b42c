// Stand-in for the outside WebSocketManager library (a private fork that no package registry serves):
// serves a WebSocketHandler on a path. app.UseWebSockets() must come before MapWebSocketManager.
namespace WebSocketManager
{
    using System.IO;
    using System.Net.WebSockets;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Http;

    public static class WebSocketManagerExtensions
    {
        /// <summary>
        /// Обслуживать сокет-соединения на пути <paramref name="path"/> обработчиком <paramref name="handler"/>
        /// </summary>
        public static IApplicationBuilder MapWebSocketManager(this IApplicationBuilder app, PathString path, WebSocketHandler handler)
        {
            return app.Map(path, a => a.UseMiddleware<WebSocketManagerMiddleware>(handler));
        }
    }

    public class WebSocketManagerMiddleware
    {
        private const int BufferSize = 4096;
        private readonly WebSocketHandler _webSocketHandler;

        public WebSocketManagerMiddleware(RequestDelegate next, WebSocketHandler webSocketHandler)
        {
            _webSocketHandler = webSocketHandler;
        }

        public async Task Invoke(HttpContext context)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }

            var socket = await context.WebSockets.AcceptWebSocketAsync();
            await _webSocketHandler.OnConnected(socket);
            var buffer = new byte[BufferSize];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    using (var message = new MemoryStream())
                    {
                        WebSocketReceiveResult result;
                        do
                        {
                            result = await socket.ReceiveAsync(new System.ArraySegment<byte>(buffer), CancellationToken.None);
                            message.Write(buffer, 0, result.Count);
                        }
                        while (!result.EndOfMessage && result.MessageType != WebSocketMessageType.Close);

                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            break;
                        }

                        if (result.MessageType == WebSocketMessageType.Text)
                        {
                            await _webSocketHandler.ReceiveAsync(socket, result, Encoding.UTF8.GetString(message.ToArray()));
                        }
                    }
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                await _webSocketHandler.OnDisconnected(socket);
            }
        }
    }
}
