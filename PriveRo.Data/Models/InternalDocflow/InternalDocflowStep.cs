using System;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.InternalDocflow
{
	/// <summary>
	/// Этап жизненного цикла документа.
	/// </summary>
	public class InternalDocflowStep
	{
		#region Классовые поля

		/// <summary>
		/// Уникальный идентификатор
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public Guid StepId { get; set; }

		/// <summary>
		/// Дата создания
		/// </summary>
		public DateTime CreationDate { get; set; }

		/// <summary>
		/// Ссылка на сущность InternalDocflow
		/// </summary>
		[ForeignKey("InternalDocflow")]
		public Guid DocflowGuid { get; set; } // Внутренний документооборот

		/// <summary>
		/// Ссылка на сущность Participant
		/// </summary>
		[ForeignKey("Participant")]
		public Guid ParticipantId { get; set; } // Участник документооборота

		/// <summary>
		/// Ссылка на сущность InternalDocflowActionType
		/// </summary>
		[ForeignKey("ActionType")]
		public ActionTypeOption ActionTypeId { get; set; } // Тип действия

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на сущность InternalDocflowActionType
		/// </summary>
		public virtual InternalDocflowActionType ActionType { get; set; } // Тип действия

		/// <summary>
		/// Ссылка на сущность Participant
		/// </summary>
		public virtual Participant Participant { get; set; } // Участник документооборота

		/// <summary>
		/// Ссылка на сущность InternalDocflow
		/// </summary>
		public virtual InternalDocflow InternalDocflow { get; set; } // Внутренний документооборот
		#endregion
	}
}
