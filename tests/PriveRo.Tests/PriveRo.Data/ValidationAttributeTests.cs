using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PriveRo.Data.Info;
using PriveRo.Data.Attributes;
using Xunit;

namespace PriveRo.Tests.Data
{
	public class ValidationAttributeTests
	{
		/// <summary>
		/// Each invalid INN, OGRN and SNILS row differs from a valid one only in its check digit,
		/// except the length cases.
		/// </summary>
		[Theory]
		[InlineData("Inn", "7707083893", true)]
		[InlineData("Inn", "500100732259", true)]
		[InlineData("Inn", "7707083894", false)]
		[InlineData("Inn", "500100732258", false)]
		[InlineData("Inn", "77070838", false)]
		[InlineData("Kpp", "773601001", true)]
		[InlineData("Kpp", "7736AB001", true)]
		[InlineData("Kpp", "77360100", false)]
		[InlineData("Ogrn", "1027700132195", true)]
		[InlineData("Ogrn", "1027700132196", false)]
		[InlineData("Ogrn", "304500116000157", true)]
		[InlineData("Ogrn", "30450011600015", false)]
		[InlineData("Ogrn", "3045001160001577", false)]
		[InlineData("Ogrn", "30450011600015700000000", false)]
		[InlineData("Snils", "112-233-445 95", true)]
		[InlineData("Snils", "112-233-445 96", false)]
		[InlineData("Snils", "11223344595", false)]
		[InlineData("Snils", "", false)]
		[InlineData("Phone", "+79161234567", true)]
		[InlineData("Phone", "+19161234567", false)]
		[InlineData("Login", "ivan.petrov_1", true)]
		[InlineData("Login", "1ivan", false)]
		[InlineData("Password", "Passw0rd!", true)]
		[InlineData("Password", "password1", false)]
		[InlineData("Password", "Pa1", false)]
		[InlineData("PostIndex", "248000", true)]
		[InlineData("PostIndex", "1250091", false)]
		[InlineData("PersonalAccount", "5512345678", true)]
		[InlineData("PersonalAccount", "4412345678", false)]
		public void Attribute_AcceptsOnlyWellFormedValues(string kind, string value, bool valid)
		{
			ValidationAttribute attribute = kind switch
			{
				"Inn" => new InnAttribute(),
				"Kpp" => new KppAttribute(),
				"Ogrn" => new OgrnAttribute(),
				"Snils" => new SnilsAttribute(),
				"Phone" => new PriveRo.Data.Attributes.PhoneAttribute(),
				"Login" => new LoginAttribute(),
				"Password" => new PasswordAttribute(),
				"PostIndex" => new PostIndexAttribute(),
				_ => new PersonalAccountAttribute()
			};
			var result = attribute.GetValidationResult(value, new ValidationContext(new object()));
			Assert.Equal(valid, result == ValidationResult.Success);
		}

		[Fact]
		public void PastDate_BirthDateMayBeTodayButNotLater()
		{
			var results = new List<ValidationResult>();
			bool Check(DateTime? date) => Validator.TryValidateProperty(date,
				new ValidationContext(new PersonalInfoModel()) { MemberName = nameof(PersonalInfoModel.BirthDate) }, results);

			// On BirthDate, today and null pass and tomorrow fails. The message names the field.
			Assert.True(Check(DateTime.Today));
			Assert.True(Check(null));
			Assert.False(Check(DateTime.Today.AddDays(1)));
			Assert.Contains("Дата рождения", results[0].ErrorMessage);
			// Used on its own, PastDateAttribute rejects today. GetValidationResult returns null
			// only on success.
			Assert.NotNull(new PastDateAttribute().GetValidationResult(DateTime.Today, new ValidationContext(new object())));
		}
	}
}
