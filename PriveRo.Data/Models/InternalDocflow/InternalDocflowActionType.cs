using PriveRo.Data.Models.Enums.InternalDocflow;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.InternalDocflow
{
	/// <summary>
	/// Тип действия маршрута согласования.
	/// </summary>
	public class InternalDocflowActionType
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса InternalDocflowActionType.
		/// </summary>
		public InternalDocflowActionType()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса InternalDocflowActionType.
		/// </summary>
		/// <param name="actionTypeId">The id.</param>
		/// <param name="name">The name.</param>
		public InternalDocflowActionType(ActionTypeOption actionTypeId, string name)
		{
			// The key is the enum value itself and is not database-generated, so each
			// ActionTypeOption value identifies one row. Name is required and limited to 100
			// characters, but it is not checked here.
			ActionTypeId = actionTypeId;
			Name = name;
		}

		#endregion

		#region Классовые поля

		/// <summary>
		/// Уникальный идентификатор типа действия
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public ActionTypeOption ActionTypeId { get; set; }

		/// <summary>
		/// Название типа действия
		/// </summary>
		[Required, MaxLength(100)]
		public string Name { get; set; }

		#endregion
	}
}
