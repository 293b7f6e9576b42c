/*
 * Data access for organizations held for sending to the registry, read from and written to the
 * EditorContractors table through the shared context from BaseRepository. Add and Remove only
 * change what the context tracks, so the caller has to save the context for them to reach the
 * database. The paged Get and GetCount both run the raw SQL that GetFindSql builds, with the same
 * two parameters, so a page and the total count always use the same filter.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Utils.Extensions;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class EditorContractorsRepository : BaseRepository, IEditorContractorsRepository
    {
        public EditorContractorsRepository(PriveRoContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Добавление организации для отправки в реестр
        /// </summary>
        public void Add(EditorContractor editorContractor)
        {
            // Passes the call on to the generic Add in BaseRepository, with EditorContractor as
            // the entity type.
            Add<EditorContractor>(editorContractor);
        }

        /// <summary>
        /// Получение организации для отправки в реестр
        /// </summary>
        /// <param name="editorContractorGuid">Идентификатор организации для отправки в реестр</param>
        public async Task<EditorContractor> Get(Guid editorContractorGuid)
        {
            // SingleAsync throws when no row has this identifier, or when more than one does, so
            // callers never get null back.
            return await _db.EditorContractors
                            .SingleAsync(ec => ec.EditorContractorGuid == editorContractorGuid);
        }

        /// <summary>
        /// Получение списка организаций для отправки в реестр
        /// </summary>
        /// <param name="ownerGuid">Абонент-владелец организаций</param>
        public async Task<List<EditorContractor>> GetList(Guid ownerGuid)
        {
            return await _db.EditorContractors
                            .Where(ec => ec.OwnerGuid == ownerGuid)
                            .ToListAsync();
        }

        public async Task<List<EditorContractor>> SearchList(string inn, Guid ownerGuid)
        {
            // Matches by INN prefix within one owner: for example, inn "77" returns that owner's
            // organizations whose INN begins with "77".
            return await _db.EditorContractors
                            .Where(ec => ec.OwnerGuid == ownerGuid && ec.Inn.StartsWith(inn))
                            .ToListAsync();
        }

        /// <summary>
        /// Удаление организации для отправки в реестр
        /// </summary>
        public void Remove(EditorContractor editorContractor)
        {
            // Only marks the entity as deleted in the change tracker; nothing is removed until the
            // context is saved.
            _db.Remove(editorContractor);
        }

        /// <summary>
        /// Получение количества подходящих player-контрагентов
        /// </summary>
        /// <param name="search">Строка для поиска</param>
        public async Task<int> GetCount(Guid ownerGuid, string search)
        {
            // EF Core turns {0} and {1} in the SQL into parameters from ownerGuid and "%search%".
            // The count is then run over that raw query.
            return await _db.EditorContractors
                            .FromSqlRaw(GetFindSql(ownerGuid, search), ownerGuid, $"%{search}%")
                            .CountAsync();
        }

        /// <summary>
        /// Получение player-контрагентов
        /// </summary>
        /// <param name="search">Строка для поиска</param>
        /// <param name="offset">На какой позиции начать вывод</param>
        /// <param name="count">Сколько выводить</param>
        public async Task<List<EditorContractor>> Get(Guid ownerGuid, string search, int offset, int count)
        {
            // Ordering by Name and then by the unique identifier gives a fixed order, so Skip and
            // Take return pages that do not overlap. For example, offset 20 and count 10 return
            // rows 21 to 30 of that order.
            return await _db.EditorContractors
                                    .FromSqlRaw(GetFindSql(ownerGuid, search), ownerGuid, $"%{search}%")
                                    .OrderBy(ec => ec.Name)
                                    .ThenBy(ec => ec.EditorContractorGuid)
                                    .Skip(offset)
                                    .Take(count)
                                    .ToListAsync();
        }

        /// <summary>
        /// Получение организаций по ИНН и КПП
        /// </summary>
        /// <param name="inn">ИНН</param>
        /// <param name="kpp">КПП</param>
        public async Task<List<EditorContractor>> GetEditorContractors(string inn, string kpp)
        {
            // Not limited to one owner. A row matches on exact INN and either the same KPP, or
            // when the stored KPP is empty and the requested kpp is empty too.
            return await _db.EditorContractors
                            .Where(a => a.Inn == inn && (a.Kpp == kpp || string.IsNullOrEmpty(a.Kpp) && kpp.IsEmpty()))
                            .ToListAsync();
        }

        private string GetFindSql(Guid ownerGuid, string search)
        {
            // Table and column names are quoted so that PostgreSQL keeps their mixed case; {0} is
            // filled with the owner identifier.
            var result = @"
                        SELECT 
                            *
                        FROM 
                            ""EditorContractors"" as ec
                        WHERE
                            ec.""OwnerGuid"" = {0}";

            // If search is empty or only whitespace, the extra filter is left out and every
            // organization of the owner matches. The unused "%search%" argument is still passed by
            // the callers.
            if (!string.IsNullOrWhiteSpace(search))
            {
                // Only fixed text is appended here; the search value itself arrives through the
                // {1} parameter. For example, "ооо" wrapped as "%ооо%" matches INN, KPP or name
                // containing it in any case.
                result += @"
                         AND
                         (
                             --ILIKE - регистронезависымый аналог LIKE
                             ec.""Inn"" ILIKE({1})
                             OR ec.""Kpp"" ILIKE({1})
                             OR ec.""Name"" ILIKE({1})
                         )";
            }

            return result;
        }
    }
} 
