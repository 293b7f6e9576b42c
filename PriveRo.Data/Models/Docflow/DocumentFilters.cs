/*
 * Holds the criteria for one document list query in plain settable properties: text search,
 * recipient, type and state lists, sorting, paging offset and count, a date range and departments.
 */
using PriveRo.Data.Enums;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using System;
using System.Collections.Generic;

namespace PriveRo.Data.Models.Docflow
{
    public class DocumentFiltersModel
    {
        /// <summary>
        /// Sets nothing, so every list property stays null until assigned; code reading the filters
        /// must treat null as no filter.
        /// </summary>
        public DocumentFiltersModel()
        { }

        public string Search { get; set; }
        public FilterTypes SearchFilterId { get; set; }
        public string Receiver { get; set; }
        public List<DocflowTypeOption> DocumentTypeIds { get; set; }
        public List<StateOption> InternalStateIds { get; set; }
        public List<DocflowStateOption> StateIds { get; set; }
        /// <summary>
        /// Both sorting settings are nullable, so a query can leave the column or the direction
        /// unset.
        /// </summary>
        public DocflowOrderField? SortingColumn { get; set; }
        public SortingOrder? SortingOrder { get; set; }
        public DocflowViewListOption ListType { get; set; }
        public int Offset { get; set; }
        public int Count { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public List<Guid> DepartmentGuidList { get; set; }
    }
}
