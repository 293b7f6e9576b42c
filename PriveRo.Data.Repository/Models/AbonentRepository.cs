using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;
using PriveRo.Data.Models.Enums;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Repository.Models
{
    /// <summary>
    /// Репозиторий для работы с абонентом
    /// </summary>
    public class AbonentRepository : BaseRepository, IAbonentRepository
    {
        public AbonentRepository(PriveRoContext context) : base(context)
        {
        }

        /// <summary>
        /// Получить абонента по идентификатору организации в ELDocs
        /// </summary>
        /// <param name="abonentGuid">Уникальный идентификатор организации в ELDocs</param>
        /// <returns>Данные организации</returns>
        public async Task<Abonent> Get(Guid abonentGuid) =>
            await _db.Abonents.Include(a => a.LegalAddress).SingleAsync(a => a.AbonentGuid == abonentGuid);

        /// <summary>
        /// Получить абонента по идентификатору участника и типу
        /// </summary>
        /// <param name="userGuid">Идентификатор участника</param>
        /// <param name="type">Тип записи</param>
        /// <returns></returns>
        public async Task<Abonent> Get(Guid userGuid, DocflowMemberTypeOption type) =>
            await _db.Participants
                .Join(_db.DocflowMembers, participant => participant.MemberGuid, docflowMember => docflowMember.MemberGuid,
                    (participant, docflowMember) => new {participant, docflowMember})
                .Where(h => h.participant.UserGuid == userGuid && h.docflowMember.Type == type)
                .Select(h => h.docflowMember.Abonent).SingleOrDefaultAsync();

        /// <summary>
        /// Список организаций по ИНН
        /// </summary>
        /// <param name="inn">ИНН</param>
        /// <returns>Список организаций</returns>
        public async Task<List<Abonent>> SearchList(string inn)
        {
            // An empty inn returns this empty list without querying, because StartsWith with an
            // empty prefix would match every abonent.
            var abonents = new List<Abonent>();
            if (!inn.IsEmpty())
            {
                // This is a prefix match on Inn. A partial value such as "77" returns every
                // abonent whose Inn begins with it, with Director, both addresses and Bank loaded.
                abonents = await _db.Abonents.Where(a => a.Inn.StartsWith(inn))
                    .Include(a => a.Director)
                    .Include(a => a.LegalAddress)
                    .Include(a => a.ActualAddress)
                    .Include(a => a.Bank).ToListAsync();
            }

            return abonents;
        }

        /// <summary>
        /// Получить абонента по названию и ИНН
        /// </summary>
        /// <param name="name">Название абонента</param>
        /// <param name="inn">ИНН</param>
        /// <returns></returns>
        public async Task<Abonent> GetByNameAndInn(string name, string inn) =>
            await _db.Abonents.Where(a => a.Inn == inn && a.ShortName == name).FirstOrDefaultAsync();

        /// <summary>
        /// Получить абонента по ИНН и КПП
        /// </summary>
        /// <param name="inn">ИНН</param>
        /// <param name="kpp">КПП</param>
        /// <param name="strict">Проверка согласно введенных параметров</param>
        /// <param name="useLocal">Использовать только локальные данные</param>
        /// <returns></returns>
        public async Task<Abonent> GetByInnAndKpp(string inn, string kpp = "", bool strict = false,
            bool useLocal = false)
        {
            // An empty inn always yields null, whatever kpp, strict and useLocal are.
            if (!inn.IsEmpty())
            {
                // An Inn of UL_INN_LENGTH is looked up only together with its Kpp. With an empty
                // kpp the method falls through to return null.
                if (inn.Length == Constants.UL_INN_LENGTH)
                {
                    // SingleOrDefault throws if several abonents share this Inn and Kpp. The
                    // useLocal branch runs synchronously through GetDbAndLocalSet.
                    if (!kpp.IsEmpty())
                        return useLocal
                            ? _db.GetDbAndLocalSet<Abonent>(a => a.Inn == inn && a.Kpp == kpp)
                                .SingleOrDefault()
                            : await _db.Abonents.SingleOrDefaultAsync(a => a.Inn == inn && a.Kpp == kpp);
                }
                else
                {
                    // Any other Inn length is matched by Inn alone. A supplied kpp is rejected
                    // only in strict mode and is otherwise ignored.
                    if (strict && !kpp.IsEmpty())
                        throw new InvalidOperationException(
                            "Заданный ИНН ИП не предполагает наличие КПП в запросе. Проверьте ИНН или удалите КПП из запроса");
                    // Throws if several abonents carry this Inn.
                    return useLocal
                        ? _db.GetDbAndLocalSet<Abonent>(a => a.Inn == inn).SingleOrDefault()
                        : await _db.Abonents.SingleOrDefaultAsync(a => a.Inn == inn);
                }
            }

            return null;
        }

        /// <summary>
        /// Получить абонента по лицевому счету
        /// </summary>
        /// <param name="personalAccount"></param>
        /// <returns></returns>
        public async Task<Abonent> GetByPersonalAccount(string personalAccount) =>
            personalAccount.IsEmpty()
                ? null
                : await _db.Abonents.SingleOrDefaultAsync(a => a.AccountEdi == personalAccount);

        /// <summary>
        /// Получить абонента по ОГРН
        /// </summary>
        /// <param name="ogrn"></param>
        /// <returns></returns>
        public async Task<Abonent> GetByOgrn(string ogrn)
        {
            // An empty ogrn returns this new, untracked Abonent rather than null.
            var abonent = new Abonent();
            if (!ogrn.IsEmpty())
            {
                // SingleAsync throws when no abonent, or more than one, has this Ogrn.
                abonent = await _db.Abonents.SingleAsync(a => a.Ogrn == ogrn);
            }

            return abonent;
        }

        /// <summary>
        /// Получить данные абонента по идентификатору ДО. 
        /// </summary>
        /// <param name="docflowMemberGuid"></param>
        /// <returns></returns>
        public async Task<Abonent> GetAbonentByDocflowMemberGuid(Guid docflowMemberGuid) =>
            await _db.DocflowMembers.Where(dm => dm.MemberGuid == docflowMemberGuid).Select(dm => dm.Abonent)
                .SingleAsync();

        /// <summary>
        /// Получить данных абонентов по идентификатору ДО.
        /// </summary>
        /// <param name="docflowMemberGuids"></param>
        /// <returns></returns>
        public async Task<Abonent[]> GetAbonentByDocflowMemberGuid(Guid[] docflowMemberGuids) =>
            await _db.DocflowMembers.Where(dm => docflowMemberGuids.Contains(dm.MemberGuid)).Select(dm => dm.Abonent)
                .ToArrayAsync();

        /// <summary>
        /// Получить данные абонента по типу
        /// </summary>
        /// <param name="docflowMemberGuid"></param>
        /// <returns></returns>
        public async Task<Abonent> GetAbonentInfoForMemberType(Guid docflowMemberGuid) =>
            await _db.Abonents.Include(a => a.Director)
                .Include(a => a.LegalAddress)
                .Include(a => a.Bank)
                .SingleAsync(a => a.DocflowMembers.Any(dm => dm.MemberGuid == docflowMemberGuid));

        /// <summary>
        /// Получить абонента по глобальному идентификатору
        /// </summary>
        /// <param name="globalId">Глобальный идентификатор</param>
        /// <returns></returns>
        public async Task<Abonent> GetAbonentInfoForMemberType(string globalId) =>
            await _db.Abonents.Include(a => a.Director)
                .Include(a => a.LegalAddress)
                .Include(a => a.Bank)
                .SingleOrDefaultAsync(a =>
                    a.DocflowMembers.Any(dm => dm.GlobalId.ToUpper() == globalId.ToUpper()));

        /// <summary>
        /// Получить максимальный ЛС
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetLastAccountEdi() => await _db.Abonents.MaxAsync(a => a.AccountEdi);

        /// <summary>
        /// Проверить, является ли организация абонентом системы ЭДО
        /// </summary>
        /// <param name="abonentGuid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public async Task<bool> IsRegistered(Guid abonentGuid, DocflowMemberTypeOption type) =>
            await _db.Participants.Join(_db.DocflowMembers, participant => participant.MemberGuid,
                    docflowMember => docflowMember.MemberGuid,
                    (participant, docflowMember) =>
                        new {abonent = participant.DocflowMember.Abonent, docflowMember})
                .Where(h =>
                    h.abonent.AbonentGuid == abonentGuid && h.docflowMember.Type == type)
                .Select(h => h.abonent)
                .AnyAsync();


        /// <summary>
        /// This only marks the abonent for insertion. Nothing is written until the context saves
        /// changes.
        /// </summary>
        public void Add(Abonent abonent)
        {
            _db.Abonents.Add(abonent);
        }

        /// <summary>
        /// This only marks the abonent for deletion, which takes effect on SaveChanges.
        /// </summary>
        public void Remove(Abonent abonent)
        {
            _db.Abonents.Remove(abonent);
        }

        /// <summary>
        /// Существует ли участник организации
        /// </summary>
        /// <param name="abonentGuid"></param>
        /// <param name="userEmail"></param>
        /// <returns></returns>
        public async Task<bool> IsExistUser(Guid abonentGuid, string userEmail)
        {
            // The join only requires the abonent row to exist. The match is on the member's
            // AbonentGuid and a UserName equal to userEmail, as the database compares strings.
            return await _db.Participants.Join(_db.Abonents,
                    part => part.DocflowMember.AbonentGuid,
                    abon => abon.AbonentGuid,
                    (part, abon) => new {part, abon}).Where(arg =>
                    arg.part.DocflowMember.AbonentGuid == abonentGuid && arg.part.User.UserName == userEmail)
                .Select(arg => arg.part)
                .AnyAsync();
        }

        /// <summary>
        /// Существует ли организация в документообороте субъектов
        /// </summary>
        /// <param name="inn">ИНН</param>
        /// <param name="kpp">КПП</param>
        public async Task<bool> IsMemberExistis(string inn, string kpp)
        {
            // Inn and Kpp must both match exactly, so an empty kpp matches only abonents stored
            // with an empty Kpp. Only docflow members of type Unknown count.
            return await _db.Abonents.Where(abonent => abonent.Inn == inn && abonent.Kpp == kpp)
                .Join(_db.DocflowMembers,
                    abonent => abonent.AbonentGuid,
                    member => member.AbonentGuid,
                    (abonent, member) => new {abonent, member})
                .Where(x => x.member.Type == DocflowMemberTypeOption.Unknown)
                .Select(x => x.member)
                .AnyAsync();
        }
    }
}
