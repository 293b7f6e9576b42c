/*
 * Builds PostgreSQL query text for listing, counting and paging docflow records seen by one
 * watcher. The Apply methods store SQL fragments, sort settings and paging bounds in instance
 * fields. The Get methods interpolate those fields into fixed query templates, so an instance
 * carries state from call to call. For a page, call ApplyBaseFilter, then ApplyCustomFilter, then
 * ApplyDateFilter (it appends to the fragment ApplyCustomFilter resets), plus ApplyOrderBy and
 * ApplyPaging, all before GetSql. The list and count queries reuse the base and custom fragments,
 * so their results follow the same WHERE conditions.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using PriveRo.Data.Enums;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;

namespace PriveRo.Data.Repository.Builders
{
    /// <summary>
    /// No Get method clears a field, so a fragment set once stays in every later query built from
    /// the same instance until an Apply method overwrites it.
    /// </summary>
    public class DocflowViewSqlBuilder
    {
        /// <summary>
        /// Each fragment starts empty, so a Get method called before the matching Apply method
        /// simply adds no condition. Non-empty base, custom and department fragments begin with
        /// AND, so they can follow the WatcherGuid condition directly.
        /// </summary>
        private string _baseFilter = "";
        private string _customFilter = "";
        private string _stateFilter = "";
        /// <summary>
        /// Holds a HAVING clause for the record-numbering subquery in GetSql, and only the Inbound
        /// branch of ApplyBaseFilter makes it non-empty.
        /// </summary>
        private string _inboundGroupFilter = "";
        private string _departmentFilter = "";

        /// <summary>
        /// Set by ApplyOrderBy. As a struct it defaults to a null column name and descending order,
        /// so GetSql needs ApplyOrderBy first to name a sort column.
        /// </summary>
        private OrderInfo _orderInfo;
        /// <summary>
        /// Row-number bounds, with an exclusive start and an inclusive end. Both default to zero,
        /// which makes GetSql return no rows until ApplyPaging runs.
        /// </summary>
        private int _startRecord;
        private int _endRecord;

        /// <summary>
        /// The CTE keeps the watcher's view rows that pass the base, custom and department filters.
        /// Subquery n numbers distinct RecordGuid values, ranking each record by the MIN or MAX of
        /// the sort column across its rows, and only numbers inside the page window survive the
        /// join. A page therefore holds up to count records, and each record may bring several
        /// docflow rows. Packages, transactions and files are joined to compute per-docflow values,
        /// DISTINCT collapses the join duplicates, and the outer window counts outbound rows per
        /// group, split by whether DocflowStateId is 1.
        /// </summary>
        public string GetSql(Guid userGuid) => $@"with cte aS (
	                        SELECT v.""DocflowGuid"", v.""WorkflowGuid"", v.""DocflowName"", v.""IsArchived"", v.""IsOutbound"",
             v.""DocflowStateId"", v.""CreationDate"", v.""SentDate"", v.""InitiatorShortName"", v.""TemplateId"", v.""TemplateName"",
             v.""StateName"", v.""InternalDocflowStateId"", v.""SenderGlobalId"", v.""SenderGuid"", v.""SenderFullName"", v.""SenderShortName"",
             v.""SenderInn"", v.""SenderKpp"", v.""RecipientGlobalId"", v.""RecipientGuid"", v.""RecipientFullName"", v.""RecipientShortName"",
             v.""RecipientInn"", v.""RecipientKpp"", v.""IsMainInGroup"", v.""IsPrimaryInGroup"", v.""GroupGuid"", v.""GroupName"",
             v.""PrimaryCount"", v.""WatcherGuid"", v.""RecordGuid"", v.""InitiatorName"", v.""InitiatorSurname"", v.""InitiatorPatronymic"",
             v.""InnerRejectMessage"", v.""DocumentDate"", v.""MainDocumentCode""
                            FROM ""EdiDocflowView"" v
                            WHERE v.""WatcherGuid"" = '{userGuid}'
                            {_baseFilter}
                            {_customFilter}
                            {_departmentFilter}
)
	SELECT tres.*
	,COUNT(CASE WHEN tres.""IsOutbound"" AND tres.""DocflowStateId"" = 1 THEN tres.""DocflowGuid"" END) OVER(PARTITION BY tres.""GroupGuid"") ""GroupUnsentCount""
	,COUNT(CASE WHEN tres.""IsOutbound"" AND tres.""DocflowStateId"" != 1 THEN tres.""DocflowGuid"" END) OVER(PARTITION BY tres.""GroupGuid"") ""GroupSentCount""
    FROM
    (SELECT DISTINCT v.*,
                    COALESCE(first_value(p.""IsSignRequired"") OVER(PARTITION BY v.""DocflowGuid"" ORDER BY t.""Code""), false) ""IsSignRequired"",
                    COALESCE(bool_or(pf.""HasErrors"") OVER(PARTITION BY v.""DocflowGuid""), false) ""HasErrors"",
                    first_value(p.""SentDate"") OVER(PARTITION BY v.""GroupGuid"" ORDER BY v.""IsOutbound"" DESC, t.""Code"", p.""SentDate"") ""GroupSentDate"",
                    first_value(p.""RejectMessage"") OVER(PARTITION BY v.""DocflowGuid"" ORDER BY CASE WHEN p.""RejectMessage"" IS NULL THEN '1900-01-01' ELSE p.""CreationDate"" END DESC) ""OuterRejectMessage"",
                    first_value(p.""Comment"") OVER(PARTITION BY v.""DocflowGuid"" ORDER BY CASE WHEN p.""Comment"" IS NULL THEN '1900-01-01' WHEN p.""Comment"" = '' THEN '1900-01-01' ELSE p.""CreationDate"" END DESC) ""Comment""
    FROM cte v
        JOIN
            (SELECT v.""RecordGuid"", row_number() OVER(ORDER BY {_orderInfo.MinMax}(""{_orderInfo.ColumnName}"") {_orderInfo.AscDesc})
            FROM cte  v
            GROUP BY ""RecordGuid"", ""PrimaryCount""
            {_inboundGroupFilter}
            ) n ON v.""RecordGuid"" = n.""RecordGuid""
        LEFT JOIN ""Packages"" p on v.""DocflowGuid"" = p.""DocflowGuid""
        LEFT JOIN ""Transactions"" t ON p.""TransactionGuid"" = t.""TransactionGuid""
        LEFT JOIN ""PackageFiles"" pf ON pf.""PackageGuid"" = p.""PackageGuid""
    WHERE n.row_number > {_startRecord} AND n.row_number <= {_endRecord}
    ) tres
    ORDER BY tres.""{_orderInfo.ColumnName}"" {_orderInfo.AscDesc}";

        /// <summary>
        /// Computes the same per-docflow columns as GetSql for one docflow, with no paging or
        /// filters, and sets both group counts to 0 because no group window runs here.
        /// IsSignRequired takes the first package by transaction Code and is false when there are
        /// no packages. HasErrors is true if any file of any package has errors. OuterRejectMessage
        /// and Comment take the newest value by package CreationDate, because null (and, for
        /// Comment, empty) values sort as an early fixed date and fall last in the descending
        /// order.
        /// </summary>
        public string GetSqlForSignleDocflow(Guid userGuid, Guid docflowGuid) => $@"SELECT DISTINCT v.*,
                    COALESCE(first_value(p.""IsSignRequired"") OVER (PARTITION BY v.""DocflowGuid"" ORDER BY t.""Code""), false) ""IsSignRequired"",
                    COALESCE(bool_or(pf.""HasErrors"") OVER (PARTITION BY v.""DocflowGuid""), false) ""HasErrors"",
                    first_value(p.""Comment"") OVER (PARTITION BY v.""DocflowGuid"" ORDER BY CASE WHEN p.""Comment"" IS NULL THEN '1900-01-01' WHEN p.""Comment"" = '' THEN '1900-01-01' ELSE p.""CreationDate"" END DESC) ""Comment"",
                    first_value(p.""SentDate"") OVER (PARTITION BY v.""GroupGuid"" ORDER BY v.""IsOutbound"" DESC, t.""Code"", p.""SentDate"") ""GroupSentDate"",
                    first_value(p.""RejectMessage"") OVER (PARTITION BY v.""DocflowGuid"" ORDER BY CASE WHEN p.""RejectMessage"" IS NULL THEN '1900-01-01' ELSE p.""CreationDate"" END DESC) ""OuterRejectMessage"",
                    0 as ""GroupUnsentCount"",
                    0 as ""GroupSentCount""
                FROM ""EdiDocflowView"" v
                LEFT JOIN ""Packages"" p on v.""DocflowGuid"" = p.""DocflowGuid""
                LEFT JOIN ""Transactions"" t ON p.""TransactionGuid"" = t.""TransactionGuid""
                LEFT JOIN ""PackageFiles"" pf ON pf.""PackageGuid"" = p.""PackageGuid""
                WHERE v.""WatcherGuid"" = '{userGuid}' 
                and v.""DocflowGuid"" = '{docflowGuid}'";

        /// <summary>
        /// Returns one row per distinct RecordGuid that passes the same watcher, base, custom and
        /// department conditions as the CTE in GetSql. RecordGuid is the unit GetSql pages by.
        /// </summary>
        public string GetSqlForRecordsCount(Guid userGuid) => $@"SELECT DISTINCT v.""RecordGuid""
                FROM ""EdiDocflowView"" v
                WHERE v.""WatcherGuid"" = '{userGuid}'
                        {_baseFilter}
                        {_customFilter}
                        {_departmentFilter}";

        /// <summary>
        /// Uses the same conditions as GetSqlForRecordsCount but is distinct per DocflowGuid, so a
        /// record with several docflows yields several rows.
        /// </summary>
        public string GetSqlForDocumentsCount(Guid userGuid) => $@"SELECT DISTINCT v.""DocflowGuid""
                FROM ""EdiDocflowView"" v
                WHERE v.""WatcherGuid"" = '{userGuid}'
                        {_baseFilter}
                        {_customFilter}
                        {_departmentFilter}";

        /// <summary>
        /// Reads the Docflows table by OwnerGuid instead of the watcher view. Its state column is
        /// StateId, so the base filter must come from ApplyBaseFilterForDepartments rather than
        /// ApplyBaseFilter. No department fragment is added.
        /// </summary>
        public string GetSqlForDepartmentsDocumentsCount(Guid memberGuid) => $@"SELECT DISTINCT v.""DocflowGuid""
                FROM ""Docflows"" v
                WHERE v.""OwnerGuid"" = '{memberGuid}'
                        {_baseFilter}
                        {_customFilter}";

        /// <summary>
        /// Same as GetSqlForDocumentsCount but without the department fragment, so the docflow ids
        /// returned are not restricted by department.
        /// </summary>
        public string GetSqlForDocflowGuids(Guid userGuid) => $@"SELECT DISTINCT v.""DocflowGuid""
                FROM ""EdiDocflowView"" v
                WHERE v.""WatcherGuid"" = '{userGuid}'
                        {_baseFilter}
                        {_customFilter}";

        /// <summary>
        /// Converts a 1-based page number into the row-number window GetSql uses. Page 3 with count
        /// 20 gives start 40 and end 60, which keeps record numbers 41 to 60. Page 0 gives start
        /// -20 and end 0, which no row number (they start at 1) satisfies.
        /// </summary>
        public void ApplyPaging(int page, int count)
            {
            _startRecord = (page - 1) * count;
            _endRecord = _startRecord + count;
        }

        public void ApplyOrderBy(DocumentFiltersModel filters)
        {
            // Starts from CreationDate descending. A null SortingOrder keeps descending. A null
            // SortingColumn, or a value with no case below, keeps CreationDate while still
            // applying the requested direction.
            _orderInfo = new OrderInfo
            {
                ColumnName = "CreationDate",
                IsAscending = false
            };

            if (filters.SortingOrder != null)
            {
                _orderInfo.IsAscending = filters.SortingOrder == SortingOrder.Ascending;
            }

            if (filters.SortingColumn == null) return;
            // The chosen name is interpolated as a quoted column, so each value must match a view
            // column exactly, including case.
            switch (filters.SortingColumn)
            {
                case DocflowOrderField.Name:
                    _orderInfo.ColumnName = "DocflowName";
                    break;
                case DocflowOrderField.Initiator:
                    _orderInfo.ColumnName = "InitiatorShortName";
                    break;
                case DocflowOrderField.Recipient:
                    _orderInfo.ColumnName = "RecipientShortName";
                    break;
                case DocflowOrderField.State:
                    _orderInfo.ColumnName = "DocflowStateId";
                    break;
                case DocflowOrderField.Owner:
                    _orderInfo.ColumnName = "InitiatorSurname";
                    break;
                case DocflowOrderField.CreationDate:
                    _orderInfo.ColumnName = "CreationDate";
                    break;
                case DocflowOrderField.SentDate:
                    _orderInfo.ColumnName = "SentDate";
                    break;
                case DocflowOrderField.DocflowTemplate:
                    _orderInfo.ColumnName = "TemplateName";
                    break;
                case DocflowOrderField.InternalStage:
                    _orderInfo.ColumnName = "InternalDocflowStateId";
                    break;
            }
        }

        public void ApplyBaseFilter(DocflowViewListOption listType)
        {
            // Every case reassigns _inboundGroupFilter, so an earlier Inbound call does not leave
            // its HAVING clause behind. Draft shares its branch with any unlisted value.
            switch (listType)
            {
                case DocflowViewListOption.Inbound:
                    // Inbound keeps unarchived rows matching one of three branches: incoming with
                    // state not 1 and template not 20, incoming template 20 in state 19, or
                    // outgoing template 20 in state 6 or 10.
                    _baseFilter = @"AND ( (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""DocflowStateId"" != 1 AND v.""TemplateId"" != 20 ) OR (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""DocflowStateId"" = 19 AND v.""TemplateId"" = 20 ) OR (v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""TemplateId"" = 20 AND (v.""DocflowStateId"" = 6 OR v.""DocflowStateId"" = 10)) )";
                    // Drops a record whose visible rows flagged IsPrimaryInGroup are fewer than
                    // its PrimaryCount, with a null PrimaryCount treated as 0. For example,
                    // PrimaryCount 3 with two primary rows removes the record from paging.
                    // PrimaryCount can be referenced here because the subquery groups by it.
                    _inboundGroupFilter = @"HAVING COUNT(CASE WHEN v.""IsPrimaryInGroup"" THEN v.""DocflowGuid"" END) >= COALESCE(v.""PrimaryCount"", 0)";
                    _stateFilter = @" ((NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""DocflowStateId"" != 1 AND query.""TemplateId"" != 20 ) OR (NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""DocflowStateId"" = 19 AND query.""TemplateId"" = 20 ) OR (query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""TemplateId"" = 20 AND (query.""DocflowStateId"" = 6 OR query.""DocflowStateId"" = 10 OR query.""DocflowStateId"" = 19)))";
                    break;
                case DocflowViewListOption.Outbound:
                    // Mirrors the Inbound branches with the direction swapped, except that
                    // template 20 rows of the opposite direction need state 5 or 10.
                    _baseFilter = @"AND ((v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""DocflowStateId"" != 1 AND v.""TemplateId"" != 20) OR (v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""DocflowStateId"" = 19 AND v.""TemplateId"" = 20) OR (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""TemplateId"" = 20 AND (v.""DocflowStateId"" = 5 OR v.""DocflowStateId"" = 10)) )";
                    _stateFilter = @"((query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""DocflowStateId"" != 1 AND query.""TemplateId"" != 20) OR (query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""DocflowStateId"" = 19 AND query.""TemplateId"" = 20) OR (NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""TemplateId"" = 20 AND (query.""DocflowStateId"" = 5 OR query.""DocflowStateId"" = 10)) )";
                    _inboundGroupFilter = "";
                    break;
                case DocflowViewListOption.Archived:
                    // Archived ignores direction and state and keeps every archived row.
                    _baseFilter = @"AND v.""IsArchived""";
                    _inboundGroupFilter = "";
                    _stateFilter = "query.\"IsArchived\"";
                    break;
                case DocflowViewListOption.Draft:
                default:
                    // Draft keeps unarchived outgoing rows in state 1, 16 or 18 and unarchived
                    // incoming rows in state 17 or 18.
                    _baseFilter = @"AND ((v.""IsOutbound"" AND NOT v.""IsArchived"" AND (v.""DocflowStateId"" = 1 OR v.""DocflowStateId"" = 16 OR v.""DocflowStateId"" = 18 )) OR (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND (v.""DocflowStateId"" = 17 OR v.""DocflowStateId"" = 18 )))";
                    _inboundGroupFilter = "";
                    _stateFilter = @" ((query.""IsOutbound"" AND NOT query.""IsArchived"" AND ( query.""DocflowStateId"" = 1 OR query.""DocflowStateId"" = 16 OR query.""DocflowStateId"" = 18)) OR (NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND ( query.""DocflowStateId"" = 17 OR query.""DocflowStateId"" = 18 )))";
                    break;
            }
        }

        public void ApplyBaseFilterForDepartments(DocflowViewListOption listType)
        {
            // Uses the same branches as ApplyBaseFilter but written against StateId, for the
            // Docflows table read by GetSqlForDepartmentsDocumentsCount. Here Inbound also leaves
            // _inboundGroupFilter empty.
            switch (listType)
            {
                case DocflowViewListOption.Inbound:
                    _baseFilter = @"AND ( (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""StateId"" != 1 AND v.""TemplateId"" != 20 ) OR (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""StateId"" = 19 AND v.""TemplateId"" = 20 ) OR (v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""TemplateId"" = 20 AND (v.""StateId"" = 6 OR v.""StateId"" = 10)) )";
                    _inboundGroupFilter = "";
                    _stateFilter = @" ((NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""StateId"" != 1 AND query.""TemplateId"" != 20 ) OR (NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""StateId"" = 19 AND query.""TemplateId"" = 20 ) OR (query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""TemplateId"" = 20 AND (query.""StateId"" = 6 OR query.""StateId"" = 10 OR query.""StateId"" = 19)))";
                    break;
                case DocflowViewListOption.Outbound:
                    _baseFilter = @"AND ((v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""StateId"" != 1 AND v.""TemplateId"" != 20) OR (v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""StateId"" = 19 AND v.""TemplateId"" = 20) OR (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND v.""TemplateId"" = 20 AND (v.""StateId"" = 5 OR v.""StateId"" = 10)) )";
                    _stateFilter = @"((query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""StateId"" != 1 AND query.""TemplateId"" != 20) OR (query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""StateId"" = 19 AND query.""TemplateId"" = 20) OR (NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND query.""TemplateId"" = 20 AND (query.""StateId"" = 5 OR query.""StateId"" = 10)) )";
                    _inboundGroupFilter = "";
                    break;
                case DocflowViewListOption.Archived:
                    _baseFilter = @"AND v.""IsArchived""";
                    _inboundGroupFilter = "";
                    _stateFilter = "query.\"IsArchived\"";
                    break;
                case DocflowViewListOption.Draft:
                default:
                    _baseFilter = @"AND ((v.""IsOutbound"" AND NOT v.""IsArchived"" AND (v.""StateId"" = 1 OR v.""StateId"" = 16 OR v.""StateId"" = 18 )) OR (NOT v.""IsOutbound"" AND NOT v.""IsArchived"" AND (v.""StateId"" = 17 OR v.""StateId"" = 18 )))";
                    _inboundGroupFilter = "";
                    _stateFilter = @" ((query.""IsOutbound"" AND NOT query.""IsArchived"" AND ( query.""StateId"" = 1 OR query.""StateId"" = 16 OR query.""StateId"" = 18)) OR (NOT query.""IsOutbound"" AND NOT query.""IsArchived"" AND ( query.""StateId"" = 17 OR query.""StateId"" = 18 )))";
                    break;
            }
        }

        public void ApplyDepartmentFilter(List<string> departmentList)
        {
            // Replaces any previous department fragment with an IN list of quoted values, doubling
            // single quotes inside each item. For items a and b'c it yields AND v."DepartmentGuid"
            // in ('a','b''c'). A null item becomes an empty quoted string, since the
            // null-conditional result interpolates as nothing.
            _departmentFilter = @"AND v.""DepartmentGuid"" in (";

            var filter = "";

            foreach(string Item in departmentList)
            {
                // A comma goes before every item except the first.
                if(filter != "")
                {
                    filter +=",";
                }    
                filter += $@"'{Item?.Replace("'", "''")}'";
            }
            _departmentFilter += filter;
            _departmentFilter += ")";
        }

        /// <summary>
        /// True for strings of at most 12 ASCII digits: 7701 passes, while 77-01 or a 13-digit
        /// value fails. An empty string passes, but callers pass the trimmed search, which is never
        /// empty there.
        /// </summary>
        private bool IsInnValid(string inn)
        {
            if (inn.Length > 12)
                return false;
            foreach (char ch in inn)
            {
                if (ch < '0' || ch > '9')
                    return false;
            }
            return true;
        }
        public void ApplyCustomFilter(DocumentFiltersModel filters)
        {
            //поиск
            _customFilter = "";
            // The custom fragment is reset above and rebuilt from the search text and the id
            // lists, so this method must run before ApplyDateFilter, which appends to the same
            // field.
            if (!String.IsNullOrWhiteSpace(filters.Search))
            {
                const string searchRegEx =
                    @"^[a-zA-Zа-яА-Я0-9]|[a-zA-Zа-яА-Я0-9_.\-\s]([a-zA-Zа-яА-Я0-9_.\-\s]){0,255}$";

                // Trimming and lowering here, together with lower() on each column, makes every
                // search a case-insensitive substring match.
                string search = filters.Search.Trim().ToLower();

                // Запрашиваем результат сопоставления строки с рег. выражением
                var matchRes = (new Regex(searchRegEx)).Match(search);

                // search is non-empty at this point because Search is not whitespace, so a failed
                // match throws before any SQL text is built.
                if (!matchRes.Success && !String.IsNullOrEmpty(search))
                {
                    throw new InvalidOperationException("Поисковой запрос не соответствует формату");
                }

                // Doubles single quotes so the text stays inside the SQL literal, turning o'hara
                // into o''hara. An underscore allowed by the pattern still matches any single
                // character in LIKE.
                search = search.Replace("'", "''");

                // Each filter id picks which columns get the %search% pattern. FilterTypes.All and
                // any unlisted id search all seven columns at once.
                switch (filters.SearchFilterId)
                {
                    //суфикс для фильтра по ИНН
                    //необходимо именование типа ...Inn для соответствия конвенциям сортировки
                    case FilterTypes.Inn:
                        // The three INN filters throw when IsInnValid refuses the text, so a name
                        // typed into an INN search raises an error instead of returning nothing.
                        if (!IsInnValid(search))
                        {
                            throw new InvalidOperationException("Неверный формат ИНН");
                        }
                        _customFilter =
                            $@"AND (lower(v.""SenderInn"") LIKE ('%{search}%') OR lower(v.""RecipientInn"") LIKE ('%{search}%'))";
                        break;
                    //фильтер по отправителю
                    case FilterTypes.SenderInn:
                        if (!IsInnValid(search))
                        {
                            throw new InvalidOperationException("Неверный формат ИНН");
                        }
                        _customFilter = $@"AND (lower(v.""SenderInn"") LIKE ('%{search}%'))";
                        break;
                    //фильтр по получателю
                    case FilterTypes.ReceiverInn:
                        if (!IsInnValid(search))
                        {
                            throw new InvalidOperationException("Неверный формат ИНН");
                        }
                        _customFilter = $@"AND (lower(v.""RecipientInn"") LIKE ('%{search}%'))";
                        break;
                    case FilterTypes.Name:
                        _customFilter =
                            $@"AND (lower(v.""DocflowName"") LIKE ('%{search}%') OR lower(v.""GroupName"") LIKE ('%{search}%'))";
                        break;
                    case FilterTypes.SenderName:
                        _customFilter = $@"AND (lower(v.""InitiatorShortName"") LIKE('%{search}%'))";
                        break;
                    case FilterTypes.ReceiverName:
                        _customFilter = $@"AND (lower(v.""RecipientShortName"") LIKE('%{search}%'))";
                        break;
                    case FilterTypes.Responsible:
                        _customFilter = $@"AND (lower(v.""InitiatorSurname"") LIKE ('%{search}%'))";
                        break;
                    //фильтр по всем полям
                    case FilterTypes.All:
                    default:
                        _customFilter = $@"AND (lower(v.""SenderInn"") LIKE ('%{search}%') OR lower(v.""RecipientInn"") LIKE ('%{search}%')
                        OR lower(v.""DocflowName"") LIKE ('%{search}%') OR lower(v.""GroupName"") LIKE ('%{search}%') 
                        OR lower(v.""InitiatorShortName"") LIKE('%{search}%') 
                        OR lower(v.""RecipientShortName"") LIKE('%{search}%') 
                        OR lower(v.""InitiatorSurname"") LIKE ('%{search}%'))";
                        break;
                }
            }
            //типы документа
            if (filters.DocumentTypeIds != null && filters.DocumentTypeIds.Count > 0)
            {
                // Enum values are cast to their integer codes and joined with commas, so codes 1
                // and 5 give AND v."TemplateId" IN ( 1,5 ). The count check keeps an empty list
                // from adding a condition.
                var templateIds = filters.DocumentTypeIds.Select(d => (int) d).ToArray();
                _customFilter += $@"AND v.""TemplateId"" IN ( {string.Join(",", templateIds)} )";
            }

            //состояния обмена
            if (filters.InternalStateIds != null && filters.InternalStateIds.Count > 0)
            {
                // Follows the same pattern for InternalDocflowStateId. Each present list adds
                // another AND condition, so a row must match every list given.
                var internalDocflowStateIds = filters.InternalStateIds.Select(d => (int) d).ToArray();
                _customFilter +=
                    $@"AND v.""InternalDocflowStateId"" IN ( {string.Join(",", internalDocflowStateIds)} )";
            }

            //сетевые состояния
            if (filters.StateIds != null && filters.StateIds.Count > 0)
            {
                var stateIds = filters.StateIds.Select(d => (int) d).ToArray();
                _customFilter += $@"AND v.""DocflowStateId"" IN ( {string.Join(",", stateIds)} )";
            }
        }

        public void ApplyDateFilter(DocumentFiltersModel filters)
        {
            // Only the date part of each value is used: the start is widened to the beginning of
            // its day and the end to its last second, so the end day is fully included. Archived
            // accepts a row when either CreationDate or SentDate meets a bound. Each bound is
            // checked on its own, so a row can meet the start through one column and the end
            // through the other.
            if (filters.ListType == DocflowViewListOption.Archived)
            {
                //для архива дополнительно необходимо учитывать дату отправки
                if (filters.StartDate != null)
                {
                    _customFilter +=
                        $@"AND (v.""CreationDate"" >= '{filters.StartDate.Value:yyyy-MM-dd} 00:00:00'";
                    _customFilter +=
                        $@"OR v.""SentDate"" >= '{filters.StartDate.Value:yyyy-MM-dd} 00:00:00')";
                }

                if (filters.EndDate != null)
                {
                    _customFilter +=
                        $@"AND (v.""CreationDate"" <= '{filters.EndDate.Value:yyyy-MM-dd} 23:59:59'";
                    _customFilter +=
                        $@"OR v.""SentDate"" <= '{filters.EndDate.Value:yyyy-MM-dd} 23:59:59')";
                }

                // Returning here keeps archived lists out of the single-column logic below.
                return;
            }

            // Other list types compare one column, chosen by GetFilterDateColumn.
            var filterDateColumn = GetFilterDateColumn(filters.ListType);
            if (filters.StartDate != null)
            {
                _customFilter +=
                    $@"AND v.""{filterDateColumn}"" >= '{filters.StartDate.Value:yyyy-MM-dd} 00:00:00'";
            }

            if (filters.EndDate != null)
            {
                _customFilter += $@"AND v.""{filterDateColumn}"" <= '{filters.EndDate.Value:yyyy-MM-dd} 23:59:59'";
            }
        }

        private string GetFilterDateColumn(DocflowViewListOption listType)
        {
            // Outbound filters on SentDate, Draft on DocumentDate, and Inbound or any other value
            // on CreationDate.
            switch (listType)
            {
                case DocflowViewListOption.Outbound:
                    return "SentDate";
                case DocflowViewListOption.Draft:
                    return "DocumentDate";
                default:
                    return "CreationDate";
            }
        }

        /// <summary>
        /// Sort settings used twice in GetSql. Ascending ranks each record in the numbering
        /// subquery by the MIN of the column across its rows, descending by the MAX, so a record's
        /// page position follows its first row in the final ORDER BY. For a record with dates A
        /// &lt; B sorted descending, B decides its rank.
        /// </summary>
        private struct OrderInfo
        {
            public string ColumnName { get; set; }
            public bool IsAscending { get; set; }

            public string MinMax => IsAscending ? "MIN" : "MAX";
            public string AscDesc => IsAscending ? "ASC" : "DESC";
        }
    }
}
