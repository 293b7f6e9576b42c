using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Docflow
{
	/// <summary>Группа документооборотов</summary>
	public class DocflowGroup
	{
		/// <summary>Идентификатор группы документооборотов</summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid GroupGuid { get; set; }

		/// <summary>Наименование группы</summary>
		[Required]
		[MaxLength(195)]
		public string Name { get; set; }

		/// <summary>Дата создания группы</summary>
		public DateTime CreationDate { get; set; }

		/// <summary>Количество первичек в группе</summary>
		public int PrimaryCount { get; set; }

        /// <summary> Документы, входящие в группу </summary>
        public virtual ICollection<Docflow> Docflows { get; set; }

		#region constructor

		/// <summary>Конструктор по умолчанию</summary>
		public DocflowGroup()
		{
		}

		/// <summary>Конструктор</summary>
		/// <param name="name">Наименование группы</param>
		public DocflowGroup(string name)
		{
			// The creation time is stored in UTC.
			CreationDate = DateTime.UtcNow;
			// The key is not generated by the database, so this constructor must assign it. The
			// parameterless constructor leaves it as Guid.Empty for the materializer to fill.
			GroupGuid = Guid.NewGuid();
			Name = name;
		}

		#endregion
    }
}
