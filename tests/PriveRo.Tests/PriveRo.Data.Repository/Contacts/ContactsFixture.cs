using System;
using System.Linq;
using System.Threading;
using PriveRo.Data;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Tests.Data;

namespace PriveRo.Tests.Repository.Contacts
{
	/// <summary>
	/// One seeded database; each call of <see cref="AddContacts"/> gives a new owner with its own contractors (own INNs):
	/// Alfa Trade (owner's accepted record, 2024-01-03), Beta (IE, Beta's accepted record with the owner, 2024-01-01),
	/// Vega (record only sent), editor contractors Gamma O'Neil (custom) and Delta (person, with Vega as source member).
	/// INNs by prefix: Beta 50…, Delta 60…, Alfa 77…, Gamma 78….
	/// </summary>
	public sealed class ContactsFixture : IDisposable
	{
		/// <summary>
		/// Shared by NewInn and by invitation ids, so no two INNs and no two ids from this fixture
		/// are the same.
		/// </summary>
		private int _next;

		public TestDatabase Db { get; } = new TestDatabase(seed: true);

		public Contacts Shared { get; }

		public ContactsFixture() => Shared = AddContacts();

		public void Dispose() => Db.Dispose();

		/// <summary>
		/// Zero-pads the counter after the prefix: prefix "71", length 10 and counter 7 give
		/// "7100000007". PadLeft never truncates, so a counter longer than the room left yields a
		/// longer INN.
		/// </summary>
		public string NewInn(string prefix, int length) => prefix + Interlocked.Increment(ref _next).ToString().PadLeft(length - prefix.Length, '0');

		public Contacts AddContacts()
		{
			using var ctx = Db.NewContext();
			var owner = AddMember(ctx, "Owner", NewInn("40", 10));
			var alfa = AddMember(ctx, "Alfa Trade", NewInn("77", 10));
			var beta = AddMember(ctx, "Beta", NewInn("50", 12));
			var vega = AddMember(ctx, "Vega", NewInn("79", 10));
			// Reserves three ids at once for the three records below.
			var invitation = Interlocked.Add(ref _next, 3);
			var toAlfa = new AddressBookRecord(owner.MemberGuid, alfa.MemberGuid, invitation) { StateId = RecordStateOption.Accepted, CreationDate = new DateTime(2024, 1, 3) };
			var fromBeta = new AddressBookRecord(beta.MemberGuid, owner.MemberGuid, invitation + 1) { StateId = RecordStateOption.Accepted, CreationDate = new DateTime(2024, 1, 1) };
			var toVega = new AddressBookRecord(owner.MemberGuid, vega.MemberGuid, invitation + 2);
			ctx.AddRange(toAlfa, fromBeta, toVega);
			ctx.Add(new EditorContractor(owner.MemberGuid, "{}") { Inn = NewInn("78", 10), Kpp = "773601001", Name = "Gamma O'Neil", TypeId = EntityTypeOption.Juridical });
			// Gamma is saved before Delta is added. The CreationDate sort cases expect Gamma
			// first.
			ctx.SaveChanges();
			ctx.Add(new EditorContractor(owner.MemberGuid, "{}") { Inn = NewInn("60", 12), Name = "Delta", TypeId = EntityTypeOption.Person, SourceMemberGuid = vega.MemberGuid });
			ctx.SaveChanges();
			return new Contacts(owner, alfa, beta, vega, toAlfa);
		}

		private static DocflowMember AddMember(PriveRoContext ctx, string name, string inn)
		{
			// Ten-digit INNs get a KPP; twelve-digit ones (Beta, an IE) get an empty one.
			var abonent = new Abonent(name + " LLC", name, inn, inn.Length == 10 ? "773601001" : "", null, null, null, null);
			// Every member uses the first seeded operator.
			var member = new DocflowMember(Guid.NewGuid(), abonent.AbonentGuid, "2AE", ctx.Operators.First().OperatorGuid);
			ctx.AddRange(abonent, member);
			return member;
		}
	}

	public record Contacts(DocflowMember Owner, DocflowMember Alfa, DocflowMember Beta, DocflowMember Vega, AddressBookRecord ToAlfa);
}
