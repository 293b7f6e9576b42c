using System.Collections.Generic;
using PriveRo.Data.Models.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Тип абонента.
	/// </summary>
	public class AbonentType
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса AbonentType.
		/// </summary>
		public AbonentType()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса AbonentType.
		/// </summary>
		/// <param name="typeId">The type id.</param>
		/// <param name="name">The name.</param>
		public AbonentType(AbonentTypeOption typeId, string name)
		{
			// TypeId is the primary key and the database does not generate it, so the enum value
			// passed here becomes the row id. Two instances built with the same option refer to
			// the same row.
			TypeId = typeId;
			Name = name;
		}

		#endregion

		#region Классовые поля

		/// <summary>
		/// Уникальный идентификатор типа абонента
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public AbonentTypeOption TypeId { get; set; }

		/// <summary>
		/// Название типа абонента
		/// </summary>
		[Required, MaxLength(100)]
		public string Name { get; set; }

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на сущность Abonent
		/// </summary>
		public virtual ICollection<Abonent> Abonents { get; set; }

		#endregion
	}
}
