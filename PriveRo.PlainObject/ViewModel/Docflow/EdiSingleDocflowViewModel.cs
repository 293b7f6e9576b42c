using PriveRo.Data.Models.Enums.InternalDocflow;
using PriveRo.PlainObject.ViewModel.Identity;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PriveRo.PlainObject.ViewModel.Docflow
{
    /// <summary>
    /// A single docflow with group, archive and internal state. Group is JsonIgnore, so serializing
    /// a group's docflows does not loop back into the group, and the item's JSON carries no group.
    /// InternalStateId is a different enum from the inherited StateId. Discrepancies may be null
    /// rather than empty.
    /// </summary>
    public class EdiSingleDocflowViewModel : BaseDocflowViewModel
    {
        /// <summary>
        /// Признак главного документооборота в группе
        /// True - главный, false - обратчик
        /// </summary>
        public bool IsMainInGroup { get; set; }

        /// <summary>
        /// Признак архивированного документооборота
        /// True - архивированный, false - активальный
        /// </summary>
        public bool IsArchived { get; set; }

        /// <summary>
        /// Состояние внутреннего документооборота
        /// </summary>
        public StateOption InternalStateId { get; set; }

        /// <summary>
        /// Признак наличия действий с подписью
        /// </summary>
        public bool IsSignRequired { get; set; }

        /// <summary>
        /// Группа 
        /// </summary>
        [JsonIgnore]
        public EdiDocflowGroupViewModel Group { get; set; }

        /// <summary>
        /// Ответственный за документооборот на момент его контроля
        /// </summary>
        public BasePersonViewModel Responsible { get; set; }

        /// <summary>
        /// Сообщения об ошибках, которые нужно отправить внутренним сотрудникам
        /// </summary>
        public string InnerRejectMessage { get; set; }

        /// <summary>
        /// Сообщения об ошибках, которые нужно отправить внешним агентам
        /// </summary>
        public string OuterRejectMessage { get; set; }

        /// <summary>
        /// Несоответствия, выявленные при парсингке документа
        /// </summary>
        public List<string> Discrepancies { get; set; }

    }
}
