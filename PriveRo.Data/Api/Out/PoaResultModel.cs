using System;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Результат получения доверенностей
    /// </summary>
    public class PoaResultModel
    {
        /// <summary>
        /// Идентификатор доверенности
        /// </summary>
        public Guid PoaGuid { get; set; }

        /// <summary>
        /// Номер доверенности
        /// </summary>
        public string PoaNumber { get; set; }

        /// <summary>
        /// Дата создания доверенности
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// ИНН доверителя
        /// </summary>
        public string PrincipalInn { get; set; }

        /// <summary>
        /// ИНН представителя
        /// </summary>
        public string RepresentativeInn { get; set; }

        /// <summary>
        /// Причине отказа
        /// </summary>
        public string RejectionReason { get; set; }

        /// <summary>
        /// Статус доверенности
        /// </summary>
        public PoaStatus PoaStatus { get; set; }

        /// <summary>
        /// Дата начала доверия
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Дата окончания доверия
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Полномочия передаваемые данной доверенностью
        /// </summary>
        public string Empowerment { get; set; }
    }
}
