using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models
{
	/// <summary>
	/// Ограничение имени пакета
	/// </summary>
	public class PackageNameConstraint
	{
		#region Свойства
		/// <summary> Идентификатор ограничения </summary>
		[Key] // определяет первичный ключ таблицы PackageNameConstraint
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid ConstraintGuid { get; set; }

		/// <summary> Идентификатор направления </summary>
		[ForeignKey("Direction")] // определяет связь по внешнему ключу с таблицей Direction
		public Guid DirectionGuid { get; set; }

		/// <summary> Регулярное выражение </summary>
		[Required, MaxLength(100)]
		public string Regex { get; set; }
		#endregion

		#region Навигационные свойства

		/// <summary> Направление </summary>
		public virtual Direction Direction { get; set; }
		#endregion

		#region Конструкторы
		public PackageNameConstraint()
		{
		}

		/// <summary>
		/// The pattern is stored as text and is not compiled or checked here; its length limit of
		/// 100 is not enforced either.
		/// </summary>
		public PackageNameConstraint(Guid directionGuid, string regex)
		{
			ConstraintGuid = Guid.NewGuid();
			DirectionGuid = directionGuid;
			Regex = regex;
		}
		#endregion
    }
}
