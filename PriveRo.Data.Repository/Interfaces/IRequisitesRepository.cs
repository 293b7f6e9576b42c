using PriveRo.Data.Info;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий для работы с реквизитами лица
    /// </summary>
    public interface IRequisitesRepository
    {
        /// <summary>
        /// Добавить или обновить информацию о паспортных данных
        /// </summary>
        Task AddOrUpdatePassportInfo(PersonalInfoModel personalInfo, PassportInfoModel passportInfo, Guid personGuid);
    }
}
