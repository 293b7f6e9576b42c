/*
 * License catalogue entry with a type, a two-character code, a limit, a period, price and VAT
 * values, an optional switch-off date, a visibility flag and the groups it belongs to. Its key is
 * assigned in code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace PriveRo.Data.Models.Billing
{
	public class License
	{
		[Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid LicenseGuid { get; set; }

		/// <summary>
		/// The enum type comes from PriveRo.Data.Enums, which this file does not import.
		/// </summary>
		public PriveRo.Data.Enums.LicenseTypeOption Type { get; set; }

		public string Name { get; set; }

		[MaxLength(2)]
		public string Code { get; set; }

		public uint Limit { get; set; }

		public uint Period { get; set; }

		public double Price { get; set; }

		public double Nds { get; set; }

		public DateTime? DateOff { get; set; }

		/// <summary>
		/// Newtonsoft.Json writes and reads this under the name limitTypeId instead of LimitType.
		/// </summary>
		[JsonProperty("limitTypeId")]
		public LicenseLimitTypeOption LimitType { get; set; }

		public virtual ICollection<LicenseGroup> LicenseGroups { get; set; }

		public bool IsVisible { get; set; }

	}
}
