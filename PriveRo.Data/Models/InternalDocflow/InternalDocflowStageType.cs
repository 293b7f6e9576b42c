using System.Collections.Generic;
using PriveRo.Data.Models.Enums.InternalDocflow;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.InternalDocflow
{
	/// <summary>
	/// Тип этапа.
	/// </summary>
	public class InternalDocflowStageType
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса InternalDocflowStageType.
		/// </summary>
		public InternalDocflowStageType()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса InternalDocflowStageType.
		/// </summary>
		/// <param name="stageTypeId">The stage type id.</param>
		/// <param name="name">The name.</param>
		public InternalDocflowStageType(StageTypeOption stageTypeId, string name)
		{
			// StageTypeId is the key and the database does not generate it, so each
			// StageTypeOption value maps to at most one row. Name carries no Required or length
			// attribute, so null is accepted.
			StageTypeId = stageTypeId;
			Name = name;
		}

		#endregion

		#region Поля

		/// <summary>
		/// Уникальный идентификатор типа этапа
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public StageTypeOption StageTypeId { get; set; }

		/// <summary>
		/// Название
		/// </summary>
		public string Name { get; set; }

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на объект Stage
		/// </summary>
		public virtual ICollection<InternalDocflowStage> Stages { get; set; } // Этапы

		#endregion
	}
}
