/*
 * Person entity with a Guid key assigned in code, tracking dates, and links to gender, profile
 * image, passport, certificates, user account and participations. The three name parts are stored
 * through private backing fields. Every assignment, including one from the constructor, is
 * therefore trimmed before it is stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Track;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Models.BaseTypes
{
	public class Person : ITrackableDbEntity
	{
		/// <summary>
		/// Backing fields for the trimmed name parts. Assign through the properties rather than
		/// these fields so that values stay trimmed.
		/// </summary>
		private string _surname;
		private string _name;
		private string _patronymic;

		#region Properties

        /// <summary>
        /// Дата создания сущности. Заполняется автоматически
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Дата модификации сущности. Заполняется автоматически
        /// </summary>
        public DateTime? ModificationDate { get; set; }

		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid PersonGuid { get; set; }

		public long? RegistratorId { get; set; }

		/// <summary>
		/// The enum value itself serves as the foreign key and matches the key of a Gender row.
		/// </summary>
		[ForeignKey("Gender")]
		public GenderOption GenderId { get; set; }

		[ForeignKey("ProfileImage")]
		public Guid? ProfileImageGuid { get; set; }

		[ForeignKey("Passport")]
		public Guid? PassportGuid { get; set; }

		[Required]
		[MaxLength(50)]
		public string Surname
		{
			get { return _surname; }
			// Values for which IsEmpty() is true are stored as given. Others lose leading and
			// trailing whitespace, so " Ivanov " is stored as "Ivanov".
			set { _surname = value.IsEmpty() ? value : value.Trim(); }
		}

		[Required]
		[MaxLength(50)]
		public string Name
		{
			get { return _name; }
			set { _name = value.IsEmpty() ? value : value.Trim(); }
		}

		[MaxLength(50)]
		public string Patronymic
		{
			get { return _patronymic; }
			set { _patronymic = value.IsEmpty() ? value : value.Trim(); }
		}
		
		/// <summary>
		/// Because MinLength and MaxLength are equal, validation accepts exactly 14 characters when
		/// a value is present.
		/// </summary>
		[MaxLength(14)]
		[MinLength(14)]
		public string Snils { get; set; }

		[Required]
		[MaxLength(20)]
		public string Phone { get; set; }

		public DateTime? BirthDate { get; set; }

		public virtual File ProfileImage { get; set; }

		public virtual Gender Gender { get; set; }

		public virtual ICollection<Certificate> Certificates { get; set; }

		public virtual Passport Passport { get; set; }

		[InverseProperty("Person")]
		public virtual User User { get; set; }

		public virtual ICollection<Participant> AsParticipant { get; set; }

		#endregion

		public Person()
		{
		}

		/// <summary>
		/// The lastname and firstname parameters fill Surname and Name and pass through the
		/// setters, so they are trimmed. A new key is generated here.
		/// </summary>
		public Person(long? registratorId, GenderOption genderId, string lastname, string firstname, 
			string patronymic, string snils, string phone)
		{
			PersonGuid = Guid.NewGuid();
			RegistratorId = registratorId;
			GenderId = genderId;
			Surname = lastname;
			Name = firstname;
			Patronymic = patronymic;
			Snils = snils;
			Phone = phone;
		}
	}
}
