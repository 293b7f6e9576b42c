using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data.Enums;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Repository.Builders;
using Xunit;

namespace PriveRo.Tests.Repository.Docflows
{
	/// <summary>
	/// Tests that write add docflows owned by Beta, so the lists Alfa's user sees keep the
	/// fixture's contents.
	/// </summary>
	public class DocflowRepositoryTests : IClassFixture<DocflowFixture>
	{
		private readonly DocflowFixture _f;

		public DocflowRepositoryTests(DocflowFixture fixture) => _f = fixture;

		/// <summary>
		/// The fixture gives Alfa's participant a user, so Value is set.
		/// </summary>
		private Guid AlfaUser => _f.Alfa.UserGuid.Value;

		[Fact] // job 19
		public async Task DocflowListIsFilteredOrderedPagedAndCounted()
		{
			// A new model for each call.
			DocumentFiltersModel Filters() => new DocumentFiltersModel
			{
				ListType = DocflowViewListOption.Outbound, Search = "alfa", SearchFilterId = FilterTypes.SenderName,
				SortingColumn = DocflowOrderField.Name, SortingOrder = SortingOrder.Ascending, Count = 1
			};
			using var ctx = _f.Db.NewContext();

			// Count = 1 puts one record on each page: Invoice 1 on page 1 and the "Delivery" group
			// of two UPDs on page 2.
			var first = await DocflowFixture.Repository(ctx).GetDocflows(AlfaUser, Filters(), 1);
			var second = await DocflowFixture.Repository(ctx).GetDocflows(AlfaUser, Filters(), 2);

			// The group counts as one record, so two records hold three docflows.
			Assert.Equal(2, first.TotalCount);
			var invoice = first.Data.Single().Docflows.Single();
			// HasErrors comes from the fixture's file with errors. Petrov and Agreement come from
			// the internal docflow.
			Assert.Equal((_f.Invoice.DocflowGuid, "Beta", "Petrov", true, StateOption.Agreement),
				(invoice.DocflowGuid, invoice.Recipient.ShortName, invoice.Responsible.Surname, invoice.HasErrors, invoice.InternalStateId));
			var group = second.Data.Single();
			Assert.Equal(("Delivery", 2, 2), (group.Group.Name, group.Group.PrimaryCount, group.Group.Sent));
			Assert.Equal(new[] { "UPD 2", "UPD 3" }, group.Docflows.Select(d => d.Name));
			// Expects 3, one for each of Invoice 1, UPD 2 and UPD 3.
			Assert.Equal(3, await DocflowFixture.Repository(ctx).GetCount(AlfaUser, Filters(), true));
			Assert.Equal(2, await DocflowFixture.Repository(ctx).GetCount(AlfaUser, DocflowViewListOption.Outbound));
		}

		[Fact] // job 20
		public async Task DocflowIsReadItsStateChangedAndReportedAsChanged()
		{
			using var ctx = _f.Db.NewContext();
			// There is no file, so the view's HasErrors is false; signRequired sets
			// IsSignRequired.
			var docflow = DocflowFixture.AddDocflow(ctx, DocflowTypeOption.Invoices, _f.Beta, _f.Gamma, _f.Beta, true, "Invoice 20",
				DocflowStateOption.ExpectedNotificationOfReceipt, DateTime.Now, withFile: false, signRequired: true);
			var repository = DocflowFixture.Repository(ctx);
			// Taken before the state change, so the change falls after it.
			var from = DateTime.UtcNow;

			var read = await repository.Get(docflow.DocflowGuid);
			await repository.ChangeState(read, DocflowStateOption.Completed);
			await ctx.SaveChangesAsync();

			Assert.Equal(("СчетФактура", _f.Beta.MemberGuid), (read.Template.Name, read.Owner.MemberGuid));
			// The global id is lowercased; the lookup is expected to ignore case.
			var changed = await DocflowFixture.Repository(ctx).GetWorkflowWithChangedStatus(_f.Beta.DocflowMember.GlobalId.ToLower(), from, null);
			Assert.Equal(DocflowStateOption.Completed, changed.Single().Value);
			// With the upper bound equal to the lower one, the change is expected to fall outside
			// the window.
			Assert.Empty(await repository.GetWorkflowWithChangedStatus(_f.Beta.DocflowMember.GlobalId, from, from));
			var view = await DocflowFixture.Repository(ctx).GetDocflow(_f.Beta.UserGuid.Value, docflow.DocflowGuid);
			Assert.Equal((docflow.WorkflowGuid, DocflowStateOption.Completed, true, false), (view.WorkflowGuid, view.StateId, view.IsSignRequired, view.HasErrors));
			var guids = new[] { _f.Invoice.DocflowGuid, _f.Inbound.DocflowGuid };
			// Sorted by position in guids, so the check does not depend on the order of the
			// returned pairs. Invoice 1 has a file with errors; Act 4 was added with signRequired.
			Assert.Equal(new[] { true, false }, (await repository.AnyPackageFileWithError(guids)).OrderBy(p => Array.IndexOf(guids, p.Key)).Select(p => p.Value));
			Assert.Equal(new[] { false, true }, (await repository.IsSignRequired(guids)).OrderBy(p => Array.IndexOf(guids, p.Key)).Select(p => p.Value));
			Assert.Equal("Invoice 1.xml", (await repository.GetMainFileNames(guids)).Single(p => p.Key == _f.Invoice.DocflowGuid).Value);
			// Both UPDs of the group have a sent date.
			Assert.Equal(2, await repository.GetGroupSentCount(_f.Upd2.GroupGuid.Value));
		}

