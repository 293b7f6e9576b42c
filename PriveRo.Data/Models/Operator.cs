using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models
{
	/// <summary> Оператор </summary>
	public class Operator
	{
		#region Свойства

		/// <summary> Идентификатор оператора </summary>
		[Key] // определяет первичный ключ таблицы Operator
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid OperatorGuid { get; set; }

		/// <summary> Префикс </summary>
		[Required, MaxLength(3)] 
		public string Prefix { get; set; }

		/// <summary> Краткое наименование </summary>
		[Required, MaxLength(60)]
		public string Name { get; set; }

		/// <summary> ИНН оператора </summary>
		[MaxLength(12), MinLength(10)]
		public string Inn { get; set; }

		/// <summary> КПП оператора </summary>
		[MaxLength(9), MinLength(9)]
		public string Kpp { get; set; }
		#endregion

		#region Навигационные свойства

		/// <summary> Участники документооборота </summary>
		public virtual ICollection<Identity.DocflowMember> Members { get; set; }
		#endregion

		#region Конструкторы

		public Operator()
		{
			
		}

		public Operator(string prefix, string name, string inn, string kpp, Guid? operatorGuid = default)
		{
			// A null operatorGuid, including the default, gets a new key; a passed Guid.Empty is
			// kept as it is.
			OperatorGuid = operatorGuid ?? Guid.NewGuid();
			Prefix = prefix;
			Name = name;
			Inn = inn;
			Kpp = kpp;
		}
		#endregion

		public override string ToString()
		{
			// A null or empty name gives just the prefix, for example "ABC"; otherwise the result
			// is "ABC - " followed by the name.
			if (String.IsNullOrEmpty(this.Name))
			{
				return this.Prefix;
			}
			else
			{
				return this.Prefix + " - " + this.Name;
			}
		}
	}
}
