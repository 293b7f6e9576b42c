// Stand-in for the outside WebSocketManager library (a private fork that no package registry serves):
// the base of a server-side socket handler.
namespace WebSocketManager
{
    using System.Net.WebSockets;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using WebSocketManager.Common;

    /// <summary>
    /// Обработчик сокет-соединений, обслуживаемых на одном пути
    /// </summary>
    public abstract class WebSocketHandler
    {
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);

        protected WebSocketConnectionManager WebSocketConnectionManager { get; set; }

        protected WebSocketHandler(WebSocketConnectionManager webSocketConnectionManager)
        {
            WebSocketConnectionManager = webSocketConnectionManager;
        }

        public virtual Task OnConnected(WebSocket socket)
        {
            WebSocketConnectionManager.AddSocket(socket);
            return Task.CompletedTask;
        }

        public virtual async Task OnDisconnected(WebSocket socket)
        {
            await WebSocketConnectionManager.RemoveSocket(WebSocketConnectionManager.GetId(socket));
        }

        /// <summary>
        /// Отправить сообщение в сокет (JSON, тип сообщения — по имени)
        /// </summary>
        public async Task SendMessageAsync(WebSocket socket, Message message)
        {
            if (socket.State != WebSocketState.Open)
            {
                return;
            }

            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message, new StringEnumConverter()));
            await _sendLock.WaitAsync();
            try
            {
                await socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
            }
            finally
            {
                _sendLock.Release();
            }
        }

        public async Task SendMessageAsync(string socketId, Message message)
        {
            var socket = WebSocketConnectionManager.GetSocketById(socketId);
            if (socket != null)
            {
                await SendMessageAsync(socket, message);
            }
        }

        /// <summary>
        /// Обработать текстовое сообщение, пришедшее из сокета
        /// </summary>
        public abstract Task ReceiveAsync(WebSocket socket, WebSocketReceiveResult result, string serializedInvocationDescriptor);
    }
}
