using System;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Модель отказа
    /// </summary>
    public class RefuseDocflowModel
    {
        /// <summary>
        /// Версионные идентификаторы маршрутов (от участников к инициатору)
        /// </summary>
        public Guid[] WorkflowGuids { get; set; }

        /// <summary>
        /// Текстовый комментарий
        /// </summary>
        public string Message { get; set; }
    }
}
