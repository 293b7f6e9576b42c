using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Настройки СЭД для участника
	/// </summary>
	public class DocflowMemberSetting
	{
		#region .ctor

		/// <summary>
		///  Инициализирует новый экземпляр класса DocflowMemberSetting.
		/// </summary>
		public DocflowMemberSetting()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса DocflowMemberSetting.
		/// </summary>
		/// <param name="docflowMemberGuid">Идентификатор участника СЭД</param>
		/// <param name="settingId">настройка</param>
		public DocflowMemberSetting(Guid docflowMemberGuid, SettingsOption settingId)
		{
			// Both values are supplied by the caller, and neither is generated by the database.
			// SettingId points to Setting, whose key is the same SettingsOption enum.
			// Column(Order) puts DocflowMemberGuid first and SettingId second. The navigation
			// properties stay null until loaded or assigned.
			DocflowMemberGuid = docflowMemberGuid;
			SettingId = settingId;
		}

		#endregion

		#region Классовые поля

		/// <summary>
		/// Идентификатор ссылки на сущность DocflowMember
		/// </summary>
		[Column(Order = 0)]
		[ForeignKey("DocflowMember")]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid DocflowMemberGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Setting
		/// </summary>
		[Column(Order = 1)]
		[ForeignKey(nameof(Settings))]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public SettingsOption SettingId { get; set; }

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на сущность DocflowMember
		/// </summary>
		public virtual DocflowMember DocflowMember { get; set; }

		/// <summary>
		/// Ссылка на сущность Setting
		/// </summary>
		public virtual Setting Settings { get; set; }

		#endregion
	}
}
