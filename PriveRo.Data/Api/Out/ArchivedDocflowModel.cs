using System;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Модель архивирования маршрута
    /// </summary>
    public class ArchivedDocflowModel
    {
        /// <summary>
        /// Идентификатор последней версии редакции маршрута
        /// </summary>
        public Guid WorkflowGuid { get; set; }

        /// <summary>
        /// Наименование документа
        /// </summary>
        public string Name { get; set; }
    }
}
