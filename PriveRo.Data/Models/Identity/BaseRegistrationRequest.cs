using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Keyed by Email with no generated value, so only one stored request can exist per email
	/// address.
	/// </summary>
	public class BaseRegistrationRequest
	{
		/// <summary>
		/// Емейл пользователя.
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public string Email { get; set; }

		/// <summary>
		/// Дата создания запроса.
		/// </summary>
		public DateTime CreationDate { get; set; }

		/// <summary>
		/// Токен, полученный в письме на email для подверждения регистрации.
		/// </summary>
		public string Token { get; set; }

		public bool IsVerified { get; set; }
	}
}
