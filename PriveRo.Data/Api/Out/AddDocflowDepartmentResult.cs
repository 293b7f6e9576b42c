using System;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Результат добавления подразделения к маршруту
    /// </summary>
    public class AddDocflowDepartmentResult
    {
        /// <summary>
        /// Идентификатор маршрута
        /// </summary>
        public Guid? DocflowGuid { get; set; }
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
        public AddDocflowDepartmentResult()
        {
            // Success defaults to true. Failure paths have to clear it themselves, because setting
            // ErrorMessage alone does not change it.
            Success = true;
        }
    }
}
