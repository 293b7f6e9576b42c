using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models
{
	/// <summary> Состояние записи в адресной книге </summary>
	public class RecordState
	{
		#region Свойства
		/// <summary> Идентификатор состояния </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public RecordStateOption StateId { get; set; }

		/// <summary> Наименование состояния </summary>
		[Required, MaxLength(100)]
		public string Name { get; set; }
		#endregion

		#region Конструкторы
		public RecordState()
		{
		}

		/// <summary>
		/// StateId is not generated by the database, so the enum value given here is stored as the
		/// key as is.
		/// </summary>
		public RecordState(RecordStateOption stateId, string name)
		{
			StateId = stateId;
			Name = name;
		}
		#endregion
	}
}
