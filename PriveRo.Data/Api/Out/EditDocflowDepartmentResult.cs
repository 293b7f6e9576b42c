using System;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Результат редактирования отдела участнику
    /// </summary>
    public class EditDocflowDepartmentResult
    {
        /// <summary>
        /// Идентификатор маршрута
        /// </summary>
        public Guid? DocflowGuid { get; set; }
        /// <summary>
        /// Новое имя отдела
        /// </summary>
        public string Name { get; set; }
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
        public EditDocflowDepartmentResult()
        {
            // Starts as successful. Success must be set to false explicitly on failure, or the
            // caller sees success despite an ErrorMessage.
            Success = true;
        }
    }
}
