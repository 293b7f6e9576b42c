using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Track;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models.Departments
{
	/// <summary>
	/// Holds one row per docflow and department pair, collected in Docflow.Departments. Both key
	/// values are supplied by the caller, not generated.
	/// </summary>
	public class DocflowDepartment : ITrackableDbEntity
	{
		/// <summary>
		/// Дата создания сущности. Заполняется автоматически
		/// </summary>
		public DateTime? CreationDate { get; set; }

		/// <summary>
		/// Дата модификации сущности. Заполняется автоматически
		/// </summary>
		public DateTime? ModificationDate { get; set; }

		/// <summary>
		/// Внешний ключ документооборота
		/// </summary>
		[ForeignKey("Docflow")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid DocflowGuid { get; set; }

		/// <summary>
		/// Внешний ключ департамента
		/// </summary>
		[ForeignKey("Department")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid DepartmentGuid { get; set; }

		/// <summary>
		/// Navigation resolved through DocflowGuid.
		/// </summary>
		public virtual PriveRo.Data.Models.Docflow.Docflow Docflow { get; set; }


		/// <summary>
		/// Navigation resolved through DepartmentGuid.
		/// </summary>
		public virtual PriveRo.Data.Models.Identity.Department Department { get; set; }
	}
}
