/*
 * Input for renaming a department; all fields except the parent identifier are marked Required for
 * data-annotation validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Api.In
{
	public class UpdateDepartmentModel
	{
		/// <summary>
		/// Nullable and not Required, so a request may leave the parent unset.
		/// </summary>
		public Guid? ParentDepartmentGuid { get; set; }

		[Required]
		public Guid DepartmentGuid { get; set; }

		[Required]
		public Guid DocflowMemberGuid { get; set; }

		[Required]
		public string NewName { get; set; }

		[Required]
		public string NewShortName { get; set; }
	}
}
