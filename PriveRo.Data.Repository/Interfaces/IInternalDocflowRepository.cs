using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.InternalDocflow;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Extends IDocflowRepository, so implementations also carry every docflow query and the save
    /// members of IBaseRepository.
    /// </summary>
    public interface IInternalDocflowRepository : IDocflowRepository
    {
        /// <summary>
        /// Проверяет существование процесса ВД.
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        Task<bool> IsExist(Guid docflowGuid);

        /// <summary>
        /// Создает процесс ВД
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        Task<InternalDocflow> Create(Guid docflowGuid);

        /// <summary>
        /// Добавление роли в процесс ВД.
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <param name="participantId">Идентификатор участника</param>
        /// <param name="roleType">Роль сотрудника</param>
        void AddRole(Guid docflowGuid, Guid participantId, EdiRoleTypeOption roleType);

        /// <summary>
        /// Добавить этап ВД
        /// </summary>
        /// <param name="participantId">Идентификатор участника</param>
        /// <param name="stageType">Тип этапа</param>
        Task AddStage(Guid docflowGuid, Guid participantId, StageTypeOption stageType);

        /// <summary>
        /// Проверить, существует ли этап документооборота
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <param name="stageTypes">Тип этапа</param>
        Task<bool> IsStageExist(Guid docflowGuid, params StageTypeOption[] stageTypes);

        /// <summary>
        /// Adds a batch of stages asynchronously, whereas AddStage(InternalDocflowStage) adds one
        /// stage synchronously.
        /// </summary>
        Task AddStages(Guid docflowGuid, List<InternalDocflowStage> stages);

        /// <summary>
        /// This overload takes only the docflow; the overload further down also takes a current
        /// position.
        /// </summary>
        Task<InternalDocflowStage> GetNextStage(Guid docflowGuid);

        /// <summary>
        /// AddStep, AddRole and RemoveRole are synchronous and return nothing, unlike
        /// AddStage(Guid, Guid, StageTypeOption).
        /// </summary>
        void AddStep(Guid docflowGuid, Guid participantId, ActionTypeOption actionType);

        /// <summary>
        /// Получить этап.
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <param name="participantId">Идентификатор участника</param>
        /// <param name="stageType">Тип этапа</param>
        /// <returns>Полная модель этапа</returns>
        Task<InternalDocflowStage> GetStage(Guid docflowGuid, Guid participantId, StageTypeOption stageType);

        /// <summary>
        /// Переводит документооборот в указанное состояние
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <param name="state">Тип состояния документооборота</param>
        Task SetState(Guid docflowGuid, StateOption state);

        Task<InternalDocflowStage> GetNextStage(Guid docflowGuid, int currentPosition);

        /// <summary>
        /// There is also an array overload that returns one DocflowDetail per docflow.
        /// </summary>
        Task<List<InternalDocflowStage>> GetStages(Guid docflowGuid);

        /// <summary>
        /// Takes no stage types. Calling IsStageExist(docflowGuid) instead binds to the params
        /// overload with an empty array, which is a different member.
        /// </summary>
        Task<bool> IsStagesExist(Guid docflowGuid);

        /// <summary>
        /// Takes the same three arguments as AddRole.
        /// </summary>
        void RemoveRole(Guid docflowGuid, Guid participantId, EdiRoleTypeOption roleType);

        Task<List<Participant>> GetParticipantsWithRole(Guid docflowGuid, EdiRoleTypeOption roleType);

        /// <summary>
        /// This is the counterpart of GetParticipantsWithRole for the same docflow and role.
        /// </summary>
        Task<List<Participant>> GetParticipantsWithoutRole(Guid docflowGuid, EdiRoleTypeOption roleType);

        /// <summary>
        /// Добавить новый этап.
        /// </summary>
        /// <param name="newStage">Новый этап</param>
        void AddStage(InternalDocflowStage newStage);

        /// <summary>
        /// Отредактировать этап ВД
        /// </summary>
        /// <param name="modifiedStage">Отредактированный этап</param>
        Task EditStage(InternalDocflowStage modifiedStage);

        /// <summary>
        /// Удалить этап.
        /// </summary>
        /// <param name="stageGuid">Идентификатор удаляемого этапа</param>
        Task DeleteStage(Guid stageGuid);

        Task<List<DocflowDetail<InternalDocflowStage>>> GetStages(Guid[] docflowGuids);

        /// <summary>
        /// Returns Tuple&lt;Guid, bool&gt;, while the batch checks in IDocflowRepository return
        /// KeyValuePair lists.
        /// </summary>
        Task<List<Tuple<Guid, bool>>> IsStageExist(Guid[] docflowGuids);

        /// <summary>
        /// Получить документооборотов, где участник учатсвует определенной ролью
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента</param>
        /// <param name="watcherScope">Роль</param>
        /// <returns>Документооборооты</returns>
        Task<List<Guid>> Get(Guid abonentGuid, WatcherScopeOption watcherScope);

        /// <summary>
        /// Получить документооборотов, где у участника роль ответственного
        /// </summary>
        /// <param name="participantGuid">Идентификатор участника</param>
        /// <returns>Документооборооты</returns>
        Task<List<Guid>> GetByResponsible(Guid participantGuid);

        /// <summary>
        /// Removes by participant, not by stage guid as DeleteStage does.
        /// </summary>
        Task RemoveStages(Guid docflowGuid, IEnumerable<Guid> participantGuids);

        /// <summary>
        /// Получить все этапы у которых в роли заблокированные участники
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <returns>Список этапов</returns>
        Task<List<InternalDocflowStage>> GetStagesWithBlockedParticipants(Guid docflowGuid);

        Task<List<InternalDocflowRole>> GetInternalDocflowRoles(Guid docflowGuid);
    }
}
