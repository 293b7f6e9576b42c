using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models
{
	/// <summary> Банк </summary>
	public class Bank
	{
		#region Свойства

		/// <summary> Идентификатор банка </summary>
		[Key] // определяет первичный ключ таблицы Bank
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid BankGuid { get; set; }

		/// <summary> Идентификатор региона </summary>
		[ForeignKey("Region")] // определяет связь по внешнему ключу с таблицей Region
		public int RegionId { get; set; }

		/// <summary> Название банка </summary>
		[Required, MaxLength(200)]
		public string Name { get; set; }

		/// <summary> БИК банка </summary>
		[Required, MaxLength(9)]
		public string Bic { get; set; }

		/// <summary> Кор. счет банка </summary>
		[Required, MaxLength(20)]
		public string CorrespondentAccount { get; set; }

		/// <summary> Адрес / юрадрес банка </summary>
		public string Address { get; set; }
		#endregion

		#region Навигационные свойства

		/// <summary> Регион </summary>
		public virtual Region Region { get; set; }

		/// <summary> Контрагенты, обслуживающиеся в данном банке </summary>
		public virtual ICollection<Abonent> Abonents { get; set; }

		#endregion

		#region Конструкторы

		/// <summary>
		/// Leaves BankGuid as Guid.Empty; the database does not generate it, so it must be set
		/// before saving.
		/// </summary>
		public Bank()
		{
		}

		/// <summary>
		/// Generates the key itself. Values are stored as given; the Bic and CorrespondentAccount
		/// length limits (9 and 20) are not checked here.
		/// </summary>
		public Bank(string name, string bic, string corAccount, int regionId, string address)
		{
			BankGuid = Guid.NewGuid();
			Name = name;
			Bic = bic;
			CorrespondentAccount = corAccount;
			RegionId = regionId;
			// Address is the only optional field and may be null.
			Address = address;
		}
		#endregion
    }
}
