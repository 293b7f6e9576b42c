// Stand-in for the outside WebSocketManager library (a private fork that no package registry serves):
// the message that goes over the sockets as JSON (Newtonsoft reads MessageType as a name or a number).
namespace WebSocketManager.Common
{
    /// <summary>
    /// Сообщение сокет-соединения
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Тип сообщения
        /// </summary>
        public MessageType MessageType { get; set; }

        /// <summary>
        /// Данные сообщения
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Хост, с которого пришло сообщение
        /// </summary>
        public string Host { get; set; }
    }
}
