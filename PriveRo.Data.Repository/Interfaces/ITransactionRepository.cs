using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий REG_TransactionDocument
    /// </summary>
    public interface ITransactionRepository
    {
        /// <summary>
        /// Получить исходящие документы для входящего документа
        /// </summary>
        Task<List<TransactionDocument>> GetInitialTransactionDocument(DocflowTypeOption docflowTemplateId);


        /// <summary>
        /// Проверка наличия исходящих документов
        /// </summary>
        Task<bool> IsExistInitialTransactionDocument(DocflowTypeOption docflowTemplateId, string documentCode);

        /// <summary>
        /// Проверка наличия документов для черновика
        /// </summary>
        Task<bool> IsExistDraftTransactionDocument(DocflowTypeOption docflowTemplateId, string documentCode);

        /// <summary>
        /// Проверка наличия исходящих документов
        /// </summary>
        Task<List<TransactionDocument>> GetTransactionDocuments(Guid transactionId, string documentCode);

        /// <summary>
        /// Получить исходящий документ
        /// </summary>
        Task<TransactionDocument?> GetInitialTransactionDocument(Guid documentId);

        /// <summary>
        /// Получить TransactionDocument
        /// </summary>
        Task<TransactionDocument?> GetInitialTransactionDocument(DocflowTypeOption docflowTemplateId, string unformalDocumentCode);

        /// <summary>
        /// Получить транзакцию по Guid-у документа
        /// </summary>
        Task<TransactionDocument> GetTransactionDocument(Guid transactionDocumentId);

        /// <summary>
        /// Получить тразнакцию по виду документа
        /// </summary>
        Task<List<TransactionDocument>> GetInitialTransactionDocument(string knd);
    }
}
