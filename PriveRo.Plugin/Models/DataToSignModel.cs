namespace PriveRo.Plugin.Models
{
    /// <summary>
    /// Данные для подписи
    /// </summary>
    public class DataToSignModel
    {
        /// <summary>
        /// Skid сертификата
        /// </summary>
        public string Skid { get; set; }

        /// <summary>
        /// Данные в base64
        /// </summary>
        public string Data { get; set; }
    }
}
