using System;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Информация о маршруте
    /// </summary>
    public class DocflowStateModel
    {
        /// <summary>
        /// Состояние заявки
        /// </summary>
        public DocflowStateOption DocflowState { get; set; }

        /// <summary>
        /// Дата
        /// </summary>
        public DateTime Date { get; set; }
    }
}
