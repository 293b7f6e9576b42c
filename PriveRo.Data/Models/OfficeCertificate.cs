using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models
{
	/// <summary> Сертификат у ключевого ящика </summary>
	public class OfficeCertificate
	{
		#region Свойства

		/// <summary> Идентификатор записи </summary>
		[Key] // определяет первичный ключ таблицы OfficeCertificate
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid OfficeCertificateGuid { get; set; }

		/// <summary> Идентификатор ключевого ящика </summary>
		[ForeignKey("Office")] // определяет связь по внешнему ключу с таблицей Office
		public Guid OfficeGuid { get; set; }

		/// <summary> Идентификатор сертификата </summary>
		[ForeignKey("Certificate")] // определяет связь по внешнему ключу с таблицей Certificate
		public Guid CertificateGuid { get; set; }

		/// <summary> Тип сертификата </summary>
		public OfficeCertificateTypeOption CertificateType { get; set; }

		#endregion

		#region Навигационные свойства

		/// <summary> Ключевой ящик </summary>
		public virtual Office Office { get; set; }

		/// <summary> Сертификат </summary>
		public virtual Certificate Certificate { get; set; }

		#endregion
	}
}
