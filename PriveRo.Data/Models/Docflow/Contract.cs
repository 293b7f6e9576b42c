using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Docflow
{
	public class Contract
	{
		public Contract()
		{
		}

		/// <summary>
		/// Generates a new ContractGuid. DocflowGuid is not set, so the caller must link the
		/// contract to its docflow.
		/// </summary>
		public Contract(DateTime? creationDate, string number, string subject, decimal? payment, string nDS, bool? prepaid)
		{
			ContractGuid = Guid.NewGuid();
			CreationDate = creationDate;
			Number = number;
			Subject = subject;
			Payment = payment;
			NDS = nDS;
			Prepaid = prepaid;
		}

		#region Свойства

		/// <summary>
		/// Первичный ключ
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None), Description("Идентификатор договора")]
		public Guid ContractGuid { get; set; }

		/// <summary>
		/// Внешний ключ
		/// </summary>
		[ForeignKey("Docflow")]
		[Description("Идентификатор документооборота")]
		public Guid DocflowGuid { get; set; }

		/// <summary>
		/// Дата создания
		/// </summary>
		public DateTime? CreationDate { get; set; }

		/// <summary>
		/// Номер
		/// </summary>
		public string Number { get; set; }

		/// <summary>
		/// Предмет договора
		/// </summary>
		[MaxLength(100)]
		public string Subject { get; set; }

		/// <summary>
		/// Сумма договора
		/// </summary>
		public decimal? Payment { get; set; }

		/// <summary>
		/// НДС
		/// При указании значений учитывать формат имени элемента
		///     "10" - 10%
		///     "18" - 18%
		///     "110" - 10/110
		///     "118" - 18/118
		///     "120" - 20/120
		///     "0" - без НДС
		/// </summary>
		public string NDS { get; set; }

		/// <summary>
		/// Является ли форма оплаты предоплатой
		/// </summary>
		public bool? Prepaid { get; set; }

		#endregion

		/// <summary>
		/// Not virtual, so lazy-loading proxies cannot load it. It must be included or attached
		/// explicitly.
		/// </summary>
		public Docflow Docflow { get; set; }

		/// <summary>
		/// Produces one labelled line per field. Null values print as an empty string after the
		/// label, and dates and amounts use the current culture. Prepaid true gives "Аванс", false
		/// gives "Постоплата", and null gives "Форма оплаты неизвестна". The last line has no
		/// trailing newline.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Дата создания: {0}\n", CreationDate) +
			       string.Format("Номер: {0}\n", Number) +
			       string.Format("Предмет договора: {0}\n", Subject) +
			       string.Format("Сумма договора: {0}\n", Payment) +
					string.Format("НДС: {0}\n", NDS) +
					string.Format("{0}", Prepaid.HasValue ? (Prepaid.Value ? "Аванс" : "Постоплата") : "Форма оплаты неизвестна");

		}
	}
}
