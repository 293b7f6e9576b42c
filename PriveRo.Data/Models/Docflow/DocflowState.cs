using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;


namespace PriveRo.Data.Models.Docflow
{
    /// <summary>Статус документооборота</summary>
    public class DocflowState
    {
        /// <summary>Идентификатор статуса документооборота</summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public DocflowStateOption StateId { get; set; }
        /// <summary>Наименование статуса документооборота</summary>
        [Required]
        [MaxLength(100)]
        public string Name { get; set; }

        /// <summary>Документооборот</summary>
        public virtual ICollection<Docflow> Docflows { get; set; }

        #region constructor

        /// <summary>Конструктор по умолчанию</summary>
        public DocflowState()
        { }

        /// <summary>Конструктор со всеми обязательными полями</summary>
        /// <param name="stateId">Идентификатор типа состояния</param>
        /// <param name="name">Наименование состояния</param>
        public DocflowState(DocflowStateOption stateId, string name)
        {
            // The enum value is stored directly as the primary key and is not generated by the
            // database. Each DocflowStateOption therefore maps to at most one row of state names.
            StateId = stateId;
            Name = name;
        }
        #endregion
    }
}
