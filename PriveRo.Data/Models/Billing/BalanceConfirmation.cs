using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Billing
{
	/// <summary>
	/// DocflowGuid is both the key and the foreign key, so each docflow has at most one
	/// confirmation.
	/// </summary>
	public class BalanceConfirmation
	{
		/// <summary>
		/// Внешний ключ документооборота
		/// </summary>
		[Key]
		[ForeignKey("Docflow")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid DocflowGuid { get; set; }

		public virtual Docflow.Docflow Docflow { get; set; }

		/// <summary>
		/// Состояние заявки пополнения ЭДО (включено / выключено)
		/// </summary>
		public BalanceConfirmationStateOption BalanceConfirmationState { get; set; }
	}
}
