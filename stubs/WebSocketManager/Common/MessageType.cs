// Stand-in for the outside WebSocketManager library (a private fork that no package registry serves):
// only the message types the code base uses.
namespace WebSocketManager.Common
{
    /// <summary>
    /// Тип сообщения сокет-соединения
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Идентификатор сокет-соединения, присвоенный сервером
        /// </summary>
        SocketGuid,

        /// <summary>
        /// Запрос на подпись
        /// </summary>
        SignRequest,

        /// <summary>
        /// Cookie браузера для плагина
        /// </summary>
        PLUGIN_COOKIE
    }
}
