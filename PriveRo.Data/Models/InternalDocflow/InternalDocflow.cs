/*
 * Database entity for the internal processing of a docflow. Its primary key is also the foreign
 * key to the Docflow row, so each docflow has at most one such record. It holds a state, an
 * optional responsible participant and a watcher scope, and links to collections of stages, roles
 * and steps. The constructor that takes an identifier starts the record in the New state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Track;

namespace PriveRo.Data.Models.InternalDocflow
{
	public class InternalDocflow : ITrackableDbEntity
	{
		public DateTime? CreationDate { get; set; }

		public DateTime? ModificationDate { get; set; }
		
		/// <summary> Идентификатор записи </summary>
		[Key]
		[ForeignKey("Docflow")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid DocflowGuid { get; set; }
		
		/// <summary> Идентификатор состояния системного документа </summary>
		[ForeignKey("State")]
		public StateOption StateId { get; set; }

		/// <summary> Идентификатор ответственного (за обработку системного документа) </summary>
		[ForeignKey("Responsible")]
		public Guid? ResponsibleId { get; set; }

		/// <summary> Тип видимости документа </summary>
		public WatcherScopeOption WatcherScope { get; set; }
		
		public Participant Responsible { get; set; }

		public virtual InternalDocflowState State { get; set; }
		public virtual Docflow.Docflow Docflow { get; set; }
		public virtual ICollection<InternalDocflowStage> Stages { get; set; }
		public virtual ICollection<InternalDocflowRole> Roles { get; set; }
		public virtual ICollection<InternalDocflowStep> Steps { get; set; }


		/// <summary>
		/// Leaves StateId at the enum's default value and DocflowGuid empty.
		/// </summary>
		public InternalDocflow()
		{
		}

		public InternalDocflow(Guid docflowGuid)
			: this()
		{
			DocflowGuid = docflowGuid;
			StateId = StateOption.New;
		}
	}
}
