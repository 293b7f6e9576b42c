using System;

namespace PriveRo.PlainObject.ViewModel.Document
{
    /// <summary>
    /// Данные для страницы "Документ"
    /// </summary>
    public class DocumentVersionDto
    {
        /// <summary>
        /// Версия документа
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Version { get; set; }

        /// <summary>
        /// Дата начала действия
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Дата конца действия
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Действителен ли документ
        /// </summary>
        public bool IsActive => (StartDate == null || StartDate <= DateTime.UtcNow) && (EndDate == null || EndDate >= DateTime.UtcNow);

        /// <summary>
        /// Unlike Version, which must be present and at most 10 characters under data annotation
        /// validation, these strings have no attributes and may be null.
        /// </summary>
        public string SchemaFileName { get; set; }
        public string Direction { get; set; }

        public string JsonConverterFileName { get; set; }
    }
}
