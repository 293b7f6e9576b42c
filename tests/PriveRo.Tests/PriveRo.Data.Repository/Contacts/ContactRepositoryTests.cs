using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Builders;
using PriveRo.Data.Repository.Models;
using PriveRo.PlainObject.Models;
using Xunit;

namespace PriveRo.Tests.Repository.Contacts
{
	/// <summary>
	/// Shares one seeded database through ContactsFixture. Tests that add rows take a fresh owner
	/// from AddContacts, so the Shared owner's rows stay as seeded.
	/// </summary>
	public class ContactRepositoryTests : IClassFixture<ContactsFixture>
	{
		private readonly ContactsFixture _fx;

		public ContactRepositoryTests(ContactsFixture fx) => _fx = fx;

		/// <summary>
		/// Builds a new repository for each call, all over the caller's context.
		/// </summary>
		private static ContactRepository Contacts(PriveRoContext db) => new ContactRepository(db, new UserContext(), new ContragentViewSqlBuilder());

		[Fact] // job 28
		public async Task AddressBook_Contractors_EditorContractors_Responsibles_Invitations()
		{
			// A fresh owner, so the counts below (4 contractors, 3 editor contractors) hold
			// whatever else the class has added.
			var c = _fx.AddContacts();
			var owner = c.Owner.MemberGuid;
			using var db = _fx.Db.NewContext();

			// contractors: both sides of accepted records and the editor contractors, sorted, paged, counted
			var page = await Contacts(db).GetContragents(owner, new ContragentFiltersModel { Page = 2, Count = 2, SortingColumn = ContractorsColumnType.ShortName, Ascending = false });
			// Sorted descending by short name, the four are Gamma O'Neil, Delta, Beta and Alfa
			// Trade, so page 2 of size 2 holds the last two. Vega is not counted because its
			// record was never accepted.
			Assert.Equal(new[] { "Beta", "Alfa Trade" }, page.Data.Select(x => x.ShortName));
			Assert.Equal(new[] { c.Beta.GlobalId, c.Alfa.GlobalId }, page.GlobalIds);
			Assert.Equal(4, page.TotalCount);
			var ie = await Contacts(db).GetContragents(owner, new ContragentFiltersModel { Page = 1, Count = 10, ContragentTypes = new List<ContragentTypesFilterEnum> { ContragentTypesFilterEnum.IndividualEntrepreneur } });
			Assert.Equal(EntityTypeOption.IndividualEntrepreneur, Assert.Single(ie.Data).ContractorType);
			// The surrounding spaces and the upper case are expected not to stop the match.
			var found = await Contacts(db).GetContragents(owner, new ContragentFiltersModel { Page = 1, Count = 10, Search = " ALFA " });
			Assert.Equal(c.Alfa.MemberGuid, Assert.Single(found.Data).ContractorGuid);
			Assert.Equal(4, await Contacts(db).GetContragentCount(new List<Guid> { owner }));

			// address book records
			var contacts = Contacts(db);
			Assert.True(await contacts.AreActiveContractors(owner, c.Beta.MemberGuid));
			// Vega's record keeps its default state, so it is not active.
			Assert.False(await contacts.AreActiveContractors(owner, c.Vega.MemberGuid));
			Assert.Equal(c.Owner.GlobalId, await contacts.GetOwnerGlobalId(c.ToAlfa.RecordGuid));
			var info = await contacts.GetContractorCompanyInfo(c.ToAlfa.RecordGuid);
			Assert.Equal(("Alfa Trade", "773601001", c.Alfa.GlobalId), (info.Name, info.Kpp, info.GlobalId));
			Assert.Equal(c.ToAlfa.RecordGuid, (await contacts.Get(c.ToAlfa.InvitationId)).RecordGuid);
			// The fixture gives toAlfa and fromBeta consecutive invitation ids. Every member sits
			// in the first seeded operator, so both records are inside one operator and none is
			// cross-operator.
			var invitationIds = new List<int> { c.ToAlfa.InvitationId, c.ToAlfa.InvitationId + 1 };
			Assert.Equal(2, (await contacts.GetAddressBookGuidsInsideOperator(invitationIds, c.Owner.OperatorGuid)).Count);
			Assert.Empty(await contacts.GetAddressBookRecordsCrossOperator(invitationIds, c.Owner.OperatorGuid));

			// editor contractors: added, found by ILIKE, edited, removed
			var editor = new EditorContractorsRepository(db);
			var inn = _fx.NewInn("71", 10);
			editor.Add(new EditorContractor(owner, "{}") { Inn = inn, Name = "Epsilon Logistics", TypeId = EntityTypeOption.Juridical });
			await editor.SaveAsync();
			// The search is expected to ignore case, both in the count and in the list.
			Assert.Equal(1, await editor.GetCount(owner, "LOGIST"));
			var added = Assert.Single(await editor.Get(owner, "logist", 0, 10));
			// Gamma O'Neil and Delta from the fixture, plus the one just added. Null and an empty
			// search both mean no filter.
			Assert.Equal(3, await editor.GetCount(owner, null));
			// The third argument is a row offset: skipping 1 of 3 rows leaves 2.
			Assert.Equal(2, (await editor.Get(owner, "", 1, 5)).Count);
			var pages = new List<string>();
			// Taking one row at each of offsets 0, 1 and 2 shows that the list is ordered by name.
			foreach (var offset in new[] { 0, 1, 2 })
				pages.AddRange((await editor.Get(owner, "", offset, 1)).Select(e => e.Name));
			Assert.Equal(new[] { "Delta", "Epsilon Logistics", "Gamma O'Neil" }, pages);
			Assert.Equal(added.EditorContractorGuid, Assert.Single(await editor.GetEditorContractors(inn, "")).EditorContractorGuid);
			// The first eight digits of the INN are enough to find it.
			Assert.Single(await editor.SearchList(inn.Substring(0, 8), owner));
			(await editor.Get(added.EditorContractorGuid)).Name = "Epsilon Cargo";
			await editor.SaveAsync();
			// A second context reads the rename from the database rather than from the tracked
			// entity.
			using (var other = _fx.Db.NewContext())
				Assert.Contains("Epsilon Cargo", (await new EditorContractorsRepository(other).GetList(owner)).Select(e => e.Name));
			editor.Remove(added);
			await editor.SaveAsync();
			// Only the fixture's two remain.
			Assert.Equal(2, (await editor.GetList(owner)).Count);

			// responsibles
			var responsibles = new ResponsibleRepository(db);
			var participant = Guid.NewGuid();
			responsibles.Add(new ResponsibleParticipant { ParticipantGuid = participant, ContractorGuid = c.Alfa.MemberGuid, OwnerGuid = owner });
			await responsibles.SaveAsync();
			Assert.Equal(participant, Assert.Single(await responsibles.GetAllResponsible(owner, c.Alfa.MemberGuid)).ParticipantGuid);
			// Responsibles are kept per contractor, so Beta has none.
			Assert.Empty(await responsibles.GetAllResponsible(owner, c.Beta.MemberGuid));

			// invitations: by email (no recipient yet) listed, removed
			var byEmail = new Invitation(owner, InvitationTypeOption.EmailAbonent, "zeta@example.ru", null, _fx.NewInn("72", 10), "773601001", "Zeta");
			// The Vega invitation has a recipient, so it must not appear among the email
			// invitations.
			db.AddRange(byEmail, new Invitation(owner, _fx.NewInn("73", 10), null, "Vega") { RecipientGuid = c.Vega.MemberGuid });
			await db.SaveChangesAsync();
			Assert.Equal(byEmail.InvitationGuid, Assert.Single(await contacts.GetEmailInvitations(owner)).InvitationGuid);
			contacts.RemoveInvitation(await contacts.GetInvitation(byEmail.InvitationGuid));
			await contacts.SaveAsync();
			Assert.Empty(await contacts.GetEmailInvitations(owner));
		}

