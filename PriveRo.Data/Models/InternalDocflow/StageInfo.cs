using System;
using PriveRo.Data.Models.Enums.InternalDocflow;

// ReSharper disable once CheckNamespace
namespace PriveRo.Data.Models.InternalDocflow
{
	/// <summary>
	/// Информация о этапе маршрута согласования.
	/// </summary>
	public struct StageInfo
	{
		#region Properties

		/// <summary>
		/// Идентификатор участника СЭД.
		/// </summary>
		public Guid ParticipantId { get; set; }

		/// <summary>
		/// Тип этапа.
		/// </summary>
		public StageTypeOption StageType { get; set; }

		#endregion
	}
}
