using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models
{
	/// <summary> Абонентский пункт участника документооборота </summary>
	public class Office
	{
		#region Свойства

		/// <summary> Идентификатор абонентского пункта </summary>
		[Key] // определяет первичный ключ таблицы Office
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid OfficeGuid { get; set; }

		/// <summary> Идентификатор партнера, обслуживающего абонентский пункт </summary>
		[ForeignKey("Partner")] // определяет связь по внешнему ключу с таблицей Abonent
		public Guid PartnerGuid { get; set; }

		/// <summary> Идентификатор Продукта Участника документооборота АП </summary>
		[ForeignKey("OfficeParticipantProduct")] // определяет связь по внешнему ключу с таблицей DocflowMember
		public Guid? OfficeParticipantProductId { get; set; }
	

		/// <summary> Наименование абонентского пункта </summary>
		[Required, MaxLength(200)]
		public string Name { get; set; }

		/// <summary> Код КРИПТО-ПРО ключа абонентского пункта (для идентификации) </summary>
		[MaxLength(40)]
		public string SubjectKeyId { get; set; }
		#endregion

		#region Навигационные свойства
		/// <summary> Продукты </summary>
		public virtual ICollection<DocflowMember> Products { get; set; }
		
		/// <summary> Продукт Участника документооборота АП </summary>
		public virtual DocflowMember OfficeParticipantProduct { get; set; }

		/// <summary> Партнер, обслуживающий абонентский пункт </summary>
		public virtual Abonent Partner { get; set; }
		
		/// <summary>
		/// Sessions and certificates that reference this office.
		/// </summary>
		public virtual ICollection<DorterioApiSession> DorterioApiSessions { get; set; }
		public virtual ICollection<OfficeCertificate> Certificates { get; set; }
		#endregion

		#region Конструкторы

		public Office()
		{
		}
		
		/// <summary>
		/// Generates a new OfficeGuid and passes the rest to the full constructor.
		/// </summary>
		public Office(
			Guid partnerGuid,
			string name, 
			Guid? officeParticipantProductId = default)
		: this (Guid.NewGuid(), partnerGuid, name, officeParticipantProductId)
		{
		}

		/// <summary>
		/// Use this form when the key is known in advance; the database never generates it. If
		/// officeParticipantProductId is left out, it stays null and the office has no participant
		/// product.
		/// </summary>
		public Office(
			Guid officeGuid,
			Guid partnerGuid, 
			string name, 
			Guid? officeParticipantProductId = default)
		{
			OfficeGuid = officeGuid;
			PartnerGuid = partnerGuid;
			OfficeParticipantProductId = officeParticipantProductId;

			// No constructor sets SubjectKeyId; it stays null until assigned.
			Name = name;
		}
		#endregion
    }
}
