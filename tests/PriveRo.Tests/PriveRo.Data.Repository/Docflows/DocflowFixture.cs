using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using PriveRo.Data;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Builders;
using PriveRo.Data.Repository.Models;
using PriveRo.Tests.Data;
using InternalDocflowModel = PriveRo.Data.Models.InternalDocflow.InternalDocflow;

namespace PriveRo.Tests.Repository.Docflows
{
	/// <summary>
	/// A fresh seeded database. Alfa's user watches: Invoice 1 (outbound to Beta, responsible Petrov, with a file with errors),
	/// UPD 2 and UPD 3 (outbound to Gamma, group "Delivery"), an inbound one from Beta, an archived one and a draft
	/// whose package has no files. Tests that change rows use docflows owned by Beta.
	/// </summary>
	public sealed class DocflowFixture : IDisposable
	{
		/// <summary>
		/// Rows are added once here and read by every test of the class.
		/// </summary>
		public TestDatabase Db { get; } = new TestDatabase(seed: true);
		public Participant Alfa, Beta, Gamma;
		public Docflow Invoice, Upd2, Upd3, Inbound, Archived, Draft;

		public DocflowFixture()
		{
			var ctx = Db.Context;
			Alfa = AddOrg(ctx, "7701000001", "Alfa", "Petrov");
			Beta = AddOrg(ctx, "7702000002", "Beta", "Sidorov");
			Gamma = AddOrg(ctx, "7703000003", "Gamma", "Orlov");
			// PrimaryCount matches the two UPDs marked primary below.
			var group = new DocflowGroup("Delivery") { PrimaryCount = 2 };
			ctx.Add(group);
			// The creation days differ by one: Invoice 1 on this day, UPD 2 a day later, UPD 3 two
			// days later. The creation-date sort case depends on this.
			var day = new DateTime(2024, 3, 1);
			Invoice = AddDocflow(ctx, DocflowTypeOption.Invoices, Alfa, Beta, Alfa, true, "Invoice 1", DocflowStateOption.ExpectedNotificationOfReceipt, day, withFile: true, fileHasErrors: true);
			Upd2 = AddDocflow(ctx, DocflowTypeOption.UPD, Alfa, Gamma, Alfa, true, "UPD 2", DocflowStateOption.ExpectedResponseSignature, day.AddDays(1), group: group);
			Upd3 = AddDocflow(ctx, DocflowTypeOption.UPD, Alfa, Gamma, Alfa, true, "UPD 3", DocflowStateOption.ExpectedResponseSignature, day.AddDays(2), group: group);
			Inbound = AddDocflow(ctx, DocflowTypeOption.Act, Beta, Alfa, Alfa, false, "Act 4", DocflowStateOption.RequiresNoticeSign, day, signRequired: true);
			Archived = AddDocflow(ctx, DocflowTypeOption.Invoices, Alfa, Beta, Alfa, true, "Invoice 5", DocflowStateOption.Completed, day);
			Draft = AddDocflow(ctx, DocflowTypeOption.Invoices, Alfa, Beta, Alfa, true, "Invoice 6", DocflowStateOption.Created, day, withFile: false);
			// Both UPDs are primary in the group; only UPD 2 is main.
			Upd2.IsPrimaryInGroup = Upd3.IsPrimaryInGroup = Upd2.IsMainInGroup = true;
			Archived.IsArchived = true;
			// Gives Invoice 1 the internal state Agreement and Alfa's participant (Petrov) as
			// responsible. The responsible and internal-state filters look for these.
			ctx.Add(new InternalDocflowModel(Invoice.DocflowGuid) { StateId = StateOption.Agreement, ResponsibleId = Alfa.ParticipantGuid });
			ctx.SaveChanges();
		}

		public static DocflowRepository Repository(PriveRoContext ctx) =>
			new DocflowRepository(NullLogger<DocflowRepository>.Instance, ctx, new DocflowViewSqlBuilder());

		public static InternalDocflowRepository InternalRepository(PriveRoContext ctx) =>
			new InternalDocflowRepository(NullLogger<DocflowRepository>.Instance, ctx, new DocflowViewSqlBuilder());

		/// <summary>An organisation (abonent, EDI member, role) with one participant who is a user.</summary>
		public static Participant AddOrg(PriveRoContext ctx, string inn, string name, string surname)
		{
			var abonent = new Abonent(name + " LLC", name, inn, "770101001", null, null, null, null);
			var member = new DocflowMember(Guid.NewGuid(), abonent.AbonentGuid, "2AE", ctx.Operators.First().OperatorGuid);
			var role = new Role { RoleGuid = Guid.NewGuid(), AbonentGuid = abonent.AbonentGuid, Name = "Role" };
			// Derived from the INN so they differ per organisation: "7701000001" gives
			// "112-233-001" and "+79161000001".
			var person = new Person(null, GenderOption.Male, surname, "Ivan", "Ivanovich", "112-233-" + inn.Substring(7), "+7916" + inn.Substring(3));
			var user = new User(person.PersonGuid, name + "@example.ru", "hash", name + "@example.ru");
			var participant = new Participant(person.PersonGuid, member.MemberGuid, role.RoleGuid, user.UserGuid);
			ctx.AddRange(abonent, member, role, person, user, participant);
			ctx.SaveChanges();
			// Set after saving so callers can read the member, for example its GlobalId, without a
			// query.
			participant.DocflowMember = member;
			return participant;
		}

		/// <summary>A docflow with its first package ("01") and, on request, the package's file.</summary>
		public static Docflow AddDocflow(PriveRoContext ctx, DocflowTypeOption type, Participant from, Participant to, Participant owner, bool outbound,
			string name, DocflowStateOption state, DateTime created, bool withFile = true, bool fileHasErrors = false, bool signRequired = false, DocflowGroup group = null)
		{
			var docflow = new Docflow(type, from.MemberGuid, to.MemberGuid, owner.MemberGuid, DocflowSourceOption.PriveRoWebClient, name, outbound)
				{ StateId = state, CreationDate = created, SentDate = created.AddHours(1), GroupGuid = group?.GroupGuid };
			// Needs a seeded transaction with code "01" for the type, or First throws. Its
			// documents are included because the file takes the first one.
			var transaction = ctx.Transactions.Include(t => t.TransactionDocuments).First(t => t.TemplateId == type && t.Code == "01");
			var package = new Package { DocflowGuid = docflow.DocflowGuid, TransactionGuid = transaction.TransactionGuid, Name = name + ".zip",
				IsSignRequired = signRequired, SenderGuid = from.MemberGuid, ReceiverGuid = to.MemberGuid };
			ctx.AddRange(docflow, package);
			// Without a file the package stays empty, as it does for the draft.
			if (withFile)
				ctx.Add(new PackageFile(package.PackageGuid, transaction.TransactionDocuments.First()) { File = new File(name + ".xml", 10, "h"), HasErrors = fileHasErrors });
			ctx.SaveChanges();
			return docflow;
		}

		public void Dispose() => Db.Dispose();
	}
}
