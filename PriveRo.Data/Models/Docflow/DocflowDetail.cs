using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary>Расширенная информация о внутреннем документообороте по его идентификатору</summary>
    /// <typeparam name="T">Тип расширенной информации</typeparam>
    [NotMapped]
    public class DocflowDetail<T>
    {
        /// <summary>Конструктор</summary>
        /// <param name="docflowGuid">Идентификатор внутреннего документооборота</param>
        /// <param name="details">Расширенная информация</param>
        /// <param name="docflowName">Наименование докуметнооборота</param>
        public DocflowDetail(Guid docflowGuid, IEnumerable<T> details, string docflowName = null)
        {
            // Participant is not set here and stays null until a caller assigns it. Name is null
            // when docflowName is omitted.
            DocflowGuid = docflowGuid;
            // The sequence is stored by reference, so a deferred query passed in is evaluated
            // again each time Details is enumerated.
            Details = details;
            Name = docflowName;
        }

        /// <summary>Идентификатор внутреннего документооборота</summary>
        public Guid DocflowGuid { get; set; }

        /// <summary>Наименование докумнетооборота</summary>
        public string Name { get; set; }

        /// <summary>Расширенная информация</summary>
        public IEnumerable<T> Details { get; set; }

        /// <summary>Участник, к которому относится расширенная информация</summary>
        public Identity.Participant Participant { get; set; }
    }
}
