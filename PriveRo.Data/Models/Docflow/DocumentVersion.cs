/*
 * One version of a Document, keyed by its own Guid and tied to the Document through DocumentGuid.
 * It has an optional date range and the names of its schema, print template and JSON converter
 * files.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Docflow
{
    public class DocumentVersion
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid VersionGuid { get; set; }

        [ForeignKey(nameof(Document))]
        public Guid DocumentGuid { get; set; }

        [Required, MaxLength(10)]
        public string Version { get; set; }

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        [MaxLength(100)]
        public string SchemaFileName { get; set; }

        [MaxLength(100)]
        public string PrintTemplateFileName { get; set; }

        [MaxLength(100)]
        public string JsonConverterFileName { get; set; }

        public virtual Document Document { get; set; }

        public override string ToString() => Version;

        /// <summary>
        /// Every new instance gets a fresh key here, because the key is marked as not generated by
        /// the database.
        /// </summary>
        public DocumentVersion()
        {
            VersionGuid = Guid.NewGuid();
        } 
    }
}
