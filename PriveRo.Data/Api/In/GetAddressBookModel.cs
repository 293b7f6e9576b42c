using System;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Модель получения адресной книги
    /// </summary>
    public class GetAddressBookModel
    {
        /// <summary>
        /// Дата начала выборки абонентов и подразделений. Если не указан, выборка начинается с даты подключения организации-оператора к Диадок
        /// </summary>
        public DateTime? Begin { get; set; }
    }
} 
