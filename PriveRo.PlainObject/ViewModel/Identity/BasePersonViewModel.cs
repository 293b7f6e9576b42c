using PriveRo.Data.Models.Enums;

namespace PriveRo.PlainObject.ViewModel.Identity
{
    /// <summary>
    /// Базовая модель с персональными данными
    /// </summary>
    public class BasePersonViewModel
    {

        /// <summary>
        /// Имя
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Фамилия
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        public string Patronymic { get; set; }
        
    }
}
