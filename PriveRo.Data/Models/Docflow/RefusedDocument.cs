using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary>Отклонённый документ</summary>
    public class RefusedDocument
    {
        /// <summary>Идентификатор отклонённого документа</summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid RefusedDocumentGuid { get; set; }
    }
}
