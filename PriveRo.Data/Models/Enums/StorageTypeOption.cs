namespace PriveRo.Data.Models.Enums
{
    /// <summary>
    /// тип оператора или контрагента.
    /// </summary>
    public enum StorageTypeOption
    {
        /// <summary>
        /// Numbering starts at one, so Partner is two and Abonent is three.
        /// </summary>
        SecureStorage = 1,
        /// <summary>
        /// Контрагент в базе абонента
        /// </summary>
        Partner,
        /// <summary>
        /// Контрагент в базе оператора
        /// </summary>
        Abonent
    }
}
