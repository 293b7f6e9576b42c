using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PriveRo.Data.Attributes;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Вариант действия архивации документа
    /// </summary>
    public enum ArchiveActionType
    {
        /// <summary>
        /// Отправить в архив
        /// </summary>
        Archive,
        /// <summary>
        /// Убрать из архива
        /// </summary>
        Restore
    }

    /// <summary>
    /// Модель действий по архивации
    /// </summary>
    public class SetArchivedDocflows
    {
        /// <summary>
        /// Действие с документами
        /// </summary>
        [Required]
        [ValidEnumValue]
        public ArchiveActionType Type { get; set; }

        /// <summary>
        /// Id юр. или физ. лица, за которого выполняется действие.
        /// Если значение равно null, действие выполняется для всех юр. и физ. лиц клиента
        /// </summary>
        public Guid? MemberGuid { get; set; }

        /// <summary>
        /// Идентификаторы версий маршрутов
        /// </summary>
        public List<Guid> WorkflowGuids { get; set; }
    }
}
