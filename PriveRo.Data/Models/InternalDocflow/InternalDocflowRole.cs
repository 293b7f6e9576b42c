/*
 * Links one participant to one internal docflow under a role type. The caller must set the RoleId
 * key, because the database does not generate it and the constructor leaves it empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models.InternalDocflow
{
	public class InternalDocflowRole
	{
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid RoleId { get; set; }
		[ForeignKey("InternalDocflow")]
		public Guid DocflowGuid { get; set; }
		[ForeignKey("RoleType")]
		public EdiRoleTypeOption RoleTypeId { get; set; }
		[ForeignKey("Participant")]
		public Guid ParticipantId { get; set; }

		public virtual InternalDocflowRoleType RoleType { get; set; }
		public virtual Participant Participant { get; set; }
		public virtual InternalDocflow InternalDocflow { get; set; }

		public InternalDocflowRole()
		{
		}
	}
}
