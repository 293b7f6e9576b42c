/*
 * Plain pair of an abonent key and an optional end date, with no mapping attributes.
 */
using System;

namespace PriveRo.Data.Models.Billing
{
	public class LastActiveLicenseResultModel
	{
		public Guid AbonentGuid { get; set; }
		public DateTime? EndDate { get; set; }
	}
}
