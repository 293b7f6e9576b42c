/*
 * Database entity that holds contractor data in a JSON-typed column, with separate length-limited
 * Inn, Kpp and Name columns, an owner identifier and an optional source member. The key is
 * generated in the parameterless constructor rather than by the database, and the two-argument
 * constructor chains to it so that every new instance gets a fresh Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Track;
using Newtonsoft.Json.Linq;

namespace PriveRo.Data.Models
{
	public class EditorContractor : ITrackableDbEntity
	{
		#region Свойства

		/// <summary> Идентификатор записи </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid EditorContractorGuid { get; set; }

		/// <summary> XML контрагент </summary>
		[Column(TypeName = "json")]
		[Required]
		public string Data { get; set; }
		
		/// <summary>
		/// Has no ForeignKey attribute, unlike SourceMemberGuid, so no navigation property is tied
		/// to it.
		/// </summary>
		public Guid OwnerGuid { get; set; }
		[ForeignKey("SourceMember")]
		public Guid? SourceMemberGuid { get; set; }

		[ForeignKey("Type")]
		public EntityTypeOption TypeId { get; set; }

		[StringLength(12)]
		public string Inn { get; set; }
		
		[StringLength(9)]
		public string Kpp { get; set; }
		
		[StringLength(255)]
		public string Name { get; set; }
		

		#endregion

		#region Навигационный свойства

		public virtual DocflowMember SourceMember { get; set; }
		public virtual EntityType Type { get; set; }

		#endregion

		public EditorContractor()
		{
			EditorContractorGuid = Guid.NewGuid();
		}

		public EditorContractor(Guid ownerGuid, string data)
			: this()
		{
			OwnerGuid = ownerGuid;
			Data = data;
		}
		/// <summary>
		/// No constructor sets these timestamps, so they stay null until assigned.
		/// </summary>
		public DateTime? CreationDate { get; set; }
		public DateTime? ModificationDate { get; set; }
	}
}
