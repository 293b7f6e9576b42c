using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using PriveRo.Data.Models.BaseTypes;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary> Информация, которую содержит файл </summary>
    public class PackageFile
    {
        /// <summary> Идентификатор информации файла </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid PackageFileGuid { get; set; }

        /// <summary> Идентификатор пакета, в котором содержится информация </summary>
        [ForeignKey("Package")]
        public Guid PackageGuid { get; set; }

        /// <summary> Идентификатор транзакционного документа </summary>
        [ForeignKey("TransactionDocument")]
        public Guid TransactionDocumentGuid { get; set; }

        /// <summary> Идентификатор файла </summary>
        [ForeignKey("File")]
        public Guid? FileGuid { get; set; }

        /// <summary> Идентификатор черновика </summary>
        [ForeignKey("Draft")]
        public Guid? DraftGuid { get; set; }

        /// <summary> Информация о транзакционном документе </summary>
        public string Info { get; set; }

        /// <summary> Дата формирования файла </summary>
        public DateTime CreationDate { get; set; }

        /// <summary> Признак наличия ошибок в транзакционном документе </summary>
        public bool HasErrors { get; set; }

        /// <summary> Текст ошибки (в ошибке содержится причина, по которой транзакционный документ не является валидным) </summary>
        public string ErrorsText { get; set; }


        /// <summary> Файл, добавленный для попутной отправки</summary>
        public virtual File Draft { get; set; }

        /// <summary> Файл, выгружаемый при обмене</summary>
        public virtual File File { get; set; }

        /// <summary> Транзакционный документ, информацию из которого содержит файл </summary>
        public virtual TransactionDocument TransactionDocument { get; set; }

        /// <summary> Пакет, в котором содержится файл </summary>
        public virtual Package Package { get; set; }

        /// <summary> Подписи, сделанные к файлу </summary>
        public virtual ICollection<SignedFile> SignedFiles { get; set; }

        /// <summary>Конструктор</summary>
        public PackageFile()
        {
            // The key is not database-generated, so it is assigned here. CreationDate is taken in
            // UTC.
            PackageFileGuid = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
            // SignedFiles starts as an empty set so that signatures can be added to a new instance
            // without a null check.
            SignedFiles = new HashSet<SignedFile>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the key, date and signature set are
        /// initialised. Only the TransactionDocument navigation is set; TransactionDocumentGuid is
        /// not assigned here.
        /// </summary>
        public PackageFile(Guid packageGuid, TransactionDocument transactionDocument) : this()
        {
            PackageGuid = packageGuid;
            TransactionDocument = transactionDocument;
        }

        /// <summary>
        /// Sets File and FileGuid together. A null file leaves FileGuid null, and Draft stays null.
        /// </summary>
        public static PackageFile FromImportedFile(Guid packageGuid, TransactionDocument transactionDocument, File file, string info = null, bool hasErrors = false)
        {
            return new PackageFile(packageGuid, transactionDocument)
            {
                File = file,
                FileGuid = file?.FileGuid,
                Info = info,
                HasErrors = hasErrors
            };
        }

        /// <summary>
        /// Counterpart of FromImportedFile: it sets Draft and DraftGuid and leaves File null, so
        /// ToString falls back to the package name.
        /// </summary>
        public static PackageFile FromDraft(Guid packageGuid, TransactionDocument transactionDocument, File draft, string info = null, bool hasErrors = false)
        {
            return new PackageFile(packageGuid, transactionDocument)
            {
                Draft = draft,
                DraftGuid = draft?.FileGuid,
                Info = info,
                HasErrors = hasErrors
            };
        }

        /// <summary>Наименование файла</summary>
        /// <returns>Имя файла</returns>
        public override string ToString()
        {
            // Order of preference is Info, then Package.Name when there is no File, then
            // File.Name. Package must be loaded whenever File is null.
            if (!string.IsNullOrEmpty(Info))
            {
                return Info;
            }
            if (File == null)
            {
                return Package.Name;
            }
            return File.Name;
        }

        /// <summary>Признак того, требуется ли формирование файла</summary>
        [NotMapped]
        public bool IsPrepareRequired
        {
            // Requires TransactionDocument and its Document to be loaded.
            get { return TransactionDocument.Document.IsPrepareRequired; }
        }

        /// <summary> Наименование для выгружаемого файла при обмене</summary>
        [NotMapped]
        public string ExportFileName
        {
            get
            {
                // Requires File to be non-null even when Info is set, because the extension comes
                // from File.Name. Example: Info "Act 5" with File.Name "a.xml" gives "Act 5.xml".
                return string.IsNullOrEmpty(Info) ? File.Name : $"{Info}{Path.GetExtension(File.Name)}";
            }
        }
    }
}
