namespace PriveRo.PlainObject.Models
{
    /// <summary>
    /// Краткая информация о компании
    /// </summary>
    public class CompanyMainInfo
    {
        /// <summary>
        /// Глобальный идентификатор
        /// </summary>
        public string GlobalId { get; set; }

        /// <summary>
        /// ИНН
        /// </summary>
        public string Inn { get; set; }

        /// <summary>
        /// КПП
        /// </summary>
        public string Kpp { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Parameterless constructor lets the object be created empty and filled property by
        /// property.
        /// </summary>
        public CompanyMainInfo() { }

        /// <summary>
        /// Email is never set here, shortName lands in Name, and globalId stays null unless passed.
        /// </summary>
        public CompanyMainInfo(string inn, string kpp, string shortName, string globalId = null)
        {
            Inn = inn;
            Kpp = kpp;
            Name = shortName;
            GlobalId = globalId;
        }
    }
}