		[Fact] // job 22
		public async Task InternalApprovalDocflowRunsThroughRolesStagesStepsAndJournal()
		{
			using var ctx = _f.Db.NewContext();
			var docflow = DocflowFixture.AddDocflow(ctx, DocflowTypeOption.Act, _f.Beta, _f.Gamma, _f.Beta, true, "Act 22", DocflowStateOption.Created, DateTime.Now);
			var repository = DocflowFixture.InternalRepository(ctx);
			Guid guid = docflow.DocflowGuid, beta = _f.Beta.ParticipantGuid, alfa = _f.Alfa.ParticipantGuid;

			await repository.Create(guid);
			repository.AddRole(guid, beta, EdiRoleTypeOption.Initiator);
			repository.AddRole(guid, alfa, EdiRoleTypeOption.Watcher);
			await ctx.SaveChangesAsync();
			// Adding the same role again is expected not to add a row; the count below stays 2.
			repository.AddRole(guid, beta, EdiRoleTypeOption.Initiator);
			// Stage positions follow the order of the calls: Beta 1, Alfa 2.
			await repository.AddStage(guid, beta, StageTypeOption.Agreement);
			await ctx.SaveChangesAsync();
			await repository.AddStage(guid, alfa, StageTypeOption.Signing);
			repository.AddStep(guid, beta, ActionTypeOption.StartChain);
			await repository.SetState(guid, StateOption.Agreement);
			await ctx.SaveChangesAsync();

			Assert.True(await repository.IsExist(guid));
			Assert.Equal(2, (await repository.GetInternalDocflowRoles(guid)).Count);
			Assert.Equal(beta, (await repository.GetParticipantsWithRole(guid, EdiRoleTypeOption.Initiator)).Single().ParticipantGuid);
			Assert.Equal(alfa, (await repository.GetParticipantsWithoutRole(guid, EdiRoleTypeOption.Initiator)).Single().ParticipantGuid);
			Assert.Equal(new[] { (1, beta), (2, alfa) }, (await repository.GetStages(guid)).Select(s => (s.Position, s.ParticipantId)));
			// Without a position the first stage comes back; passing its position gives the stage
			// after it.
			var next = await repository.GetNextStage(guid);
			Assert.Equal(alfa, (await repository.GetNextStage(guid, next.Position)).ParticipantId);
			Assert.Equal(ActionTypeOption.StartChain, ctx.InternalDocflowSteps.Single(s => s.DocflowGuid == guid).ActionTypeId);

			// A negative result on Beta's stage puts the docflow in Beta's Denied list only.
			// Archiving it puts it in Alfa's Archive list.
			next.StageResult = StageResultOption.Negative;
			next.RejectMessage = "Wrong sum";
			(await ctx.Docflows.SingleAsync(d => d.DocflowGuid == guid)).IsArchived = true;
			await ctx.SaveChangesAsync();

			Assert.Equal(new[] { guid }, await repository.Get(beta, WatcherScopeOption.Responsible));
			Assert.Equal(new[] { guid }, await repository.Get(beta, WatcherScopeOption.Denied));
			Assert.Empty(await repository.Get(alfa, WatcherScopeOption.Denied));
			Assert.Equal(new[] { guid }, await repository.Get(alfa, WatcherScopeOption.Archive));
			// All is expected to be rejected as a scope for this query.
			await Assert.ThrowsAsync<ArgumentException>(() => repository.Get(alfa, WatcherScopeOption.All));
			var view = await DocflowFixture.Repository(ctx).GetDocflow(_f.Beta.UserGuid.Value, guid);
			// The internal state stays Agreement, and the reject message reaches the view.
			Assert.Equal((StateOption.Agreement, "Wrong sum"), (view.InternalStateId, view.InnerRejectMessage));
		}

		/// <summary>
		/// Archived and draft docflows stay out of Outbound.
		/// </summary>
		[Theory] // the lists a docflow falls into (base filter)
		[InlineData(DocflowViewListOption.Outbound, "Invoice 1,UPD 2,UPD 3")]
		[InlineData(DocflowViewListOption.Inbound, "Act 4")]
		[InlineData(DocflowViewListOption.Archived, "Invoice 5")]
		[InlineData(DocflowViewListOption.Draft, "Invoice 6")]
		public async Task ListTypeSelectsItsDocflows(DocflowViewListOption list, string names)
		{
			Assert.Equal(names, await Names(new DocumentFiltersModel { ListType = list }));
		}

