using System.Collections.Generic;
using PriveRo.Data.Models.Enums.InternalDocflow;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.InternalDocflow
{
	/// <summary>
	/// Состояние маршрута согласования.
	/// </summary>
	public class InternalDocflowState
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса InternalDocflowState.
		/// </summary>
		public InternalDocflowState()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса InternalDocflowState.
		/// </summary>
		/// <param name="stateId">The state id.</param>
		/// <param name="name">The name.</param>
		public InternalDocflowState(StateOption stateId, string name)
		{
			// StateId is the key and is not database-generated, so each StateOption value maps to
			// at most one row. Name is Required with MaxLength 100 and is not checked here, so a
			// null or longer name fails only at validation or save.
			StateId = stateId;
			Name = name;
		}

		#endregion

		#region Классовые поля

		/// <summary>
		/// Уникальный идентификатор состояния маршрута согласования
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public StateOption StateId { get; set; }

		/// <summary>
		/// Название состояния маршрута согласования
		/// </summary>
		[Required, MaxLength(100)]
		public string Name { get; set; }

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на сущность InternalDocflow
		/// </summary>
		public virtual ICollection<InternalDocflow> InternalDocflows { get; set; } // Маршруты согласования

		#endregion
	}
}
