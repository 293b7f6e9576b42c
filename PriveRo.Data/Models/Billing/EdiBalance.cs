/*
 * Per-abonent counter row holding available and pending counts. It is keyed by a Guid supplied in
 * code and linked to Abonent through AbonentGuid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models.Billing
{
	public class EdiBalance
	{
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid BalanceGuid { get; set; }
		[ForeignKey("Abonent")]
		public Guid AbonentGuid { get; set; }
		public int AvailableCount { get; set; }
		public int PendingCount { get; set; }

		public virtual Abonent Abonent { get; set; }
	}
}
