/*
 * Reads and updates document-flow records through an Entity Framework context and turns rows from
 * a raw-SQL view into list view models for the UI. Simple lookups query the `Docflows`,
 * `Packages`, `Participants` and `Departments` sets with LINQ. List and count methods instead
 * configure the shared `DocflowViewSqlBuilder` with base, custom, date, department, ordering and
 * paging filters, then ask it for one SQL string and run that through
 * `EdiDocflowInfos.FromSqlRaw`. Department access is worked out by `GetDepartmentList` and
 * `GetUserDepartments`, which walk the participant's departments and their children. A null
 * department list stops the query for any non-administrator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;
using PriveRo.Data.Api;
using PriveRo.Data.Helpers;
using PriveRo.Data.Models.Departments;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Builders;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.PlainObject.ViewModel.Docflow;
using PriveRo.PlainObject.ViewModel.Identity;
using PriveRo.Utils.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace PriveRo.Data.Repository.Models
{
    public partial class DocflowRepository : BaseRepository, IDocflowRepository
    {
        /// <summary>
        /// Logger for critical failures; the messages record the SQL text or the identifiers that
        /// led to the failure.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// One builder is shared by every method of this repository instance: Apply* calls change
        /// its state, and a later GetSql* call turns that state into SQL, so the filters must be
        /// applied before the SQL is requested.
        /// </summary>
        private readonly DocflowViewSqlBuilder _sqlBuilder;

        public DocflowRepository(ILogger<DocflowRepository> logger, PriveRoContext context, DocflowViewSqlBuilder sqlBuilder)
            :base(context)
        {
            _logger = logger;
            _sqlBuilder = sqlBuilder;
        }

        /// <summary>
        /// Loads one docflow with its template, owner, internal docflow and state; SingleAsync
        /// throws if no row or more than one row matches the guid.
        /// </summary>
        public async Task<Docflow> Get(Guid docflowGuid)
        {
            var docflow = await _db.Docflows
                .Include(d => d.Template)
                .Include(d => d.Owner)
                .Include(d => d.InternalDocflow)
                .Include(d => d.State)
                .SingleAsync(d => d.DocflowGuid == docflowGuid);

            return docflow;
        }

        /// <summary>
        /// Unlike Get, returns null when the guid is unknown, and loads only the internal docflow
        /// navigation.
        /// </summary>
        public async Task<Docflow> TryGet(Guid docflowGuid)
        {
            var docflow = await _db.Docflows
                .Include(d => d.InternalDocflow)
                .SingleOrDefaultAsync(d => d.DocflowGuid == docflowGuid);

            return docflow;
        }

        /// <summary>
        /// Takes the first docflow with this workflow guid and returns null if none matches;
        /// navigations are not loaded.
        /// </summary>
        public async Task<Docflow> GetByWorkflowGuid(Guid workflowGuid)
        {
            var docflow = await _db.Docflows.FirstOrDefaultAsync(d => d.WorkflowGuid == workflowGuid);

            return docflow;
        }

        /// <summary>
        /// A workflow can hold one docflow per owner, so the pair is expected to be unique;
        /// SingleAsync throws when it is missing or repeated.
        /// </summary>
        public async Task<Docflow> GetByWorkflowAndOwner(Guid workflowGuid, Guid ownerGuid)
        {
            var docflow = await _db.Docflows.SingleAsync(d => d.WorkflowGuid == workflowGuid && d.OwnerGuid == ownerGuid);

            return docflow;
        }

        public async Task<List<Docflow>> GetByGroupGuid(Guid groupGuid)
        {
            var docflows = await _db.Docflows.Where(d => d.GroupGuid == groupGuid).ToListAsync();

            return docflows;
        }

        /// <summary>
        /// Loads the initiator and recipient through two include chains, each reaching the abonent
        /// and its director, for callers that need both parties' details.
        /// </summary>
        public async Task<Docflow> GetWithInitiatorAndRecipient(Guid docflowGuid)
        {
            var docflow = await _db.Docflows
                .Include(d => d.InternalDocflow)
                .Include(d => d.Template)
                .Include(d => d.Initiator)
                .ThenInclude(d => d.Abonent)
                .ThenInclude(d => d.Director)
                .Include(d => d.Recipient)
                .ThenInclude(d => d.Abonent)
                .ThenInclude(d => d.Director)
                .SingleAsync(d => d.DocflowGuid == docflowGuid);

            return docflow;
        }

        /// <summary>
        /// Reads the flag from the oldest package of the docflow whose transaction code is "01".
        /// FirstAsync throws when the docflow has no such package.
        /// </summary>
        public async Task<bool> IsSignRequired(Guid docflowGuid)
        {
            var request = await (from package in _db.Packages
                                 join trans in _db.Transactions on package.TransactionGuid equals trans.TransactionGuid
                                 where package.DocflowGuid == docflowGuid && trans.Code == "01"
                                 orderby package.CreationDate
                                 select package.IsSignRequired).FirstAsync();

            return request;
        }

        /// <summary>
        /// Batch form of the single-docflow check, run as one query over all the given guids; each
        /// pair holds a docflow guid and its flag.
        /// </summary>
        public async Task<List<KeyValuePair<Guid, bool>>> IsSignRequired(Guid[] docflowGuids)
        {
            var request = await IsSignRequired(d => docflowGuids.Contains(d.DocflowGuid));

            return request;
        }

        /// <summary>
        /// For each given docflow, reports whether any file in any of its packages has HasErrors
        /// set.
        /// </summary>
        public async Task<List<KeyValuePair<Guid, bool>>> AnyPackageFileWithError(Guid[] docflowGuids)
        {
            var request = await ExistPackageFileWithError(d => docflowGuids.Contains(d.DocflowGuid));

            return request;
        }

        /// <summary>
        /// Returns only inbound docflows (IsOutbound false) whose owner has the given participant
        /// among its participants.
        /// </summary>
        public async Task<List<Docflow>> GetDocFlowListByParticipantGuid(Guid participantGuid)
        {
            var docflow = await _db.Docflows.Include(x => x.Owner).ThenInclude(o => o.Participants).Where(d => d.Owner.Participants.Any(x => x.ParticipantGuid == participantGuid) && d.IsOutbound == false).ToListAsync();

            return docflow;
        }

        /// <summary>
        /// Counts view rows for one participant, using only a list type and a set of states as
        /// filters. Date filters are not applied here, unlike GetCount.
        /// </summary>
        public async Task<int> GetDocFlowCountByParticipantGuid(Participant participant, DocflowViewListOption listType, List<DocflowStateOption> stateIds)
        {
            var filter = new DocumentFiltersModel()
            {
                ListType = listType,
                StateIds = stateIds
            };
            // Base and custom filters go into the builder first; the department filter, if any, is
            // added after them.
            _sqlBuilder.ApplyBaseFilter(filter.ListType);
            _sqlBuilder.ApplyCustomFilter(filter);
            List<string> listDepartment = new List<string>();
            // A null list means either no permitted department or an administrator without a
            // department filter. Only the administrator goes on, and then without a department
            // restriction; everyone else gets 0.
            if (participant.DocflowMember.HasDepartments)
            {
                listDepartment = await GetDepartmentList(filter, participant);
                if (listDepartment != null) _sqlBuilder.ApplyDepartmentFilter(listDepartment);
                else if (listDepartment == null && participant.Role.Name != Constants.ADMINISTRATOR_ROLE)
                    return 0;
            }

            // UserGuid.Value throws if the participant has no user guid.
            string countSqlString = _sqlBuilder.GetSqlForDocumentsCount(participant.UserGuid.Value);

            // The builder's SQL is wrapped by FromSqlRaw, and EF runs the count over it in the
            // database.
            var itemsCount = await _db.EdiDocflowInfos.FromSqlRaw(countSqlString).CountAsync();

            return itemsCount;
        }

        /// <summary>
        /// Builds the HasErrors flag inside the projection, so the database computes one boolean
        /// per docflow and the result holds one pair per docflow matched by the predicate.
        /// </summary>
        private async Task<List<KeyValuePair<Guid, bool>>> ExistPackageFileWithError(Expression<Func<Docflow, bool>> predicate)
        {

            var request = await _db.Docflows.Where(predicate).Select(x => new
            {
                x.DocflowGuid,
                HasErrors = x.Packages.Any(p => p.PackageFiles.Any(f => f.HasErrors))
            })
                .ToListAsync();

            return request.Select(x => new KeyValuePair<Guid, bool>(x.DocflowGuid, x.HasErrors)).ToList();
        }

        /// <summary>
        /// Returns, for each given docflow, the name of a file in the oldest package with
        /// transaction code "01"; the name is null when that package has no files.
        /// </summary>
        public async Task<List<KeyValuePair<Guid, string>>> GetMainFileNames(Guid[] docflowGuids)
        {
            var request = await GetMainFileNames(d => docflowGuids.Contains(d.DocflowGuid));

            return request;
        }

        /// <summary>
        /// Despite its name, this delegates to GetMainDraftNames and returns draft names, not main
        /// file names.
        /// </summary>
        public async Task<List<KeyValuePair<Guid, string>>> GetDraftFileNames(Guid[] docflowGuids)
        {
            var request = await GetMainDraftNames(d => docflowGuids.Contains(d.DocflowGuid));

            return request;
        }

        /// <summary>
        /// Same rule as the single-docflow IsSignRequired (oldest package with code "01"), but
        /// evaluated per docflow inside a projection.
        /// </summary>
        private async Task<List<KeyValuePair<Guid, bool>>> IsSignRequired(Expression<Func<Docflow, bool>> predicate)
        {
            var request = await _db.Docflows.Where(predicate).Select(x => new
            {
                x.DocflowGuid,
                IsSignRequired = x.Packages.Where(p => p.Transaction.Code == "01").OrderBy(t => t.CreationDate).First().IsSignRequired
            })
                .ToListAsync();

            return request.Select(x => new KeyValuePair<Guid, bool>(x.DocflowGuid, x.IsSignRequired)).ToList();
        }

        public async Task<List<KeyValuePair<Guid, string>>> GetMainFileNames(Expression<Func<Docflow, bool>> predicate)
        {
            // Package order is by CreationDate, so the oldest "01" package is taken;
            // FirstOrDefault over its files leaves the name null when there are none.
            var request = await _db.Docflows.Where(predicate).Select(x => new
            {
                x.DocflowGuid,
                FileName = x.Packages.Where(p => p.Transaction.Code == "01").OrderBy(t => t.CreationDate).First().PackageFiles.Select(f => f.File.Name).FirstOrDefault()
            })
                .ToListAsync();

            return request.Select(x => new KeyValuePair<Guid, string>(x.DocflowGuid, x.FileName)).ToList();
        }

        public async Task<List<KeyValuePair<Guid, string>>> GetMainDraftNames(Expression<Func<Docflow, bool>> predicate)
        {
            // Flattens all packages into their files, keeps files that have a draft, and takes the
            // draft name of the oldest such file. Example: files created at 10:00 (draft "a") and
            // 09:00 (draft "b") give "b".
            var request = await _db.Docflows.Where(predicate).Select(x => new
            {
                x.DocflowGuid,
                DraftName = x.Packages.SelectMany(p => p.PackageFiles).Where(f => f.Draft != null).OrderBy(t => t.CreationDate).First().Draft.Name
            })
                .ToListAsync();

            return request.Select(x => new KeyValuePair<Guid, string>(x.DocflowGuid, x.DraftName)).ToList();
        }

        /// <summary>
        /// Loads every docflow whose guid is in the array, with internal docflow and owner; unknown
        /// guids are simply absent from the result.
        /// </summary>
        public async Task<List<Docflow>> Get(Guid[] docflowGuids)
        {
            var docflowModels = await _db.Docflows.Include(d => d.InternalDocflow).Include(d => d.Owner)
                .Where(d => docflowGuids.Contains(d.DocflowGuid)).ToListAsync();

            return docflowModels;
        }

        /// <summary>
        /// Counts documents or view records for a user under full filters. Each of the three stages
        /// logs its own failure: the first two rethrow the original exception, while the query
        /// stage replaces it with an InvalidOperationException that has a generic message.
        /// </summary>
        public async Task<int> GetCount(Guid userGuid, DocumentFiltersModel filters, bool allDocuments)
        {
            Participant participant;
            try
            {
                participant = await _db.Participants.Include(p => p.DocflowMember)
                    .Include(p => p.Role)
                    .Include(p => p.Department)
                    .Include(p => p.Departments)
                    .FirstOrDefaultAsync(p => p.UserGuid == userGuid);
            }
            catch (Exception ex)
            {
                var logRecord = new StringBuilder();
                logRecord.Append($"{nameof(userGuid)}").Append(" = ").Append(userGuid);
                _logger.LogCritical(ex, "Ошибка при получении участника с параметрами: {0}", new object[] { logRecord });
                throw;
            }

            try
            {
                // In this method the department filter is put into the builder before the base,
                // custom and date filters. A non-administrator without permitted departments gets
                // 0 without any SQL being run.
                if (participant.DocflowMember.HasDepartments)
                {
                    var listDepartment = await GetDepartmentList(filters, participant);
                    if (listDepartment != null)
                    {
                        _sqlBuilder.ApplyDepartmentFilter(listDepartment);
                    }
                    else if (listDepartment == null && participant.Role.Name != Constants.ADMINISTRATOR_ROLE)
                    {
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                var logRecord = new StringBuilder();
                logRecord.Append($"{nameof(participant.MemberGuid)}").Append(" = ").Append(participant.MemberGuid);
                _logger.LogCritical(ex, "Ошибка при получении подразделений участника с параметрами: {0}", new object[] { logRecord });
                throw;
            }

            // Declared outside the try so the catch block can log the SQL that failed.
            var sqlCount = String.Empty;
            try
            {

                _sqlBuilder.ApplyBaseFilter(filters.ListType);
                _sqlBuilder.ApplyCustomFilter(filters);
                _sqlBuilder.ApplyDateFilter(filters);

                // allDocuments picks the builder's documents-count SQL; otherwise the
                // records-count SQL is used, which is also the one GetList uses for its total.
                if (allDocuments)
                {
                    sqlCount = _sqlBuilder.GetSqlForDocumentsCount(userGuid);
                }
                else
                {
                    sqlCount = _sqlBuilder.GetSqlForRecordsCount(userGuid);
                }

                var itemsCount = await _db.EdiDocflowInfos.FromSqlRaw(sqlCount).CountAsync();

                return itemsCount;
            }
            catch (Exception ex)
            {
                _logger.LogCritical(ex, "Ошибка при выполнении запроса на получение количества {0}: {1}", new[] { allDocuments ? "документов" : "записей", sqlCount });
                throw new InvalidOperationException("Во время выполнения запроса произошла ошибка");
            }
        }

        /// <summary>
        /// Changes the caller's filters object in place, and only when no sort column was given.
        /// Example: ListType OnConfirmation with no column sets SentDate; any other list type sets
        /// CreationDate.
        /// </summary>
        private void EnsureDefaultSorting(PriveRo.Data.Models.Docflow.DocumentFiltersModel filters)
        {
            if (filters.SortingColumn.HasValue)
            {
                return;
            }

            switch (filters.ListType)
            {
                case DocflowViewListOption.OnConfirmation:
                    filters.SortingColumn = DocflowOrderField.SentDate;
                    break;
                default:
                    filters.SortingColumn = DocflowOrderField.CreationDate;
                    break;
            }
        }

        /// <summary>
        /// Builds one page of list results. It resolves the user's participant, adds any department
        /// restriction, then applies base, custom, date, ordering and paging filters in that order.
        /// It returns null when a non-administrator has no permitted departments.
        /// </summary>
        private async Task<ListResultModel<EdiDocflowViewModel>> GetList(Guid userGuid, DocumentFiltersModel filters, int page)
        {
            var participant = await _db.Participants.Include(p => p.DocflowMember)
                .Include(p => p.Role)
                .Include(p => p.Department)
                .Include(p => p.Departments)
                .FirstOrDefaultAsync(p => p.UserGuid == userGuid);
            if (participant.DocflowMember.HasDepartments)
            {
                // Получение списка идентификаторов подразделений
                var listDepartment = await GetDepartmentList(filters, participant);
                // Если список сформирован и не пуст, накладываем фильтр по полученным идентификаторам подразделений на SQL запрос
                if (listDepartment != null && listDepartment.Count > 0)
                {
                    _sqlBuilder.ApplyDepartmentFilter(listDepartment);
                }
                else
                {
                    // Если список не сформирован и пользователь не обладает ролью администратор, документы не выдаются.
                    // Администратор получает доступ ко всем документам организации
                    if (listDepartment == null && participant.Role.Name != Constants.ADMINISTRATOR_ROLE)
                    {
                        return null;
                    }
                }
            }

            // Ordering and paging are applied only here, not in the count methods, because only
            // this query returns a page of rows.
            _sqlBuilder.ApplyBaseFilter(filters.ListType);
            _sqlBuilder.ApplyCustomFilter(filters);
            _sqlBuilder.ApplyDateFilter(filters);
            _sqlBuilder.ApplyOrderBy(filters);
            _sqlBuilder.ApplyPaging(page, filters.Count);
            var sql = _sqlBuilder.GetSql(userGuid);

            try
            {
                var documents = await _db.EdiDocflowInfos.FromSqlRaw(sql).ToListAsync();

                // Each view row is mapped first, then rows are grouped by group guid. A row
                // without a group gets a fresh Guid.NewGuid() key, so it forms its own one-item
                // group. Example: rows in groups G, G and none give two view models, one holding
                // two docflows and one holding one.
                var documentGroups = documents
                    .Select(docflow => SelectSingleDocflow(docflow))
                    .GroupBy(a => a.Group?.GroupGuid ?? Guid.NewGuid())
                    .Select(docflowModels =>
                    {
                        // All members of a group share the same group guid, so the first member's
                        // Group object stands for the whole group.
                        var docflow = docflowModels.First();
                        var group = docflow.Group;

                        return new EdiDocflowViewModel
                        {
                            Group = group,
                            Docflows = docflowModels.ToList()
                        };
                    })
                    .ToList();

                // The total is a second query over the records-count SQL built from the same
                // builder state, so paging fields in the result model refer to the whole filtered
                // set, not just this page.
                var totalCount = await _db.EdiDocflowInfos.FromSqlRaw(_sqlBuilder.GetSqlForRecordsCount(userGuid)).CountAsync();
                var viewList = new ListResultModel<EdiDocflowViewModel>(totalCount, documentGroups);
                return viewList;
            }
            catch (Exception ex)
            {
                _logger.LogCritical(ex, "Ошибка при получении документооборота по запросу: {0}", new object[] { sql });
                throw;
            }
        }

        /// <summary>
        /// Works out which department guids, as strings, the query may be limited to. Null means no
        /// restriction for an administrator, and no access for anyone else. A non-administrator
        /// gets the requested departments that they are allowed to see, or all their allowed
        /// departments when none were requested.
        /// </summary>
        private async Task<List<string>> GetDepartmentList(DocumentFiltersModel filters, Participant participant)
        {
            if (participant.Role.Name != Constants.ADMINISTRATOR_ROLE)
            {
                // Requested departments are intersected with permitted ones, ignoring case.
                // Example: permitted {A, B, C} and requested {B, D} give [B]; requested {D} alone
                // gives null.
                if (filters.DepartmentGuidList != null && filters.DepartmentGuidList.Count() > 0)
                {
                    // With neither a linked department list nor a primary department there is
                    // nothing to intersect with, so access is refused with null.
                    if (!(participant.Departments != null && participant.Departments.Count() > 0 || participant.Department != null))
                    {
                        return null;
                    }

                    var userDepartments = await GetUserDepartments(participant);
                    if (userDepartments == null)
                    {
                        return null;
                    }

                    var permittedDepartments = new HashSet<string>(userDepartments, StringComparer.OrdinalIgnoreCase);
                    var listguid = new List<string>();
                    foreach (var guid in filters.DepartmentGuidList)
                    {
                        var guidString = guid.ToString();
                        if (permittedDepartments.Contains(guidString))
                        {
                            listguid.Add(guidString);
                        }
                    }

                    // An empty intersection becomes null, so callers treat it as no access rather
                    // than as no filter.
                    return listguid.Count > 0 ? listguid : null;
                }
                else
                {
                    // No department filter was requested, so every department the participant may
                    // see is returned; an empty result also becomes null.
                    if (participant.Departments != null && participant.Departments.Count() > 0 || participant.Department != null)
                    {
                        var availableDepartments = await GetUserDepartments(participant);
                        if (availableDepartments == null || availableDepartments.Count() == 0) return null;
                        return availableDepartments.ToList();
                    }
                    else return null;
                }
            }
            else
            {
                // An administrator's requested departments are passed through unchecked, as
                // strings.
                if (filters.DepartmentGuidList != null && filters.DepartmentGuidList.Count() > 0)
                {
                    var listguid = new List<string>();
                    foreach (var depguid in filters.DepartmentGuidList)
                    {
                        listguid.Add(depguid.ToString());
                    }

                    return listguid;
                }
                else
                {
                    // Null for an administrator without a department filter lets callers skip the
                    // department restriction, which gives access to the whole organisation.
                    return null;
                }
            }
        }

        /// <summary>
        /// Maps one flat view row into the single-docflow view model, building the sender,
        /// recipient, group, responsible person and discrepancy list from the row's prefixed
        /// columns.
        /// </summary>
        private EdiSingleDocflowViewModel SelectSingleDocflow(EdiDocflowView docflow)
        {
            var me = new EdiDocflowMemberViewModel();
            var other = new EdiDocflowMemberViewModel();

            // For unformalized templates, the row's sender columns end up in Recipient and its
            // recipient columns in Sender, through me and other. For every other template the
            // sender columns go to Sender and the recipient columns to Recipient. A missing party
            // guid leaves that party null.
            if (docflow.TemplateId == DocflowTypeOption.Unformalized)
            {
                me = docflow.SenderGuid != null ? new EdiDocflowMemberViewModel
                {
                    GlobalId = docflow.SenderGlobalId,
                    MemberGuid = docflow.SenderGuid.Value,
                    FullName = docflow.SenderFullName,
                    ShortName = docflow.SenderShortName,
                    Inn = docflow.SenderInn,
                    Kpp = docflow.SenderKpp
                } : null;

                other = docflow.RecipientGuid != null ? new EdiDocflowMemberViewModel
                {
                    GlobalId = docflow.RecipientGlobalId,
                    MemberGuid = docflow.RecipientGuid.Value,
                    FullName = docflow.RecipientFullName,
                    ShortName = docflow.RecipientShortName,
                    Inn = docflow.RecipientInn,
                    Kpp = docflow.RecipientKpp
                } : null;
            }
            else
            {
                other = docflow.SenderGuid != null ? new EdiDocflowMemberViewModel
                {
                    GlobalId = docflow.SenderGlobalId,
                    MemberGuid = docflow.SenderGuid.Value,
                    FullName = docflow.SenderFullName,
                    ShortName = docflow.SenderShortName,
                    Inn = docflow.SenderInn,
                    Kpp = docflow.SenderKpp
                } : null;

                me = docflow.RecipientGuid != null ? new EdiDocflowMemberViewModel
                {
                    GlobalId = docflow.RecipientGlobalId,
                    MemberGuid = docflow.RecipientGuid.Value,
                    FullName = docflow.RecipientFullName,
                    ShortName = docflow.RecipientShortName,
                    Inn = docflow.RecipientInn,
                    Kpp = docflow.RecipientKpp
                } : null;
            }

            // Dates are converted with ToBaseLocalTime. Group and Responsible are built only when
            // the group guid or the initiator surname is present. Comment becomes Discrepancies:
            // it is split on "; " for the four discrepancy templates, so "Qty short; Price
            // differs" becomes two items; otherwise it is one item, or null when Comment is null.
            var doc = new EdiSingleDocflowViewModel
            {
                DocflowGuid = docflow.DocflowGuid,
                WorkflowGuid = docflow.WorkflowGuid,
                CreationDate = docflow.CreationDate.ToBaseLocalTime(),
                SentDate = docflow.SentDate?.ToBaseLocalTime(),
                TemplateId = docflow.TemplateId,
                Name = docflow.DocflowName,
                StateId = docflow.DocflowStateId,
                InternalStateId = docflow.InternalDocflowStateId,
                Sender = other,
                Recipient = me,
                Group = docflow.GroupGuid != null
                    ? new EdiDocflowGroupViewModel
                    {
                        GroupGuid = docflow.GroupGuid.Value,
                        Name = docflow.GroupName,
                        PrimaryCount = docflow.PrimaryCount.Value,
                        SentDate = docflow.GroupSentDate,
                        Sent = docflow.GroupSentCount,
                        Unsent = docflow.GroupUnsentCount
                    }
                    : null,
                IsMainInGroup = docflow.IsMainInGroup,
                IsArchived = docflow.IsArchived,
                IsOutbound = docflow.IsOutbound,
                Responsible = docflow.InitiatorSurname != null
                    ? new BasePersonViewModel
                    {
                        Name = docflow.InitiatorName,
                        Surname = docflow.InitiatorSurname,
                        Patronymic = docflow.InitiatorPatronymic
                    }
                    : null,
                IsSignRequired = docflow.IsSignRequired,
                HasErrors = docflow.HasErrors,
                InnerRejectMessage = docflow.InnerRejectMessage,
                OuterRejectMessage = docflow.OuterRejectMessage,
                Discrepancies = docflow.Comment != null
                    ? (docflow.Comment.Contains("; ") &&
                       (docflow.TemplateId == DocflowTypeOption.ContractDiscrepancyProtocol ||
                        docflow.TemplateId == DocflowTypeOption.DiscrepancyInQuantity ||
                        docflow.TemplateId == DocflowTypeOption.NonConformingProducts ||
                        docflow.TemplateId == DocflowTypeOption.DiscrepancyInPrice)
                        ? docflow.Comment.Split(new[] { "; " }, StringSplitOptions.None).ToList()
                        : new List<string>
                        {
                            docflow.Comment
                        })
                    : null,
            };

            return doc;
        }
        /// <summary>
        /// Lighter count that applies only the base filter for a list type. Departments are
        /// restricted for non-administrators in members with departments; such users with no
        /// departments, or none resolved, get 0.
        /// </summary>
        public async Task<int> GetCount(Guid userGuid, DocflowViewListOption listType)
        {
            var participant = await _db.Participants.Include(p => p.DocflowMember)
                .Include(p => p.Role)
                .Include(p => p.Department)
                .Include(p => p.Departments)
                .FirstOrDefaultAsync(p => p.UserGuid == userGuid);

            if (participant.DocflowMember.HasDepartments && participant.Role.Name != Constants.ADMINISTRATOR_ROLE)
            {
                if (participant.Departments != null && participant.Departments.Count() > 0 || participant.Department != null)
                {
                    var availableDepartments = await GetUserDepartments(participant);
                    if (availableDepartments == null || availableDepartments.Count() == 0)
                    {
                        return 0;
                    }

                    _sqlBuilder.ApplyDepartmentFilter(availableDepartments.ToList());
                }
                else
                {
                    return 0;
                }
            }

            // Custom and date filters are not applied here, so the count covers the whole list
            // type within the allowed departments.
            _sqlBuilder.ApplyBaseFilter(listType);

            var sql = _sqlBuilder.GetSqlForRecordsCount(userGuid);

            var count = await _db.EdiDocflowInfos.FromSqlRaw(sql).CountAsync();

            return count;
        }
        /// <summary>
        /// Returns the guid of every docflow matching the base, custom and date filters for the
        /// user, without paging and without a department restriction.
        /// </summary>
        public async Task<List<Guid>> GetDocflowGuids(Guid userGuid, DocumentFiltersModel filters)
        {
            _sqlBuilder.ApplyBaseFilter(filters.ListType);
            _sqlBuilder.ApplyCustomFilter(filters);
            _sqlBuilder.ApplyDateFilter(filters);

            var sql = _sqlBuilder.GetSqlForDocflowGuids(userGuid);

            var docflowGuids = await _db.EdiDocflowInfos.FromSqlRaw(sql)
                .Select(d => d.DocflowGuid)
                .ToListAsync();

            return docflowGuids;
        }

        /// <summary>
        /// Sets a default sort order before delegating to GetList; it yields null when the
        /// department rules deny access.
        /// </summary>
        public async Task<ListResultModel<EdiDocflowViewModel>> GetIncoming(
            Guid userGuid,
            DocumentFiltersModel filters,
            int page)
        {
            EnsureDefaultSorting(filters);

            var result = await GetList(userGuid, filters, page);
            return result;
        }

        /// <summary>
        /// True when the docflow has at least one package whose transaction matches both the
        /// template id and the code.
        /// </summary>
        public async Task<bool> IsContainsPackage(Guid docflowGuid, DocflowTypeOption transactionTemplateId, string transactionCode)
        {
            var request = await _db.Packages.Where(p => p.DocflowGuid == docflowGuid
                                        && p.Transaction.TemplateId == transactionTemplateId
                                        && p.Transaction.Code == transactionCode).AnyAsync();
            return request;
        }

        public async Task<List<Guid>> GetDocflowGuidsWithTransactions(Guid[] docflowGuids, Transaction[] transaction)
        {
            var docflowModels = await GetDocflowGuidsWithTransactions(d => docflowGuids.Contains(d.DocflowGuid), transaction);

            return docflowModels;
        }

        /// <summary>
        /// Only the transaction guids are sent to the query. A docflow is returned when any of its
        /// packages uses any of the given transactions, and it appears once however many match.
        /// </summary>
        private async Task<List<Guid>> GetDocflowGuidsWithTransactions(Expression<Func<Docflow, bool>> predicate, Transaction[] transaction)
        {
            var transactionGuids = transaction.Select(t => t.TransactionGuid).ToArray();
            var docflowGuids = await _db.Docflows.Where(predicate)
                .Where(d => d.Packages.Any(p => transactionGuids.Contains(p.TransactionGuid)))
                .Select(d => d.DocflowGuid)
                .ToListAsync();

            return docflowGuids;
        }

        /// <summary>
        /// Counts outbound docflows of the group that have left the Created state; together with
        /// GetGroupUnsentCount it covers every outbound docflow in the group.
        /// </summary>
        public async Task<int> GetGroupSentCount(Guid groupGuid)
        {
            var count = await _db.Docflows.Where(d =>
                    d.GroupGuid == groupGuid && d.IsOutbound &&
                    d.StateId != DocflowStateOption.Created)
                .AsNoTracking()
                .CountAsync();

            return count;
        }

        /// <summary>
        /// Counts outbound docflows of the group that are still in the Created state.
        /// </summary>
        public async Task<int> GetGroupUnsentCount(Guid groupGuid)
        {
            var count = await _db.Docflows.Where(d =>
                    d.GroupGuid == groupGuid && d.IsOutbound &&
                    d.StateId == DocflowStateOption.Created)
                .AsNoTracking()
                .CountAsync();

            return count;
        }

        public async Task<DateTime?> GetGroupSentDate(Guid groupGuid)
        {
            // Takes the earliest-created outbound docflow of the group that has left Created. The
            // filtered include loads only the initiator's newest package-sender record.
            var firstDocflow = await _db.Docflows
                .Include(d => d.Initiator)
                .ThenInclude(d => d.AsPackageSender.OrderByDescending(drq => drq.CreationDate).Take(1))
                .OrderBy(d => d.CreationDate)
                .Where(d =>
                    d.GroupGuid == groupGuid && d.IsOutbound &&
                    d.StateId != DocflowStateOption.Created)
                .FirstOrDefaultAsync();

            // Null when no docflow of the group has been sent or the initiator has no sender
            // record; otherwise that record's creation date.
            return firstDocflow?.Initiator.AsPackageSender.FirstOrDefault()?.CreationDate;
        }

        /// <summary>
        /// Same path as GetIncoming: default sorting, then GetList.
        /// </summary>
        public async Task<ListResultModel<EdiDocflowViewModel>> GetDocflows(Guid userGuid, DocumentFiltersModel filters,
            int page)
        {
            EnsureDefaultSorting(filters);

            var result = await GetList(userGuid, filters, page);

            return result;
        }

        public async Task<List<Docflow>> GetArchivedDocflowList(Guid docflowMemberGuid)
        {
            var docflows = await _db.Docflows.Where(x => x.IsArchived == true && x.OwnerGuid == docflowMemberGuid).Include(t => t.Owner).ToListAsync();
            return docflows;
        }

        public IQueryable<Docflow> GetDocflowsByWorkflow(List<Guid> workflowGuids)
        {
            // The query is returned without being run, so the caller can add to it and decides
            // when it executes.
            return _db.Docflows.Where(x => workflowGuids.Contains(x.WorkflowGuid)).Include(t => t.Owner);
        }

        /// <summary>
        /// Loads one docflow through the builder's single-docflow SQL for this user and maps it
        /// like a list row.
        /// </summary>
        public async Task<EdiSingleDocflowViewModel> GetDocflow(Guid userGuid, Guid docflowGuid)
        {
            var sql = _sqlBuilder.GetSqlForSignleDocflow(userGuid, docflowGuid);

            try
            {
                var documents = await _db.EdiDocflowInfos.FromSqlRaw(sql).FirstOrDefaultAsync();

                // A missing row is raised as a plain exception; the catch below logs it with the
                // SQL and rethrows it.
                if (documents == null)
                {
                    throw new Exception("Документ не найден.");
                }

                return SelectSingleDocflow(documents);
            }
            catch (Exception ex)
            {
                _logger.LogCritical(ex, "Ошибка при получении документа по запросу: {0}", new object[] { sql });
                throw;
            }
        }

        /// <summary>
        /// Lists workflow guid and state pairs for docflows whose owner's GlobalId matches,
        /// ignoring case through ToUpper on both sides. The window excludes from and includes to; a
        /// null to leaves it open-ended.
        /// </summary>
        public async Task<List<KeyValuePair<Guid, DocflowStateOption>>> GetWorkflowWithChangedStatus(string globalId, DateTime from, DateTime? to)
        {
            if (to == null)
            {
                var result = await _db.Docflows
                    .Where(d => d.Owner.GlobalId.ToUpper() == globalId.ToUpper() &&
                                           (d.StatusChangeDate != null && d.StatusChangeDate > from))
                    .Select(d => new KeyValuePair<Guid, DocflowStateOption>(d.WorkflowGuid, d.StateId))
                    .ToListAsync();
                return result;
            }
            else
            {
                var result = await _db.Docflows
                    .Where(d => d.Owner.GlobalId.ToUpper() == globalId.ToUpper() &&
                                           (d.StatusChangeDate != null && d.StatusChangeDate > from && d.StatusChangeDate.Value <= to))
                    .Select(d => new KeyValuePair<Guid, DocflowStateOption>(d.WorkflowGuid, d.StateId))
                    .ToListAsync();
                return result;
            }
        }

        /// <summary>
        /// Same window rules as the GlobalId version, but the owner is found by member guid and
        /// registration office.
        /// </summary>
        public async Task<List<KeyValuePair<Guid, DocflowStateOption>>> GetWorkflowWithChangedStatusByOffice(Guid officeGuid, Guid memberGuid, DateTime from, DateTime? to)
        {
            if (to == null)
            {
                var result = await _db.Docflows
                    .Where(d => d.Owner.MemberGuid == memberGuid && d.Owner.RegistrationOfficeGuid == officeGuid &&
                                           (d.StatusChangeDate != null && d.StatusChangeDate > from))
                    .Select(d => new KeyValuePair<Guid, DocflowStateOption>(d.WorkflowGuid, d.StateId))
                    .ToListAsync();
                return result;
            }
            else
            {
                var result = await _db.Docflows
                    .Where(d => d.Owner.MemberGuid == memberGuid && d.Owner.RegistrationOfficeGuid == officeGuid &&
                                           (d.StatusChangeDate != null && d.StatusChangeDate > from && d.StatusChangeDate <= to))
                    .Select(d => new KeyValuePair<Guid, DocflowStateOption>(d.WorkflowGuid, d.StateId))
                    .ToListAsync();
                return result;
            }
        }

        /// <summary>
        /// Template ids of every docflow template flagged obsolete.
        /// </summary>
        public async Task<List<DocflowTypeOption>> GetObsoleteDocflowTypes()
        {
            var result = await _db.DocflowTemplates
                .Where(d => d.IsObsolete)
                .Select(d => d.TemplateId)
                .ToListAsync();
            return result;
        }

        /// <summary>
        /// Sets the new state and a UTC change timestamp on the tracked entity. Nothing is saved
        /// here, so the change persists only when the context is saved. SingleAsync throws for an
        /// unknown guid.
        /// </summary>
        public async Task ChangeState(Guid docflowGuid, DocflowStateOption newState)
        {
            var docflow = await _db.Docflows.SingleAsync(d => d.DocflowGuid == docflowGuid);
            docflow.StateId = newState;
            docflow.StatusChangeDate = DateTime.UtcNow;
        }
        /// <summary>
        /// Works on an entity the caller already holds and does not query the database.
        /// </summary>
        public async Task ChangeState(Docflow docflow, DocflowStateOption newState)
        {
            docflow.StateId = newState;
            docflow.StatusChangeDate = DateTime.UtcNow;
            // Awaits a completed task, so the method finishes synchronously.
            await Task.FromResult(0);
        }
        /// <summary>
        /// Finds a package with transaction code "01" belonging to the docflow of the given
        /// workflow and direction, with its docflow and transaction loaded; null if none.
        /// </summary>
        public async Task<Package> GetMainDocumentPackageByWorkflowGuid(Guid worhflowGuid, bool isOutbound)
        {
            var mainpackage = await _db.Packages.Include(p => p.Docflow).Include(t => t.Transaction)
                       .FirstOrDefaultAsync(p => p.Docflow.WorkflowGuid == worhflowGuid && p.Docflow.IsOutbound == isOutbound && p.Transaction.Code == "01");

            return mainpackage;
        }

        /// <summary>
        /// Returns the department guids the participant may see, as strings. This is null when the
        /// member has no departments. Administrators and anyone linked to a head department get
        /// every department of the organisation. Others get their primary department, their linked
        /// departments and all descendants of each, with duplicates removed.
        /// </summary>
        private async Task<IEnumerable<string>> GetUserDepartments(Participant participant)
        {
            List<Department> availableDepartments = new List<Department>();
            if (!participant.DocflowMember.HasDepartments)
            {
                return null;
            }

            // All departments of the organisation are loaded with their parent and children; this
            // list is used for the administrator and head-department cases.
            var allDepartmentForOrganization = await _db.Departments.Include(d => d.PreviousDepartment)
                                                                    .Include(p => p.ChildDepartments)
                                                                    .Where(d => d.DocflowMemberGuid == participant.MemberGuid).ToListAsync();
            if (participant.Role.Name == Constants.ADMINISTRATOR_ROLE)
            {
                return allDepartmentForOrganization.Select(d => d.DepartmentGuid.ToString());
            }
            // Any linked department marked IsHead grants the whole organisation, the same as the
            // administrator case.
            if (participant.Departments.Any(p => p.Department.IsHead == true)) return allDepartmentForOrganization.Select(d => d.DepartmentGuid.ToString());
            if (participant.Department != null)
            {
                availableDepartments.Add(participant.Department);
                AddChildDepartment(participant.Department, availableDepartments);
            }

            // Each linked department and its subtree is added; overlaps with the primary
            // department's subtree are removed by Distinct at the end.
            foreach (var department in participant.Departments)
            {
                availableDepartments.Add(department.Department);
                AddChildDepartment(department.Department, availableDepartments);
            }

            return availableDepartments.Select(d => d.DepartmentGuid.ToString()).Distinct();
        }

        /// <summary>
        /// Depth-first walk that appends every descendant of the department to the list. Example: A
        /// with child B, and B with child C, appends B then C. Duplicates are left for the caller
        /// to remove.
        /// </summary>
        private void AddChildDepartment(Department department, List<Department> availableDepartments)
        {
            if (department.ChildDepartments != null && department.ChildDepartments.Count > 0)
            {
                foreach (var childdepartment in department.ChildDepartments)
                {
                    availableDepartments.Add(childdepartment);
                    AddChildDepartment(childdepartment, availableDepartments);
                }
            }
        }
    }
}
