using System;
using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.Docflow;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Track;

namespace PriveRo.Data.Models.InternalDocflow
{
	/// <summary>
	/// Этап маршрута согласования
	/// </summary>
	public class InternalDocflowStage
	{
		/// <summary>
		/// Уникальный идентификатор этапа
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public Guid StageGuid { get; set; }

		/// <summary>
		/// Результат этапа
		/// </summary>
		public StageResultOption StageResult { get; set; }

		/// <summary>
		/// Позиция данного этапа в последовательности
		/// </summary>
		public int Position { get; set; }

		/// <summary>
		/// Идентификатор внутреннего документооборота
		/// </summary>
		[ForeignKey("InternalDocflow")]
		public Guid DocflowId { get; set; }

		/// <summary>
		/// Идентификатор типа этапа
		/// </summary>
		[ForeignKey("StageType")]
		public StageTypeOption StageTypeId { get; set; }

		/// <summary>
		/// Идентификатор участника в моем документообороте
		/// </summary>
		[ForeignKey("Participant")]
		public Guid ParticipantId { get; set; }

		/// <summary>
		/// Дата создания этапа
		/// </summary>
		public DateTime CreationDate { get; set; }

		/// <summary>
		/// Дата открытия этапа согласования
		/// </summary>
		public DateTime? StartDate { get; set; }

		/// <summary>
		/// Дата закрытия этапа согласования
		/// </summary>
		public DateTime? EndDate { get; set; }

		/// <summary>
		/// Ссылка на сущность InternalDocflow
		/// </summary>
		public virtual InternalDocflow InternalDocflow { get; set; } // Внутренний документооборот

		/// <summary>
		/// Ссылка на сущность InternalDocflowStageType
		/// </summary>
		public virtual InternalDocflowStageType StageType { get; set; } // Тип этапа

		/// <summary>
		/// Ссылка на сущность Participant
		/// </summary>
		public virtual Participant Participant { get; set; } // Участник документооборота

		/// <summary>
		/// The == operator.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(InternalDocflowStage left, InternalDocflowStage right)
		{
			// The casts to object keep these null checks from calling this operator recursively.
			bool leftNull = (object) left == null;
			bool rightNull = (object) right == null;
			if (leftNull || rightNull)
			{
				// Two nulls are equal. A null and a non-null stage are not.
				return leftNull == rightNull;
			}

			// Dates, DocflowId and RejectMessage take no part in equality. Two stages with the
			// same key but a different result, participant, position or type compare unequal.
			return
				left.StageGuid == right.StageGuid &&
				left.StageResult == right.StageResult &&
				left.ParticipantId == right.ParticipantId &&
				left.Position == right.Position &&
				left.StageTypeId == right.StageTypeId;
		}

		/// <summary>
		/// The != operator.
		/// </summary>
		/// <param name="left">The left.</param>
		/// <param name="right">The right.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator !=(InternalDocflowStage left, InternalDocflowStage right)
		{
			return !(left == right);
		}

		public override bool Equals(object obj)
		{
			// A null or non-stage argument becomes null after "as" and so compares unequal to this
			// instance.
			return (obj as InternalDocflowStage) == this;
		}

		public override int GetHashCode()
		{
			// Only the key is hashed, and every pair of equal stages shares it. Changing StageGuid
			// while the stage sits in a hash set loses it there.
			return StageGuid.GetHashCode();
		}

		/// <summary>
		/// Определяет статус этапа, закрыт ли он или нет
		/// </summary>
		[NotMapped]
		public bool IsClosed => StageResult == StageResultOption.Negative || StageResult == StageResultOption.Positive || StageResult == StageResultOption.Skipped;

		/// <summary>
		/// Определяет статус этапа, доступен ли он для редактирования или нет
		/// </summary>
		[NotMapped]
		public bool IsEditable => StageResult == StageResultOption.NotSet || StageResult == StageResultOption.Skipped;

		/// <summary>
		/// Причина отклонения этапа.
		/// </summary>
		[MaxLength(Constants.REJECT_MESSAGE_LIMIT)]
		public string RejectMessage { get; set; }
	}
}
