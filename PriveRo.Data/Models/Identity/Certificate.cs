using System;
using System.Collections.Generic;
using System.Linq;
using PriveRo.Data.Models.BaseTypes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Сертификат.
	/// </summary>
	public class Certificate
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса Certificate.
		/// </summary>
		public Certificate()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса Certificate.
		/// </summary>
		/// <param name="personGuid">The person GUID.</param>
		/// <param name="fileGuid">The file GUID.</param>
		/// <param name="skid">The skid.</param>
		/// <param name="dateStart">The date start.</param>
		/// <param name="dateEnd">The date end.</param>
		/// <param name="containerName">Имя контейнера.</param>
        /// <param name="cryptoProvider">Криптопровайдер</param>
        public Certificate(Guid? personGuid, Guid fileGuid, string skid, DateTime dateStart, DateTime dateEnd,
			string containerName = null, CryptoProviderOptions? cryptoProvider = null)
		{
			// The key is not database-generated, so each new Certificate gets a fresh Guid here.
			// The parameterless constructor leaves CertificateGuid empty, and the caller must set
			// it.
			CertificateGuid = Guid.NewGuid();
			// PersonGuid may be null because the Person link is optional. FileGuid is not
			// nullable, so a File is always expected.
			PersonGuid = personGuid;
			// Skid is Required with MaxLength 50, but it is not checked here. A null or longer
			// value only fails at validation or save.
			Skid = skid;
			FileGuid = fileGuid;
			StartDate = dateStart;
			EndDate = dateEnd;
			// If no provider is given, CryptoProviderId stays null. IsCloudy and IsDss then both
			// return false, because each checks HasValue before consulting the Constants lists.
			CryptoProviderId = cryptoProvider;
			ContainerName = containerName;
		}

		#endregion
		
		#region Поля
		/// <summary>
		/// Уникальный идентификатор
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public Guid CertificateGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Person
		/// </summary>
		[ForeignKey("Person")]
		public Guid? PersonGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность File
		/// </summary>
		[ForeignKey("CertificateFile")]
		public Guid FileGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность CryptoProvider
		/// </summary>
		[ForeignKey("CryptoProvider")]
		public CryptoProviderOptions? CryptoProviderId { get; set; }

		/// <summary>
		/// Идентификатор ключа
		/// </summary>
		[MaxLength(50), Required]
		public string Skid { get; set; }

        /// <summary>
        /// Дата начала действия
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Дата окончания действия
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Имя контейнера
        /// </summary>
        public string ContainerName { get; set; }

        /// <summary>
        /// Идентификатор СКД заявки.
        /// </summary>
        public Guid? RegCertId { get; set; }

		/// <summary>
		/// Облачный ли сертификат
		/// </summary>
		[NotMapped]
		public bool IsCloudy => CryptoProviderId.HasValue && Constants.CloudProviders.Contains(CryptoProviderId.Value);

		/// <summary>
		/// Является ли сертификат ключом облачной подписи.
		/// </summary>
		[NotMapped]
		public bool IsDss => CryptoProviderId.HasValue && Constants.DssProviders.Contains(CryptoProviderId.Value);
		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на сущность CryptoProvider
		/// </summary>
		public virtual CryptoProvider CryptoProvider { get; set; }

		/// <summary>
		/// Ссылка на сущность Person
		/// </summary>
		public virtual Person Person { get; set; }

		/// <summary>
		/// Ссылка на сущность File
		/// </summary>
		public virtual File CertificateFile { get; set; }

		/// <summary>
		/// Ссылка на сущность Participant
		/// </summary>
		public virtual ParticipantCertificate Participant { get; set; }

		/// <summary>
		/// Ссылка на сущность OfficeCertificate
		/// </summary>
		[InverseProperty("Certificate")]
		public virtual OfficeCertificate Office { get; set; }

		/// <summary>
		/// Ссылка на сущность DorterioApiSession
		/// </summary>
		public virtual ICollection<DorterioApiSession> DorterioApiSessions { get; set; } // Сессии ИОТЧЕТ-API

		#endregion
	}
}
