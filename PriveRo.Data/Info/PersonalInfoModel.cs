/*
 * Holds a person's editable details under data-annotation rules, and can be filled from a Person
 * entity plus an email. The name setters trim surrounding whitespace on assignment, so validation
 * sees the trimmed text.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;
using PriveRo.Utils.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
	public class PersonalInfoModel
	{
		public PersonalInfoModel()
		{
		}
		/// <summary>
		/// person must not be null. AvatarGuid is not copied and stays null.
		/// </summary>
		public PersonalInfoModel(string email, Person person)
		{
			PersonGuid = person.PersonGuid;
			Email = email;
			Name = person.Name;
			Surname = person.Surname;
			Patronymic = person.Patronymic;
			Phone = person.Phone;
			Gender = person.GenderId;
			BirthDate = person.BirthDate;
			Snils = person.Snils;
		}

		private string _name;
		/// <summary>
		/// StringLength allows 64 characters, but the pattern caps the value at 40 characters of
		/// Cyrillic letters, digits, spaces and a few punctuation marks, so the pattern is the
		/// tighter bound. Latin letters fail it.
		/// </summary>
		[StringLength(64)]
		[RegularExpression(@"^[а-яёА-ЯЁ \d',_«»\-\.\/]{1,40}$", ErrorMessage = "Имя не соответствует формату, проверьте раскладку")]
		[Required]
		public string Name
		{
			get { return _name; }
			// Values that IsEmpty accepts are stored as given; others are trimmed, so " Иван "
			// becomes "Иван".
			set { _name = value.IsEmpty() ? value : value.Trim(); }
		}

		private string _surname;
		[StringLength(64)]
		[RegularExpression(@"^[а-яёА-ЯЁ \d',_«»\-\.\/]{1,40}$", ErrorMessage = "Фамилия не соответствует формату, проверьте раскладку")]
		[Required]
		public string Surname
		{
			get { return _surname; }
			set { _surname = value.IsEmpty() ? value : value.Trim(); }
		}

		private string _patronymic;
		[StringLength(64)]
		[RegularExpression(@"^[а-яёА-ЯЁ \d',_«»\-\.\/]{1,40}$", ErrorMessage = "Отчество не соответствует формату, проверьте раскладку")]
		public string Patronymic
		{
			get { return _patronymic; }
			// Unlike Name and Surname, Patronymic has no Required attribute and may be left empty.
			set { _patronymic = value.IsEmpty() ? value : value.Trim(); }
		}

		[EmailAddress(ErrorMessage = "Email не соответствует формату")]
		[Required]
		public string Email { get; set; }

		[Attributes.Phone]
		[Required]
		public string Phone { get; set; }

		[ValidEnumValue]
		public GenderOption Gender { get; set; }

		public Guid? AvatarGuid { get; set; }

		[Display(Name = "Дата рождения")]
		[PastDate(canBeCurrent: true)]
		public DateTime? BirthDate { get; set; }

		[Snils]
		public string Snils { get; set; }

		public Guid PersonGuid { get; set; }
	}
}
