namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Модель добавления/обновления доверенностей
    /// </summary>
    public class PoaAddingModel
    {
        /// <summary>
        /// SKID текущего клиента.
        /// Идентификатор учетной записи, уполномоченной на подписание доверенностей: SKID токена или сертификата, привязанного к пользователю.
        /// (Сертификат необходимо привязать к пользователю до вызова данного метода)
        /// </summary>
        public string Skid { get; set; }

        /// <summary>
        /// Краткая информация о доверенности
        /// </summary>
        public PoaShortInfoModel PoaShortInfo { get; set; }
    }
}
