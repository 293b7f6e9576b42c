using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Identity;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Both members may write: UpdateLegalAddress returns the updated address, and GetOrCreatePost
    /// creates a post when none matches.
    /// </summary>
    public interface IIdentityRepository
    {
        /// <summary>
        /// Обновляет юридический адрес абонента
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента</param>
        /// <returns>Юридический адрес</returns>
        Task<Address> UpdateLegalAddress(Guid abonentGuid);

        /// <summary>
        /// Получить должность или создать новую, если не существует
        /// </summary>
        /// <param name="postName">Наименование, по которому поиск</param>
        /// <returns>Должность</returns>
        Task<Post> GetOrCreatePost(string postName);
    }
}
