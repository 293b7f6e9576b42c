/*
 * Groups a docflow member key, a participant key and a license key into one object, with no
 * mapping attributes.
 */
using System;

namespace PriveRo.Data.Models.Billing
{
	public class LicenseProlongationModel
	{
		public Guid DocflowMemberGuid { get; set; }
		public Guid ParticipantGuid { get; set; }
		public Guid LicenseGuid { get; set; }
	}
}
