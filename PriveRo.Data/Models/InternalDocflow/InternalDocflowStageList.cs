using System;
using System.Collections.Generic;

namespace PriveRo.Data.Models.InternalDocflow
{
	/// <summary>
	/// Список этапов внутренней согласованности
	/// </summary>
	public class InternalDocflowStageList
	{
		#region Поля

		/// <summary>
		/// Список идентификаторов созданных этапов внутренней согласованности
		/// </summary>
		public List<Guid> DocflowGuids { get; set; }

		/// <summary>
		/// Список созданных объектов этапов внутренней согласованности
		/// </summary>
		public List<InternalDocflowStage> Stages { get; set; }

		#endregion
	}
}
