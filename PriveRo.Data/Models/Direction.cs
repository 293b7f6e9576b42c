using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models
{
	/// <summary>
	/// Направление документооборота
	/// </summary>
	public class Direction
	{
		#region Свойства
		/// <summary> Идентификатор направления </summary>
		[Key] // определяет первичный ключ таблицы Direction
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid DirectionGuid { get; set; }

		/// <summary> Наименование направления </summary>
		[Required, MaxLength(100)]
		public string Name { get; set; }
		#endregion

		#region Навигационные свойства

		/// <summary> Ограничения имени пакета </summary>
		public virtual ICollection<PackageNameConstraint> NameConstraints { get; set; }
		#endregion
	}
}
