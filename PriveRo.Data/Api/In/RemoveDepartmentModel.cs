using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Модель удаления отдела
    /// </summary>
    public class RemoveDepartmentModel
    {
        /// <summary>
        /// Идентификатор юр. или физ. лица, за которое производится информация.
        /// Автор вызывающего действия
        /// </summary>
        [Required]
        public Guid DocflowMemberGuid { get; set; }

        /// <summary>
        /// Идентификатор удаляемого подразделения
        /// </summary>
        [Required]
        public Guid DepartmentGuid { get; set; }
    }
}
