/*
 * Persisted document type with a code-assigned key, a required type name, flags for encryption,
 * compression and signing, Knd and Regex strings, versions and links to transactions.
 * IsPrepareRequired and ToString derive their values from these fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Docflow
{
    public class Document
    {
        #region ctors

        public Document()
        {        
        }

        /// <summary>
        /// Only this constructor creates a key. The parameterless one leaves DocumentGuid for the
        /// caller to set, since DatabaseGeneratedOption.None stops the database from generating it.
        /// </summary>
        public Document(string documentTypeName, bool isEncrypted, bool isCompressed, bool isSignRequired, string knd, string regex)
        {
            DocumentGuid = Guid.NewGuid();
            DocumentTypeName = documentTypeName;
            IsEncrypted = isEncrypted;
            IsCompressed = isCompressed;
            IsSignRequired = isSignRequired;
            Knd = knd;
            Regex = regex;
        }

        #endregion

        #region properties

        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid DocumentGuid { get; set; }

        [Required]
        public string DocumentTypeName { get; set; }

        public bool IsEncrypted { get; set; }

        public bool IsCompressed { get; set; }

        public bool IsSignRequired { get; set; }

        /// <summary>
        /// Код
        /// </summary>
        [MaxLength(10)]
        public string Knd { get; set; }

        /// <summary>
        /// Регулярное выражение
        /// </summary>
        [MaxLength(100)]
        public string Regex { get; set; }

        #endregion

        #region nav properties

        public virtual ICollection<DocumentVersion> Versions { get; set; }
        public virtual ICollection<TransactionDocument> TransactionDocuments { get; set; }

        #endregion

        #region wrapper properties

        /// <summary>
        /// Compression alone does not count here; only encryption or a required signature makes
        /// preparation necessary.
        /// </summary>
        public bool IsPrepareRequired => IsEncrypted || IsSignRequired;

        #endregion

        public override string ToString()
        {
            // Example: Knd "123" with name "Act" gives "123 Act", while a null or empty Knd gives
            // just "Act".
            if (!string.IsNullOrEmpty(Knd))
            {
                return $"{Knd} {DocumentTypeName}";
            }

            return $"{DocumentTypeName}";
        }
    }
}
