/*
 * Read-only Entity Framework Core queries over the TransactionDocuments set of the context
 * inherited from BaseRepository, returning transaction documents or an existence flag. The filters
 * look at the owning transaction: its template, its code, whether it is outbound and whether it
 * has a previous transaction. Each query eager-loads the navigations its callers read, such as the
 * transaction, its template and the document. No method here modifies or saves data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using PriveRo.Utils.Extensions;
using Guid = System.Guid;

namespace PriveRo.Data.Repository.Models {
  public class TransactionRepository : BaseRepository, ITransactionRepository {
    public TransactionRepository(PriveRoContext context) : base(context) {
    }
    /// <summary>
    /// SingleAsync throws when no row or more than one row has this id, so an unknown id ends in an
    /// exception, not null. The includes load the document's versions and the template's direction
    /// for the caller.
    /// </summary>
    public async Task<TransactionDocument> GetTransactionDocument(Guid transactionDocumentId) {
      var transactionDocument = await _db.TransactionDocuments.Include(td => td.Document.Versions)
        .Include(td => td.Transaction.DocflowTemplate.Direction)
        .SingleAsync(tdt => tdt.TransactionDocumentGuid == transactionDocumentId);
      return transactionDocument;
    }
    /// <summary>
    /// True when any transaction document with this code belongs to a transaction of the given
    /// template whose code is the literal "01". The draft check below is the same query with "19"
    /// instead.
    /// </summary>
    public async Task<bool> IsExistInitialTransactionDocument(DocflowTypeOption docflowTemplateId, string documentCode) {
      var isExist = await _db.TransactionDocuments
        .AnyAsync(tdt => tdt.Transaction.TemplateId == docflowTemplateId && tdt.Code == documentCode
                                                         && tdt.Transaction.Code == "01");
      return isExist;
    }
    public async Task<bool> IsExistDraftTransactionDocument(DocflowTypeOption docflowTemplateId, string documentCode) {
      var isExist = await _db.TransactionDocuments
        .AnyAsync(tdt => tdt.Transaction.TemplateId == docflowTemplateId && tdt.Code == documentCode
                                                                     && tdt.Transaction.Code == "19");
      return isExist;
    }
    /// <summary>
    /// Returns an empty list when nothing matches. Only Document is loaded; the Transaction
    /// navigation is left unloaded.
    /// </summary>
    public async Task<List<TransactionDocument>> GetTransactionDocuments(Guid transactionId, string documentCode) {
      var transactionDocument = await _db.TransactionDocuments.Include(td => td.Document)
        .Where(tdt => tdt.TransactionGuid == transactionId && tdt.Code == documentCode).ToListAsync();
      return transactionDocument;
    }
    /// <summary>
    /// A match must belong to an outbound transaction with no PreviousTransactionGuid. Rows whose
    /// TransactionDocumentGuid, not transaction id, is in this fixed list are excluded. EF Core
    /// turns Contains on the local list into an IN test in SQL.
    /// </summary>
    public async Task<TransactionDocument> GetInitialTransactionDocument(Guid documentId) {
      var oldTransaction = new List<Guid> {
        new Guid("856ce434-8f0f-46f9-9ab2-086ea98f8e23"),
        new Guid("86ae3a1a-8d8e-4057-bb08-1d1f2ee992fb"),
        new Guid("31714b96-ff3d-4a7a-a6a1-7da1408325fe"),
        new Guid("716b97fd-2573-4a22-af35-cde567f0a4d2"),
        new Guid("77bc8710-a6fe-4a39-82f7-6a5343af54ea"), 
        new Guid("86f75ac4-339b-491a-89ce-92f2437bac75"),       
        new Guid("6983a0ae-4a95-4c7a-b465-9830f89965db"),
        new Guid("bfb039ca-341e-4fb4-9fae-406b2c4e1125"),
        new Guid("8ea45c55-97d1-413e-9060-31710e17a48a"),
        new Guid("97c331b2-c00b-4541-b4ac-ac923118e5b6"),
        new Guid("15ada053-9a42-492a-9de0-ab87ce1e3578"),
        new Guid("d823b9f4-3f47-48a1-8b6b-f4d69f0e9609"),
        new Guid("f4e41a64-591b-44c5-a76b-0cace003f131"),
        new Guid("d622d5c2-eda9-4b43-8542-b07c39d8ec92"),
        new Guid("0a8c5a81-6063-4246-ad1d-c7f57abbaa8e"),
        new Guid("e068e1eb-9d6f-4ffa-8f01-3b006c381fdb")
      };

      // There is no OrderBy, so when several rows match, the row returned is not fixed. When
      // nothing matches, the result is null.
      var transactionDocument = await _db.TransactionDocuments
        .Include(td => td.Transaction)
        .ThenInclude(t => t.DocflowTemplate)
        .Include(td => td.Document)
        .FirstOrDefaultAsync(td => td.DocumentGuid == documentId
                                   && td.Transaction.PreviousTransactionGuid == null
                                   && td.Transaction.IsOutbound
                                   && !oldTransaction.Contains(td.TransactionDocumentGuid));
      return transactionDocument;
    }
    /// <summary>
    /// This overload checks neither PreviousTransactionGuid nor the excluded-id list. It matches
    /// only on code, template and the outbound flag, so a later transaction in the chain can be
    /// returned.
    /// </summary>
    public async Task<TransactionDocument> GetInitialTransactionDocument(DocflowTypeOption docflowTemplateId,
      string unformalDocumentCode) {
      var transactionDocument = await _db.TransactionDocuments
        .Include(td => td.Transaction)
        .ThenInclude(t => t.DocflowTemplate)
        .Include(td => td.Document)
        .FirstOrDefaultAsync(
          td => td.Code == unformalDocumentCode && td.Transaction.TemplateId == docflowTemplateId &&
                td.Transaction.IsOutbound);
      return transactionDocument;
    }
    /// <summary>
    /// This overload uses the same filter and exclusion list as the document-id overload. It
    /// matches on Document.Knd and returns every match, or an empty list.
    /// </summary>
    public async Task<List<TransactionDocument>> GetInitialTransactionDocument(string knd) {
      var oldTransaction = new List<Guid> {
        new Guid("856ce434-8f0f-46f9-9ab2-086ea98f8e23"),
        new Guid("86ae3a1a-8d8e-4057-bb08-1d1f2ee992fb"),
        new Guid("31714b96-ff3d-4a7a-a6a1-7da1408325fe"),
        new Guid("716b97fd-2573-4a22-af35-cde567f0a4d2"),
        new Guid("77bc8710-a6fe-4a39-82f7-6a5343af54ea"), 
        new Guid("86f75ac4-339b-491a-89ce-92f2437bac75"),       
        new Guid("6983a0ae-4a95-4c7a-b465-9830f89965db"),
        new Guid("bfb039ca-341e-4fb4-9fae-406b2c4e1125"),
        new Guid("8ea45c55-97d1-413e-9060-31710e17a48a"),
        new Guid("97c331b2-c00b-4541-b4ac-ac923118e5b6"),
        new Guid("15ada053-9a42-492a-9de0-ab87ce1e3578"),
        new Guid("d823b9f4-3f47-48a1-8b6b-f4d69f0e9609"),
        new Guid("f4e41a64-591b-44c5-a76b-0cace003f131"),
        new Guid("d622d5c2-eda9-4b43-8542-b07c39d8ec92"),
        new Guid("0a8c5a81-6063-4246-ad1d-c7f57abbaa8e"),
        new Guid("e068e1eb-9d6f-4ffa-8f01-3b006c381fdb")
      };
      var transactionDocument = await _db.TransactionDocuments
        .Include(td => td.Transaction)
        .ThenInclude(t => t.DocflowTemplate)
        .Include(td => td.Document)
        .Where(td => td.Document.Knd == knd
                     && td.Transaction.PreviousTransactionGuid == null
                     && td.Transaction.IsOutbound
                     && !oldTransaction.Contains(td.TransactionDocumentGuid))
        .ToListAsync();
      return transactionDocument;
    }
    /// <summary>
    /// Filters on DocflowTemplate.TemplateId rather than Transaction.TemplateId and also requires
    /// transaction code "01". Only Document.Versions is included, so Transaction is not loaded on
    /// the results.
    /// </summary>
    public async Task<List<TransactionDocument>> GetInitialTransactionDocument(DocflowTypeOption docflowTemplateId) {
      var transactionDocument = await _db.TransactionDocuments
        .Include(td => td.Document.Versions)
        .Where(td => td.Transaction.DocflowTemplate.TemplateId == docflowTemplateId
                     && td.Transaction.PreviousTransactionGuid == null
                     && td.Transaction.IsOutbound
                     && td.Transaction.Code == "01")
        .ToListAsync();
      return transactionDocument;
    }
  }
}
