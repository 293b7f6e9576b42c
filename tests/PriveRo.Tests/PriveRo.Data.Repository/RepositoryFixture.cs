using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data;
using PriveRo.Data.Enums;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Tests.Data;

namespace PriveRo.Tests.Repository
{
	/// <summary>One fresh seeded database for the repository tests; each test inserts its own rows (own INN).</summary>
	public sealed class RepositoryFixture : IDisposable
	{
		/// <summary>
		/// Every test of the class shares this database, so rows accumulate; tests stay apart
		/// through distinct INNs.
		/// </summary>
		public TestDatabase Db { get; } = new TestDatabase(seed: true);

		public PriveRoContext NewContext() => Db.NewContext();

		public void Dispose() => Db.Dispose();

		/// <summary>An organisation with one EDI member and one participant (person, user, role).</summary>
		public static Org AddOrg(PriveRoContext ctx, string inn, string kpp = "773601001")
		{
			var abonent = new Abonent("ООО " + inn, "Орг " + inn, inn, kpp, null, null, null, null);
			var member = new DocflowMember(Guid.NewGuid(), abonent.AbonentGuid, "2AE", ctx.Operators.First().OperatorGuid);
			var role = new Role { RoleGuid = Guid.NewGuid(), AbonentGuid = abonent.AbonentGuid, Name = "Роль" };
			// The person's value is the INN followed by "0".
			var person = new Person(null, GenderOption.Male, "Иванов", "Иван", "Иванович", inn + "0", "+79161234567");
			// Login and email are the same string.
			var user = new User(person.PersonGuid, "user" + inn + "@example.ru", "hash", "user" + inn + "@example.ru");
			var participant = new Participant(person.PersonGuid, member.MemberGuid, role.RoleGuid, user.UserGuid);
			ctx.AddRange(abonent, member, role, person, user, participant);
			ctx.SaveChanges();
			return new Org(abonent, member, person, user, participant);
		}

		/// <summary>An outbound invoice docflow between two organisations, with its first package and file.</summary>
		public static (Docflow docflow, Package package, PackageFile file) AddInvoice(PriveRoContext ctx, Org from, Org to, DocflowGroup group = null)
		{
			// A SentDate two days back places the docflow between the 1-day and 3-day windows
			// checked in job 30.
			var docflow = new Docflow(DocflowTypeOption.Invoices, from.Member.MemberGuid, to.Member.MemberGuid, from.Member.MemberGuid,
				DocflowSourceOption.PriveRoWebClient, "Счёт-фактура", true) { GroupGuid = group?.GroupGuid, SentDate = DateTime.Now.AddDays(-2) };
			// The seed must hold the sender-side invoice transaction with code "01", or First
			// throws. TransactionDocuments is included because the file below takes its first one.
			var transaction = ctx.Transactions.Include(t => t.TransactionDocuments).First(t => t.TemplateId == DocflowTypeOption.Invoices && t.Code == "01" && t.IsSenderSide);
			var package = new Package { DocflowGuid = docflow.DocflowGuid, TransactionGuid = transaction.TransactionGuid, Name = "ON_SFAKT.zip" };
			var file = new PackageFile(package.PackageGuid, transaction.TransactionDocuments.First()) { File = new File("ON_SFAKT_1.xml", 10, "h") };
			// The docflow already carries GroupGuid; the group row is inserted only when one is
			// passed.
			if (group != null)
				ctx.Add(group);
			ctx.AddRange(docflow, package, file);
			ctx.SaveChanges();
			return (docflow, package, file);
		}

		/// <summary>
		/// A fixed GUID lets tests refer to the paid licence directly.
		/// </summary>
		public static readonly Guid PaidLicenceGuid = new Guid("6a1f3c0e-0000-4000-8000-000000000012");

		/// <summary>The demo licence (10 documents) and an unlimited licence "12" for partners, once per database.</summary>
		public static void AddLicences(PriveRoContext ctx)
		{
			// The fixture database is shared, so a second call must add nothing.
			if (ctx.Licenses.Any())
				return;
			ctx.Licenses.Add(new License { LicenseGuid = Constants.DEMO_LICENSE_GUID, Type = LicenseTypeOption.Edi, Name = "Демо", Code = "00", Limit = 10, LimitType = LicenseLimitTypeOption.Limited });
			// Code "12" and the Partner group are what the pending-licence and group queries in
			// job 30 select on.
			ctx.Licenses.Add(new License { LicenseGuid = PaidLicenceGuid, Type = LicenseTypeOption.Edi, Name = "Безлимит", Code = "12", Period = 12, Price = 1000,
				LimitType = LicenseLimitTypeOption.Unlimited, LicenseGroups = new List<LicenseGroup> { new LicenseGroup { Group = LicenseGroupOption.Partner } } });
			ctx.SaveChanges();
		}
	}

	public record Org(Abonent Abonent, DocflowMember Member, Person Person, User User, Participant Participant);
}
