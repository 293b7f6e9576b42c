using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriveRo.Data.Info;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий для работы с ролями
    /// </summary>
    public interface IRoleRepository : IBaseRepository
    {
        /// <summary>
        /// Создать роль
        /// </summary>
        Role CreateRole(Guid abonentGuid, string roleName, List<RightOption> rights);

        /// <summary>
        /// Получить все существующие права
        /// </summary>
        Task<List<RightOption>> GetAllRights();

        /// <summary>
        /// Получить все Администраторские роли, имеющие избыточные права
        /// </summary>
        Task<List<Role>> GetNotNormalizedAdminRoles();

        /// <summary>
        /// Получить все пустые роли, имеющие избыточные права
        /// </summary>
        Task<List<Role>> GetNotNormalizedEmptyRoles();

        /// <summary>
        /// Получить все абоненты без роли администратора
        /// </summary>
        Task<List<Guid>> GetAbonentsWithoutAdminRight();

        /// <summary>
        /// Получить все абоненты без роли профиля
        /// </summary>
        Task<List<Guid>> GetAbonentsWithoutEmptyRole();

        /// <summary>
        /// Получить активные права роли
        /// </summary>
        Task<List<RightOption>> GetRights(Guid roleGuid);

        /// <summary>
        /// Добавить право 
        /// </summary>
        void AddRight(Guid roleGuid, RightOption right);

        /// <summary>
        /// Проверка наличия роли
        /// </summary>
        Task<bool> IsRoleExist(Guid abonentGuid, string roleName);

        /// <summary>
        /// Получить роль с отфильтрованными активными правами по Guid-у аккаунта и по имени роли
        /// </summary>
        Task<Role?> Get(Guid abonentGuid, string roleName);

        /// <summary>
        /// Получить роль с отфильтрованными активными правами
        /// </summary>
        Task<Role?> Get(Guid roleGuid);

        /// <summary>
        /// Получить всех участников имеющих роль из роли, с фильтром на активность
        /// </summary>
        Task<List<Participant>> GetParticipantsInRole(Guid roleGuid);

        /// <summary>
        /// Удалить роль
        /// </summary>
        void Remove(Role role);

        /// <summary>
        /// Удалить право у роли
        /// </summary>
        void RemoveRight(Guid roleGuid, RightOption right);

        /// <summary>
        /// Присвоить роль участникам
        /// </summary>
        Task AssignRole(IList<Participant> participants, Role role);
    }
}
