using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.BaseTypes;

namespace PriveRo.Data.Models
{
	public class PluginVersion
	{
		#region Свойства

		/// <summary> Идентификатор версии плагина </summary>
		[Key] // определяет первичный ключ таблицы PluginVersion
		[DatabaseGenerated(DatabaseGeneratedOption.None)] 
		public Guid VersionGuid { get; set; }

		/// <summary> Идентификатор файла с обновлением плагина </summary>
		[ForeignKey("File")] // определяет связь по внешнему ключу с таблицей File
		public Guid FileGuid { get; set; }
		
		/// <summary>
		/// Second required link to File; like FileGuid it is non-nullable.
		/// </summary>
		[ForeignKey("UpdateFile")] // определяет связь по внешнему ключу с таблицей File
		public Guid UpdateFileGuid { get; set; }

		/// <summary> Номер версии </summary>
		[Required, MaxLength(50)]
		public string Version { get; set; }

		/// <summary> Дата релиза </summary>
		public DateTime ReleaseDate { get; set; }

		/// <summary> Признак актуальности версии </summary>
		public bool IsActual { get; set; }
		#endregion

		#region Навигационные свойства

		/// <summary> Файл с обновлением плагина </summary>
		public virtual File File { get; set; }
		public virtual File UpdateFile { get; set; }
		#endregion
		#region Конструкторы

		public PluginVersion()
		{
		}

		/// <summary>
		/// Version is stored as Version.ToString(), so 1.2.3 becomes "1.2.3"; a null version throws
		/// NullReferenceException.
		/// </summary>
		public PluginVersion(Guid fileGuid, Guid updatePackageGuid, Version version, DateTime releaseDate, bool isActual = true)
		{
			VersionGuid = Guid.NewGuid();
			FileGuid = fileGuid;
			Version = version.ToString();
			ReleaseDate = releaseDate;
			IsActual = isActual;
			// The updatePackageGuid parameter fills UpdateFileGuid.
			UpdateFileGuid = updatePackageGuid;
		}
		#endregion
    }
}
