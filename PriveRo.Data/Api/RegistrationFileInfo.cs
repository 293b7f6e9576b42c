using PriveRo.Data.Models;

namespace PriveRo.Data.Api
{
    /// <summary>
    /// Информация о файле, переданном на регистрацию
    /// </summary>
    public class RegistrationFileInfo
    {
        /// <summary>
        /// Код сообщения DiadocServerMsg
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// Текст с сообщением о принятии файла с идентификатором
        /// </summary>
        public string Message { get; set; }
    }
}
