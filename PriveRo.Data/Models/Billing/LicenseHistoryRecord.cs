/*
 * Record of a license purchase by an abonent. It holds the license, the purchase date, optional
 * start and end dates, a bill number, an optional attached file and a vendor flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Identity;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Data.Models.Billing
{
	public class LicenseHistoryRecord
	{
		[Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid LicenseHistoryGuid { get; set; }

		[ForeignKey("License")]
		public Guid LicenseGuid { get; set; }

		[ForeignKey("Abonent")]
		public Guid AbonentGuid { get; set; }

		/// <summary>
		/// Optional link, so a purchase record can exist with no file attached.
		/// </summary>
		[ForeignKey("File")]
		public Guid? FileGuid { get; set; }

		public DateTime PurchaseDate { get; set; }

		public DateTime? StartDate { get; set; }

		public DateTime? EndDate { get; set; }

		/// <summary>
		/// New records start as Pending unless the creator sets another state.
		/// </summary>
		public PurchaseStatusOption State { get; set; } = PurchaseStatusOption.Pending;

		[MaxLength(14)]
		public string BillNumber { get; set; }

		public bool FromVendor { get; set; }

		public string WarrantName { get; set; }

		public virtual Abonent Abonent { get; set; }
		public virtual License License { get; set; }
		public virtual File File { get; set; }
	}
}
