/*
 * Async read queries on the EF Core context fetch docflows, docflow templates, documents and
 * operators, each with its related entities eager-loaded through Include chains. Every method
 * returns the first matching row or null, so callers must handle a missing result. The methods
 * share only the context's sets, and no call depends on another having run first.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.InternalDocflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace PriveRo.Data
{
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        public async Task<Docflow> GetDocflow(Guid workflowId, string ownerGlobalId)
        {
            // Owner and global id are matched case-insensitively by upper-casing both sides, but
            // Owner is not loaded into the result; the overload below loads Owner and
            // InternalDocflow as well.
            return await Docflows
                .Include(d => d.Template).ThenInclude(dt => dt.Direction)
                .Include(d => d.Recipient).ThenInclude(r => r.Abonent)
                .Include(d => d.Initiator).ThenInclude(i => i.Abonent)
                .FirstOrDefaultAsync(d => d.WorkflowGuid == workflowId && d.Owner.GlobalId.ToUpper() == ownerGlobalId.ToUpper());
        }

        public async Task<Docflow> GetDocflow(Guid workflowId, bool isOutbound)
        {
            // Matches on the outbound flag instead of the owner, so one workflow id can yield an
            // inbound or an outbound docflow.
            return await Docflows
                .Include(d => d.Template).ThenInclude(dt => dt.Direction)
                .Include(d => d.Recipient).ThenInclude(r => r.Abonent)
                .Include(d => d.Initiator).ThenInclude(i => i.Abonent)
                .Include(d => d.Owner).ThenInclude(d => d.Abonent)
                .Include(d => d.InternalDocflow)
                .FirstOrDefaultAsync(d => d.WorkflowGuid == workflowId && d.IsOutbound == isOutbound);
        }

        public async Task<DocflowTemplate> GetDocflowTemplate(string docflowCode)
        {
            // Matches on code alone, so templates of different types that share a code can be
            // returned in any order.
            return await DocflowTemplates
                .Include(dt => dt.Transactions)
                .ThenInclude(t => t.TransactionDocuments)
                .ThenInclude(td => td.Document)
                .ThenInclude(d => d.Versions)
                .FirstOrDefaultAsync(dt => dt.Code == docflowCode);
        }

        public async Task<DocflowTemplate> GetDocflowTemplate(string docflowCode, DocflowTypeOption docflowType)
        {
            // Same graph as above, but the template type narrows the match.
            return await DocflowTemplates
                .Include(dt => dt.Transactions)
                .ThenInclude(t => t.TransactionDocuments)
                .ThenInclude(td => td.Document)
                .ThenInclude(d => d.Versions)
                .FirstOrDefaultAsync(dt => dt.Code == docflowCode && dt.TemplateId == docflowType);
        }

        public async Task<List<Document>> GetAllDocumentsWithRegex()
        {
            // One document is kept per distinct non-null Regex: documents A and B sharing a
            // pattern plus C with another give two results.
            return await Documents.Include(td => td.Versions)
                .ThenInclude(v => v.Document)
                .Where(td => td.Regex != null)
                .GroupBy(td => td.Regex)
                .Select(rg => rg.First())
                .ToListAsync();
        }

        //Публичный метод для получения документа по ID
        public async Task<Document> GetDocument(Guid documentId)
        {
            // Reaches the template's Direction through each transaction link.
            return await Documents
                .Include(d => d.TransactionDocuments).ThenInclude(td => td.Transaction)
                                .ThenInclude(t => t.DocflowTemplate).ThenInclude(dt => dt.Direction)
                .Include(d => d.Versions).ThenInclude(v => v.Document)
                                .FirstOrDefaultAsync(d => d.DocumentGuid == documentId);
        }

        public async Task<Operator> GetOperator(string prefix)
        {
            // Prefix is compared case-insensitively.
            return await Operators.FirstOrDefaultAsync(o => o.Prefix.ToUpper() == prefix.ToUpper());
        }
    }
}
