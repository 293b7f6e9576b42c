using System;
using System.Collections.Generic;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Enums;
using PriveRo.Utils.Extensions;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Абонент документооборота.
	/// </summary>
	public class Abonent
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса Abonent.
		/// </summary>
		public Abonent()
		{
			// Creates only the key, an empty Offices set and a UTC creation date. The other
			// collections stay null, and TypeId and EntityTypeId keep their enum defaults.
			AbonentGuid = Guid.NewGuid();
			Offices = new HashSet<Office>();
			CreationDate = DateTime.UtcNow;
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса Abonent.
		/// </summary>
		/// <param name="fullName">The full name.</param>
		/// <param name="shortName">The short name.</param>
		/// <param name="inn">The inn.</param>
		/// <param name="kpp">The KPP.</param>
		/// <param name="ogrn">The ogrn.</param>
		/// <param name="pfr">The PF.</param>
		/// <param name="fss">The fss.</param>
		/// <param name="legalAddressGuid">The legal address GUID.</param>
		public Abonent(string fullName, string shortName, string inn, string kpp, string ogrn, string pfr, string fss,
			Guid? legalAddressGuid)
		{
			// Unlike the parameterless constructor, this one does not create Offices, so it stays
			// null.
			AbonentGuid = Guid.NewGuid();
			TypeId = AbonentTypeOption.Abonent;
			// inn must not be null. A length equal to Constants.IP_INN_LENGTH gives
			// IndividualEntrepreneur, and any other length gives Juridical.
			EntityTypeId = inn.Length == Constants.IP_INN_LENGTH ? EntityTypeOption.IndividualEntrepreneur : EntityTypeOption.Juridical;
			FullName = fullName;
			ShortName = shortName;
			Inn = inn;
			// Kpp is passed through GetNotEmptyString, while the other codes are stored exactly as
			// given.
			Kpp = kpp.GetNotEmptyString();
			Ogrn = ogrn;
			RegNumPfr = pfr;
			RegNumFss = fss;
			LegalAddressGuid = legalAddressGuid;
			// Both flags are set explicitly, so a new abonent is never first-rate or a test
			// abonent.
			IsFirstRate = false;
			IsTest = false;
			CreationDate = DateTime.UtcNow;
		}

		#endregion

		#region Поля

		/// <summary>
		/// Уникальный идентификатор обонента
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public Guid AbonentGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Address (Фактический адрес)
		/// </summary>
		[ForeignKey("ActualAddress")]
		public Guid? ActualAddressGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Address (Юридический адрес)
		/// </summary>
		[ForeignKey("LegalAddress")]
		public Guid? LegalAddressGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность OrganizationType
		/// </summary>
		[ForeignKey("OrganizationType")]
		public AbonentTypeOption TypeId { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Person (руководитель организации)
		/// </summary>
		[ForeignKey("Director")]
		public Guid? DirectorGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Person (главный бухгалтер)
		/// </summary>
		[ForeignKey("ChiefAccountant")]
		public Guid? ChiefAccountantGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность EntityType
		/// </summary>
		[ForeignKey("EntityType")]
		public EntityTypeOption EntityTypeId { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность File
		/// </summary>
		[ForeignKey("LogoFile")]
		public Guid? LogoFileGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Bank
		/// </summary>
		[ForeignKey("Bank")]
		public Guid? BankGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность TaxAuthority
		/// </summary>
		[ForeignKey("TaxAuthority")]
		public Guid? TaxAuthorityGuid { get; set; }

		/// <summary>
		/// Полное название
		/// </summary>
		[MaxLength(400)]
		public string FullName { get; set; }

		/// <summary>
		/// Сокращенное название
		/// </summary>
		[MaxLength(400), Required]
		public string ShortName { get; set; }

		/// <summary>
		/// Required, 10 to 12 characters. The constructor chooses EntityTypeId from this length, so
		/// changing the allowed range affects that choice.
		/// </summary>
		[MaxLength(12), MinLength(10), Required]
		public string Inn { get; set; }

		/// <summary>
		/// Exactly 9 characters when present. Null passes MinLength and MaxLength validation, so
		/// Kpp remains optional.
		/// </summary>
		[MaxLength(9), MinLength(9)]
		public string Kpp { get; set; }

		/// <summary>
		/// 13 to 15 characters when present; null is allowed.
		/// </summary>
		[MaxLength(15), MinLength(13)]
		public string Ogrn { get; set; }

		[MaxLength(20)]
		public string Phone { get; set; }

		/// <summary>
		/// EmailAddress is checked only during validation, and a null value passes.
		/// </summary>
		[MaxLength(120), EmailAddress]
		public string Email { get; set; }

		[MaxLength(255)]
		public string ActivityInfo { get; set; }

		/// <summary>
		/// RegNumPfr and RegNumFss carry no length limit, unlike the other registration codes.
		/// </summary>
		public string RegNumPfr { get; set; }

		public string RegNumFss { get; set; }

		public bool IsFirstRate { get; set; }

		public bool IsTest { get; set; }

		[MaxLength(20)]
		public string PaymentAccount { get; set; }

		[MaxLength(10), MinLength(8)]
		public string Okpo { get; set; }

		[MaxLength(11)]
		public string Oktmo { get; set; }

		[MaxLength(11)]
		public string Okato { get; set; }

		[MaxLength(6), MinLength(2)]
		public string Okved { get; set; }

		/// <summary>
		/// Exactly 2 characters when present.
		/// </summary>
		[MaxLength(2), MinLength(2)]
		public string Okfs { get; set; }

		[MaxLength(9), MinLength(2)]
		public string Okpd { get; set; }

		[MaxLength(5), MinLength(2)]
		public string Okopf { get; set; }

		[MaxLength(10)]
		public string AccountEdi { get; set; }

		/// <summary>
		/// Not set by either constructor, so it holds the enum default until assigned.
		/// </summary>
		public LicenseGroupOption LicenseGroup { get; set; }

		/// <summary>
		/// Both constructors set this in UTC.
		/// </summary>
		public DateTime CreationDate { get; set; }

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на сущность Person (руководитель организации)
		/// </summary>
		public virtual Person Director { get; set; }

		/// <summary>
		/// Ссылка на сущность Person (главный бухгалтер)
		/// </summary>
		public virtual Person ChiefAccountant { get; set; }

		/// <summary>
		/// Ссылка на сущность File
		/// </summary>
		public virtual File LogoFile { get; set; }

		/// <summary>
		/// Ссылка на сущность OrganizationType
		/// </summary>
		public virtual AbonentType OrganizationType { get; set; }

		/// <summary>
		/// Ссылка на сущность Address (Юридический адрес)
		/// </summary>
		public virtual Address LegalAddress { get; set; }

		/// <summary>
		/// Ссылка на сущность Address (Фактический адрес)
		/// </summary>
		public virtual Address ActualAddress { get; set; }

		/// <summary>
		/// Ссылка на сущность EntityType
		/// </summary>
		public virtual EntityType EntityType { get; set; }

		/// <summary>
		/// Ссылка на сущность Bank
		/// </summary>
		public virtual Bank Bank { get; set; }

		/// <summary>
		/// Ссылка на сущность TaxAuthority
		/// </summary>
		public virtual TaxAuthority TaxAuthority { get; set; }

		/// <summary>
		/// Ссылка на сущность EdiBalance
		/// </summary>
		public virtual EdiBalance EdiBalance { get; set; }

		/// <summary>
		/// Ссылка на сущность LicenseHistoryRecords
		/// </summary>
		public virtual ICollection<LicenseHistoryRecord> LicenseHistory { get; set; }

		/// <summary>
		/// Ссылка на сущность DocflowMember
		/// </summary>
		public virtual ICollection<DocflowMember> DocflowMembers { get; set; }

		/// <summary>
		/// Ссылка на сущность Department
		/// </summary>
		public virtual ICollection<Department> Departments { get; set; }

		/// <summary>
		/// Ссылка на сущность Office
		/// </summary>
		public virtual ICollection<Office> Offices { get; set; }

		/// <summary>
		/// Ссылка на сущность Role
		/// </summary>
		[ForeignKey(nameof(Role.AbonentGuid))]
		public virtual ICollection<Role> Roles { get; set; }

		#endregion
	}
}
