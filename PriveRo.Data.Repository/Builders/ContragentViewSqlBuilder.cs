/*
 * Builds PostgreSQL query text over the ContragentView view, with every query limited to one owner
 * GUID or a set of owner GUIDs. Filter, sort and paging settings are kept in private fields set by
 * ApplyCustomFilter, ApplySortFilter and ApplyPaging. These must run before GetSql so their
 * clauses are spliced into the text. The single-owner count queries reuse the custom filter but
 * ignore sorting and paging, and the multi-owner count query applies no filter at all.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PriveRo.Data.Models.Enums;
using PriveRo.PlainObject.Models;

namespace PriveRo.Data.Repository.Builders
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class ContragentViewSqlBuilder
    {
        /// <summary>
        /// Paging bounds are both zero until ApplyPaging runs, so GetSql alone yields "row_number
        /// &gt; 0 AND row_number &lt;= 0", which returns no rows.
        /// </summary>
        private int _startRecord;
        private int _endRecord;

        /// <summary>
        /// Filters and sorts the owner's rows in the inner query, numbers them with row_number,
        /// then keeps the half-open window (start, end]; for page 3 of 20 this is rows 41 to 60.
        /// </summary>
        public string GetSql(Guid memberGuid)
        {
            return $@"
                        select * from     
                            (SELECT owned.*, row_number() OVER () as row_number 
                             FROM 
                                (SELECT * 
                                FROM ""ContragentView"" 
                                WHERE ""OwnerGuid"" = '{memberGuid}' {_customFilter} {_sortFilter}) 
                                owned)
                            ordered
                WHERE row_number > {_startRecord} AND row_number <= {_endRecord}";
        }

        /// <summary>
        /// Selects the ContractorGuid of every matching row rather than an aggregate, so the result
        /// size reflects the filtered set.
        /// </summary>
        public string GetCountSql(Guid memberGuid)
        {
            return $@"SELECT ""ContractorGuid"" 
                             FROM
                            ""ContragentView"" 
                WHERE ""OwnerGuid"" = '{memberGuid}' {_customFilter}";
        }

        /// <summary>
        /// The enum is written as its integer value inside quotes and combined with the owner
        /// condition and the custom filter.
        /// </summary>
        public string GetCountSql(Guid memberGuid, EditorContractorSourceOption sourceType)
        {
            return $@"SELECT ""ContractorGuid"" 
                             FROM
                            ""ContragentView"" 
                WHERE ""OwnerGuid"" = '{memberGuid}' AND ""SourceType"" = '{(int)sourceType}' {_customFilter}";
        }

        /// <summary>
        /// Each GUID is quoted and the list is comma-joined into the IN clause.
        /// </summary>
        public string GetCountSql(IList<Guid> memberGuids)
        {
            return $@"SELECT ""ContractorGuid"" 
                             FROM
                            ""ContragentView"" 
                WHERE ""OwnerGuid"" in ({string.Join(",", memberGuids.Select(g => string.Format($"'{g}'")))})";
        }

        /// <summary>
        /// With page 2 and count 10, start is 10 and end is 20, selecting rows 11 to 20; page is
        /// treated as 1-based.
        /// </summary>
        public void ApplyPaging(int page, int count)
        {
            _startRecord = (page - 1) * count;
            _endRecord = _startRecord + count;
        }

        public void ApplyCustomFilter(ContragentFiltersModel filters)
        {
            // Resetting first keeps repeated calls from stacking clauses from earlier filters.
            _customFilter = "";

            if (!string.IsNullOrWhiteSpace(filters.Search))
            {
                // Lowercased to match the lower() columns; backslashes are doubled because E''
                // literals treat backslash as an escape, and single quotes are doubled to stay
                // inside the literal.
                var search = filters.Search.Trim().ToLower().Replace("\\", "\\\\").Replace("'", "''");
                _customFilter += $@"AND (lower(""ShortName"") LIKE (E'%{search}%')
                                OR lower(""Inn"") LIKE (E'%{search}%')
                                )";
            }

            if (filters.ContragentOptions != null && filters.ContragentOptions.Count > 0)
            {
                var sourceTypes = filters.ContragentOptions.Select(d => (int)d).ToArray();
                // A row with a non-null SourceMemberGuid passes whatever its SourceType is.
                _customFilter += $@"AND (""SourceType"" IN ( {string.Join(",", sourceTypes)} ) OR ""SourceMemberGuid"" IS NOT NULL)";
            }

            if (filters.ContragentTypes != null)
            {
                var types = new List<int>();
                foreach (ContragentTypesFilterEnum data in filters.ContragentTypes)
                {
                    // Values are mapped by member name. A filter value whose name is not in
                    // EntityTypeOption is dropped, and if none match, no ContractorType clause is
                    // added.
                    if (Enum.TryParse(data.ToString(), false, out EntityTypeOption newEnum))
                    {
                        types.Add((int)newEnum);
                    }
                }

                if (types.Count > 0)
                {
                    _customFilter += $@"AND (""ContractorType"" IN ( {string.Join(",", types)}))";
                }
            }
        }

        private string _baseFilter = "";
        private string _customFilter = "";
        private string _sortFilter = "";

        /// <summary>
        /// Any column without a case returns an empty string, so the query gets no ORDER BY.
        /// </summary>
        private string GetOrderString(ContractorsColumnType column, bool ascending)
        {
            switch (column)
            {
                case ContractorsColumnType.ShortName:
                    return ascending ? $@"ORDER BY ""ShortName""" : $@"ORDER BY ""ShortName"" DESC";
                
                case ContractorsColumnType.Inn:
                    return ascending ? $@"ORDER BY ""Inn""" : $@"ORDER BY ""Inn"" DESC";
                
                case ContractorsColumnType.CreationDate:
                    return ascending ? $@"ORDER BY ""CreationDate""" : $@"ORDER BY ""CreationDate"" DESC";
            }

            return "";
        }

        /// <summary>
        /// If no sorting column is given, the earlier sort string stays in place. A null Ascending
        /// defaults to ascending order.
        /// </summary>
        public void ApplySortFilter(ContragentFiltersModel filter)
        {
            if (filter.SortingColumn.HasValue)
            {
                _sortFilter = GetOrderString(filter.SortingColumn.Value, filter.Ascending ?? true);
            }
        }
    }
}
