using System;
using System.Collections.Generic;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Модель списка маршрутов с изменившимся статусом
    /// </summary>
    public class DocflowsWithChangedStatusModel
    {
        /// <summary>
        /// Время формирования списка маршрутов
        /// </summary>
        public DateTime ListFormationTime { get; set; }

        /// <summary>
        /// Список маршрутов с изменившимся статусом
        /// </summary>
        public List<DocflowWithChangedStatusModel> DocflowsWithChangedStatus { get; set; }
    }

    /// <summary>
    /// Информация о маршруте
    /// </summary>
    public class DocflowWithChangedStatusModel
    {
        /// <summary>
        /// Версионный идентификатор маршрута
        /// </summary>
        public Guid WorkflowId { get; set; }

        /// <summary>
        /// Состояние маршрута
        /// </summary>
        public DocflowStateOption DocflowState { get; set; }
    }
}
