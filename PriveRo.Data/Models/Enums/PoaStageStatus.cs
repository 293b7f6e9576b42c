using PriveRo.Utils.IO;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Models.Enums
{
    public enum PoaStageStatus
    {
        /// <summary>
        /// Numbering starts at one, so SentToRegistry is five.
        /// </summary>
        ReceivedFromRegistry = 1, // Получен из регистра
        Draft, // Черновик
        SentForSigning, // Отправлен на подпись
        SigningRejected, // Подписание отклонено
        SentToRegistry // Отправлен в регистр
    }
}
