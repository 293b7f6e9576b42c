using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary>Шаблон (тип) документооборота</summary>
    public class DocflowTemplate
    {
        /// <summary>Идентификатор типа документооборота</summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public DocflowTypeOption TemplateId { get; set; }
        /// <summary>Идентификатор направления</summary>
        [ForeignKey("Direction")]
        public Guid DirectionGuid { get; set; }
        /// <summary>Код документооборота</summary>
        [Required]
        [MaxLength(10)]
        public string Code { get; set; }
        /// <summary>Наименование документооборота</summary>
        [Required]
        [MaxLength(100)]
        public string Name { get; set; }
        /// <summary>Признак устаревшего типа документооборота</summary>
        public bool IsObsolete { get; set; }

        /// <summary>Направление</summary>
        public virtual Direction Direction { get; set; }
        /// <summary>Транзакции документооборота</summary>
        public virtual ICollection<Transaction> Transactions { get; set; }

        #region constructor

        /// <summary>Конструктор по умолчанию</summary>
        public DocflowTemplate()
        { }

        /// <summary>Конструктор со всеми обязательными полями</summary>
        /// <param name="templateId">Идентификатор типа документооборота</param>
        /// <param name="directionGuid">Идентификатор направления</param>
        /// <param name="code">Код документооборота</param>
        /// <param name="name">Наименование документооборота</param>
        public DocflowTemplate(DocflowTypeOption templateId, Guid directionGuid, string code, string name)
        {
            // The key is not generated by the database, so this enum value becomes the stored id
            // and must differ between templates.
            TemplateId = templateId;
            DirectionGuid = directionGuid;
            // Code (up to 10 characters) and Name (up to 100) are required, but their lengths are
            // not checked here. Both constructors leave Transactions null.
            Code = code;
            Name = name;
        }
        #endregion
    }
}
