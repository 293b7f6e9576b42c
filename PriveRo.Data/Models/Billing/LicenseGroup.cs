/*
 * Each row ties one license, through LicenseGuid, to one LicenseGroupOption value.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Billing
{
	public class LicenseGroup
	{
		[ForeignKey("License")]
		public Guid LicenseGuid { get; set; }

		public LicenseGroupOption Group { get; set; }

		public virtual License License { get; set; }
	}
}
