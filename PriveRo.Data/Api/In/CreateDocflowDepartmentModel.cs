using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Модель создания отделов в маршруте
    /// </summary>
    public class CreateDocflowDepartmentModel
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
        /// Идентификатор маршрута
        /// </summary>
        [Required]
        public Guid WorkflowGuid { get; set; }
    }
}
