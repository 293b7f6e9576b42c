using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models
{
	/// <summary>
	/// Получатель электронной почты
	/// </summary>
	public class Messenger
	{
		#region Свойства

		/// <summary> Идентификатор контакта </summary>
		[Key] // определяет первичный ключ таблицы Messenger
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid MessengerGuid { get; set; }

		/// <summary> Идентификатор получателя </summary>
		[ForeignKey("Recipient")] // определяет связь по внешнему ключу с таблицей Abonent
		public Guid RecipientGuid { get; set; }

		/// <summary> Идентификатор сертификата </summary>
		[ForeignKey("Certificate")] // определяет связь по внешнему ключу с таблицей Certificate
		public Guid? CertificateGuid { get; set; }

		/// <summary> Идентификатор сертификата </summary>
		[ForeignKey("RecipientCertificate")] // определяет связь по внешнему ключу с таблицей Certificate
		public Guid? RecipientCertificateGuid { get; set; }

		/// <summary> Код абонента получателя </summary>
		public string Code { get; set; }

		/// <summary> Домен почтового ящика получателя </summary>
		public string DomainIn { get; set; }

		/// <summary> Домен отправителя </summary>
		public string DomainOut { get; set; }

		/// <summary> Порт почтового ящика получателя </summary>
		public string PortIn { get; set; }

		/// <summary> Порт отправителя </summary>
		public string PortOut { get; set; }

		/// <summary> Префикс получателя </summary>
		public string PrefixSos { get; set; }
		#endregion

		#region Навигационные свойства

		/// <summary> Получатель </summary>
		public virtual Abonent Recipient { get; set; }

		/// <summary> Сертификат </summary>
		public virtual Certificate Certificate { get; set; }
		
		/// <summary>
		/// Second optional link to Certificate, kept apart from Certificate by its own ForeignKey
		/// name. Both certificate links are nullable, so a recipient may have neither, one or both.
		/// </summary>
		public virtual Certificate RecipientCertificate { get; set; }
		#endregion
    }
}
