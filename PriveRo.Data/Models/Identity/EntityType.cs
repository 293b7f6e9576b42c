using System.Collections.Generic;
using PriveRo.Data.Models.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

// ReSharper disable once CheckNamespace
namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Организационно-правовая форма абонента.
	/// </summary>
	public class EntityType
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса EntityType.
		/// </summary>
		public EntityType()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса EntityType.
		/// </summary>
		/// <param name="typeId">The type id.</param>
		/// <param name="name">The name.</param>
		public EntityType(EntityTypeOption typeId, string name)
		{
			// TypeId is the key and is not database-generated, so the enum value is the row id.
			// Name has no Required or MaxLength here, unlike AbonentType, so null or long names
			// pass model validation.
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
		public EntityTypeOption TypeId { get; set; }

		/// <summary>
		/// Название типа абонента
		/// </summary>
		public string Name { get; set; }

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на сущность Abonent
		/// </summary>
		public virtual ICollection<Abonent> Abonents { get; set; }

		/// <summary>
		/// Ссылка на сущность EditorContractor
		/// </summary>
		public virtual ICollection<EditorContractor> EditorContractors { get; set; }

		#endregion
	}
}