		/// <summary>
		/// Every search runs over the outbound list, so Invoice 5 (archived) never shows. Sender
		/// INN 7701 is Alfa's and receiver INN 7703 is Gamma's. Gamma only receives, so a
		/// sender-name search for it finds nothing, while All also searches receivers.
		/// </summary>
		[Theory] // search filters over the outbound list
		[InlineData(FilterTypes.Inn, "7702", "Invoice 1")]
		[InlineData(FilterTypes.SenderInn, "7701", "Invoice 1,UPD 2,UPD 3")]
		[InlineData(FilterTypes.ReceiverInn, "7703", "UPD 2,UPD 3")]
		[InlineData(FilterTypes.Name, "DELIVERY", "UPD 2,UPD 3")]
		[InlineData(FilterTypes.SenderName, "gamma", "")]
		[InlineData(FilterTypes.ReceiverName, "beta", "Invoice 1")]
		[InlineData(FilterTypes.Responsible, "petr", "Invoice 1")]
		[InlineData(FilterTypes.All, "gamma", "UPD 2,UPD 3")]
		public async Task SearchFilterMatchesItsColumns(FilterTypes type, string search, string names)
		{
			Assert.Equal(names, await Names(new DocumentFiltersModel { ListType = DocflowViewListOption.Outbound, SearchFilterId = type, Search = search }));
		}

		[Theory] // other filters
		[InlineData(DocflowTypeOption.UPD, null, null, "UPD 2,UPD 3")]
		[InlineData(null, DocflowStateOption.ExpectedNotificationOfReceipt, null, "Invoice 1")]
		[InlineData(null, null, StateOption.Agreement, "Invoice 1")]
		public async Task TypeStateAndInternalStateFilters(DocflowTypeOption? type, DocflowStateOption? state, StateOption? internalState, string names)
		{
			Assert.Equal(names, await Names(new DocumentFiltersModel
			{
				ListType = DocflowViewListOption.Outbound,
				DocumentTypeIds = type == null ? null : new() { type.Value },
				StateIds = state == null ? null : new() { state.Value },
				InternalStateIds = internalState == null ? null : new() { internalState.Value }
			}));
		}

		/// <summary>
		/// Outbound has two records, Invoice 1 and the group. With no order given, the
		/// later-created group comes first.
		/// </summary>
		[Theory] // sort columns: which of the two outbound records (Invoice 1 or the group "Delivery") comes first
		[InlineData(DocflowOrderField.Name, SortingOrder.Ascending, "Invoice 1")]
		[InlineData(DocflowOrderField.Name, SortingOrder.Descending, "Delivery")]
		[InlineData(DocflowOrderField.Recipient, SortingOrder.Descending, "Delivery")]
		[InlineData(DocflowOrderField.State, SortingOrder.Ascending, "Invoice 1")]
		[InlineData(DocflowOrderField.CreationDate, null, "Delivery")]
		[InlineData(DocflowOrderField.SentDate, SortingOrder.Ascending, "Invoice 1")]
		[InlineData(DocflowOrderField.DocflowTemplate, SortingOrder.Descending, "Delivery")]
		[InlineData(DocflowOrderField.InternalStage, SortingOrder.Ascending, "Delivery")]
		[InlineData(DocflowOrderField.Owner, SortingOrder.Ascending, "Invoice 1")]
		public async Task OrderFieldSortsRecords(DocflowOrderField field, SortingOrder? order, string first)
		{
			using var ctx = _f.Db.NewContext();
			var filters = new DocumentFiltersModel { ListType = DocflowViewListOption.Outbound, SortingColumn = field, SortingOrder = order, Count = 10 };

			var list = await DocflowFixture.Repository(ctx).GetDocflows(AlfaUser, filters, 1);

			// The two UPDs form one record.
			Assert.Equal(2, list.Data.Count);
			Assert.Equal(first, list.Data[0].Group?.Name ?? list.Data[0].Docflows.Single().Name);
		}

		/// <summary>
		/// The builder refuses these before any query runs: an INN with the letter O, a
		/// thirteen-digit INN, and a search made only of wildcard characters.
		/// </summary>
		[Theory] // searches the builder refuses
		[InlineData(FilterTypes.Inn, "77O1", "Неверный формат ИНН")]
		[InlineData(FilterTypes.ReceiverInn, "7701000001770", "Неверный формат ИНН")]
		[InlineData(FilterTypes.Name, "%%", "Поисковой запрос не соответствует формату")]
		public void BadSearchIsRefused(FilterTypes type, string search, string message)
		{
			var error = Assert.Throws<InvalidOperationException>(() =>
				new DocflowViewSqlBuilder().ApplyCustomFilter(new DocumentFiltersModel { SearchFilterId = type, Search = search }));
			Assert.Equal(message, error.Message);
		}

		private async Task<string> Names(DocumentFiltersModel filters)
		{
			using var ctx = _f.Db.NewContext();
			var guids = await DocflowFixture.Repository(ctx).GetDocflowGuids(AlfaUser, filters);
			// Names are sorted and joined, so the order of guids does not matter and no match
			// gives "".
			return string.Join(",", ctx.Docflows.Where(d => guids.Contains(d.DocflowGuid)).Select(d => d.Name).OrderBy(n => n));
		}
	}
}
