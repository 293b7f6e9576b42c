using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using PriveRo.Data.Helpers;
using PriveRo.Data.Info;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Track;
using Xunit;

namespace PriveRo.Tests.Data
{
	public class HelperTests
	{
		[Fact]
		public void JsonHelpers_ToJson_ShapesEntities()
		{
			var role = new Role { RoleGuid = Guid.NewGuid(), Name = "Подписант", Rights = new List<Permission>() };
			role.Rights.Add(new Permission(role.RoleGuid, RightOption.Sign));
			var json = JObject.FromObject(role.ToJson());
			Assert.Equal("Подписант", (string)json["name"]);
			// Rights are serialised as the enum's integer values.
			Assert.Equal(new[] { (int)RightOption.Sign }, json["rights"].Select(r => (int)r));

			var bank = new Bank { Name = "ПАО СБЕРБАНК", Bic = "044525225", RegionId = 2, Region = new Region(2, "г. Москва", "77", "45") };
			Assert.Equal("г. Москва", (string)JObject.FromObject(bank.ToJson())["region"]);

			var owner = new DocflowMember(Guid.NewGuid(), Guid.NewGuid(), "2AE", Guid.NewGuid())
				{ Abonent = new Abonent("ООО Ромашка", "Ромашка", "7707083893", "773601001", null, null, null, null) };
			var record = new AddressBookRecord(owner.MemberGuid, Guid.NewGuid(), 7) { Owner = owner };
			var recordJson = JObject.FromObject(record.ToJson());
			Assert.Equal("7707083893", (string)recordJson["owner"]["inn"]);
			// With Contractor not loaded, its inn becomes JSON null rather than throwing, and a
			// missing message becomes "".
			Assert.Equal(JTokenType.Null, recordJson["contractor"]["inn"].Type);
			Assert.Equal("", (string)recordJson["message"]);
			// приглашение по email: контрагента ещё нет
			Assert.Equal(JTokenType.Null, JObject.FromObject(record.ToJson(owner.GlobalId))["contractor"]["inn"].Type);
		}

		[Fact]
		public void InfoModels_TakePersonOfParticipantWithoutUser()
		{
			var person = new Person(null, GenderOption.Male, "Петров", "Иван", "Сергеевич", "11223344595", "+79161234567");
			var participant = new Participant(person.PersonGuid, Guid.NewGuid(), Guid.NewGuid())
				{ Person = person, Role = new Role { Name = "Подписант", Rights = new List<Permission>() } };
			var abonent = new Abonent("ООО Ромашка", "Ромашка", "7707083893", "773601001", null, null, null, null);

			// The participant has no User, so personal data comes from Person and the email stays
			// null.
			var model = new ProlongationRequestModel(null, abonent, participant, null, null, new TaxAuthority("7736", "ИФНС № 36", "ИФНС 36", "7736000000", "773601001"));
			Assert.Equal("Петров", model.PersonalInfo.Surname);
			Assert.Null(model.PersonalInfo.Email);
			Assert.Equal(person.PersonGuid, new ChangeRequestMembersModel(participant, null, null).PersonalInfo.PersonGuid);
		}

		[Fact]
		public void XmlHelper_ToXml_EscapesContractFields()
		{
			var contract = new Contract(new DateTime(2024, 3, 1), "Д-1/24", "Поставка <товаров> & услуг", 1000.50m, "20", true)
				{ Docflow = new Docflow { OwnerGuid = Guid.NewGuid(), RecipientGuid = Guid.NewGuid() } };

			// Parsing the output back and getting the original text shows that <, > and & are
			// escaped.
			var root = XDocument.Parse(contract.ToXml()).Root;
			Assert.Equal("Поставка <товаров> & услуг", root.Element("ПредметДоговора").Value);
			Assert.Equal("Аванс", root.Element("УсловияОплаты").Value);
			Assert.Equal(contract.Docflow.RecipientGuid.ToString(), root.Element("Получатель").Value);
			// Prepaid true gives "Аванс"; null gives the "unknown" wording.
			contract.Prepaid = null;
			Assert.Equal("Форма оплаты неизвестна", XDocument.Parse(contract.ToXml()).Root.Element("УсловияОплаты").Value);
		}

		[Fact]
		public void EntityTracker_MarksAddedUpdatedDeletedUnchanged()
		{
			var original = new[] { (Id: 1, Name: "Бухгалтерия"), (Id: 2, Name: "Склад"), (Id: 3, Name: "Касса") };
			var modified = new[] { (Id: 1, Name: "Бухгалтерия"), (Id: 2, Name: "Склад №2"), (Id: 4, Name: "Офис") };

			// The new list comes first and the original second. Keys missing from the new list
			// come back Deleted, keys missing from the original come back Added: here 3 is Deleted
			// and 4 is Added.
			var tracked = EntityTracker.GetTrackedList(modified, original, d => d.Id);

			Assert.Equal(new[] { (1, TrackingState.NotChanged), (2, TrackingState.Modified), (3, TrackingState.Deleted), (4, TrackingState.Added) },
				tracked.Select(t => (t.Key, t.State)));
			// A Modified entry carries the entity from the new list.
			Assert.Equal("Склад №2", tracked[1].Entity.Name);
			// With an empty original list, everything is Added.
			Assert.Equal(TrackingState.Added, Assert.Single(EntityTracker.GetTrackedList(new[] { "a" }, new string[0], s => s)).State);
		}
	}
}
