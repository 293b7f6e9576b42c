using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;


namespace PriveRo.Data.Models.Docflow
{
    /// <summary>Источник докуемнтооборота</summary>
    public class DocflowSource
    {
        /// <summary>Идентификатор источника документооборота</summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public DocflowSourceOption SourceId { get; set; }
        /// <summary>Наименование источника документооборота</summary>
        [Required]
        [MaxLength(100)]
        public string Name { get; set; }

        /// <summary>Документооборот</summary>
        public virtual ICollection<Docflow> Docflows { get; set; }

        #region constructor
        /// <summary>Конструктор по умолчанию</summary>
        public DocflowSource()
        { }
        /// <summary>Конструктор со всеми обязательными полями</summary>
        /// <param name="sourceId">Идентификатор типа источника</param>
        /// <param name="name">Наименование источника</param>
        public DocflowSource(DocflowSourceOption sourceId, string name)
        {
            // The enum value itself is the primary key and is not database-generated, so each
            // DocflowSourceOption can have at most one row, and the row is looked up by that
            // value.
            SourceId = sourceId;
            Name = name;
        }

        #endregion
    }
}
