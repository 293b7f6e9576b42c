using System;
using System.ComponentModel.DataAnnotations;
using PriveRo.Data.Models.Enums.InternalDocflow;

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Назначить сотрудника на выполение определенной операции на данном этапе маршрута
    /// </summary>
    public class SetResponsibleModel
    {
        /// <summary>
        /// Идентификатор юр. или физ. лица, за которое производится информация.
        /// Автор вызывающего действия
        /// </summary>
        public Guid ParticipantGuid;

        /// <summary>
        /// Вид операгции: поставщик сотрудников (сначала IN)/ подразделение-получатель(сначала OUT)
        /// </summary>
        public StageTypeOption StageType;
    }
}
