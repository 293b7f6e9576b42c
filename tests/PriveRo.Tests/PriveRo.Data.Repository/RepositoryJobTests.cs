using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data;
using PriveRo.Data.Enums;
using PriveRo.Data.Info;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Departments;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Models;
using Xunit;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Tests.Repository
{
	public class RepositoryJobTests : IClassFixture<RepositoryFixture>
	{
		private readonly RepositoryFixture _fx;

		public RepositoryJobTests(RepositoryFixture fx) => _fx = fx;

		[Fact] // job 21
		public async Task Packages_PackageFiles_Groups_Files_Transactions()
		{
			// Rows are written through this context. Reads below use a fresh one, so results come
			// from the database rather than from tracked entities.
			using var ctx = _fx.NewContext();
			var seller = RepositoryFixture.AddOrg(ctx, "7701000021");
			var buyer = RepositoryFixture.AddOrg(ctx, "7702000021");
			var (docflow, package, file) = RepositoryFixture.AddInvoice(ctx, seller, buyer, new DocflowGroup("Круг"));
			// This is the version of the file's document; its JsonConverterFileName is read back
			// through the package file below.
			var version = ctx.DocumentVersions.First(v => v.DocumentGuid == file.TransactionDocument.DocumentGuid);
			version.JsonConverterFileName = "sfakt.json";
			ctx.SaveChanges();

			using var db = _fx.NewContext();
			var packages = new PackageRepository(db);
			var first = await packages.GetFirstPackage(docflow.DocflowGuid);
			Assert.Equal(package.PackageGuid, first.PackageGuid);
			// The first package must come with its files and their File rows loaded, even in a
			// fresh context.
			Assert.Equal("ON_SFAKT_1.xml", Assert.Single(first.PackageFiles).File.Name);
			Assert.Equal(package.PackageGuid, await packages.GetFirstPackageGuid(docflow.DocflowGuid));
			Assert.Equal(db.Documents.Find(file.TransactionDocument.DocumentGuid).Knd, await packages.GetKnd(await packages.GetFirstPackageFile(package.PackageGuid)));
			// This differs from the stored "ON_SFAKT.zip" only by case and must still match.
			Assert.True(await packages.CheckExistPackage(docflow.DocflowGuid, "on_sfakt.ZIP"));
			Assert.Equal(docflow.DocflowGuid, (await packages.GetByPackageFileGuid(file.PackageFileGuid)).DocflowGuid);
			Assert.Equal(package.PackageGuid, Assert.Single(await packages.GetDoflowGroupPackages(docflow.GroupGuid.Value)).PackageGuid);
			Assert.Equal(file.TransactionDocument.Code, await packages.GetUnformalDocumentCode(docflow.DocflowGuid));

			var packageFiles = new PackageFileRepository(db);
			Assert.Equal(file.PackageFileGuid, (await packageFiles.GetFirstPackageFile(docflow.DocflowGuid)).PackageFileGuid);
			Assert.Equal("sfakt.json", await packageFiles.GetJsonConverterName(file.PackageFileGuid));

			var files = new FileRepository(db);
			await files.RenameFile(file.File.FileGuid, "renamed.xml");
			// The name lookup is expected to ignore case.
			Assert.Equal(file.File.FileGuid, (await files.Get("RENAMED.xml")).FileGuid);

			var transactions = new TransactionRepository(db);
			var initial = await transactions.GetInitialTransactionDocument(DocflowTypeOption.Invoices);
			Assert.Contains(initial, td => td.TransactionDocumentGuid == file.TransactionDocumentGuid);
			Assert.True(await transactions.IsExistInitialTransactionDocument(DocflowTypeOption.Invoices, file.TransactionDocument.Code));
		}

		[Fact] // job 23
		public async Task Abonents_AndDocflowMembers()
		{
			using var ctx = _fx.NewContext();
			var org = RepositoryFixture.AddOrg(ctx, "7701000023", "770101001");

			using var db = _fx.NewContext();
			var abonents = new AbonentRepository(db);
			Assert.Equal(org.Abonent.AbonentGuid, (await abonents.GetByInnAndKpp("7701000023", "770101001")).AbonentGuid);
			Assert.Null(await abonents.GetByInnAndKpp("7701000023", "770101002"));
			// This is a prefix search. Other orgs with this INN prefix may also match, so only
			// inclusion is checked.
			Assert.Contains(await abonents.SearchList("77010000"), a => a.AbonentGuid == org.Abonent.AbonentGuid);
			Assert.Equal(org.Abonent.AbonentGuid, (await abonents.GetAbonentByDocflowMemberGuid(org.Member.MemberGuid)).AbonentGuid);
			// A lower-cased id must still resolve.
			Assert.Equal(org.Abonent.AbonentGuid, (await abonents.GetAbonentInfoForMemberType(org.Member.GlobalId.ToLower())).AbonentGuid);
			Assert.Equal(org.Abonent.AbonentGuid, (await abonents.Get(org.User.UserGuid, DocflowMemberTypeOption.Unknown)).AbonentGuid);
			Assert.True(await abonents.IsMemberExistis("7701000023", "770101001"));
			Assert.True(await abonents.IsRegistered(org.Abonent.AbonentGuid, DocflowMemberTypeOption.Unknown));
			// The user name is the email set by AddOrg.
			Assert.True(await abonents.IsExistUser(org.Abonent.AbonentGuid, org.User.UserName));

			// a contractor's member is tied to the operator of its prefix
			var members = new ExchangerMemberRepository(db);
			// Each prefix must map to the seeded operator bearing the listed name.
			foreach (var (prefix, name) in new[] { ("2BM", "Контур"), ("2AL", "Такском") })
			{
				// The raw id is the prefix followed by a fresh GUID, so every iteration creates a
				// new member.
				var member = await members.CreateDocflowMember(org.Abonent.AbonentGuid, prefix + Guid.NewGuid());
				Assert.Equal(name, db.Operators.Find(member.OperatorGuid).Name);
			}

			// a recipient by raw id: none without one
			Assert.Null(await members.GetDocflowMemberByRawId(null, DocflowMemberTypeOption.Unknown));
			Assert.Null(await members.GetDocflowMemberByRawId(null, org.Member.MemberGuid));

			// create-or-get: an organisation added in this unit of work is found before it is saved, and once only
			var created = await abonents.GetByInnAndKpp("500100732259", useLocal: true)
				?? new Abonent("ИП Петров", "Петров", "500100732259", null, null, null, null, null);
			abonents.Add(created);
			// The same instance is returned before saving, so the second lookup builds no
			// duplicate.
			Assert.Same(created, await abonents.GetByInnAndKpp("500100732259", useLocal: true));
			await abonents.SaveAsync();
			using var after = _fx.NewContext();
			// A new context shows the row reached the database.
			Assert.Equal(created.AbonentGuid, (await new AbonentRepository(after).GetByInnAndKpp("500100732259")).AbonentGuid);
		}

		[Fact] // job 25
		public async Task RegistrationRequests()
		{
			using var ctx = _fx.NewContext();
			var org = RepositoryFixture.AddOrg(ctx, "7701000025");
			var (participant, member) = (org.Participant.ParticipantGuid, org.Member.MemberGuid);

			using var db = _fx.NewContext();
			var requests = new RegistrationRequestRepository(db);
			// A new request starts as not sent.
			var request = requests.CreateRequest(participant, member, RegistrationRequestTypeOption.Create);
			await requests.SaveAsync();
			Assert.True(await requests.HasNotSentRequests(participant, member));
			Assert.False(await requests.HasSentRequests(participant, member));
			Assert.False(await requests.HasSentRegistrationRequests(member));

			// The request is still tracked, so changing its state and saving updates the row.
			request.StateId = RegistrationRequestStateOption.Sent;
			await requests.SaveAsync();
			Assert.False(await requests.HasNotSentRequests(participant, member));
			Assert.True(await requests.HasSentRequests(participant, member));
			Assert.True(await requests.HasSentRegistrationRequests(member));
			// The request is of type Create, so it does not count as a change request.
			Assert.False(await requests.HasSentChangeRequests(member));
			// GetRequest must load Participant and its DocflowMember.
			Assert.Equal(member, (await requests.GetRequest(request.RegistrationRequestGuid)).Participant.DocflowMember.MemberGuid);
			Assert.Equal(request.RegistrationRequestGuid, (await requests.GetRequest(participant, member)).RegistrationRequestGuid);

			requests.Remove(request);
			await requests.SaveAsync();
			Assert.Null(await requests.GetRequest(participant, member));

			var emailRequests = new BaseRegistrationRequestRepository(db);
			emailRequests.Add(new BaseRegistrationRequest { Email = "new@example.ru", Token = "t", CreationDate = DateTime.Now });
			emailRequests.Save();
			// Email matching ignores case in both Get and Remove.
			Assert.Equal("t", emailRequests.Get("NEW@example.ru").Token);
			emailRequests.Remove("new@EXAMPLE.ru");
			emailRequests.Save();
			Assert.Null(emailRequests.Get("new@example.ru"));
		}

		[Fact] // job 26
		public async Task Certificates_AndCertificateAuthorities()
		{
			using var ctx = _fx.NewContext();
			var org = RepositoryFixture.AddOrg(ctx, "7701000026");
			var certFile = new File("cert.cer", 100, "h");
			var certificate = new Certificate(org.Person.PersonGuid, certFile.FileGuid, "SKID26", DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1));
			ctx.AddRange(certFile, certificate, new ParticipantCertificate { ParticipantGuid = org.Participant.ParticipantGuid, CertificateGuid = certificate.CertificateGuid, IsMain = true },
				new CertificateAuthority("УЦ 26", "7701260026", false));
			ctx.SaveChanges();

			using var db = _fx.NewContext();
			var certificates = new CertificateRepository(db);
			Assert.Equal("SKID26", (await certificates.GetCertificate(certificate.CertificateGuid)).Skid);
			// The unknown GUID is skipped, leaving one certificate.
			Assert.Single(await certificates.GetCertificates(new List<Guid> { certificate.CertificateGuid, Guid.NewGuid() }));

			var participantCertificates = new ParticipantCertificateRepository(db);
			// This loads the main link together with its Certificate and Participant.User.
			var main = await participantCertificates.GetByParticipantGuid(org.Participant.ParticipantGuid);
			Assert.Equal("SKID26", main.Certificate.Skid);
			Assert.Equal(org.User.UserName, main.Participant.User.UserName);
			var all = await participantCertificates.GetCertificates(new List<Guid> { org.Participant.ParticipantGuid });
			// Both repositories share db, so the one SaveAsync below removes the links together
			// with the certificate they point to.
			participantCertificates.Remove(all.ToArray());
			certificates.Remove(new[] { await certificates.GetCertificate(certificate.CertificateGuid) });
			await certificates.SaveAsync();
			Assert.Null(await certificates.GetCertificate(certificate.CertificateGuid));

			var authorities = new CertificateAuthorityRepository(db);
			// This matches the authority added above by its INN.
			Assert.True(authorities.ContainsAnyWithInn("7701260026"));
			Assert.False(authorities.ContainsAnyWithInn("7701269999"));
		}

		[Fact] // job 27
		public async Task PowersOfAttorney_OfParticipant()
		{
			using var ctx = _fx.NewContext();
			var org = RepositoryFixture.AddOrg(ctx, "7701000027");

			using var db = _fx.NewContext();
			var poas = new PoaRepository(db);
			var poa = new Poa { PoaGuid = Guid.NewGuid(), PoaNumber = "POA-27", PrincipalInn = "7701000027", RepresentativeInn = "500100732227",
				PoaStatus = PoaStatus.Active, CreationDate = DateTime.Now, StartDate = DateTime.Now.AddDays(-1), EndDate = DateTime.Now.AddYears(1) };
			// Poa and its participant link share one context, so the single SaveAsync below writes
			// both.
			await poas.AddAsync(poa);
			new ParticipantPoaRepository(db).Add(poa.PoaGuid, org.Participant.ParticipantGuid, isMain: true);
			await poas.SaveAsync();

			using var read = _fx.NewContext();
			var reader = new PoaRepository(read);
			Assert.Equal(poa.PoaGuid, (await reader.GetByParticipantGuid(org.Participant.ParticipantGuid)).PoaGuid);
			Assert.Equal(poa.PoaGuid, (await reader.GetByParticipantGuid(org.Participant.ParticipantGuid, "POA-27")).PoaGuid);
			// A wrong number yields null, even for the right participant.
			Assert.Null(await reader.GetByParticipantGuid(org.Participant.ParticipantGuid, "POA-00"));
			Assert.Equal(poa.PoaGuid, (await reader.GetPoaByNumberAndPrincipalInn("POA-27", "7701000027")).PoaGuid);
			Assert.Single(await reader.GetPoaListByRepresentativeInn("500100732227"));
			Assert.True(await reader.CheckPoaExistence("POA-27"));
			var links = await new ParticipantPoaRepository(read).Get(org.Participant.ParticipantGuid);
			Assert.Equal("POA-27", Assert.Single(links).Poa.PoaNumber);
		}

		[Fact] // job 29
		public async Task Departments()
		{
			using var ctx = _fx.NewContext();
			var seller = RepositoryFixture.AddOrg(ctx, "7701000029");
			var buyer = RepositoryFixture.AddOrg(ctx, "7702000029");
			var (docflow, _, _) = RepositoryFixture.AddInvoice(ctx, seller, buyer);
			var memberGuid = seller.Member.MemberGuid;

			using var db = _fx.NewContext();
			var departments = new DepartmentRepository(db);
			var head = new Department(seller.Abonent.AbonentGuid, "Головной", memberGuid) { ShortName = "ГО", IsHead = true };
			// PrevDepartmentGuid points the branch at the head, so GetMainDepartment lists it as
			// the only child.
			var branch = new Department(seller.Abonent.AbonentGuid, "Филиал", memberGuid) { ShortName = "Ф", PrevDepartmentGuid = head.DepartmentGuid };
			departments.AddDepartment(head);
			departments.AddDepartment(branch);
			departments.AddPartiipantDepartment(new DepartmentParticipant { DepartmentGuid = branch.DepartmentGuid, ParticipantGuid = seller.Participant.ParticipantGuid });
			departments.AddDocflowDepartment(new DocflowDepartment { DepartmentGuid = branch.DepartmentGuid, DocflowGuid = docflow.DocflowGuid });
			await departments.SaveAsync();

			using var read = _fx.NewContext();
			var reader = new DepartmentRepository(read);
			Assert.Equal("Филиал", Assert.Single((await reader.GetMainDepartment(memberGuid)).ChildDepartments).Name);
			Assert.Equal(2, (await reader.GetDepartments(memberGuid)).Count());
			Assert.Equal("Головной", (await reader.GetDepartment(branch.DepartmentGuid, memberGuid)).PreviousDepartment.Name);
			// Departments are scoped by member: the buyer's member does not see the seller's
			// branch.
			Assert.Null(await reader.GetDepartment(branch.DepartmentGuid, buyer.Member.MemberGuid));
			Assert.Equal("Филиал", (await reader.GetDepartmentParticipant(branch.DepartmentGuid, seller.Participant.ParticipantGuid)).Department.Name);
			Assert.Single(await reader.GetParticipantsByDepartment(branch.DepartmentGuid));
			Assert.Equal(docflow.DocflowGuid, Assert.Single(await reader.GetDocflowsByDepartment(branch.DepartmentGuid)).DocflowGuid);
			Assert.Equal("Филиал", (await reader.GetDocflowDepartment(branch.DepartmentGuid, docflow.DocflowGuid)).Department.Name);

			// Removal goes through the reading context, so its save deletes the links found there.
			reader.RemoveParticipantDepartment(Assert.Single(await reader.GetAllDepartmentParticipant(seller.Participant.ParticipantGuid)));
			reader.RemoveDocflowDepartment(Assert.Single(await reader.GetAllDocflowDepartment(docflow.DocflowGuid)));
			await reader.SaveAsync();
			Assert.Empty(await reader.GetParticipantsByDepartment(branch.DepartmentGuid));
			Assert.Empty(await reader.GetDocflowsByDepartment(branch.DepartmentGuid));
		}

		[Fact] // job 30
		public async Task Balance_BalanceOperations_Licences()
		{
			using var ctx = _fx.NewContext();
			var seller = RepositoryFixture.AddOrg(ctx, "7701000030");
			var buyer = RepositoryFixture.AddOrg(ctx, "7702000030");
			var (docflow, _, _) = RepositoryFixture.AddInvoice(ctx, seller, buyer);
			// This does nothing if licences already exist in the shared database.
			RepositoryFixture.AddLicences(ctx);
			var abonentGuid = seller.Abonent.AbonentGuid;

			using var db = _fx.NewContext();
			var licences = new LicenseRepository(db);
			var balances = new BalanceRepository(db, licences);
			// The balance, the demo licence and the pending purchase are all saved by the one
			// SaveAsync below.
			balances.CreateEdiBalance(abonentGuid);
			licences.CreateDemoLicense(abonentGuid);
			licences.AddPurchasedLicense(new LicenseHistoryRecord { LicenseHistoryGuid = Guid.NewGuid(), AbonentGuid = abonentGuid, LicenseGuid = RepositoryFixture.PaidLicenceGuid,
				PurchaseDate = DateTime.Now, BillNumber = "30-0001" });
			await balances.SaveAsync();
			await balances.AddAvailableCount(abonentGuid, 5);
			await balances.SaveAsync();

			// 15 is the demo licence's limit of 10 plus the 5 added above.
			Assert.Equal(15, (await balances.GetEdiBalance(abonentGuid)).AvailableCount);
			// The docflow has the seller as sender, so it resolves to the same balance.
			Assert.Equal(15, (await balances.GetEdiBalanceByDocflow(docflow.DocflowGuid)).AvailableCount);
			Assert.DoesNotContain(await balances.GetAbonentsWithoutEdiBalance(), a => a.AbonentGuid == abonentGuid);
			Assert.DoesNotContain(await licences.GetAbonentsWithoutLicense(), a => a.AbonentGuid == abonentGuid);
			// The buyer never got a licence.
			Assert.Contains(await licences.GetAbonentsWithoutLicense(), a => a.AbonentGuid == buyer.Abonent.AbonentGuid);

			// The paid licence is still pending, so the demo licence stays actual.
			Assert.Equal(Constants.DEMO_LICENSE_GUID, (await licences.GetActualLicense(abonentGuid)).LicenseGuid);
			Assert.Equal(Constants.DEMO_LICENSE_GUID, (await licences.GetActualLicenseByDocflow(docflow.DocflowGuid)).LicenseGuid);
			Assert.Single(await licences.GetActualLicensesByType(abonentGuid, LicenseLimitTypeOption.Limited));
			var pending = Assert.Single(await licences.GetPendingLicenses(abonentGuid, "12"));
			Assert.Contains(pending.LicenseHistoryGuid, await licences.GetUnactivated());
			// There are two records: the demo licence and the pending purchase.
			Assert.Equal(2, (await licences.GetHistory(abonentGuid, LicenseTypeOption.Edi)).Count);
			Assert.Single(await licences.GetAll(LicenseTypeOption.Edi, LicenseGroupOption.Partner));

			// payment received: the unlimited licence becomes the actual one
			pending.State = PurchaseStatusOption.PaymentReceived;
			pending.StartDate = DateTime.Now;
			await balances.SaveAsync();
			Assert.Single(await licences.GetPaid(abonentGuid));
			Assert.Equal(RepositoryFixture.PaidLicenceGuid, (await licences.GetActualLicense(abonentGuid)).LicenseGuid);
			Assert.Equal(pending.LicenseHistoryGuid, (await licences.GetLastUnlimitPurchasedLicenseHistoryRecord(abonentGuid, DateTime.Now)).LicenseHistoryGuid);
			Assert.Equal(2, (await licences.GetPurchasedLicenseHistoryRecords(abonentGuid)).Count);

			var operations = new BalanceOperationRepository(db);
			var confirmation = operations.CreateBalanceConfirmation(docflow.DocflowGuid);
			confirmation.BalanceConfirmationState = BalanceConfirmationStateOption.Unсonfirmed;
			await balances.SaveAsync();
			// SentDate was two days ago, so a 1-day threshold includes the docflow and a 3-day one
			// does not.
			Assert.Contains(docflow.DocflowGuid, await operations.GetOutboundDocflowWithoutConfirmationTransaction(TimeSpan.FromDays(1)));
			Assert.DoesNotContain(docflow.DocflowGuid, await operations.GetOutboundDocflowWithoutConfirmationTransaction(TimeSpan.FromDays(3)));
		}

		[Fact] // job 31
		public async Task Handbooks_TaxAuthorities_DbUpdateStatus_InvalidMembers_Notifications_Requisites()
		{
			using var ctx = _fx.NewContext();
			var org = RepositoryFixture.AddOrg(ctx, "7701000031");

			using var db = _fx.NewContext();
			var handbooks = new HandbookRepository(db);
			Assert.Equal("г. Москва", (await handbooks.GetRegion("77")).Name);
			Assert.Equal("РОССИЯ", (await handbooks.GetCountry("643")).ShortName);

			var seededAuthority = db.TaxAuthorities.First(t => t.Code == "0101");
			var taxAuthorities = new TaxAuthorityRepository(db);
			Assert.Equal("0101", (await taxAuthorities.Get(seededAuthority.TaxAuthorityGuid)).Code);
			Assert.Null(await taxAuthorities.Get(null));

			var statuses = new DbUpdateStatusRepository(db);
			// A row for this key is added first, so the update below has a row to change.
			db.DatabaseUpdateStatus.Add(new DatabaseUpdateStatus { KeyId = nameof(DbUpdateStatus.LastReflexUpdateDate), DateValue = new DateTime(2024, 1, 1) });
			await statuses.SaveAsync();
			await statuses.SetStatusDateAsync(DbUpdateStatus.LastReflexUpdateDate, new DateTime(2025, 2, 3));
			// No row exists for this key, and the getter below still yields DateTime.MinValue, so
			// setting a date does not create one.
			statuses.SetStatusDate(DbUpdateStatus.MaxLastUpdateDate, new DateTime(2025, 2, 3));
			await statuses.SaveAsync();
			Assert.Equal(new DateTime(2025, 2, 3), await statuses.GetStatusDateAsync(DbUpdateStatus.LastReflexUpdateDate));
			Assert.Equal(DateTime.MinValue, statuses.GetStatusDate(DbUpdateStatus.MaxLastUpdateDate));

			var invalid = new InvalidDocflowMemberRepository(db);
			invalid.Add(org.Member.MemberGuid, InvalidDocflowMemberType.AddressBook, "Ошибка адресной книги");
			// This is a second record of another type; only the AddressBook one is removed below.
			invalid.Add(new InvalidDocflowMember { MemberGuid = org.Member.MemberGuid, InvalidType = InvalidDocflowMemberType.Reflex, LastUpdateDate = DateTimeOffset.UtcNow });
			await invalid.SaveAsync();
			Assert.Equal("Ошибка адресной книги", invalid.Get(org.Member.MemberGuid, InvalidDocflowMemberType.AddressBook).ErrorMessage);
			Assert.Contains(org.Member.MemberGuid, invalid.GetGuidList(InvalidDocflowMemberType.Reflex));
			Assert.Single(invalid.GetList(InvalidDocflowMemberType.AddressBook));
			invalid.RemoveRange(invalid.GetAll(org.Member.MemberGuid, InvalidDocflowMemberType.AddressBook));
			await invalid.SaveAsync();
			Assert.Null(invalid.Get(org.Member.MemberGuid, InvalidDocflowMemberType.AddressBook));

			var notifications = new ParticipantNotificationsRepository(db);
			// ActiveDoc makes this participant count among the enabled notifications.
			var notification = new ParticipantNotification(org.Participant.ParticipantGuid) { ActiveDoc = true };
			notifications.Add(notification);
			await notifications.SaveAsync();
			Assert.Equal(notification.ParticipantNotificationGuid, (await notifications.GetParticipantNotification(org.Participant.ParticipantGuid)).ParticipantNotificationGuid);
			Assert.Contains(await notifications.GetEnabledParticipantNotifications(), n => n.ParticipantGuid == org.Participant.ParticipantGuid);
			Assert.Contains(org.Participant.ParticipantGuid, await notifications.GetAllParticipantsGuids());

			var russia = db.Countries.Single(c => c.CountryId == 643);
			// The Russian citizenship (country 643) becomes the passport's CountryId.
			await new RequisitesRepository(db).AddOrUpdatePassportInfo(new PersonalInfoModel { BirthDate = new DateTime(1980, 5, 6) },
				new PassportInfoModel { Citizenship = russia, PassportType = PassportTypeOption.RussianCitizenPassport, Series = "4510", Number = "123456" }, org.Person.PersonGuid);
			// Any repository on db saves the passport change, since they all share the context.
			await notifications.SaveAsync();
			using var read = _fx.NewContext();
			var person = read.Persons.Include(p => p.Passport).Single(p => p.PersonGuid == org.Person.PersonGuid);
			Assert.Equal(("4510", "123456", 643), (person.Passport.Series, person.Passport.Number, person.Passport.CountryId));
			Assert.Equal(new DateTime(1980, 5, 6), person.BirthDate);
		}
	}
}
