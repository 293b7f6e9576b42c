/*
 * Row shape mapped to ParticipantsWithCertificateView. It holds a participant and member with name
 * parts, a RightOption value, and flags for certificate presence and lock state.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Docflow
{
	[Table("ParticipantsWithCertificateView")]
	public class ParticipantsWithCertificateView
	{
		public Guid MemberGuid { get; set; }
		public Guid ParticipantGuid { get; set; }
		public string Name { get; set; }
		public string Surname { get; set; }
		public string Patronymic { get; set; }
		public RightOption Right { get; set; }
		public bool HasCertificate { get; set; }
		public bool IsLocked { get; set; }
	}
}
