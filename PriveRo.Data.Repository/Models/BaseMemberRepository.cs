/*
 * Runs the participant and docflow member queries over the EF Core context, in an abstract
 * repository whose subclasses supply ParticipantFilter and the list of authorized members. Most
 * participant queries combine ParticipantFilter with an "active" rule, where both DateOff and
 * DeletedDate are null, before reading roles, rights or certificates. Rights for a document come
 * from joining the document's owner member to its active participants and flattening each role's
 * rights, then grouping the rows in memory by document. Member lookups go by guid, by global id
 * with case normalization, or by a raw id that falls back to INN or INN/KPP matching. The write
 * methods only stage changes on the context, except GetOrCreateDocflowMember, which saves at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PriveRo.Data.Api;
using PriveRo.Data.Helpers;
using PriveRo.Data.Info;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Api;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Utils.Extensions;
using Microsoft.EntityFrameworkCore;
using LinqKit;
using Bank = PriveRo.Data.Models.Bank;
using Operator = PriveRo.Data.Models.Operator;
using FiltersModel = PriveRo.PlainObject.Models.FiltersModel;
using ProfileInfo = PriveRo.PlainObject.Models.ProfileInfo;

namespace PriveRo.Data.Repository.Models
{
    public abstract partial class BaseMemberRepository : BaseRepository, IMemberRepository
    {
        /// <summary>
        /// Supplied by the subclass as an expression tree, so EF Core can translate it into SQL.
        /// Most participant queries here add it to their Where clauses, which makes the subclass
        /// decide which participant rows count.
        /// </summary>
        protected abstract Expression<Func<Participant, bool>> ParticipantFilter { get; }

        /// <summary>
        /// The returned member guids are used as an in-memory Contains set by
        /// GetAbonentParticipants and GetUserCertificates, so an empty list makes both of them
        /// return a count of zero.
        /// </summary>
        public abstract Task<List<Guid>> GetAuthorizedDocflowMembers(Guid operatorGuid);

        public abstract Task<bool> IsAuthorizedDocflowMember(string globalId);

        /// <summary>
        /// Проверить, что текущий участник зарегистрирован в указанном офисе
        /// </summary>
        /// <param name="officeGuid">Идентификатор офиса</param>
        /// <returns></returns>
        public virtual async Task<bool> IsAuthorizedOffice(Guid officeGuid)
        {
            // AnyAsync gives true as soon as one participant that passes ParticipantFilter belongs
            // to a docflow member registered in the given office. It gives false when there is no
            // such participant.
            return await _db.Participants
                .Where(ParticipantFilter)
                .AnyAsync(p => p.DocflowMember.RegistrationOfficeGuid == officeGuid);
        }

        /// <summary>
        /// Получить сотрудников абонента в доступных участниках документооборота
        /// </summary>
        public virtual async Task<ListResultModel<PriveRo.PlainObject.Models.ParticipantInfo>> GetAbonentParticipants(FiltersModel filter, Guid abonentGuid, Guid operatorGuid)
        {
            // The authorized member guids are loaded in full before the query is built, so that
            // members.Contains can be translated into a SQL IN list.
            var members = await GetAuthorizedDocflowMembers(operatorGuid);
            // The display name joins Name, Patronymic and Surname with single spaces. A null
            // patronymic becomes an empty string, which leaves two spaces in the name, for example
            // "A  B". IsActivated is true exactly when DateStart has a value.
            var query = _db.Participants
                .Where(ParticipantFilter)
                .Where(p => p.DocflowMember.AbonentGuid == abonentGuid && members.Contains(p.MemberGuid))
                .Select(p => new PriveRo.PlainObject.Models.ParticipantInfo
                {
                    ParticipantGuid = p.ParticipantGuid,
                    Name = p.Person.Name + " " + (p.Person.Patronymic ?? "") + " " + p.Person.Surname,
                    Post = p.Post.Name,
                    IsActivated = p.DateStart != null,
                    DateStart = p.DateStart,
                    DateOff = p.DateOff
                });

            // The count runs over the unpaged query so that the total covers every match, and a
            // second query then fetches the page. That makes two database round trips.
            var count = await query.CountAsync();
            // Page is counted from 1. For example, Page 3 with Count 20 skips 40 rows and takes
            // the next 20.
            var content = await query.Skip((filter.Page - 1) * filter.Count).Take(filter.Count).ToListAsync();
            return new ListResultModel<PriveRo.PlainObject.Models.ParticipantInfo>(count, content);
        }

        /// <summary>
        /// Получить сертификаты сотрудников в доступных участниках документооборота
        /// </summary>
        public virtual async Task<ListResultModel<ProfileInfo>> GetUserCertificates(FiltersModel filter, Guid operatorGuid)
        {
            // The authorized members are loaded first, as in GetAbonentParticipants, so that the
            // Contains filter becomes an IN list.
            var members = await GetAuthorizedDocflowMembers(operatorGuid);
            // SelectMany yields one row per certificate. A participant with three certificates
            // appears three times, a participant with none does not appear, and the total counts
            // certificate rows rather than participants.
            var query = _db.Participants
                .Where(ParticipantFilter)
                .Where(p => members.Contains(p.MemberGuid))
                .SelectMany(p => p.Certificates.Select(c => new ProfileInfo
                {
                    ParticipantGuid = p.ParticipantGuid,
                    Name = p.Person.Name + " " + (p.Person.Patronymic ?? "") + " " + p.Person.Surname,
                    Post = p.Post.Name,
                    IsActivated = p.DateStart != null,
                    CertStart = c.Certificate.StartDate,
                    CertEnd = c.Certificate.EndDate,
                    DateStart = p.DateStart,
                    DateOff = p.DateOff,
                    DocflowMemberGuid = p.MemberGuid,
                    ShortName = p.DocflowMember.Abonent.ShortName,
                    Inn = p.DocflowMember.Abonent.Inn
                }));

            // The count covers all certificate rows across all pages, and the page is cut from the
            // same query with the 1-based Page value.
            var count = await query.CountAsync();
            var content = await query.Skip((filter.Page - 1) * filter.Count).Take(filter.Count).ToListAsync();
            return new ListResultModel<ProfileInfo>(count, content);
        }

        public BaseMemberRepository(PriveRoContext context) : base(context)
        {
        }

        #region Права доступа (модель ролей)

        /// <summary>
        /// Получить список активных прав доступа для пользователя по документу
        /// </summary>
        /// <param name="docflowGuid"></param>
        /// <returns></returns>
        public async Task<List<RightOption>> GetRights(Guid docflowGuid)
        {
            // Looks up the rights for this single document through the owner-member join shared
            // with GetParticipant.
            var rightsDictionary = await GetRightsWithDocflowId(it => it.DocflowGuid == docflowGuid);

            // An empty result means the document is missing, or none of the owner's active,
            // filtered participants has a role with any right. In that case the method returns the
            // distinct rights of active administrator participants instead, and those rights are
            // not tied to the document.
            if (rightsDictionary == null || !rightsDictionary.Any())
            {
                return await GetActiveAdministratorRights();
            }

            // The grouping has at most one entry per document guid, so the entry found here holds
            // the combined right rows of every matched participant.
            return rightsDictionary
                .FirstOrDefault(rd => rd.DocflowGuid == docflowGuid)
                ?.Details?.ToList() ?? new List<RightOption>();
        }

        /// <summary>
        /// Documents with no matching participant are left out of the result entirely; they do not
        /// get an empty entry.
        /// </summary>
        public virtual async Task<List<DocflowDetail<RightOption>>> GetRightsWithDocflowId(Guid[] docflows)
        {
            var rightsDictionary = await GetRightsWithDocflowId(d => docflows.Contains(d.DocflowGuid));
            return rightsDictionary;
        }

        /// <summary>
        /// Для текущих активных участников (из кэша) - определить доступные права по первой функции
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        private async Task<List<DocflowDetail<RightOption>>> GetRightsWithDocflowId(Expression<Func<Docflow, bool>> predicate, bool withoutAwaitingPoa = false)
        {
            // Each document is joined through its OwnerGuid to the active, filtered participants
            // of that member. When withoutAwaitingPoa is false the second condition holds for
            // every row; when it is true, participants with IsAwaitingPoa set are dropped. Each
            // pair then expands into one row per right of the participant's role, so participants
            // whose role has no rights produce no rows.
            var docflows = await _db.Docflows.Where(predicate)
                .Join(GetActiveParticipants().Where(ParticipantFilter).Where(p => !withoutAwaitingPoa || !p.IsAwaitingPoa),
                    d => d.OwnerGuid,
                    p => p.MemberGuid,
                    (d, p) => new { d, p })
                .SelectMany(h => h.p.Role.Rights
                        .Select(pr => new
                        {
                            h.d.DocflowGuid,
                            Participant = h.p,
                            pr.RightId
                        }))
                .ToListAsync();

            // The grouping runs in memory after ToListAsync. For example, if participant P1 has
            // rights A and B and participant P2 has right B on document D, the result is one entry
            // for D with rights A, B, B. Its Participant is whichever participant came in the
            // first row of that group.
            return docflows.GroupBy(d => d.DocflowGuid, (k, e) => new DocflowDetail<RightOption>(k, e.Select(i => i.RightId)) { Participant = e.First().Participant })
                .ToList();
        }

        /// <summary>
        /// Для текущих активных участников без ожидающей утверждения доверенности - определить доступные права
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        private Task<List<DocflowDetail<RightOption>>> GetRightWithoutAwaitingPoa(Expression<Func<Docflow, bool>> predicate)
        {
            // Reuses the shared rights query with the awaiting-POA flag set, so the two callers
            // differ only in that filter.
            return GetRightsWithDocflowId(predicate, true);
        }

        /// <summary>
        /// Права текущего активного участника с ролью администратора
        /// </summary>
        /// <returns></returns>
        private async Task<List<RightOption>> GetActiveAdministratorRights()
        {
            // Distinct removes rights that several administrators share. The result does not
            // depend on any document, only on ParticipantFilter and the administrator role type.
            return await GetActiveParticipants()
                .Where(ParticipantFilter)
                .Where(p => p.Role.Type == RoleOption.Administrator)
                .SelectMany(p => p.Role.Rights.Select(r => r.RightId))
                .Distinct()
                .ToListAsync();
        }

        public async Task<List<DocflowDetail<EdiRoleTypeOption>>> GetInternalRightsWithDocflowGuid(Guid[] docflows)
        {
            // Builds a Contains predicate over the given documents; documents without any matching
            // internal role assignment are missing from the result.
            var rightsDictionary = await GetInternalRightsWithDocflowGuid(d => docflows.Contains(d.DocflowGuid));
            return rightsDictionary;
        }

        /// <summary>
        /// Для текущих активных внутренних участников (из кэша) - определить доступные права по первой функции
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        private async Task<List<DocflowDetail<EdiRoleTypeOption>>> GetInternalRightsWithDocflowGuid(Expression<Func<Docflow, bool>> predicate)
        {
            // Unlike owner-based rights, internal rights come from per-document role assignments
            // in InternalDocflowRoles. These are joined by ParticipantId to active, filtered
            // participants, so assignments held by inactive or filtered-out participants drop out.
            // Only the document guid and role type are kept.
            var docflows = await _db.Docflows.Where(predicate)
                .Join(_db.InternalDocflowRoles,
                    d => d.DocflowGuid,
                    pr => pr.DocflowGuid,
                    (d, pr) => pr)
                .Join(GetActiveParticipants().Where(ParticipantFilter),
                    pr => pr.ParticipantId,
                    p => p.ParticipantGuid,
                    (pr, p) => new
                        {
                            pr.DocflowGuid,
                            pr.RoleTypeId
                        })
                .ToListAsync();

            // Groups in memory by document. A role type assigned to two matching participants
            // appears twice in Details, and Participant is left unset on these entries.
            return docflows.GroupBy(d => d.DocflowGuid, (k, e) => new DocflowDetail<EdiRoleTypeOption>(k, e.Select(i => i.RoleTypeId)))
                .ToList();
        }

        #region Внутренние роли

        /// <summary>
        /// Получить список доступных прав внутренней роли пользователя по документу
        /// </summary>
        /// <param name="docflowGuid"></param>
        /// <returns></returns>
        public async Task<List<EdiRoleTypeOption>> GetInternalRights(Guid docflowGuid)
        {
            // Unlike GetRights, there is no administrator fallback here: a document with no
            // matching assignment yields an empty list.
            var rightsDictionary = await GetInternalRightsWithDocflowGuid(it => it.DocflowGuid == docflowGuid);

            return rightsDictionary
                .FirstOrDefault(rd => rd.DocflowGuid == docflowGuid)
                ?.Details?.ToList() ?? new List<EdiRoleTypeOption>();
        }

        #endregion
        /// <inheritdoc />
        public virtual async Task<Participant> GetParticipant(Guid docflowGuid)
        {
            // Goes through the rights query, so a participant is returned only if it is active,
            // passes ParticipantFilter, belongs to the document's owner member and has at least
            // one role right. Otherwise the result is null.
            var rightsDictionary = await GetRightsWithDocflowId(it => it.DocflowGuid == docflowGuid);

            return rightsDictionary
                .FirstOrDefault(rd => rd.DocflowGuid == docflowGuid)
                ?.Participant;
        }

        public virtual async Task<Participant> GetParticipantWithoutAwaitingPoa(Guid docflowGuid)
        {
            // Same lookup as GetParticipant, but participants with IsAwaitingPoa set are excluded
            // before the rights are grouped.
            var rightsDictionary = await GetRightWithoutAwaitingPoa(it => it.DocflowGuid == docflowGuid);

            return rightsDictionary
                .FirstOrDefault(rd => rd.DocflowGuid == docflowGuid)
                ?.Participant;
        }

        /// <summary>
        /// Получить активного участника по гуиду системной записи участника документооборота
        /// </summary>
        /// <param name="memberGuid">Гуид системной записи участника</param>
        /// <returns></returns>
        public virtual Task<Participant> GetParticipantByDocflowMember(Guid memberGuid)
        {
            // The task is returned without awaiting. ParticipantFilter serves as the
            // SingleOrDefaultAsync predicate: the result is null when no participant of the member
            // passes it, and the call throws InvalidOperationException when more than one does.
            // The DateOff and DeletedDate checks are not applied here.
            var result = _db.DocflowMembers
               .Join(_db.Participants,
                   dm => dm.MemberGuid,
                   p => p.MemberGuid,
                   (dm, p) => new {dm, p})
                .Where(d =>
                    d.dm.MemberGuid == memberGuid
                ).Select(d => d.p)
                .SingleOrDefaultAsync(ParticipantFilter);

            return result;
        }

        /// <summary>
        /// Получить активного участника инициатора документооборота по сертификату
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        /// <param name="skid">Идентификатор ключа сертификата</param>
        /// <returns></returns>
        public async Task<Participant> GetInitiatorParticipant(Guid docflowGuid, string skid)
        {
            // InitiatorGuid is nullable, and SingleOrDefaultAsync also yields null when the
            // document does not exist. Both cases return null without the second query.
            var initiatorGuid = await _db.Docflows
                .Where(d => d.DocflowGuid == docflowGuid)
                .Select(d => d.InitiatorGuid)
                .SingleOrDefaultAsync();

            return initiatorGuid == null ? null : await GetParticipantBySkid(initiatorGuid.Value, skid);
        }

        /// <summary>
        /// Получить активного участника по гуиду системной записи участника и сертификату
        /// </summary>
        /// <param name="memberGuid">Гуид системной записи участника</param>
        /// <param name="skid">Идентификатор ключа сертификата</param>
        /// <returns></returns>
        public async Task<Participant> GetParticipantBySkid(Guid memberGuid, string skid)
        {
            // Uses only the active check (DateOff and DeletedDate null), not ParticipantFilter.
            // The skid has to equal a certificate's Skid exactly, and the first matching
            // participant is returned when several qualify.
            return await GetActiveParticipants()
                .Where(p => p.MemberGuid == memberGuid &&
                            p.Certificates.Any(c => c.Certificate.Skid == skid))
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Получить список активных участников по документу
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документа</param>
        /// <returns>Активные участники</returns>
        public async Task<List<Participant>> GetParticipants(Guid docflowGuid)
        {
            // Returns the owner member's participants that pass ParticipantFilter. There is no
            // separate DateOff or DeletedDate check here.
            var result = await _db.Docflows
                .Where(r => r.DocflowGuid == docflowGuid)
                .SelectMany(r => r.Owner.Participants)
                .Where(ParticipantFilter)
                .ToListAsync();

            return result;
        }

        /// <summary>
        /// Получить список активных прав доступа для пользователя по гуиду роли 
        /// </summary>
        /// <param name="participantGuid">Гуид участника</param>
        /// <returns></returns>
        public async Task<List<RightOption>> GetParticipantRights(Guid participantGuid)
        {
            // Joins the participant to Permissions through its RoleGuid, giving one right per
            // permission row. Whether the participant is active is not checked. An unknown
            // participant, or a role without permissions, gives an empty list.
            var result = await _db.Participants
                .Join(
                    _db.Permissions,
                    p => p.RoleGuid,
                    pr => pr.RoleGuid,
                    (p, pr) => new { p, pr })
                .Where(d => d.p.ParticipantGuid == participantGuid)
                .Select(d => d.pr.RightId)
                .ToListAsync();

            return result;
        }

        /// <summary>
        /// Получение списка активных участников, удовлетворяющих указанному условию.
        /// </summary>
        /// <param name="memberGuid">
        /// Идентификатор абонента.
        /// </param>
        /// <param name="right">
        /// Проверяемое право.
        /// </param>
        /// <returns>
        /// Список найденных участников.
        /// </returns>
        public async Task<List<Participant>> GetParticipants(Guid memberGuid, RightOption right)
        {
            // Active participants of the member are joined to their role's permissions, and only
            // rows with the requested right are kept. ParticipantFilter is not applied here.
            var participants = await GetActiveParticipants()
                .Join(_db.Permissions,
                    p => p.RoleGuid,
                    pr => pr.RoleGuid,
                    (p, pr) => new { p, pr })
                .Where(d => d.p.MemberGuid == memberGuid)
                .Where(d => d.pr.RightId == right)
                .Select(d => d.p)
                .ToListAsync();

            return participants;
        }

        /// <summary>
        /// Получение списка участников
        /// с указанными ролями и сертификатами
        /// </summary>
        /// <param name="memberGuid">
        /// Идентификатор участника ЭДО.
        /// </param>
        /// <param name="rights">
        /// Список ролей.
        /// </param>
        /// <returns>
        /// Список найденных участников.
        /// </returns>
        public async Task<List<ParticipantInfoModel>> GetParticipantsWithCertificates(Guid memberGuid, params RightOption[] rights)
        {
            // ParticipantsWithCertificate is read as one row per participant and right. Because
            // rights is a params array, a call with no rights makes Contains false for every row
            // and returns an empty list.
            var participants = await _db.ParticipantsWithCertificate
                .Where(p => rights.Contains(p.Right) &&
                            p.MemberGuid == memberGuid)
                .ToListAsync();

            // Rows are grouped in memory by identity, name and flags, and the rights of each group
            // are collected. For example, rows (P1, Sign) and (P1, View) become one model with
            // Rights [Sign, View]. Rows of the same participant that differ in HasCertificate or
            // IsLocked would form separate models.
            return participants
                .GroupBy(
                    q => new
                    {
                        q.ParticipantGuid,
                        q.Name,
                        q.Surname,
                        q.Patronymic,
                        q.HasCertificate,
                        q.IsLocked
                    })
                .Select(g => new ParticipantInfoModel
                {
                    ParticipantGuid = g.Key.ParticipantGuid,
                    Name = g.Key.Name,
                    Surname = g.Key.Surname,
                    Patronymic = g.Key.Patronymic,
                    Rights = g.Select(x => x.Right)
                        .ToList(),
                    HasCertificate = g.Key.HasCertificate,
                    IsLocked = g.Key.IsLocked
                })
                .ToList();
        }

        /// <summary>
        /// Получить список активных участников по документу и роли внутреннего документооборота
        /// </summary>
        /// <param name="docflowGuid"></param>
        /// <param name="roleType"></param>
        /// <returns></returns>
        public async Task<List<Participant>> GetParticipants(Guid docflowGuid, EdiRoleTypeOption roleType)
        {
            // Joins participants to their internal role assignments for the document, keeps the
            // requested role type and returns each assignment's Participant navigation. Neither
            // the active check nor ParticipantFilter is applied.
            var result = await _db.Participants
                .Join(
                    _db.InternalDocflowRoles,
                    p => p.ParticipantGuid,
                    r => r.ParticipantId,
                    (p, dr) => new { p, dr })
                .Where(d => d.dr.DocflowGuid == docflowGuid)
                .Select(d => d.dr)
                .Where(d => d.RoleTypeId == roleType)
                .Select(pr => pr.Participant)
                .ToListAsync();

            return result;
        }

        public async Task<DocflowMember> GetDocflowMemberBaseInfo(string globalId)
        {
            // Lower-cases both sides, so the match ignores case. SingleAsync throws when no member
            // or more than one member matches.
            var result = await GetBaseDocflowMemberQuery()
                .Where(m => m.GlobalId.ToLower() == globalId.ToLower())
                .SingleAsync();

            return result;
        }

        //Этот метод следует использовать только в модуле ЭДО. Получаем информацию с модели концептуальной модели, для необходимой оболочки ЭДО.
        public async Task<DocflowMember> GetDocflowMemberCustomInfo(string globalId)
        {
            // Only the argument is upper-cased, so the match relies on the stored GlobalId being
            // upper case or on the database collation. SingleAsync throws unless exactly one
            // member matches.
            var result = await
               GetBaseDocflowMemberQuery()
                .Include(dm => dm.EditorContractors)
                .Where(m => m.GlobalId == globalId.ToUpper())
                .SingleAsync();

            return result;
        }

        /// <summary>
        /// Получение участника с ролями
        /// системных администраторов оператора.
        /// </summary>
        /// <param name="docflowGuid">
        /// Идентификатор документа.
        /// </param>
        /// <returns>
        /// Список участников с ролями системных администраторов.
        /// </returns>
        public async Task<List<Participant>> GetParticipantsWithInternalRoles(Guid docflowGuid)
        {
            // Projects into new Participant objects that carry only the listed scalar fields and
            // Person. Other navigation properties, such as Role or Certificates, stay unset on the
            // returned objects.
            var participants = await _db.Docflows
                .Where(d => d.DocflowGuid == docflowGuid)
                .SelectMany(d => d.Owner.Participants)
                .Where(ParticipantFilter)
                .Select(p => new Participant
                {
                    ParticipantGuid = p.ParticipantGuid,
                    MemberGuid = p.MemberGuid,
                    RoleGuid = p.RoleGuid,
                    PersonGuid = p.PersonGuid,
                    DateOff = p.DateOff,
                    DeletedDate = p.DeletedDate,
                    Person = p.Person
                })
                .AsExpandable()
                .ToListAsync();

            return participants;
        }

        /// <summary>
        /// Получение списка участников,
        /// связанных с указанным участников документооборота
        /// </summary>
        /// <param name="memberGuid">
        /// Идентификатор участника документооборота.
        /// </param>
        /// <returns>Список участников</returns>
        public async Task<List<Participant>> GetParticipantsByMember(Guid memberGuid)
        {
            // Returns every participant of the member that passes ParticipantFilter; unlike
            // GetParticipantByDocflowMember, several results are allowed.
            var participants = await _db.DocflowMembers
                .Join(_db.Participants,
                    dm => dm.MemberGuid,
                    p => p.MemberGuid,
                    (dm, p) => new { dm, p })
                .Where(d => d.dm.MemberGuid == memberGuid)
                .Select(d => d.p)
                .Where(ParticipantFilter)
                .ToListAsync();

            return participants;
        }

        //Этот метод следует использовать только в модуле ЭДО. Получаем информацию с модели концептуальной модели, для необходимой оболочки ЭДО.
        public async Task<DocflowMember> GetDocflowMemberCustomInfo(Guid memberGuid)
        {
            // SingleOrDefaultAsync throws if two members share the guid. A missing member is
            // turned into an InvalidOperationException carrying the guid, so callers never get
            // null.
            var result = await GetBaseDocflowMemberQuery()
                .Include(dm => dm.EditorContractors)
                .Where(m => m.MemberGuid == memberGuid)
                .SingleOrDefaultAsync();

            if (result == null)
            {
                throw new InvalidOperationException($"Участник с идентификатором {memberGuid} не найден.");
            }

            return result;
        }

        public async Task<DocflowMember> GetDocflowMemberBaseInfo(Guid memberGuid)
        {
            // Behaves like the guid overload of GetDocflowMemberCustomInfo, but the extra
            // EditorContractors include is not added, so the result is the base query as is.
            var result = await GetBaseDocflowMemberQuery()
                .Where(m => m.MemberGuid == memberGuid)
                .SingleOrDefaultAsync();

            if (result == null)
            {
                throw new InvalidOperationException($"Участник с идентификатором {memberGuid} не найден.");
            }

            return result;
        }

        public async Task<DocflowMember> GetDocflowMember(Guid abonentGuid, Guid directionGuid, Guid operatorGuid, DocflowMemberTypeOption type)
        {
            // All four keys must match. The result is null when nothing matches, and the call
            // throws if more than one member matches. Settings and Abonent are loaded with it.
            var docflowMembers = await _db.DocflowMembers
            .Include(d => d.Settings)
            .Include(d => d.Abonent)
            .Where(m => m.AbonentGuid == abonentGuid && 
                        m.DirectionGuid == directionGuid && 
                        m.OperatorGuid == operatorGuid && 
                        m.Type == type)
            .SingleOrDefaultAsync();

            return docflowMembers;
        }

        /// <summary>
        /// Получить дополнительную информацию для участника документооборота
        /// </summary>
        /// <returns></returns>
        private IQueryable<DocflowMember> GetBaseDocflowMemberQuery()
        {
            // EF Core needs Include(d => d.Abonent) repeated before each ThenInclude so that
            // Director, LegalAddress and Bank are all loaded under Abonent.
            return _db.DocflowMembers
                .Include(dm => dm.EditorContractors)
                .Include(d => d.Operator)
                .Include(d => d.Abonent)
                .ThenInclude(a => a.Director)
                .Include(d => d.Abonent)
                .ThenInclude(a => a.LegalAddress)
                .Include(d => d.Abonent)
                .ThenInclude(a => a.Bank);
        }

        /// <summary>
        /// Проверка, что текущий участник является администратором
        /// </summary>
        /// <returns></returns>
        public async Task<bool> UserIsAdmin(Guid abonentGuid, Guid personGuid)
        {
            // True when the given person holds an administrator participant in the abonent.
            var result = await CheckAdminExistence(abonentGuid, p => p.PersonGuid == personGuid);

            return result;
        }

        /// <summary>
        /// Проверка, что другие администраторы есть (кроме текущего участника)
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OtherAdminExists(Guid abonentGuid, Guid personGuid)
        {
            // True when some administrator participant of the abonent belongs to a different
            // person. As in CheckAdminExistence, DateOff and DeletedDate are not checked.
            var result = await CheckAdminExistence(abonentGuid, p => p.PersonGuid != personGuid);

            return result;
        }

        /// <summary>
        /// Получить гуид организации по гуиду роли <see cref="roles"/>
        /// </summary>
        /// <param name="roles">Гуид роли</param>
        /// <returns>гуид организации</returns>
        public async Task<Guid> GetAbonentGuid(List<Guid> roles)
        {
            // Returns default(Guid) when no role matches. When several roles match, it returns the
            // abonent of whichever row the database returns first.
            var abonentGuid = await _db.Roles
                .Where(r => roles.Contains(r.RoleGuid))
                .Select(r => r.AbonentGuid)
                .FirstOrDefaultAsync();

            return abonentGuid;
        }

        /// <summary>
        /// Получить права пользователя по роли
        /// </summary>
        /// <param name="roleGuid">Роль</param>
        /// <returns></returns>
        public IQueryable<RightOption> GetRoleRights(Guid roleGuid)
        {
            // Returns the query unexecuted, so callers can compose it further and decide when it
            // runs.
            return _db.Permissions
                .Where(p => p.RoleGuid == roleGuid)
                .Select(p => p.RightId);
        }

        /// <summary>
        /// Проверить что получателя можно добавить в документооборот
        /// </summary>
        /// <param name="recipient"></param>
        /// <returns></returns>
        public virtual bool CheckDocflowRecipient(DocflowMember recipient)
        {
            // The base rule returns true exactly when no member was found for the recipient.
            // Subclasses can replace it because the method is virtual.
            return recipient == null;
        }

        /// <summary>
        /// Получить участника документооборота по олицетворенному участнику (абонент без оператора).
        /// Если такого нет в системе, то создать
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента участника</param>
        /// <param name="operatorInfo">Информация об операторе</param>
        /// <param name="gateGuid">Идентификатор шлюза</param>
        /// <param name="type">Тип системной записи участника документооборота</param>
        /// <param name="registrationOfficeGuid">Физическое лицо</param>
        /// <returns></returns>
        public Guid GetOrCreateDocflowMember(Guid abonentGuid, ParticipantInfo operatorInfo, Guid gateGuid, DocflowMemberTypeOption type, Guid? registrationOfficeGuid = null)
        {
            // Runs synchronously. It matches only EDI-direction members that have a gate set, and
            // it reads operatorInfo.Operator, so that property must be set.
            var docflowMember =
                _db.DocflowMembers.FirstOrDefault(dm => dm.AbonentGuid == abonentGuid &&
                                                        dm.DirectionGuid == Constants.Docflow.EDI.DirectionGuid &&
                                                        dm.OperatorGuid == operatorInfo.Operator.OperatorGuid &&
                                                        dm.GateGuid != null &&
                                                        dm.Type == type);
            if (docflowMember == null)
            {
                // The new member gets a fresh guid, the abonent id from operatorInfo, the operator
                // guid, the gate, the type and the optional registration office.
                docflowMember = new DocflowMember(
                    Guid.NewGuid(),
                    abonentGuid,
                    operatorInfo.AbonentId,
                    operatorInfo.Operator.OperatorGuid,
                    gateGuid,
                    type,
                    registrationOfficeGuid);

                _db.DocflowMembers.Add(docflowMember);
                // SaveChanges runs right away so that the new guid is stored before it is
                // returned. It also writes any other changes pending on the same context.
                _db.SaveChanges();
            }

            return docflowMember.MemberGuid;
        }

        public bool CheckDocflowMemberExistence(Guid abonentGuid, DocflowMemberTypeOption type = DocflowMemberTypeOption.Unknown)
        {
            // Matches on abonent and type only; when type is left out, only members of type
            // Unknown are considered.
            return _db.DocflowMembers.Any(dm => dm.AbonentGuid == abonentGuid &&
                                                dm.Type == type);
        }

        public async Task<DocflowMember> CreateDocflowMember(Guid abonentGuid, string globalId, Guid? gateGuid = null)
        {
            // DocflowMemberId is built from the global id, and its Prefix selects the operator by
            // a case-insensitive comparison.
            var contractorMemberId = new DocflowMemberId(globalId);

            // SingleAsync throws when no operator, or more than one operator, has that prefix.
            var @operator = await _db.Operators
                .SingleAsync(o => o.Prefix.ToLower() == contractorMemberId.Prefix.ToLower());

            var result = new DocflowMember(
                contractorMemberId,
                abonentGuid,
                @operator.OperatorGuid,
                gateGuid
            );

            // The member is only added to the context; the caller must call SaveChanges to store
            // it.
            _db.DocflowMembers.Add(result);

            return result;
        }

        public async Task<bool> HasAdminParticipant(Guid abonentGuid)
        {
            // A null filter means any administrator participant of the abonent counts.
            var hasAdminParticipant = await CheckAdminExistence(abonentGuid, null);

            return hasAdminParticipant;
        }

        private async Task<bool> CheckAdminExistence(Guid abonentGuid, Expression<Func<Participant, bool>> participantFilter)
        {
            // The participant's member and role must both belong to the abonent, and the role must
            // be an administrator role. A null filter is replaced by an always-true one. The
            // active check is not applied, so participants with DateOff or DeletedDate set still
            // count.
            var result = await _db.Participants
                            .AsExpandable()
                            .Where(p => p.DocflowMember.AbonentGuid == abonentGuid &&
                                        p.Role.AbonentGuid == abonentGuid &&
                                        p.Role.Type == RoleOption.Administrator)
                            .Where(participantFilter ?? (p => true))
                            .AnyAsync();

            return result;
        }

        /// <summary>
        /// Получить активных участников (без учета прав и сертификата)
        /// </summary>
        /// <returns></returns>
        private IQueryable<Participant> GetActiveParticipants()
        {
            // Active means both DateOff and DeletedDate are null; rights, certificates and
            // ParticipantFilter are not considered here. Callers add their own filters.
            return _db.Participants
                .AsExpandable()
                .Where(p => p.DateOff == null &&
                            p.DeletedDate == null);
        }

        private IQueryable<ParticipantCertificate> GetValidParticipantCertificates()
        {
            // A certificate is valid when it is the participant's main certificate and its
            // StartDate and EndDate, both inclusive, cover the local DateTime.Now.
            return _db.ParticipantCertificates
                .AsExpandable()
                .Where(p => p.IsMain &&
                            p.Certificate.StartDate <= DateTime.Now &&
                            p.Certificate.EndDate >= DateTime.Now);
        }

        public async Task<bool> HasActiveParticipantWithActiveCert(string globalId)
        {
            // For each active participant, this looks for a valid main certificate of any
            // participant row with the same member and person. It then pairs the result with
            // docflow members whose global id matches case-insensitively. AnyAsync is true if at
            // least one such combination exists.
            var result = await GetActiveParticipants()
                    .SelectMany(p =>
                        GetValidParticipantCertificates()
                            .Where(pc => pc.Participant.MemberGuid == p.MemberGuid && pc.Participant.PersonGuid == p.PersonGuid)
                            .Select(pc => new { p, pc })
                    )
                .SelectMany(pcp =>
                    _db.DocflowMembers
                        .Where(m => m.MemberGuid == pcp.p.MemberGuid && m.GlobalId.ToLower() == globalId.ToLower())
                        .Select(m => new { m, pcp })
                )
                .AnyAsync();

            return result;
        }

        #endregion

        /// <summary>
        /// Получить идентификатор участника по глобальному
        /// идентификатору.
        /// </summary>
        /// <param name="globalId">
        /// Глобальный идентификатор.
        /// </param>
        /// <returns>
        /// Возвращает идентификатор участника документооборота.
        /// </returns>
        public async Task<Guid> GetMemberGuid(string globalId)
        {
            // Projecting to Guid? makes a missing row come back as null instead of default(Guid),
            // which is then turned into an InvalidOperationException. Two members with the same
            // upper-cased global id make SingleOrDefaultAsync throw.
            Guid? memberGuid = await _db.DocflowMembers
                .Where(dm => dm.GlobalId.ToUpper() == globalId.ToUpper())
                .Select(dm => new Guid?(dm.MemberGuid))
                .SingleOrDefaultAsync();

            if (memberGuid == null)
            {
                throw new InvalidOperationException($"Участник с идентификатором {globalId} не найден.");
            }

            return memberGuid.Value;
        }

        /// <summary>
        /// Получить участника по глобальному идентификатору.
        /// </summary>
        /// <param name="globalId">
        /// Глобальный идентификатор.
        /// </param>
        /// <returns>
        /// Возвращает участника документооборота <see cref="DocflowMember"/>.
        /// </returns>
        public async Task<DocflowMember> GetDocflowMemberByGlobalId(string globalId)
        {
            // Compares upper-cased values on both sides. The result is null when nothing matches,
            // and the call throws if several members match.
            var result = await _db.DocflowMembers
                .Where(dm => dm.GlobalId.ToUpper() == globalId.ToUpper())
                .SingleOrDefaultAsync();

            return result;
        }
        public async Task<Dictionary<string,Guid?>> GetMassMemberGuid(List<string> globalIdList)
        {
            // Every entry of globalIdList ends up as a key. It maps to a member guid when a loaded
            // member's GlobalId equals the entry exactly, and to null otherwise.
            var memberGuids = new Dictionary<string, Guid?>();
            // Members are loaded when their upper-cased GlobalId appears in the list, so list
            // entries should be upper case to match.
            var docflowMembersList = await _db.DocflowMembers.Where(dc => globalIdList.Contains(dc.GlobalId.ToUpper())).ToListAsync();
            if (docflowMembersList.Count > 0)
            {
                foreach (var docflowMember in docflowMembersList)
                {
                    for (int i = 0; i < globalIdList.Count; i++)
                    {
                        // The indexer overwrites a null placed earlier. For example, with list
                        // ["A1", "B2"] and one member "A1", the result is {"A1": guid, "B2":
                        // null}.
                        if (docflowMember.GlobalId == globalIdList[i])
                        {
                            memberGuids[docflowMember.GlobalId] = docflowMember.MemberGuid;
                        }
                        else if (!memberGuids.ContainsKey(globalIdList[i]))
                        {
                            memberGuids.Add(globalIdList[i], null);
                        }
                    }
                }
            }
            else
            {
                // With no members found, every distinct entry maps to null, and an empty list
                // gives an empty dictionary.
                foreach (var docflowGlobalId in globalIdList)
                {
                    if (!memberGuids.ContainsKey(docflowGlobalId))
                    {
                        memberGuids.Add(docflowGlobalId, null);
                    }
                }
            }
            return memberGuids;
        }

        /// <summary>
        /// Получить глобалайди абонента.
        /// </summary>
        /// <param name="abonentGuid">
        /// Идентификатор абонента.
        /// </param>
        /// <returns>
        /// Список глобалайди.
        /// </returns>
        public async Task<List<string>> GetMemberGuids(Guid abonentGuid)
        {
            // Returns the GlobalId of every member of the abonent, in database order.
            List<string> globalIds = await _db.DocflowMembers
                .Where(m => m.AbonentGuid == abonentGuid)
                .Select(m => m.GlobalId)
                .ToListAsync();

            return globalIds;
        }

        /// <summary>
        /// Получить участника документооборота
        /// по сырому идентификатору участника.
        /// </summary>
        /// <param name="rawId">
        /// "Сырой" идентификатор участника.
        /// </param>
        /// <returns></returns>
        public async Task<DocflowMember> GetDocflowMemberByRawId(string rawId)
        {
            // Проверка наличия получателя.
            if (rawId.IsEmpty())
            {
                return null;
            }

            // Получение через поиск по глобальному идентификатору.
            var @default = await _db.DocflowMembers
                .Include(dm => dm.Abonent)
                .Include(d => d.Operator)
                .Where(a => a.GlobalId == rawId.ToUpper())
                .SingleOrDefaultAsync();

            // The stored GlobalId is compared with the upper-cased rawId. The result is null when
            // nothing matches, and the call throws if more than one member matches.
            return @default;
        }

        /// <summary>
        /// Получить участника документооборота
        /// по сырому идентификатору участника.
        /// </summary>
        /// <param name="rawId">
        /// "Сырой" идентификатор участника.
        /// </param>
        /// <param name="type">Тип участника документооборота.</param>
        /// <returns>
        /// Возвращает участника документооборота <see cref="DocflowMember"/>.
        /// </returns>
        public async Task<DocflowMember> GetDocflowMemberByRawId(string rawId, DocflowMemberTypeOption? type)
        {
            // Проверка наличия получателя.
            var recipient = await GetDocflowMemberByRawId(rawId);
            
            // Поиск по ИНН.
            if (recipient == null && rawId?.Length == Constants.IP_INN_LENGTH)
            {
                // Looks for an EDI-direction member whose abonent INN equals rawId. A null type
                // allows any member type, and the first match is returned.
                recipient = await _db.DocflowMembers
                    .Include(dm => dm.Abonent)
                    .Where(d => d.Abonent.Inn == rawId &&
                                d.DirectionGuid == Constants.Docflow.EDI.DirectionGuid &&
                                (type == null || d.Type == type))
                    .FirstOrDefaultAsync();
            }

            // Поиск по ИНН/КПП
            if (recipient == null &&
                rawId?.Length == 19)
            {
                // For 19-character ids, rawId is compared with the abonent's Inn and Kpp joined
                // with no separator.
                recipient = await _db.DocflowMembers
                    .Include(dm => dm.Abonent)
                    .Where(dm => dm.Abonent.Inn + dm.Abonent.Kpp == rawId &&
                                 dm.DirectionGuid == Constants.Docflow.EDI.DirectionGuid &&
                                 (type == null || dm.Type == type))
                    .FirstOrDefaultAsync();
            }

            // Поиск по ИНН/КПП 
            if (recipient == null &&
                rawId?.Length == 20)
            {
                // For 20-character ids, rawId is compared with Inn and Kpp joined by an
                // underscore. This branch and the 19-character one cannot both run.
                recipient = await _db.DocflowMembers
                    .Include(dm => dm.Abonent)
                    .Where(dm => dm.Abonent.Inn + "_" + dm.Abonent.Kpp == rawId &&
                                 dm.DirectionGuid == Constants.Docflow.EDI.DirectionGuid &&
                                 (type == null || dm.Type == type))
                    .FirstOrDefaultAsync();
            }

            return recipient;
        }

        /// <summary>
        /// Получить участника документооборота
        /// по сырому идентификатору участника или по идентификатору подрядчика
        /// </summary>
        /// <param name="rawId"> "Сырой" идентификатор участника</param>
        /// <param name="contractorGuid"> идентификатор подрядчика</param>
        /// <returns>
        /// Возвращает участника документооборота <see cref="DocflowMember"/>.
        /// </returns>
        public async Task<DocflowMember> GetDocflowMemberByRawId(string rawId, Guid contractorGuid)
        {
            // Проверка наличия получателя.
            var recipient = await GetDocflowMemberByRawId(rawId);
            
            // Если не нашли получателя, то проверяем в справочной записи
            if (recipient == null && rawId != null)
            {
                // Limits the fallback to members tied to contractorGuid by an accepted, unrejected
                // record in either direction: as contractor of that owner, or as owner of that
                // contractor. The query is only built here, and it runs inside the length branch
                // that matches.
                var recipientsQuery = _db.DocflowMembers
                        .Include(d => d.Abonent)
                        .Include(d => d.AsContractor)
                        .Include(d => d.AsOwner)
                        .Where(d => d.AsContractor.Any(c => c.OwnerGuid == contractorGuid && c.StateId == RecordStateOption.Accepted && c.RejectedDate == null) ||
                                    d.AsOwner.Any(c => c.ContractorGuid == contractorGuid && c.StateId == RecordStateOption.Accepted && c.RejectedDate == null));
                
                // Поиск по ИНН
                if (rawId.Length == Constants.IP_INN_LENGTH)
                {
                    // No member-type filter applies in this overload, and the first related EDI
                    // member with that INN is returned.
                    recipient = await recipientsQuery.FirstOrDefaultAsync(d => d.Abonent.Inn == rawId && d.DirectionGuid == Constants.Docflow.EDI.DirectionGuid);
                }

                // Поиск по ИНН/КПП
                if (rawId.Length == 19)
                {
                    // Matches Inn and Kpp joined with no separator among the related members only.
                    recipient = await recipientsQuery
                        .FirstOrDefaultAsync(dm => dm.Abonent.Inn + dm.Abonent.Kpp == rawId &&
                                                   dm.DirectionGuid == Constants.Docflow.EDI.DirectionGuid);
                }

                // Поиск по ИНН/КПП 
                if (rawId.Length == 20)
                {
                    // Matches the underscore-joined Inn_Kpp form among the related members only.
                    recipient = await recipientsQuery
                        .FirstOrDefaultAsync(dm => dm.Abonent.Inn + "_" + dm.Abonent.Kpp == rawId &&
                                                   dm.DirectionGuid == Constants.Docflow.EDI.DirectionGuid);
                }
            }

            return recipient;
        }

        public async Task<string[]> GetAllWatchers(Guid docflowGuid, Guid abonentGuid)
        {
            // Executes the watcher query for one document and one abonent and returns distinct
            // user ids as strings.
            return await GetAllWatchersQuery(docflowGuid, abonentGuid).ToArrayAsync();
        }

        public async Task<string[]> GetAllWatchers(Guid[] docflowGuids, Guid[] abonentGuids)
        {
            return await GetAllWatchersQuery(docflowGuids, abonentGuids).ToArrayAsync();
        }

        public async Task<string[]> GetAllAdmins(Guid abonentGuid)
        {
            // Wraps the single abonent in an array so that the multi-abonent admin query can be
            // reused.
            return await GetAllAdminsQuery(new[] { abonentGuid }).ToArrayAsync();
        }

        /// <summary>
        /// Пользователи активных участников абонента в участнике-владельце документа
        /// </summary>
        private IQueryable<string> GetAllWatchersQuery(Guid docflowGuid, Guid abonentGuid)
        {
            return GetAllWatchersQuery(new[] { docflowGuid }, new[] { abonentGuid });
        }

        private IQueryable<string> GetAllWatchersQuery(Guid[] docflowGuids, Guid[] abonentGuids)
        {
            // Collects active participants of each document's owner member that have a user and
            // belong to one of the given abonents. Distinct makes a user with several such
            // participants appear once. ParticipantFilter is not applied.
            return _db.Docflows
                .Where(d => docflowGuids.Contains(d.DocflowGuid))
                .SelectMany(d => d.Owner.Participants)
                .Where(p => p.DateOff == null && p.DeletedDate == null && p.UserGuid != null &&
                            abonentGuids.Contains(p.DocflowMember.AbonentGuid))
                .Select(p => p.UserGuid.Value.ToString())
                .Distinct();
        }

        /// <summary>
        /// Пользователи активных участников абонентов с ролью администратора
        /// </summary>
        private IQueryable<string> GetAllAdminsQuery(Guid[] abonentGuids)
        {
            // Unlike the watcher query, this does not depend on any document: every active
            // administrator participant with a user in the given abonents is included once.
            return _db.Participants
                .Where(p => p.DateOff == null && p.DeletedDate == null && p.UserGuid != null &&
                            abonentGuids.Contains(p.DocflowMember.AbonentGuid) &&
                            p.Role.Type == RoleOption.Administrator)
                .Select(p => p.UserGuid.Value.ToString())
                .Distinct();
        }

        public async Task<List<DocflowMember>> GetDocflowMembers(IEnumerable<Guid> docflowMemberGuids)
        {
            // Contains is translated into an IN list. An empty sequence gives an empty list, and
            // unknown guids are simply missing from the result.
            var result = await _db.DocflowMembers
                .Where(dm => docflowMemberGuids.Contains(dm.MemberGuid))
                .ToListAsync();

            return result;
        }

        /// <summary>
        /// Задание (добавление) нового участника.
        /// </summary>
        /// <param name="participant">
        /// Объект класса участник.
        /// </param>
        /// <returns>
        /// Задание выполнено.
        /// </returns>
        public async Task AddParticipant(Participant participant)
        {
            // AddAsync only starts tracking the participant; nothing is stored until SaveChanges
            // is called on the context.
            await _db.Participants.AddAsync(participant);
        }

        /// <summary>
        /// Удаление объекта класса
        /// системный участник докфлоу.
        /// </summary>
        /// <param name="member">
        /// Объект класса системный участник документопотока
        /// к удалению.
        /// </param>
        public void Remove(DocflowMember member)
        {
            // Marks the member for deletion in the context; the row is removed only when changes
            // are saved.
            _db.DocflowMembers.Remove(member);
        }

        public async Task<bool> HasSetting(Guid? docflowMemberGuid, SettingsOption settingsOption)
        {
            // True when at least one settings row links this member guid to the requested setting.
            bool hasSetting = await _db.DocflowMemberSettings
                .AnyAsync(ds => ds.DocflowMemberGuid == docflowMemberGuid && ds.SettingId == settingsOption);

            return hasSetting;

        }
    }
}
