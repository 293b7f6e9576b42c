using System;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Результат добавления отдела участнику
    /// </summary>
    public class AddDepartmentResult
    {
        /// <summary>
        /// Идентификатор участника
        /// </summary>
        public Guid? ParticipantGuid { get; set; }
        /// <summary>
        /// Идентификатор подразделения
        /// </summary>
        public Guid? DepartmentGuid { get; set; }
        /// <summary>
        /// Признак успешного выполнения
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// Текст ошибки
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public AddDepartmentResult()
        {
            // Results start as successful. A failure must set Success to false explicitly, or it
            // is reported as success even with ErrorMessage filled.
            Success = true;
        }
    }
}
