/*
 * Address entity with its own Guid key, assigned in code, and the automatic creation and
 * modification dates from the tracking interface. Besides holding the address parts, it builds two
 * display strings by appending each non-empty part with its own prefix or suffix. It also compares
 * two addresses part by part, ignoring keys and dates.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Track;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Models.BaseTypes
{
	public class Address : ITrackableDbEntity
	{
		#region Properties

		/// <summary>
        /// Дата создания сущности. Заполняется автоматически
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Дата модификации сущности. Заполняется автоматически
        /// </summary>
        public DateTime? ModificationDate { get; set; }

		/// <summary>
		/// The database does not generate this key, so both constructors assign a new Guid before
		/// the entity is saved.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid AddressGuid { get; set; }

		public Int32? RegistratorId { get; set; }

		[MaxLength(100)]
		public string District { get; set; }

		[MaxLength(3)]
		public string RegionCode { get; set; }

		/// <summary>
		/// Регион
		/// </summary>
		[MaxLength(100)]
		public string Region { get; set; }

		[MaxLength(100)]
		public string City { get; set; }

		[MaxLength(128)]
		public string Locality { get; set; }

		[MaxLength(200)]
		public string Street { get; set; }

		[MaxLength(100)]
		public string House { get; set; }

		[MaxLength(100)]
		public string Building { get; set; }

		[MaxLength(100)]
		public string Flat { get; set; }

		[MaxLength(10)]
		public string PostIndex { get; set; }

		[MaxLength(50)]
		public string KLADR { get; set; }

		#endregion

		#region Ctor

		public Address()
		{
			AddressGuid = Guid.NewGuid();
		}

		/// <summary>
		/// Fills only six parts; District, Locality, Building, Flat and KLADR stay null until set.
		/// </summary>
		public Address(string regionCode, string region, string city, string street, string house, string postIndex)
		{
			AddressGuid = Guid.NewGuid();
			RegionCode = regionCode;
			Region = region;
			City = city;
			Street = street;
			House = house;
			PostIndex = postIndex;
		}

		#endregion

		/// <summary>
		/// Builds a short street address: City first, then street, house and flat, each with a
		/// leading comma and a Russian abbreviation, skipping parts for which IsEmpty() is true.
		/// Example: City "Tver", Street "Lenina", House "5" and an empty Flat give "Tver,
		/// ул.Lenina, д.5".
		/// </summary>
		public override String ToString()
		{
			string result = String.Empty;
			result += !City.IsEmpty() ? City : String.Empty;
			result += !Street.IsEmpty() ? String.Format(", ул.{0}", Street) : String.Empty;
			result += !House.IsEmpty() ? String.Format(", д.{0}", House) : String.Empty;
			result += !Flat.IsEmpty() ? String.Format(", кв.{0}", Flat) : String.Empty;
			return result;
		}

		/// <summary>
		/// Builds the fuller bill form in the order region, city, district, locality, street,
		/// house, building, flat. City and street get a trailing marker, house and building a
		/// leading word, and flat is added bare. Example: Region "R", City "Tver", Street "Lenina",
		/// House "5", Flat "12" give "R, Tver г, Lenina ул, дом 5, 12".
		/// </summary>
		public string ToStringForBill()
		{
			string result = String.Empty;
			result += !Region.IsEmpty() ? $"{Region}" : String.Empty;
			result += !City.IsEmpty() ? $", {City} г" : String.Empty;
			result += !District.IsEmpty() ? $", {District}" : String.Empty;
			result += !Locality.IsEmpty() ? $", {Locality}" : String.Empty;
			result += !Street.IsEmpty() ? $", {Street} ул" : String.Empty;
			result += !House.IsEmpty() ? $", дом {House}" : String.Empty;
			result += !Building.IsEmpty() ? $", корпус {Building}" : String.Empty;
			result += !Flat.IsEmpty() ? $", {Flat}" : String.Empty;
			return result;
		}

		/// <summary>
		/// Returns false for null. Otherwise it is true only when all eleven text parts match by
		/// ordinary case-sensitive string equality, with two nulls counting as equal. AddressGuid,
		/// RegistratorId and the tracking dates are ignored, so two separately stored rows can
		/// compare equal.
		/// </summary>
		public bool IsEqual(Address address)
		{
			if(address == null)
				return false;
			return
				RegionCode  == address.RegionCode &&
				District == address.District &&
				City == address.City &&
				Locality  == address.Locality  &&
				Street == address.Street &&
				House == address.House &&
				Building == address.Building &&
				Flat == address.Flat &&
				Region == address.Region &&
				PostIndex == address.PostIndex &&
				KLADR == address.KLADR;
		}
	}
}
