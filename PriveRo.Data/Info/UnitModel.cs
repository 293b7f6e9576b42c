namespace PriveRo.Data.Info
{
    /// <summary>
    /// Codes are kept as strings rather than numbers, so any leading zeros survive. No member
    /// carries validation, and any may be null.
    /// </summary>
    public class UnitModel
    {
        /// <summary>
        /// Код ОКЕИ
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Наименование единицы измерения
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// Условное обозначение национальной единицы измерения
        /// </summary>
        public string NationalUnitSymbol { get; set; }

        /// <summary>
        /// Буквенный код ОКЕИ на русском языке
        /// </summary>
        public string NationalLetterCode { get; set; }

        /// <summary>
        /// Буквенный код ОКЕИ на английском языке
        /// </summary>
        public string InternationalLetterCode { get; set; }
    }
}
