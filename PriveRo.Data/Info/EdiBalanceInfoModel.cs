using PriveRo.Data.Models.Billing;

namespace PriveRo.Data.Info
{
    /// <summary>
    /// Состояние счета ЭДО в УЦ
    /// </summary>
    public class EdiBalanceInfoModel
    {
        /// <summary>
        /// Доступно для регистрации клиентов
        /// </summary>
        public int AvailableCount { get; set; }

        /// <summary>
        /// Данные текущей лицензии ЭДО
        /// </summary>
        public LicenseInfoModel CurrentLicense { get; set; }

        /// <summary>
        /// Данные отложенной лицензии ЭДО
        /// </summary>
        public LicenseInfoModel NextLicense { get; set; }

        /// <summary>
        /// Лицевой счет компании в УЦ
        /// </summary>
        public string AccountNumber { get; set; }
    }
}
