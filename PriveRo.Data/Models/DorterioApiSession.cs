/*
 * Represents an API session with a fixed lifetime. The main constructor stamps StartDate with the
 * current UTC time and sets EndDate to StartDate plus the lifetime. The caller supplies the
 * session key, which the database does not generate. Two factory methods build an office-bound
 * kind and a member-bound kind, and each passes null for the other kind's identifiers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models
{
	public class DorterioApiSession
	{
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid SessionGuid { get; set; }

		[ForeignKey(nameof(DocflowMember))]
		public Guid? MemberGuid { get; set; }

		[ForeignKey(nameof(Certificate))]
		public Guid? CertificateGuid { get; set; }
		
		[ForeignKey(nameof(Office))]
		public Guid? OfficeGuid { get; set; }

		[ForeignKey(nameof(Participant))]
		public Guid? ParticipantGuid { get; set; }
		
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }

		public virtual DocflowMember DocflowMember { get; set; }
		public virtual Certificate Certificate { get; set; }
		public virtual Office Office { get; set; }
		public virtual Participant Participant { get; set; }

		public DorterioApiSession()
		{
			
		}

		public DorterioApiSession(Guid sessionGuid, Guid? memberGuid, Guid? officeGuid, Guid? certificateGuid, Guid? participantGuid, TimeSpan lifeTime)
		{
			SessionGuid = sessionGuid;
			MemberGuid = memberGuid;
			OfficeGuid = officeGuid;
			StartDate = DateTime.UtcNow;
			// Reads the StartDate set just above, so it must stay after that line; for example,
			// 10:00 UTC plus a 30-minute lifetime gives 10:30 UTC.
			EndDate = StartDate.Add(lifeTime);
			CertificateGuid = certificateGuid;
			ParticipantGuid = participantGuid;
		}

		public static DorterioApiSession CreateAuthorizeOffice(Guid sessionGuid, Guid officeGuid, Guid? certificateGuid, TimeSpan lifeTime)
		{
			return new DorterioApiSession(sessionGuid, null, officeGuid, certificateGuid, null, lifeTime);
		}

		/// <summary>
		/// Member-bound session; the office identifier is always null here.
		/// </summary>
		public static DorterioApiSession CreateAuthorizeProduct(Guid sessionGuid, Guid memberGuid, Guid? certificateGuid, Guid? participantGuid, TimeSpan lifeTime)
		{
			return new DorterioApiSession(sessionGuid, memberGuid, null, certificateGuid, participantGuid, lifeTime);
		}
	}
}
