using System;
using System.Collections.Generic;
using PriveRo.Data;
using PriveRo.Data.Enums;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using Xunit;

namespace PriveRo.Tests.Data
{
	/// <summary>
	/// Everything is built in memory with navigation properties set by hand; no database is
	/// involved.
	/// </summary>
	public class AuthorizationContextTests
	{
		// A user who takes part in one organisation under a role with the given rights.
		private static (UserContext context, Participant participant, Abonent abonent) SignIn(params RightOption[] rights)
		{
			var abonent = new Abonent("ООО Ромашка", "Ромашка", "7707083893", "773601001", null, null, null, null);
			var member = new DocflowMember(Guid.NewGuid(), abonent.AbonentGuid, "2AE", Guid.NewGuid()) { Abonent = abonent, Participants = new List<Participant>() };
			var role = new Role { RoleGuid = Guid.NewGuid(), AbonentGuid = abonent.AbonentGuid, Name = "Роль", Rights = new List<Permission>() };
			foreach (var right in rights)
				role.Rights.Add(new Permission(role.RoleGuid, right));
			var person = new Person(null, GenderOption.Male, "Иванов", "Иван", "Иванович", "112-233-445 95", "+79161234567");
			var participant = new Participant(person.PersonGuid, member.MemberGuid, role.RoleGuid) { DocflowMember = member, Role = role };
			member.Participants.Add(participant);
			var user = new User(person.PersonGuid, "ivanov", "hash", "ivanov@example.ru") { Person = person, AsParticipant = new List<Participant> { participant } };
			// The user is handed over with its participations, role and rights already attached.
			return (new UserContext(user, Guid.Empty), participant, abonent);
		}

		[Fact]
		public void UserContext_ChecksRightsApprovalAndBlocking()
		{
			var (user, participant, abonent) = SignIn(RightOption.Sign, RightOption.Accept);

			// A default UserContext has no user and is never authorized.
			Assert.Throws<UnauthorizedAccessException>(() => new UserContext().EnsureAuthorized());
			Assert.Same(user, user.EnsureAuthorized().EnsureHasRight(abonent.AbonentGuid, RightOption.Sign));
			Assert.True(user.HasRight(abonent.AbonentGuid, RightOption.Accept));
			Assert.False(user.HasRight(abonent.AbonentGuid, RightOption.UserManagement));
			Assert.True(user.IsMyAbonent("7707083893", "773601001"));
			// A null KPP does not match an abonent that has one.
			Assert.False(user.IsMyAbonent("7707083893", null));

			var denied = Assert.Throws<UnauthorizedAccessException>(() => user.EnsureHasRight(abonent.AbonentGuid, RightOption.StartChain));
			// The refusal message names the missing right.
			Assert.Contains("запуска цепочки", denied.Message);
			// An undefined right and an abonent the user is not part of both give
			// ArgumentException from EnsureHasRight. HasRight throws InvalidOperationException for
			// the unknown abonent instead.
			Assert.Throws<ArgumentException>(() => user.EnsureHasRight(abonent.AbonentGuid, (RightOption)99));
			Assert.Throws<ArgumentException>(() => user.EnsureHasRight(Guid.NewGuid(), RightOption.Sign));
			Assert.Throws<InvalidOperationException>(() => user.HasRight(Guid.NewGuid(), RightOption.Sign));
			Assert.Throws<ArgumentException>(() => user.EnsureHasParticipant(Guid.NewGuid()));

			// Setting DateOff blocks the participant, so even rights the role holds are refused
			// from now on.
			participant.DateOff = DateTime.UtcNow;
			Assert.Throws<UnauthorizedAccessException>(() => user.EnsureNotBlocked(abonent.AbonentGuid));
			Assert.Throws<UnauthorizedAccessException>(() => user.EnsureNotBlockedDocflowMember(participant.MemberGuid));
			Assert.Throws<UnauthorizedAccessException>(() => user.EnsureHasRight(abonent.AbonentGuid, RightOption.Sign));
		}

		[Fact]
		public void UserContext_AdministratorNeedsApprovalStart()
		{
			var (admin, participant, abonent) = SignIn(RightOption.UserManagement);

			// Sign and Accept above work without DateStart. A UserManagement role is not approved
			// until DateStart is set.
			Assert.False(admin.IsApproved(abonent.AbonentGuid));
			Assert.Throws<UnauthorizedAccessException>(() => admin.EnsureHasRight(abonent.AbonentGuid, RightOption.UserManagement));

			participant.DateStart = DateTime.UtcNow;
			admin.EnsureHasRight(abonent.AbonentGuid, RightOption.UserManagement);
		}

		[Fact]
		public void SessionContext_ForProductAndOfficeSessions()
		{
			var member = new DocflowMember(Guid.NewGuid(), Guid.NewGuid(), "2AE", Guid.NewGuid());
			var product = DorterioApiSession.CreateAuthorizeProduct(Guid.NewGuid(), member.MemberGuid, null, Guid.NewGuid(), TimeSpan.FromHours(2));
			product.DocflowMember = member;
			var productContext = new SessionContext(product);
			Assert.Equal(AuthorizationType.Product, productContext.AuthorizationType);
			productContext.EnsureAuthorized();

			// A negative lifetime gives a session that has already expired.
			var officeContext = new SessionContext(DorterioApiSession.CreateAuthorizeOffice(Guid.NewGuid(), Guid.NewGuid(), null, TimeSpan.FromMinutes(-1)));
			Assert.Equal(AuthorizationType.Office, officeContext.AuthorizationType);
			Assert.Contains("истекла", Assert.Throws<UnauthorizedAccessException>(() => officeContext.EnsureAuthorized()).Message);

			// A session created neither as product nor as office cannot be wrapped.
			Assert.Throws<InvalidOperationException>(() => new SessionContext(new DorterioApiSession()));
			Assert.Throws<UnauthorizedAccessException>(() => new SessionContext().EnsureAuthorized());
		}
	}
}
