using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Модель создания отдела участнику
    /// </summary>
    public class CreateParticipantDepartmentModel
    {
        /// <summary>
        /// Идентификаторы подразделений вводимой сущности
        /// </summary>
        [Required]
        public List<Guid> DepartmentGuidList { get; set; }

        /// <summary>
        /// Идентификатор юр. или физ. лица, за которое производится информация.
        /// Автор вызывающего действия
        /// </summary>
        [Required]
        public Guid DocflowMemberGuid { get; set; }

        /// <summary>
        /// Идентификатор участника маршрута
        /// Получатель подразделения
        /// </summary>
        [Required]
        public Guid ParticipantGuid { get; set; }
    }
}
