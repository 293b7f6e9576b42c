/*
 * Join entity between a template Transaction and a Document type. It has its own key and a
 * required code of up to three characters.
 */
using PriveRo.Data.Models.Docflow.Templates;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Docflow
{
    public class TransactionDocument
    {
        #region ctors

        public TransactionDocument()
        {
            // Gives each instance a fresh key, since the database does not generate it.
            TransactionDocumentGuid = Guid.NewGuid();
        }

        #endregion

        #region properties

        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid TransactionDocumentGuid { get; set; }

        [ForeignKey(nameof(Transaction))]
        public Guid TransactionGuid { get; set; }

        [ForeignKey(nameof(Document))]
        public Guid DocumentGuid { get; set; }

        [Required, MaxLength(3)]
        public string Code { get; set; }

        #endregion

        #region navigation properties

        public virtual Document Document { get; set; }
        public virtual Transaction Transaction { get; set; }

        #endregion

        /// <summary>
        /// Reads Document.DocumentTypeName, so Document must be loaded; a null navigation property
        /// throws here.
        /// </summary>
        public override string ToString() => $"{Code} {Document.DocumentTypeName}";
    }
}
