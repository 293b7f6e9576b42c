using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models
{
	/// <summary> Внешний сервис </summary>
	public class ExternalService
	{
		/// <summary> Идентификатор сервиса </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid ExternalServiceGuid { get; set; }
	}
}
