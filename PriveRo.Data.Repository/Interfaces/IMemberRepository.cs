using PriveRo.Data.Info;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using PriveRo.PlainObject.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Api;
using PriveRo.Data.Models.Api;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий участников
    /// </summary>
    public interface IMemberRepository
    {
        /// <summary>
        /// Массовое получение Guid участников документооборота по их глобальным идентификаторам
        /// </summary>
        /// <param name="globalId">Неограниченное число глобальных идентификаторов участников документооборота</param>
        /// <returns>Словарь c глобальными идентификаторами и Guid участников документооборота</returns>
        Task<Dictionary<string, Guid?>> GetMassMemberGuid(List<string> globalId);

        /// <summary>
        /// Возвращает всех наблюдателей участника дока
        /// </summary>
        Task<string[]> GetAllWatchers(Guid[] docflowGuids, Guid[] abonentGuids);

        /// <summary>
        /// Получить кастомную информацию о участнике документооборота по глобальному идентификатору участника документооборота
        /// </summary>
        /// <param name="globalId">Глобальный идентификатор</param>
        /// <returns>Модель дополнительной информации участника документооборота</returns>
        Task<DocflowMember> GetDocflowMemberCustomInfo(string globalId);

        /// <summary>
        /// Получить активного участника документооборота 
        /// </summary>
        Task<Participant> GetParticipant(Guid docflowGuid);

        /// <summary>
        /// Получить активного участника документооборота без ожидающих утверждения СП
        /// </summary>
        Task<Participant> GetParticipantWithoutAwaitingPoa(Guid docflowGuid);

        /// <summary>
        /// Получить активных участников документооборота по члену документооборота
        /// </summary>
        Task<List<Participant>> GetParticipantsByMember(Guid memberGuid);

        /// <summary>
        /// Получить права участника документооборота
        /// </summary>
        Task<List<RightOption>> GetRights(Guid docflowGuid);

        /// <summary>
        /// Получить права участника документооборота на внутреннем документообороте
        /// </summary>
        Task<List<EdiRoleTypeOption>> GetInternalRights(Guid docflowGuid);

        /// <summary>
        /// Получить участника документооборота через член документооборота
        /// </summary>
        Task<Participant> GetParticipantByDocflowMember(Guid memberGuid);

        /// <summary>
        /// Получить активного участника документооборота-инициатора
        /// </summary>
        Task<Participant> GetInitiatorParticipant(Guid docflowGuid, string skid);

        /// <summary>
        /// Получить активного участника документообота по Guid-у члена документооборота и сертификату
        /// </summary>
        Task<Participant> GetParticipantBySkid(Guid memberGuid, string skid);

        /// <summary>
        /// Получить активные права текущего участника сертификата члена документооборота
        /// </summary>
        /// <returns>Массив Id прав</returns>
        Task<List<RightOption>> GetParticipantRights(Guid participantGuid);

        /// <summary>
        /// Получить активных участников с ролью, содержащей определенный право
        /// </summary>
        Task<List<Participant>> GetParticipants(Guid memberGuid, RightOption right);

        /// <summary>
        /// Получить активных участников по Guid-у члена документооборота содержащие активный сертификат с договором ааутсорсинга
        /// </summary>
        Task<List<Participant>> GetParticipants(Guid docflowGuid, EdiRoleTypeOption roleType);

        /// <summary>
        /// Получить активных участников с ролью, содержащей определенные права
        /// </summary>
        Task<List<ParticipantInfoModel>> GetParticipantsWithCertificates(Guid memberGuid,
            params RightOption[] rights);

        /// <summary>
        /// Получить активных участников по Guid-у члена документооборота содержащие активный сертификат с договором ааутсорсинга
        /// </summary>
        Task<List<Participant>> GetParticipants(Guid docflowGuid);

        /// <summary>
        /// Получить участников внутреннего документооборота по члену документооборота
        /// </summary>
        /// <param name="docflowGuid">Гуид документооборота</param>
        Task<List<Participant>> GetParticipantsWithInternalRoles(Guid docflowGuid);

        /// <summary>
        /// Получить член документооборота без кастомных данных по глобальному и сырому идентификаторам
        /// </summary>
        Task<DocflowMember> GetDocflowMemberBaseInfo(string globalId);

        /// <summary>
        /// Получить член документооборота без кастомных данных по уникальному ключу
        /// </summary>
        Task<DocflowMember> GetDocflowMemberBaseInfo(Guid memberGuid);

        /// <summary>
        /// Получить член документооборота с фильтрацией по кастомизированным полям
        /// </summary>
        Task<DocflowMember> GetDocflowMemberCustomInfo(Guid memberGuid);

        /// <summary>
        /// Получить член документооборота по глоб. ID и по Guid-у абонента
        /// </summary>
        Task<DocflowMember> GetDocflowMember(Guid abonentGuid,
            Guid directionGuid, Guid operatorGuid, DocflowMemberTypeOption type);

        /// <summary>
        /// Массовая выгрузка прав в документах
        /// </summary>
        Task<List<DocflowDetail<RightOption>>> GetRightsWithDocflowId(Guid[] docflows);

        /// <summary>
        /// Массовая выгрузка прав на внутреннем документообороте в документах
        /// </summary>
        Task<List<DocflowDetail<EdiRoleTypeOption>>> GetInternalRightsWithDocflowGuid(Guid[] docflows);

        /// <summary>
        /// Проверка наличия у аккаунта прав администратора
        /// </summary>
        Task<bool> UserIsAdmin(Guid abonentGuid, Guid personGuid);

        /// <summary>
        /// Проверка наличия у других пользователей аккаунта администратора
        /// </summary>
        Task<bool> OtherAdminExists(Guid abonentGuid, Guid personGuid);

        /// <summary>
        /// Возвращает гуид абонента по ранее созданной ему роли
        /// </summary>
        Task<Guid> GetAbonentGuid(List<Guid> roles);

        /// <summary>
        /// Выгрузка прав ранее созданной роли
        /// </summary>
        IQueryable<RightOption> GetRoleRights(Guid roleGuid);

        /// <summary>
        /// Проверяет, был ли выполнен вход с аккаунта абонента
        /// </summary>
        Task<bool> IsAuthorizedDocflowMember(string globalId);

        /// <summary>
        /// Проверяет, существует ли головной офис, чтобы выполнить регистрацию в нем
        /// </summary>
        Task<bool> IsAuthorizedOffice(Guid officeGuid);

        /// <summary>
        /// Проверить получателя документооборота
        /// </summary>
        bool CheckDocflowRecipient(DocflowMember recipient);

        /// <summary>
        /// Получить все допустимые для отправителя Guid-ы операторов
        /// </summary>
        Task<List<Guid>> GetAuthorizedDocflowMembers(Guid operatorGuid);

        /// <summary>
        /// Получить информацию абонентов
        /// </summary>
        Task<ListResultModel<PriveRo.PlainObject.Models.ParticipantInfo>> GetAbonentParticipants(FiltersModel filter, Guid abonentGuid, Guid operatorGuid);

        /// <summary>
        /// Получить информацию пользовательских сертификатов
        /// </summary>
        Task<ListResultModel<ProfileInfo>> GetUserCertificates(FiltersModel filter, Guid operatorGuid);

        /// <summary>
        /// Создать член документооборота по индивидуальному предпринимателю, если его еще не существует. иначе получить
        /// </summary>
        /// <param name="abonentGuid">OwnerGuid члена документооборота</param>
        /// <param name="operatorInfo">Информация об участнике документооборота</param>
        /// <param name="gateGuid">Идентификатор вся</param>
        /// <param name="registrationOfficeGuid">Головной офис вся</param>
        /// <returns>Guid члена документооборота</returns>
        Guid GetOrCreateDocflowMember(Guid abonentGuid, PriveRo.Data.Models.Api.ParticipantInfo operatorInfo, Guid gateGuid,
            DocflowMemberTypeOption type, Guid? registrationOfficeGuid = null);

        /// <summary>
        /// Проверка наличия члена документооборота
        /// </summary>
        bool CheckDocflowMemberExistence(Guid abonentGuid, DocflowMemberTypeOption type = DocflowMemberTypeOption.Unknown);

        /// <summary>
        /// Создать член документооборота
        /// </summary>
        Task<DocflowMember> CreateDocflowMember(Guid abonentGuid, string globalId, Guid? gateGuid = null);

        /// <summary>
        /// Проверка наличия в членах абонента участника с ролью администратора
        /// </summary>
        Task<bool> HasAdminParticipant(Guid abonentGuid);

        /// <summary>
        /// Получить Guid члена документооборота по глобальному идентификатору
        /// </summary>
        Task<Guid> GetMemberGuid(string globalId);
        
        /// <summary>
        /// Получить член документооборота по глобальному идентификатору
        /// </summary>
        Task<DocflowMember> GetDocflowMemberByGlobalId(string globalId);

        /// <summary>
        /// Получить все глобальные ID участников по отправителю
        /// </summary>
        Task<List<string>> GetMemberGuids(Guid abonentGuid);

        /// <summary>
        /// Получить член документооборота по сырому глобальному ID
        /// </summary>
        Task<DocflowMember> GetDocflowMemberByRawId(string rawId);

        /// <summary>
        /// Получить член документооборота по сырому глобальному ID и типу
        /// </summary>
        Task<DocflowMember> GetDocflowMemberByRawId(string rawId, DocflowMemberTypeOption? type);

        /// <summary>
        /// Получить контрагента по сырому ID и контрагенту
        /// </summary>
        Task<DocflowMember> GetDocflowMemberByRawId(string rawId, Guid contractorGuid);

        /// <summary>
        /// Проверка наличия активных участников документооборота
        /// </summary>
        Task<bool> HasActiveParticipantWithActiveCert(string globalId);

        /// <summary>
        /// Получаем наблюдателей в документе, для external-пакетов этот метод использовать нельзя
        /// </summary>
        Task<string[]> GetAllWatchers(Guid docflowGuid, Guid abonentGuid);

        /// <summary>
        /// Получить всех админов
        /// </summary>
        Task<string[]> GetAllAdmins(Guid abonentGuid);

        /// <summary>
        /// Получить всех участников в документообороте
        /// </summary>
        Task<List<DocflowMember>> GetDocflowMembers(IEnumerable<Guid> docflowMemberGuids);

        /// <summary>
        /// Добавить участника
        /// </summary>
        Task AddParticipant(Participant participant);

        /// <summary>
        /// Удалить участника
        /// </summary>
        void Remove(DocflowMember member);

        /// <summary>
        /// Получить значение настройки
        /// </summary>
        Task<bool> HasSetting(Guid? docflowMemberGuid, SettingsOption settingsOption);
    }
}
