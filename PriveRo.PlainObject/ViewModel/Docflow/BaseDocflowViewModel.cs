using PriveRo.Data.Models.Enums;
using System;

namespace PriveRo.PlainObject.ViewModel.Docflow
{
    /// <summary>
    /// Shared docflow fields, extended by EdiSingleDocflowViewModel. CreationDate is non-nullable,
    /// so an unset value reads as DateTime.MinValue, while SentDate can stay null.
    /// </summary>
    public class BaseDocflowViewModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public Guid DocflowGuid { get; set; }

        /// <summary>
        /// ID корзины для КДО
        /// </summary>
        public Guid WorkflowGuid { get; set; }

        /// <summary>
        /// Название документооборота
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Данные получателя документооборота на момент обработки в сервисе
        /// </summary>        
        public EdiDocflowMemberViewModel Recipient { get; set; }

        /// <summary>
        /// Данные отправителя документооборота на момент обработки в сервисе
        /// </summary>
        public EdiDocflowMemberViewModel Sender { get; set; }

        /// <summary>
        /// Состояние документооборота
        /// </summary>
        public DocflowStateOption StateId { get; set; }

        /// <summary>
        /// Код формата документооборота
        /// </summary>
        public DocflowTypeOption TemplateId { get; set; }

        /// <summary>
        /// Дата создания документооборота
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Дата отправки
        /// </summary>
        public DateTime? SentDate { get; set; }

        /// <summary>
        ///  True - исходящий, false - входящий
        /// </summary>
        public bool IsOutbound { get; set; }

        /// <summary>
        /// Признак наличия ошибок
        /// </summary>
        public bool HasErrors { get; set; }

        /// <summary>
        /// Lists and debug views show only the docflow name; this returns null when Name is unset.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
