using System;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Модель создания отдела
    /// </summary>
    public class DepartmentCreationModel
    {
        /// <summary>
        /// Идентификатор подразделаения, отдел которым будет отцом для отдела. Если указан id, name и shortName игнорируются
        /// </summary>
        public Guid? PreviousDepartmentGuid { get; set; }

        /// <summary>
        /// Идентификатор юр. или физ. лица, за которое производится информация.
        /// Автор вызывающего действия
        /// </summary>
        public Guid DocflowMemberGuid { get; set; }

        /// <summary>
        /// Имя подразделения
        /// </summary>
        public string DepartmentName { get; set; }

        /// <summary>
        /// Короткое имя подразделения
        /// </summary>
        public string ShortName { get; set; }
    }
}
