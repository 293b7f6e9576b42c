using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models
{
	public class TaxAuthority
	{
		#region Свойства
		
		/// <summary> Идентификатор организации </summary>
		[Key] // определяет первичный ключ таблицы TaxAuthority
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid TaxAuthorityGuid { get; set; }
		
		/// <summary> Код НО </summary>
		[MaxLength(5)]
		public string Code { get; set; }
		
		/// <summary> Флаг: запись больше не действительна (0 = действительна, 1 - нет) </summary>
		[DefaultValue(false)]
		public bool Removed { get; set; }
		
		/// <summary> Краткое наименование НО </summary>
		[Required, MaxLength(255)]
		public string ShortName { get; set; }

		/// <summary> Полное наименование НО </summary>
		[MaxLength(255)]
		public string FullName { get; set; }

		/// <summary> ИНН НО </summary>
		[Required, MaxLength(12), MinLength(10)]
		public string Inn { get; set; }

		/// <summary> КПП НО </summary>
		[MaxLength(9), MinLength(9)]
		public string Kpp { get; set; }
		#endregion

		#region Навигационные свойства

		public virtual ICollection<Abonent> Abonents { get; set; }
		#endregion

		#region Конструкторы

		public TaxAuthority()
		{
		}

		/// <summary>
		/// Argument order is code, fullName, shortName, unlike the property order. Removed keeps
		/// the bool default false, so new records are valid.
		/// </summary>
		public TaxAuthority(string code, string fullName, string shortName, string inn, string kpp)
		{
			TaxAuthorityGuid = Guid.NewGuid();
			Code = code;
			FullName = fullName;
			ShortName = shortName;
			Inn = inn;
			Kpp = kpp;
		}
		#endregion
    }
}
