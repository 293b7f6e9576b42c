using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriveRo.Data.Enums;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Departments;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.InternalDocflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary>Документооборот</summary>
    public class Docflow
    {
        /// <summary>Идентификатор документооборота</summary>
        [Key]
        [DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        public Guid DocflowGuid { get; set; }
        /// <summary>Идентификатор типа документооборота</summary>
        [ForeignKey("Template")]
        public DocflowTypeOption TemplateId { get; set; }
        /// <summary>Идентификатор создателя документооборота</summary>
        [ForeignKey("Initiator")]
        public Guid? InitiatorGuid { get; set; }
        /// <summary>Идентификатор получателя документооборота</summary>
        [ForeignKey("Recipient")]
        public Guid? RecipientGuid { get; set; }
        /// <summary>Идентификатор владельца документооборота</summary>
        [ForeignKey("Owner")]
        public Guid OwnerGuid { get; set; }
        /// <summary>Идентификатор статуса документооборота</summary>
        [ForeignKey("State")]
        public DocflowStateOption StateId { get; set; }
        /// <summary>Идентификатор источника документооборота</summary>
        [ForeignKey("Source")]
        public DocflowSourceOption SourceId { get; set; }
        /// <summary>Идентификатор группы документов</summary>
        [ForeignKey("Group")]
        public Guid? GroupGuid { get; set; }
        /// <summary>Глобальный идентификатор документооборота</summary>
        public Guid WorkflowGuid { get; set; }
        /// <summary>Глобальный идентификатор внешнего документооборота</summary>
        [MaxLength(36)]
        public string InboundWorkflowId { get; set; }
        /// <summary>Глобальный идентификатор родительского документооборота</summary>
        public Guid? ParentWorkflowGuid { get; set; }
        /// <summary>Наименование документооборота</summary>
        [Required]
        [MaxLength(1100)]
        public string Name { get; set; }
        /// <summary>Признак находится ли документооборот в архиве</summary>
        public bool IsArchived { get; set; }
        /// <summary>Дата создания документооборота</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Дата отправки документооборота</summary>
        public DateTime? SentDate { get; set; }
        /// <summary>Признак исходящего документооборота</summary>
        public bool IsOutbound { get; set; }
        /// <summary>Признак того, является ли документооборот основным в группе</summary>
        public bool IsMainInGroup { get; set; }
        /// <summary>Признак того, является ли документооборот первичным в группе</summary>
        public bool IsPrimaryInGroup { get; set; }
        /// <summary>Дата изменения статуса</summary>
        public DateTime? StatusChangeDate { get; set; }
        /// <summary>Дата документа, указываемая пользователем при создании</summary>
        public DateTime? DocumentDate { get; set; }

        /// <summary>Код главного документа из группы</summary>
        public string MainDocumentCode { get; set; }

        /// <summary>UPD поддерживает два формата: стандартный и счет-фактура и передаточный документ(акт, накладная)</summary>
        public UpdType UpdType { get; set; }

        /// <summary>Ссылка на подразделения, видимые пользователем</summary>
        public virtual ICollection<DocflowDepartment> Departments { get; set; }

        /// <summary>Ссылка на внутренний документооборот</summary>
        public virtual InternalDocflow.InternalDocflow InternalDocflow { get; set; }

        /// <summary>Шаблон документооборота</summary>
        public virtual DocflowTemplate Template { get; set; }
        /// <summary>Создатель документооборота</summary>
        public virtual DocflowMember Initiator { get; set; }
        /// <summary>Получатель документооборота</summary>
        public virtual DocflowMember Recipient { get; set; }
        /// <summary>Владелец документооборота</summary>
        public virtual DocflowMember Owner { get; set; }
        /// <summary>Статус документооборота</summary>
        public virtual DocflowState State { get; set; }
        /// <summary>Источник документооборота</summary>
        public virtual DocflowSource Source { get; set; }
        /// <summary>Пакеты документооборота</summary>
        public virtual ICollection<Package> Packages { get; set; }
        /// <summary>Группа документов</summary>
        public virtual DocflowGroup Group { get; set; }
        /// <summary>Сверка</summary>
        public virtual BalanceConfirmation BalanceConfirmation { get; set; }

        /// <summary>Пакет, введенный последним (максимум по количеству предыдущих транзакций)</summary>
        [NotMapped]
        public Package CurrentPackage =>
			Packages?
				.OrderByDescending(p => p.Transaction.PreviousTransactions.Count)
			   .FirstOrDefault();

        /// <summary>Пакет с минимальном кодом транзакции</summary>
        [NotMapped]
        public Package InitialPackage
        {
            // Returns null when Packages is null or no package has a transaction. Drafts use the
            // package with transaction code "19". Other types take the lowest code by string
            // order, not numeric order: codes "2" and "10" yield "10".
            get
            {
                if (Packages == null)
                    return null;
                // Handles the case where packages are loaded without their transactions.
                if (Packages.All(p => p.Transaction == null))
                    return null;
                // For drafts this returns null when no package carries code "19", even if other
                // packages exist.
                return TemplateId == DocflowTypeOption.Draft
                    ? Packages.Where(p => p.Transaction.Code == "19").FirstOrDefault()
                    : Packages.OrderBy(p => p.Transaction.Code).FirstOrDefault();
            }
        }

        /// <summary>Признак, того возможно ли редактирование или документооборот доступен только для просмотра</summary>
        [NotMapped]
        public bool IsSignedOrPrepared
        {
            // False when InternalDocflow is null, whether it is absent or not loaded. True only in
            // the Signing or Prepared state.
            get
            {
                if (InternalDocflow == null)
                    return false;
                return InternalDocflow.StateId == StateOption.Signing ||
                       InternalDocflow.StateId == StateOption.Prepared;
            }
        }

        #region constructor

        /// <summary>Конструктор по умолчанию</summary>
        public Docflow()
        {
            // Starts with an empty set, so CurrentPackage and InitialPackage on a new entity
            // return null instead of throwing on a null collection.
            Packages = new HashSet<Package>();
        }

        /// <summary>Конструктор со всеми обязательными полями</summary>
        /// <param name="templateId">Идентификатор типа документооборота</param>
        /// <param name="initiatorGuid">Идентификатор создателя документооборота</param>
        /// <param name="ownerGuid">Идентификатор владельца документооборота</param>
        /// <param name="sourceId">Идентификатор источника документооборота</param>
        /// <param name="name">Наименование документооборота</param>
        /// <param name="isOutbound">Признак исходящего документооборота</param>
        public Docflow(DocflowTypeOption templateId, Guid initiatorGuid, Guid ownerGuid, DocflowSourceOption sourceId, string name, bool isOutbound)
        {
            // DocflowGuid and WorkflowGuid are independent new values. WorkflowGuid is the global
            // id, and DocflowGuid is the local key.
            DocflowGuid = Guid.NewGuid();
            TemplateId = templateId;
            InitiatorGuid = initiatorGuid;
            OwnerGuid = ownerGuid;
            // Every docflow built here starts in Created, whatever its template or source.
            StateId = DocflowStateOption.Created;
            SourceId = sourceId;
            WorkflowGuid = Guid.NewGuid();
            // Set explicitly so a new docflow is never treated as a child of another.
            ParentWorkflowGuid = null;
            Name = name;
            IsArchived = false;
            // CreationDate and StatusChangeDate come from separate UtcNow calls, so they may
            // differ by a few ticks.
            CreationDate = DateTime.UtcNow;
            IsOutbound = isOutbound;
            StatusChangeDate = DateTime.UtcNow;
            // Stays Unknown until a caller sets the UPD format.
            UpdType = UpdType.Unknown;
        }

        /// <summary>Конструктор со всеми обязательными полями</summary>
        /// <param name="templateId">Идентификатор типа документооборота</param>
        /// <param name="initiatorGuid">Идентификатор создателя документооборота</param>
        /// <param name="recipientGuid">Идентификатор получателя документооборота</param>
        /// <param name="ownerGuid">Идентификатор владельца документооборота</param>
        /// <param name="sourceId">Идентификатор источника документооборота</param>
        /// <param name="name">Наименование документооборота</param>
        /// <param name="isOutbound">Признак исходящего документооборота</param>
        public Docflow(DocflowTypeOption templateId, Guid initiatorGuid, Guid recipientGuid, Guid ownerGuid, DocflowSourceOption sourceId, string name, bool isOutbound)
            : this(templateId, initiatorGuid, ownerGuid, sourceId, name, isOutbound)
        {
            // Runs after the chained constructor has filled every other field. Without this line
            // RecipientGuid would stay null, as it does in the six-argument constructor.
            RecipientGuid = recipientGuid;
        }

        #endregion
    }
}
