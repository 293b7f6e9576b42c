using PriveRo.Data.Models.BaseTypes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий для работы с личными данными
    /// </summary>
    public interface IPersonRepository
    {
        /// <summary>
        /// Возвращает данные пользователя
        /// </summary>
        /// <param name="snils"> Страховой Номер Индивидуального Лицевого Счета (СНИЛС) - формат 000-000-000 00 </param>
        Task<Person> Get(string snils);

        /// <summary>
        /// Получить пользователя, используя его логин
        /// </summary>
        Task<Person?> GetByUserName(string email, string login);

        /// <summary>
        /// Получить пользователей по списку Guid-ов
        /// </summary>
        Task<List<Person>> GetPersons(List<Guid> guids);

        /// <summary>
        /// Добавить персону
        /// </summary>
        void Add(Person person);

        /// <summary>
        /// Удалить
        /// </summary>
        void Remove(Person person);

        /// <summary>
        /// Удалить
        /// </summary>
        void Remove(Person[] person);
    }
}
