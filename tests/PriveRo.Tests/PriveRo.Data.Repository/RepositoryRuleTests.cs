using System;
using System.Threading.Tasks;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Models;
using Xunit;

namespace PriveRo.Tests.Repository
{
	/// <summary>
	/// The fixture is shared by every test in the class, so each data row uses its own INN and rows
	/// do not see each other's abonents or requests.
	/// </summary>
	public class RepositoryRuleTests : IClassFixture<RepositoryFixture>
	{
		private readonly RepositoryFixture _fx;

		public RepositoryRuleTests(RepositoryFixture fx) => _fx = fx;

		[Theory] // a licence is actual only once bought, started and not expired
		[InlineData("7703000001", -10, 10, PurchaseStatusOption.ActivationComplete, true)]
		[InlineData("7703000003", -20, -1, PurchaseStatusOption.ActivationComplete, false)]
		[InlineData("7703000004", 1, 30, PurchaseStatusOption.ActivationComplete, false)]
		[InlineData("7703000005", -10, 10, PurchaseStatusOption.Pending, false)]
		public async Task ActualLicence_ExpiredNotStartedOrUnpaid_IsNot(string inn, int startDays, int endDays, PurchaseStatusOption state, bool actual)
		{
			using var db = _fx.NewContext();
			// The purchase below points at RepositoryFixture.PaidLicenceGuid, so the fixture's
			// licences are added to this context first.
			RepositoryFixture.AddLicences(db);
			var abonent = new Abonent("ООО " + inn, inn, inn, "773601001", null, null, null, null);
			db.Add(abonent);
			var licences = new LicenseRepository(db);
			// Offsets are days from now: -10..10 is running, -20..-1 ended yesterday, 1..30 starts
			// tomorrow. Only the first row is also ActivationComplete, so only it is actual.
			licences.AddPurchasedLicense(new LicenseHistoryRecord { LicenseHistoryGuid = Guid.NewGuid(), AbonentGuid = abonent.AbonentGuid, LicenseGuid = RepositoryFixture.PaidLicenceGuid,
				PurchaseDate = DateTime.Now.AddDays(-30), StartDate = DateTime.Now.AddDays(startDays), EndDate = DateTime.Now.AddDays(endDays), State = state });
			await licences.SaveAsync();

			Assert.Equal(actual, await licences.GetActualLicense(abonent.AbonentGuid) != null);
			// The two lookups must agree: the paid licence is expected to count under the
			// Unlimited type.
			Assert.Equal(actual, (await licences.GetActualLicensesByType(abonent.AbonentGuid, LicenseLimitTypeOption.Unlimited)).Count == 1);
		}

		[Theory] // registration requests and change requests are told apart by type; only New/check errors are "not sent"
		[InlineData("7703000011", RegistrationRequestTypeOption.Create, true)]
		[InlineData("7703000012", RegistrationRequestTypeOption.AddMember, true)]
		[InlineData("7703000013", RegistrationRequestTypeOption.Change, false)]
		public async Task RegistrationRequests_ByType(string inn, RegistrationRequestTypeOption type, bool isRegistration)
		{
			using var db = _fx.NewContext();
			var org = RepositoryFixture.AddOrg(db, inn);
			var requests = new RegistrationRequestRepository(db);
			var request = requests.CreateRequest(org.Participant.ParticipantGuid, org.Member.MemberGuid, type);
			await requests.SaveAsync();
			// A Change request never counts as "not sent", even while it is new.
			Assert.Equal(isRegistration, await requests.HasNotSentRequests(org.Participant.ParticipantGuid, org.Member.MemberGuid));

			// Once sent, the request leaves "not sent" and is counted as either a sent
			// registration or a sent change request, never both.
			request.StateId = RegistrationRequestStateOption.Sent;
			await requests.SaveAsync();
			Assert.Equal(isRegistration, await requests.HasSentRegistrationRequests(org.Member.MemberGuid));
			Assert.Equal(!isRegistration, await requests.HasSentChangeRequests(org.Member.MemberGuid));

			// CheckError puts a registration request back among the "not sent" ones, just like a
			// new one.
			request.StateId = RegistrationRequestStateOption.CheckError;
			await requests.SaveAsync();
			Assert.Equal(isRegistration, await requests.HasNotSentRequests(org.Participant.ParticipantGuid, org.Member.MemberGuid));
		}

		[Theory] // lookup by INN/KPP: a legal entity needs its KPP, a sole proprietor has none
		[InlineData("", "773601001", false)]
		[InlineData("7703000021", "", false)]
		[InlineData("7703000021", "773601001", true)]
		[InlineData("770300002122", "", true)]
		public async Task AbonentLookup_ByInnAndKpp(string inn, string kpp, bool found)
		{
			using (var ctx = _fx.NewContext())
			{
				// All rows share one database, so the two organisations are added only by
				// whichever row finds them missing.
				if (!await new AbonentRepository(ctx).IsMemberExistis("7703000021", "773601001"))
				{
					RepositoryFixture.AddOrg(ctx, "7703000021");
					// A 12-digit INN with no KPP is the sole-proprietor case.
					RepositoryFixture.AddOrg(ctx, "770300002122", null);
				}
			}
			using var db = _fx.NewContext();
			// An empty INN never matches, and a 10-digit INN with an empty KPP does not match
			// either.
			Assert.Equal(found, await new AbonentRepository(db).GetByInnAndKpp(inn, kpp) != null);
		}

		[Fact]
		public async Task MissingRowsAndBadArguments_Throw()
		{
			using var db = _fx.NewContext();
			// strict: true turns "no such abonent" into InvalidOperationException instead of null.
			await Assert.ThrowsAsync<InvalidOperationException>(() => new AbonentRepository(db).GetByInnAndKpp("500100732259", "773601001", strict: true));
			// The exception type depends on the repository: File and Handbook lookups throw
			// ArgumentNullException for a missing row, Package and PackageGroup throw
			// InvalidOperationException.
			await Assert.ThrowsAsync<ArgumentNullException>(() => new FileRepository(db).Get(Guid.NewGuid()));
			await Assert.ThrowsAsync<ArgumentNullException>(() => new FileRepository(db).Get("nothing.xml"));
			await Assert.ThrowsAsync<InvalidOperationException>(() => new PackageRepository(db).Get(Guid.NewGuid()));
			await Assert.ThrowsAsync<InvalidOperationException>(() => new PackageGroupRepository(db).Get(Guid.NewGuid()));
			await Assert.ThrowsAsync<ArgumentNullException>(() => new HandbookRepository(db).GetRegion(""));
			await Assert.ThrowsAsync<ArgumentNullException>(() => new HandbookRepository(db).GetCountry("RU"));
		}
	}
}
