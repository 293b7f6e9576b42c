/*
 * Holds the filter models for the counterparty and invitation lists. Each has paging, search and a
 * GlobalId, plus a typed sort column and a nullable Ascending flag.
 */
using PriveRo.Data.Models.Enums;

namespace PriveRo.PlainObject.Models
{
    /// <summary>
    /// Моделька для списка контрагентов
    /// </summary>
    public class ContragentFiltersModel
    {
        public int Page { get; set; }
        public int Count { get; set; }
        public string Search { get; set; }
        public ContractorsColumnType? SortingColumn { get; set; }
        public bool? Ascending { get; set; }
        public string GlobalId { get; set; }
        public System.Collections.Generic.List<EditorContractorSourceOption> ContragentOptions { get; set; }
        /// <summary>
        /// These serialize as the string codes of ContragentTypesFilterEnum, for example "ip".
        /// </summary>
        public System.Collections.Generic.List<ContragentTypesFilterEnum> ContragentTypes { get; set; }
    }

    public class InvitationFilterModel
    {
        public int Page { get; set; }
        public int Count { get; set; }
        public string Search { get; set; }
        public InvitaionColumnType? SortingColumn { get; set; }
        public bool? Ascending { get; set; }
        public string GlobalId { get; set; }
    }

    /// <summary>
    /// Сортировка для списка контрагента
    /// </summary>
    public enum ContractorsColumnType
    {
        ShortName = 0,
        Inn = 1,
        CreationDate = 2
    }

    /// <summary>
    /// Сортировка для приглашений
    /// </summary>
    public enum InvitaionColumnType
    {
        ShortName = 0,
        Inn = 1,
        Kpp = 2,
        CreationDate = 3
    }

}