		/// <summary>
		/// Only reads, so it can use the Shared owner. The Inn order follows the fixture prefixes
		/// 50, 60, 77 and 78. Gamma O'Neil is saved before Delta, and the CreationDate cases expect
		/// Gamma first.
		/// </summary>
		[Theory] // ContragentViewSqlBuilder: search, source options (with their count), entity types, each sort column both ways
		[InlineData("o'NEIL", null, null, ContractorsColumnType.ShortName, true, "Gamma O'Neil", 1)]
		[InlineData(null, "Custom", null, ContractorsColumnType.ShortName, true, "Delta,Gamma O'Neil", 2)]
		[InlineData(null, "AddressBook", null, ContractorsColumnType.ShortName, true, "Alfa Trade,Beta,Delta", 2)]
		[InlineData(null, null, "Person", ContractorsColumnType.ShortName, true, "Delta", 1)]
		[InlineData(null, null, "Juridical,IndividualEntrepreneur", ContractorsColumnType.ShortName, false, "Gamma O'Neil,Beta,Alfa Trade", 3)]
		[InlineData(null, null, null, ContractorsColumnType.Inn, true, "Beta,Delta,Alfa Trade,Gamma O'Neil", 4)]
		[InlineData(null, null, null, ContractorsColumnType.CreationDate, true, "Beta,Alfa Trade,Gamma O'Neil,Delta", 4)]
		[InlineData(null, null, null, ContractorsColumnType.CreationDate, false, "Delta,Gamma O'Neil,Alfa Trade,Beta", 4)]
		public async Task Builder_FiltersAndSorts(string search, string options, string types, ContractorsColumnType sort, bool ascending, string expected, int total)
		{
			using var db = _fx.Db.NewContext();
			var filter = new ContragentFiltersModel
			{
				Page = 1, Count = 10, Search = search, SortingColumn = sort, Ascending = ascending,
				ContragentOptions = options?.Split(',').Select(Enum.Parse<EditorContractorSourceOption>).ToList(),
				ContragentTypes = types?.Split(',').Select(Enum.Parse<ContragentTypesFilterEnum>).ToList(),
			};
			var result = await Contacts(db).GetContragents(_fx.Shared.Owner.MemberGuid, filter);
			Assert.Equal(expected.Split(','), result.Data.Select(x => x.ShortName));
			Assert.Equal(total, result.TotalCount);
		}
	}
}
