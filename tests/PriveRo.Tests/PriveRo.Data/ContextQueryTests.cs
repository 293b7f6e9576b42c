using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using Xunit;

namespace PriveRo.Tests.Data
{
	public class ContextQueryTests
	{
		// Seller sends an invoice (template "20", transaction "01") to the buyer; both are members of one operator.
		private static (DocflowMember seller, DocflowMember buyer, Docflow docflow, Package package) AddInvoice(PriveRoContext ctx)
		{
			// Operators and transactions come from the seeded handbooks, so callers need
			// TestDatabase(seed: true).
			var operatorGuid = ctx.Operators.First().OperatorGuid;
			var seller = new Abonent("ООО Продавец", "Продавец", "7707083893", "773601001", "1027700132195", null, null, null);
			// The buyer is a sole proprietor: 12-digit INN and empty KPP.
			var buyer = new Abonent("ИП Покупатель", "Покупатель", "500100732259", "", null, null, null, null);
			var sellerMember = new DocflowMember(Guid.NewGuid(), seller.AbonentGuid, "2AE", operatorGuid);
			var buyerMember = new DocflowMember(Guid.NewGuid(), buyer.AbonentGuid, "2AE", operatorGuid);
			ctx.AddRange(seller, buyer, sellerMember, buyerMember);

			var docflow = new Docflow(DocflowTypeOption.Invoices, sellerMember.MemberGuid, buyerMember.MemberGuid, sellerMember.MemberGuid,
				DocflowSourceOption.PriveRoWebClient, "Счёт-фактура № 1", true);
			// Only the sender-side transaction "01" of the invoice template is used. The file is
			// bound to its first document.
			var transaction = ctx.Transactions.First(t => t.TemplateId == DocflowTypeOption.Invoices && t.Code == "01" && t.IsSenderSide);
			var package = new Package { DocflowGuid = docflow.DocflowGuid, TransactionGuid = transaction.TransactionGuid, Name = "ON_SFAKT.zip" };
			var file = new PackageFile(package.PackageGuid, transaction.TransactionDocuments.First());
			ctx.AddRange(docflow, package, file);
			ctx.SaveChanges();
			return (sellerMember, buyerMember, docflow, package);
		}

		[Fact]
		public async Task DocflowAndPackageHelpers_FindInsertedInvoice()
		{
			using var db = new TestDatabase(seed: true);
			var (seller, buyer, docflow, package) = AddInvoice(db.Context);
			// A second context makes the helpers read from the database and not from the entities
			// db.Context still tracks.
			using var ctx = db.NewContext();

			var packages = await ctx.GetPackages(docflow.DocflowGuid);
			Assert.Equal(package.PackageGuid, Assert.Single(packages).PackageGuid);
			Assert.Equal("01", packages[0].Transaction.Code);
			Assert.Single(packages[0].PackageFiles);

			// The session is the seller's product session. Session-scoped lookups return the
			// seller's package, and the buyer's product lookup returns null.
			var session = DorterioApiSession.CreateAuthorizeProduct(Guid.NewGuid(), seller.MemberGuid, null, null, TimeSpan.FromHours(1));
			ctx.DorterioApiSessions.Add(session);
			// The session is stored before the queries that take its SessionGuid.
			await ctx.SaveChangesAsync();
			var sessionPackages = await ctx.GetPackages(docflow.WorkflowGuid, session.SessionGuid);
			Assert.Equal(seller.MemberGuid, Assert.Single(sessionPackages).SenderGuid);
			Assert.NotNull(await ctx.GetAvailablePackage(package.PackageGuid, session.SessionGuid));
			Assert.Null(await ctx.GetPackageByProduct(package.PackageGuid, buyer.MemberGuid));

			var first = await ctx.GetFirstTransactionPackagesByDocflowId(new List<Guid> { docflow.DocflowGuid });
			Assert.Equal(package.PackageGuid, Assert.Single(first).PackageGuid);

			Assert.Equal(docflow.DocflowGuid, (await ctx.GetDocflowByWorkflowId(docflow.WorkflowGuid)).DocflowGuid);
			Assert.Equal("Продавец", Assert.Single(await ctx.GetDocflows(new List<Guid> { docflow.DocflowGuid })).Initiator.Abonent.ShortName);
			// The docflow has just been created, so it is neither completed nor inbound.
			Assert.Empty(await ctx.GetCompletedDocflowsIdentifiers(new List<Guid> { docflow.DocflowGuid }));
			Assert.Null(await ctx.GetInboundDocflow(docflow.WorkflowGuid));
		}

