using PriveRo.Data.Models.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Настройка участника документооборота.
	/// </summary>
	public class Setting
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса Setting.
		/// </summary>
		public Setting()
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса Setting.
		/// </summary>
		/// <param name="settingId">The id.</param>
		/// <param name="name">The name.</param>
		public Setting(SettingsOption settingId, string name)
		{
			// The key is the enum value itself and is not database-generated.
			// DocflowMemberSetting.SettingId refers to it. Name is required and limited to 100
			// characters, but it is not checked here.
			SettingId = settingId;
			Name = name;
		}

		#endregion

		#region Классовые поля

		/// <summary>
		/// Уникальный идентификатор настройки
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public SettingsOption SettingId { get; set; }

		/// <summary>
		/// Название настройки
		/// </summary>
		[Required, MaxLength(100)]
		public string Name { get; set; }

		#endregion
	}
}
