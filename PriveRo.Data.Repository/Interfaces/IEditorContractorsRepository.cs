using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Paging pairs GetCount(ownerGuid, search) with Get(ownerGuid, search, offset, count). Pass
    /// the same search string to both, so that the total matches the pages. The type name is fully
    /// qualified because PriveRo.Data.Models is not imported in this file.
    /// </summary>
    public interface IEditorContractorsRepository
    {
        /// <summary>
        /// Matches on INN and KPP together, whereas SearchList takes INN alone plus an owner.
        /// </summary>
        Task<List<PriveRo.Data.Models.EditorContractor>> GetEditorContractors(string inn, string kpp);

        /// <summary>
        /// This call is synchronous and returns nothing, like Remove.
        /// </summary>
        void Add(PriveRo.Data.Models.EditorContractor editorContractor);

        /// <summary>
        /// Получить контрагента по идентификатору
        /// </summary>
        /// <param name="editorContractorGuid">Идентификатор получателя по умолчанию</param>
        /// <returns>Контрагент</returns>
        Task<PriveRo.Data.Models.EditorContractor> Get(Guid editorContractorGuid);

        /// <summary>
        /// Получить список контрагентов организации
        /// </summary>
        /// <param name="ownerGuid">Идентификатор контрагента - владельца</param>
        /// <returns>Список выбранных контрагентов</returns>
        Task<List<PriveRo.Data.Models.EditorContractor>> GetList(Guid ownerGuid);

        /// <summary>
        /// Возвращает список контрагентов по ИНН 
        /// </summary>
        /// <param name="inn">ИНН контрагента</param>
        /// <param name="ownerGuid">Идентификатор контрагента - владельца</param>
        /// <returns>Список выбранных контрагентов</returns>
        Task<List<PriveRo.Data.Models.EditorContractor>> SearchList(string inn, Guid ownerGuid);

        /// <summary>
        /// Вернуть количество записей контрагентов, ограниченных условием
        /// </summary>
        /// <param name="ownerGuid">Идентификатор владельца контрагента</param>
        /// <param name="search">Строка поиска</param>
        /// <returns>Количество записей</returns>
        Task<int> GetCount(Guid ownerGuid, string search);

        /// <summary>
        /// Вернуть записи контрагентов, огранниченные условием
        /// </summary>
        /// <param name="ownerGuid">Идентификатор владельца контрагентов</param>
        /// <param name="search">Строка поиска</param>
        /// <param name="offset">Смещение</param>
        /// <param name="count">Количество</param>
        /// <returns>Список записей</returns>        
        Task<List<PriveRo.Data.Models.EditorContractor>> Get(Guid ownerGuid, string search, int offset, int count);

        /// <summary>
        /// Удалить контрагента
        /// </summary>
        /// <param name="editorContractor">Удаляемый контрагент</param>
        void Remove(PriveRo.Data.Models.EditorContractor editorContractor);
    }
}
