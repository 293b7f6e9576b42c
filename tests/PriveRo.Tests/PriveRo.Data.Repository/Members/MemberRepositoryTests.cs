using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data;
using PriveRo.Data.Info;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Models;
using PriveRo.Tests.Data;
using Xunit;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Tests.Repository.Members
{
	/// <summary>One seeded database for the member repository tests; each test adds its own organisation (own INN).</summary>
	public sealed class MembersDatabase : IDisposable
	{
		public TestDatabase Db { get; } = new TestDatabase(seed: true);

		public void Dispose() => Db.Dispose();
	}

	/// <summary>
	/// xUnit builds one MembersDatabase for the whole class and disposes it after the last test.
	/// Rows from every test stay visible to the others, so each test and each theory row uses its
	/// own INN.
	/// </summary>
	public class MemberRepositoryTests : IClassFixture<MembersDatabase>
	{
		private readonly MembersDatabase _fx;

		public MemberRepositoryTests(MembersDatabase fx) => _fx = fx;

		private sealed record Org(Abonent Abonent, DocflowMember Member, Role AdminRole, Role WorkerRole, Participant Admin, Participant Worker, Docflow Docflow);

		/// <summary>An abonent with an EDI member, an admin and a worker (each with person, user, valid main certificate) and a docflow it owns.</summary>
		private static Org AddOrg(PriveRoContext ctx, string inn, Action<Participant> worker = null)
		{
			// The third string is "1" + INN + "00", e.g. "1770100002400" for INN 7701000024. The
			// user lookup in job 24 passes exactly that value.
			var abonent = new Abonent("ООО " + inn, "Орг " + inn, inn, "773601001", "1" + inn + "00", null, null, null);
			var member = new DocflowMember(Guid.NewGuid(), abonent.AbonentGuid, "2AE", ctx.Operators.First().OperatorGuid);
			var adminRole = new Role { RoleGuid = Guid.NewGuid(), AbonentGuid = abonent.AbonentGuid, Name = "Администратор", Type = RoleOption.Administrator,
				Rights = new List<Permission> { new(Guid.Empty, RightOption.UserManagement), new(Guid.Empty, RightOption.Sign) } };
			// The worker role holds only ReceiveIncomingDocuments, so queries filtered by that
			// right return the worker and never the admin.
			var workerRole = new Role { RoleGuid = Guid.NewGuid(), AbonentGuid = abonent.AbonentGuid, Name = "Сотрудник", Type = RoleOption.Member,
				Rights = new List<Permission> { new(Guid.Empty, RightOption.ReceiveIncomingDocuments) } };
			ctx.AddRange(abonent, member, adminRole, workerRole);
			Participant Add(Role role, string n)
			{
				// For INN 7701000024 and n = "2" this gives "770-100-002 02", built from the first
				// nine INN digits only. The person lookup in job 24 finds it by the bare digits
				// "77010000202".
				var person = new Person(null, GenderOption.Male, "Петров" + n, "Пётр", null, inn.Substring(0, 3) + "-" + inn.Substring(3, 3) + "-" + inn.Substring(6, 3) + " 0" + n, "+79160000000");
				// The user name is INN + n, e.g. "77010000241" for the admin.
				var user = new User(person.PersonGuid, inn + n, "hash", inn + n + "@example.ru");
				var file = new File("cert" + n + ".cer", 10, "h");
				// Valid from yesterday to a year ahead, so the certificate is current whenever the
				// test runs.
				var certificate = new Certificate(person.PersonGuid, file.FileGuid, "SKID" + inn + n, DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1));
				var participant = new Participant(person.PersonGuid, member.MemberGuid, role.RoleGuid, user.UserGuid) { DateStart = DateTime.Now };
				ctx.AddRange(person, user, file, certificate, participant,
					new ParticipantCertificate { ParticipantGuid = participant.ParticipantGuid, CertificateGuid = certificate.CertificateGuid, IsMain = true });
				return participant;
			}
			var admin = Add(adminRole, "1");
			var workerParticipant = Add(workerRole, "2");
			// This runs before SaveChanges, so changes the caller makes to the worker are written
			// with the first insert.
			worker?.Invoke(workerParticipant);
			// Both member arguments are the org's own member. The other org's docflow must then
			// yield no rights for this member.
			var docflow = new Docflow(DocflowTypeOption.Invoices, member.MemberGuid, member.MemberGuid, DocflowSourceOption.PriveRoWebClient, "Счёт-фактура", true);
			ctx.Add(docflow);
			ctx.SaveChanges();
			return new Org(abonent, member, adminRole, workerRole, admin, workerParticipant, docflow);
		}

		/// <summary>The signed-in user as the web application builds it.</summary>
		private static UserContext SignIn(PriveRoContext ctx, Participant participant) =>
			new UserContext(ctx.Users.Include(u => u.Person).Include(u => u.AsParticipant).ThenInclude(p => p.DocflowMember)
				.Single(u => u.UserGuid == participant.UserGuid), Guid.Empty);

		[Fact] // job 24
		public async Task Participants_Users_Roles_Rights()
		{
			using var ctx = _fx.Db.NewContext();
			var org = AddOrg(ctx, "7701000024");
			var other = AddOrg(ctx, "7702000024");
			var operatorGuid = org.Member.OperatorGuid;

			// create a role and assign it to the worker
			var roles = new RoleRepository(ctx);
			var signer = roles.CreateRole(org.Abonent.AbonentGuid, "Подписант", new List<RightOption> { RightOption.Sign, RightOption.SendOutcomingDocuments });
			await ctx.SaveChangesAsync();
			// The org's admin role carries UserManagement, so its abonent must not be listed.
			Assert.DoesNotContain(org.Abonent.AbonentGuid, await roles.GetAbonentsWithoutAdminRight());
			// From here on the worker's rights are exactly the new role's. The
			// ReceiveIncomingDocuments of his former role no longer appear.
			await roles.AssignRole(new List<Participant> { org.Worker }, signer);
			await ctx.SaveChangesAsync();
			Assert.Equal(org.Worker.ParticipantGuid, Assert.Single(await roles.GetParticipantsInRole(signer.RoleGuid)).ParticipantGuid);

			// rights of the signed-in worker: own role, on the docflow of the member, and who he is there
			var members = new MemberRepository(ctx, SignIn(ctx, org.Worker));
			// The actual rights are sorted before comparing, so this array must be in ascending
			// enum order.
			var expected = new[] { RightOption.Sign, RightOption.SendOutcomingDocuments };
			Assert.Equal(expected, (await members.GetParticipantRights(org.Worker.ParticipantGuid)).OrderBy(r => r));
			Assert.Equal(expected, (await members.GetRights(org.Docflow.DocflowGuid)).OrderBy(r => r));
			Assert.Equal(org.Worker.ParticipantGuid, (await members.GetParticipant(org.Docflow.DocflowGuid)).ParticipantGuid);
			Assert.Empty(await members.GetRights(other.Docflow.DocflowGuid));

			// admin checks
			var admins = new MemberRepository(ctx, SignIn(ctx, org.Admin));
			Assert.True(await admins.UserIsAdmin(org.Abonent.AbonentGuid, org.Admin.PersonGuid));
			Assert.False(await members.UserIsAdmin(org.Abonent.AbonentGuid, org.Worker.PersonGuid));
			Assert.True(await admins.HasAdminParticipant(org.Abonent.AbonentGuid));
			Assert.Equal(new[] { org.Admin.UserGuid.ToString() }, await admins.GetAllAdmins(org.Abonent.AbonentGuid));
			Assert.Equal(org.Admin.ParticipantGuid, (await new ParticipantRepository(ctx).GetAdmin(org.Member.MemberGuid)).ParticipantGuid);

			// authorised docflow members
			Assert.Equal(new[] { org.Member.MemberGuid }, await members.GetAuthorizedDocflowMembers(operatorGuid));
			Assert.True(await members.IsAuthorizedDocflowMember(org.Member.GlobalId));
			Assert.False(await members.IsAuthorizedDocflowMember(other.Member.GlobalId));

			// participants with certificates, by right
			var withCertificates = await members.GetParticipantsWithCertificates(org.Member.MemberGuid, RightOption.Sign, RightOption.UserManagement);
			Assert.Equal(2, withCertificates.Count);
			var admin = withCertificates.Single(p => p.ParticipantGuid == org.Admin.ParticipantGuid);
			// The rights are sorted by enum value, so UserManagement must precede Sign here.
			Assert.Equal(new[] { RightOption.UserManagement, RightOption.Sign }, admin.Rights.OrderBy(r => r));
			Assert.True(admin.HasCertificate);
			Assert.False(admin.IsLocked);
			Assert.True(await new ParticipantRepository(ctx).IsCertRegistered(org.Member.MemberGuid, "SKID" + "7701000024" + "2"));
			Assert.Equal(org.Worker.ParticipantGuid, (await members.GetParticipantBySkid(org.Member.MemberGuid, "SKID77010000242")).ParticipantGuid);

			// user lookups
			var users = new UserRepository(ctx);
			// The login is padded with spaces, and the check is expected to trim it before
			// comparing.
			Assert.False(await users.IsAvailableLogin(" 77010000241 "));
			Assert.True(await users.IsAvailableLogin("nobody"));
			Assert.Equal(org.Admin.UserGuid, (await users.Get("SKID77010000241", "1770100002400")).UserGuid);
			Assert.Equal(org.Worker.UserGuid, (await users.GetByINN("SKID77010000242", "7701000024")).UserGuid);
			// The certificate key is right but the INN is wrong, so no user is returned.
			Assert.Null(await users.GetByINN("SKID77010000242", "7702000024"));
			Assert.Equal(new[] { org.Member.MemberGuid }, await users.GetMemberGuids(org.Worker.UserGuid.Value));
			Assert.Equal(org.Worker.ParticipantGuid, await users.GetParticipantGuid(org.Worker.UserGuid.Value, org.Member.MemberGuid));
			Assert.Null(await users.GetParticipantGuid(org.Worker.UserGuid.Value, other.Member.MemberGuid));
			Assert.Equal(org.Worker.PersonGuid, (await new PersonRepository(ctx).Get("77010000202")).PersonGuid);
		}

		[Theory] // a participant of a docflow: blocked ones are none, one awaiting a power of attorney is no signer
		[InlineData(false, false, true, true)]
		[InlineData(true, false, false, false)]
		[InlineData(false, true, true, false)]
		public async Task Blocked_or_awaiting_poa_participant(bool blocked, bool awaitingPoa, bool isParticipant, bool isSigner)
		{
			using var ctx = _fx.Db.NewContext();
			// Each row gets its own INN from the flags, e.g. blocked only gives "7703010024".
			var inn = "77030" + (blocked ? "1" : "0") + (awaitingPoa ? "1" : "0") + "024";
			var org = AddOrg(ctx, inn, w =>
			{
				// A set DateOff is what marks the worker as blocked here.
				w.DateOff = blocked ? DateTime.Now : null;
				w.IsAwaitingPoa = awaitingPoa;
			});
			var members = new MemberRepository(ctx, SignIn(ctx, org.Worker));

			Assert.Equal(isParticipant, await members.GetParticipant(org.Docflow.DocflowGuid) != null);
			Assert.Equal(isSigner, await members.GetParticipantWithoutAwaitingPoa(org.Docflow.DocflowGuid) != null);
			Assert.Equal(isParticipant, (await members.GetRights(org.Docflow.DocflowGuid)).Any());
			// Blocked participants still come back here, flagged as locked. Single relies on the
			// admin lacking ReceiveIncomingDocuments.
			Assert.Equal(blocked, (await members.GetParticipantsWithCertificates(org.Member.MemberGuid, RightOption.ReceiveIncomingDocuments)).Single().IsLocked);
			// Unlike the list above, this one leaves blocked participants out.
			Assert.Equal(!blocked, (await members.GetParticipants(org.Member.MemberGuid, RightOption.ReceiveIncomingDocuments)).Any());
		}

		[Fact] // the last admin has no other admin beside him; a second admin has
		public async Task Other_admin_exists()
		{
			using var ctx = _fx.Db.NewContext();
			var org = AddOrg(ctx, "7704000024");
			var exchanger = new ExchangerMemberRepository(ctx);
			// The admin himself does not count as another admin.
			Assert.False(await exchanger.OtherAdminExists(org.Abonent.AbonentGuid, org.Admin.PersonGuid));
			Assert.True(await exchanger.OtherAdminExists(org.Abonent.AbonentGuid, org.Worker.PersonGuid));

			// With two admins, each now sees the other.
			await new RoleRepository(ctx).AssignRole(new List<Participant> { org.Worker }, org.AdminRole);
			await ctx.SaveChangesAsync();
			Assert.True(await exchanger.OtherAdminExists(org.Abonent.AbonentGuid, org.Admin.PersonGuid));
			// as the signed-in admin: the other admin is seen
			Assert.True(await new MemberRepository(ctx, SignIn(ctx, org.Admin)).OtherAdminExists(org.Abonent.AbonentGuid, org.Admin.PersonGuid));
			Assert.True(await new MemberRepository(ctx, SignIn(ctx, org.Worker)).OtherAdminExists(org.Abonent.AbonentGuid, org.Worker.PersonGuid));
		}
	}
}
