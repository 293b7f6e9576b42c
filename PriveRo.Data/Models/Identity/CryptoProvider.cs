using PriveRo.Data.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Криптопровайдер.
	/// </summary>
	public class CryptoProvider
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса CryptoProvider.
		/// </summary>
		public CryptoProvider()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса CryptoProvider.
		/// </summary>
		/// <param name="cryptoProviderId">The id.</param>
		/// <param name="name">The name.</param>
		public CryptoProvider(CryptoProviderOptions cryptoProviderId, string name)
		{
			// The key is the enum value itself and is not database-generated. Name is required and
			// limited to 100 characters, but it is not checked here.
			CryptoProviderId = cryptoProviderId;
			Name = name;
		}

		#endregion

		#region Классовые поля

		/// <summary>
		/// Уникальный идентификатор криптопровайдера
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public CryptoProviderOptions CryptoProviderId { get; set; }

		/// <summary>
		/// Название криптопровайдера
		/// </summary>
		[Required, MaxLength(100)]
		public string Name { get; set; }

		#endregion
	}
}
