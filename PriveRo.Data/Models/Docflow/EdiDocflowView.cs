using System.ComponentModel.DataAnnotations;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary>
    /// Maps to the EdiDocflowView object in the database. Property names must match its column
    /// names.
    /// </summary>
    [Table("EdiDocflowView")]
    public class EdiDocflowView
    {
        /// <summary>
        /// DocflowGuid is the key Entity Framework uses to identify rows. Rows that share a
        /// DocflowGuid are tracked as the same entity, even if RecordGuid or WatcherGuid differ.
        /// </summary>
        [Key]
        public Guid DocflowGuid { get; set; }

        /// <summary>Глобальный идентификатор документооборота</summary>
        public Guid WorkflowGuid { get; set; }

        /// <summary>Наименование документооборота</summary>
        public string DocflowName { get; set; }

        /// <summary>Признак находится ли документооборот в архиве</summary>
        public bool IsArchived { get; set; }

        /// <summary>Признак исходящего документооборота</summary>
        public bool IsOutbound { get; set; }

        /// <summary>
        /// This is the state of the docflow itself. It is kept apart from InternalDocflowStateId,
        /// which uses the separate StateOption enum.
        /// </summary>
        public DocflowStateOption DocflowStateId { get; set; }

        /// <summary>Дата создания документооборота</summary>
        public DateTime CreationDate { get; set; }

        /// <summary>Имя пользователя создавшего документооборот</summary>
        public string InitiatorShortName { get; set; }

        /// <summary>Идентификатор шаблона документооборота</summary>
        public DocflowTypeOption TemplateId { get; set; }

        /// <summary>Имя шаблона документооборота</summary>
        public string TemplateName { get; set; }

        /// <summary>Имя статуса документооборота</summary>
        public string StateName { get; set; }

        /// <summary>Идентификатор статуса внутреннего документооборота</summary>
        public StateOption InternalDocflowStateId { get; set; }

        /// <summary>Глобальный идентификатор отправителя</summary>
        public string SenderGlobalId { get; set; }

        /// <summary>Идентификатор деталей отправителя</summary>
        public Guid? SenderGuid { get; set; }

        /// <summary>Полное наименование отправителя </summary>
        public string SenderFullName { get; set; }

        /// <summary>Краткое наименовние отправителя</summary>
        public string SenderShortName { get; set; }

        /// <summary>ИНН отправителя</summary>
        public string SenderInn { get; set; }

        /// <summary>КПП</summary>
        public string SenderKpp { get; set; }

        /// <summary>Глобальный идентификатор получателя</summary>
        public string RecipientGlobalId { get; set; }

        /// <summary>Идентификатор деталей получателя</summary>
        public Guid? RecipientGuid { get; set; }

        /// <summary>Полное наименование получателя</summary>
        public string RecipientFullName { get; set; }

        /// <summary>Краткое наименование получателя</summary>
        public string RecipientShortName { get; set; }

        /// <summary>ИНН получателя</summary>
        public string RecipientInn { get; set; }

        /// <summary>КПП</summary>
        public string RecipientKpp { get; set; }

        /// <summary>Признак того, является ли документооборот основным в группе</summary>
        public bool IsMainInGroup { get; set; }

        /// <summary>Признак того, является ли документооборот первичным в группе</summary>
        public bool IsPrimaryInGroup { get; set; }

        /// <summary>Идентификатор группы документов</summary>
        public Guid? GroupGuid { get; set; }

        /// <summary>Имя группы документов</summary>
        public string GroupName { get; set; }

        /// <summary>Количество первичек в группе</summary>
        public int? PrimaryCount { get; set; }
        
        /// <summary>Идентификатор записи, используется для разграничения прав доступа</summary>
        public Guid RecordGuid { get; set; }

        /// <summary>Идентификатор права доступа</summary>
        public Guid WatcherGuid { get; set; }

        /// <summary>Имя абонента создавшего документооборот</summary>
        public string InitiatorName { get; set; }
            
        /// <summary>Фамилия абонента создавшего документооборот</summary>
        public string InitiatorSurname { get; set; }

        /// <summary>Отчество абонента создавшего документооборот</summary>
        public string InitiatorPatronymic { get; set; }

        /// <summary>Дата отправки документа</summary>
        public DateTime? SentDate { get; set; }

        /// <summary>Если документооборот сформирован из вех подписанного пакета, то от кого требуется подпись </summary>
        public bool IsSignRequired { get; set; }

        /// <summary>Признак того, что в пакете есть ошибки</summary>
        public bool HasErrors { get; set; }

        /// <summary>Время отправки последнего документа в группе</summary>
        public DateTime? GroupSentDate { get; set; }

        /// <summary>Количество неотправленных документов в группе</summary>
        public int GroupUnsentCount { get; set; }

        /// <summary>Количество отправленных документов в группе</summary>
        public int GroupSentCount { get; set; }

        /// <summary>Причина отказа от внутреннего документа</summary>
        public string InnerRejectMessage { get; set; }

        /// <summary>Причина отказа от внешнего документа</summary>
        public string OuterRejectMessage { get; set; }

        /// <summary>Комментарий к документу</summary>
        public string Comment { get; set; }

        /// <summary>Код первичного документа внутри группы</summary>
        public string MainDocumentCode { get; set; }
    }
}
