using System;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Результат архивирования
    /// </summary>
    public class ArchivedDocflowResult
    {
        /// <summary>
        /// Идентификатор последней версии редакции маршрута
        /// </summary>
        public Guid WorkflowGuid { get; set; }

        /// <summary>
        /// Признак успешного выполнения
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessage { get; set; }    
    }
}