		[Fact]
		public async Task AccountAndAddressBookHelpers_FindInsertedRows()
		{
			using var db = new TestDatabase(seed: true);
			var (seller, buyer, _, _) = AddInvoice(db.Context);
			var person = new Person(null, GenderOption.Male, "Иванов", "Иван", "Иванович", "112-233-445 95", "+79161234567");
			var user = new User(person.PersonGuid, "Ivan.Petrov", "hash", "ivan@example.ru");
			db.Context.AddRange(person, user, new AddressBookRecord(seller.MemberGuid, buyer.MemberGuid, 1));
			db.Context.SaveChanges();
			using var ctx = db.NewContext();

			// The login " ivan.petrov " finds "Ivan.Petrov", so lookup ignores surrounding spaces
			// and letter case.
			Assert.Equal(user.UserGuid, (await ctx.GetAccountByLogin("  ivan.petrov ")).UserGuid);
			Assert.Null(await ctx.GetAccountByLogin("nobody"));
			Assert.Empty((await ctx.GetAccountWithCertificates(user.UserGuid)).Person.Certificates);

			var record = Assert.Single(ctx.GetAddressBookRecordsQuery().Where(r => r.OwnerGuid == seller.MemberGuid).ToList());
			Assert.Equal("Покупатель", record.Contractor.Abonent.ShortName);
			Assert.Equal(RecordStateOption.Sent, record.StateId);

			ctx.Abonents.Add(new Abonent("ООО Новый", "Новый", "7704211201", "770401001", null, null, null, null));
			// The new abonent is only added to the context, never saved; the saved seller is only
			// in the database. Each must be found exactly once.
			Assert.Single(ctx.GetDbAndLocalSet<Abonent>(a => a.Inn == "7704211201"));
			Assert.Single(ctx.GetDbAndLocalSet<Abonent>(a => a.Inn == "7707083893"));
		}

		[Fact]
		public async Task TemplateHelpers_ReadSeededTemplates()
		{
			using var db = new TestDatabase(seed: true);
			var ctx = db.Context;

			var invoice = await ctx.GetDocflowTemplate("20");
			Assert.Equal(DocflowTypeOption.Invoices, invoice.TemplateId);
			Assert.Contains(invoice.Transactions, t => t.Code == "01" && t.TransactionDocuments.Any(td => td.Document.Versions.Any()));
			// Template "20" exists for Invoices but not under the Act type.
			Assert.Null(await ctx.GetDocflowTemplate("20", DocflowTypeOption.Act));
			Assert.Equal(2, (await ctx.GetDirections()).Single(d => d.DirectionGuid == Constants.Docflow.EDI.DirectionGuid).NameConstraints.Count);

			var documents = await ctx.GetAllDocumentsWithRegex();
			Assert.Contains(documents, d => d.Knd == "1115101");
			var document = await ctx.GetDocument(documents[0].DocumentGuid);
			Assert.NotEmpty(document.Versions);
			Assert.All(document.TransactionDocuments, td => Assert.NotNull(td.Transaction.DocflowTemplate.Direction));
			// Operator lookup by prefix ignores case: "2bm" finds "2BM".
			Assert.Equal("2BM", (await ctx.GetOperator("2bm")).Prefix);
		}
	}
}
