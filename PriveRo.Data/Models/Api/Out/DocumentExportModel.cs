using System;

namespace PriveRo.Data.Models.Api.Out
{
    /// <summary>
    /// Export shape for one document. Id identifies it, and DocumentType and DocumentCode follow
    /// their summaries below.
    /// </summary>
    public class DocumentExportModel : DocumentModelBase
    {
        #region properties
        public Guid Id { get; set; }

        /// <summary>
        /// Основной код документа ОР, ФНС и тд (описание ApplicationDocumenttypeId)
        /// </summary>
        public string DocumentType { get; set; }

        /// <summary>
        /// Код транзакции документа
        /// </summary>
        public string DocumentCode { get; set; }

        #endregion
    }
}
