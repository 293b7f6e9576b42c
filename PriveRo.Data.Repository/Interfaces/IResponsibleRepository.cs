using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий ResponsibleParticipant
    /// </summary>
    public interface IResponsibleRepository : IBaseRepository
    {
        /// <summary>
        /// Получить список вспомогательных участников для заданных аккаунта и отправителя
        /// </summary>
        Task<List<ResponsibleParticipant>> GetAllResponsible(Guid ownerGuid, Guid sourceMemberGuid);
    }
}
