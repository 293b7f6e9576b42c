using PriveRo.Data.Api;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Identity;
using PriveRo.PlainObject.ViewModel.Docflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Docflow.Templates;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Интерфейс доступа к данным документооборота
    /// </summary>
    public interface IDocflowRepository: IBaseRepository
    {
        Task<ListResultModel<EdiDocflowViewModel>> GetDocflows(Guid userGuid, DocumentFiltersModel filters, int page);

        /// <summary>
        /// Получить архивные пакеты, отправленные организацией, не заархивированные
        /// </summary>
        /// <param name="docflowMemberGuid">Идентификатор организации</param>
        /// <returns>Коллекция пакетов</returns>
        Task<List<Docflow>> GetArchivedDocflowList(Guid docflowMemberGuid);
        /// <summary>
        /// Получить пакеты по цепочке согласования
        /// </summary>
        /// <param name="workflowGuid">Идентификатор цепочки согласования</param>
        /// <returns>Коллекция пакетов</returns>
        IQueryable<Docflow> GetDocflowsByWorkflow(List<Guid> workflowGuid);

        /// <summary>
        /// Попробовать получить документооборот для редактирования
        /// </summary>
        /// <param name="userGuid">Идентификатор пользователя выполняющего действие</param>
        /// <param name="docflowGuid">Документооборот</param>
        Task<EdiSingleDocflowViewModel> GetDocflow(Guid userGuid, Guid docflowGuid);

        /// <summary>
        /// Получить документооборот
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <returns>Документооборот</returns>
        Task<Docflow> Get(Guid docflowGuid);

        /// <summary>
        /// Получить документооборот
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <returns>Документооборот</returns>
        Task<Docflow> TryGet(Guid docflowGuid);

        /// <summary>
        /// Получить документооборот
        /// </summary>
        /// <param name="workflowGuid">Идентификатор документооборота</param>
        /// <returns>Документооборот</returns>
        Task<Docflow> GetByWorkflowGuid(Guid workflowGuid);

        /// <summary>
        /// Получить документооборот
        /// </summary>
        /// <param name="workflowGuid">Идентификатор документооборота</param>
        /// <param name="ownerGuid">Идентификатор абонента</param>
        /// <returns>Документооборот</returns>
        Task<Docflow> GetByWorkflowAndOwner(Guid workflowGuid, Guid ownerGuid);

        /// <summary>
        /// Получить коллекцию документообороотов по идентификатору обертки
        /// </summary>
        /// <param name="groupGuid">Идентификатор обертки</param>
        /// <returns>Коллекция документообороотов</returns>
        Task<List<Docflow>> GetByGroupGuid(Guid groupGuid);

        /// <summary>
        /// Marked obsolete without a message or a named replacement; calls still compile, with a
        /// warning.
        /// </summary>
        [Obsolete]
        Task<Docflow> GetWithInitiatorAndRecipient(Guid docflowGuid);

        /// <summary>
        /// Расчитывает требуется ли отправка документооборота на подписание
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <returns>True, если отправка на подписание ожидается; в противном случае false</returns>
        Task<bool> IsSignRequired(Guid docflowGuid);

        /// <summary>
        /// Расчитывает требуется ли отправка документооборота на подписание
        /// </summary>
        /// <param name="docflowGuids">Список идентификаторов документооборота</param>
        /// <returns>Словарь: ключ - идентификатор документооборота; значение - требутеся ли отправка на подпись</returns>
        Task<List<KeyValuePair<Guid, bool>>> IsSignRequired(Guid[] docflowGuids);

        /// <summary>
        /// Проверяет, нет ли файла с ошибками в документооборотах
        /// </summary>
        /// <param name="docflowGuids">Список идентификаторов документооборота</param>
        /// <returns>Словарь: ключ - идентификатор документооборота; значение - есть ли файл с ошибками</returns>
        Task<List<KeyValuePair<Guid, bool>>> AnyPackageFileWithError(Guid[] docflowGuids);
        /// <summary>
        /// Получить список пакетов
        /// </summary>
        /// <param name="participantGuid">Идентификатор участника</param>
        /// <returns>Коллекция пакетов</returns>
        Task<List<Docflow>> GetDocFlowListByParticipantGuid(Guid participantGuid);

        /// <summary>
        /// Получить количество пакетов
        /// </summary>
        /// <param name="participant">Идентификатор участника</param>
        /// <returns>Количество пакетов</returns>
        Task<int> GetDocFlowCountByParticipantGuid(Participant participant,
            DocflowViewListOption listType, List<DocflowStateOption> stateIds);

        /// <summary>
        /// Получить документообороты, связанные с пакетами
        /// </summary>
        /// <param name="docflowGuids">Идентификаторы пакетов</param>
        /// <returns>Объекты документообороотов</returns>
        Task<List<Docflow>> Get(Guid[] docflowGuids);

        /// <summary>
        /// Получить количество пакетов группы
        /// </summary>
        /// <param name="groupGuid">Идентификатор группы</param>
        /// <returns>Количество пакетов</returns>
        Task<int> GetGroupSentCount(Guid groupGuid);

        /// <summary>
        /// Получить количество пакетов группы
        /// </summary>
        /// <param name="groupGuid">Идентификатор группы</param>
        /// <returns>Количество пакетов</returns>
        Task<int> GetGroupUnsentCount(Guid groupGuid);

        /// <summary>
        /// Получить дату отправки пакетов группы
        /// </summary>
        /// <param name="groupGuid">Идентификатор группы</param>
        /// <returns>Дата отправки</returns>
        Task<DateTime?> GetGroupSentDate(Guid groupGuid);
        /// <summary>
        /// Получить количество пакетов
        /// </summary>
        /// <param name="userGuid">Идентификатор пользователя</param>
        /// <returns>Количество пакетов</returns>
        Task<int> GetCount(Guid userGuid, DocflowViewListOption listType);

        /// <summary>
        /// Проверяет, входит ли документооборот в админский пакет
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <param name="transactionTemplateId">Тип документооборота</param>
        /// <param name="transactionCode">Код транзакции документооборота</param>
        /// <returns>True, если входит; в противном случае false</returns>
        Task<bool> IsContainsPackage(Guid docflowGuid, DocflowTypeOption transactionTemplateId, string transactionCode);

        /// <summary>
        /// Returns guids only, so it does not report which transaction matched.
        /// </summary>
        Task<List<Guid>> GetDocflowGuidsWithTransactions(Guid[] docflowGuids, Transaction[] transaction);

        /// <summary>
        /// Unlike GetCount(Guid, DocflowViewListOption), this overload takes a filter model and an
        /// allDocuments flag.
        /// </summary>
        Task<int> GetCount(Guid userGuid, DocumentFiltersModel filters, bool allDocuments);
        
        /// <summary>
        /// Вернуть имена основных файлов документооборотов - документов
        /// </summary>
        /// <param name="docflowGuids">Список идентификаторов документооборотов</param>
        /// <returns>Словарь: ключ - идентификатор документооборота; значение - имя файла с документом</returns>
        Task<List<KeyValuePair<Guid, string>>> GetMainFileNames(Guid[] docflowGuids);

        /// <summary>
        /// Вернуть имена основных файлов документооборотов - документов
        /// </summary>
        /// <param name="docflowGuids">Список идентификаторов документооборотов</param>
        /// <returns>Словарь: ключ - идентификатор документооборота; значение - имя файла с документом</returns>
        Task<List<KeyValuePair<Guid, string>>> GetDraftFileNames(Guid[] docflowGuids);

        /// <summary>
        /// Takes the same user and filters as GetCount(Guid, DocumentFiltersModel, bool), has no
        /// page parameter, and returns the guids themselves.
        /// </summary>
        Task<List<Guid>> GetDocflowGuids(Guid userGuid, DocumentFiltersModel filters);

        /// <summary>
        /// 'from' is required and 'to' may be null. The result is a list of pairs rather than a
        /// dictionary, so nothing in the type prevents the same guid from appearing twice.
        /// </summary>
        Task<List<KeyValuePair<Guid, DocflowStateOption>>> GetWorkflowWithChangedStatus(string globalId, DateTime from, DateTime? to);

        /// <summary>
        /// Same result shape as GetWorkflowWithChangedStatus, but selected by office and member
        /// instead of globalId.
        /// </summary>
        Task<List<KeyValuePair<Guid, DocflowStateOption>>> GetWorkflowWithChangedStatusByOffice(
            Guid officeGuid, Guid memberGuid, DateTime from, DateTime? to);

        Task<List<DocflowTypeOption>> GetObsoleteDocflowTypes();

        /// <summary>
        /// There are two overloads: one takes a guid, the other an already loaded Docflow. Both are
        /// async.
        /// </summary>
        Task ChangeState(Guid docflowGuid, DocflowStateOption newState);

        Task ChangeState(Docflow docflow, DocflowStateOption newState);

        /// <summary>
        /// Needs the direction flag as well as the workflow guid; this overload also resolves a
        /// package rather than a Docflow.
        /// </summary>
        Task<Package> GetMainDocumentPackageByWorkflowGuid(Guid workflowGuid, bool isOutbound);
    }
}
