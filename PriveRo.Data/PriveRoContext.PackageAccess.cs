/*
 * Builds read queries over packages and docflows, limiting results to what an office or docflow
 * member may see where access matters. GetPackagesQuery eagerly loads each package's transaction,
 * docflow state, files, transaction documents and signed files, and most package lookups start
 * from it. The mark-as-read lookups use a lighter query that loads only the docflow parties.
 * Access filters pair a party with the docflow direction: the recipient side matches inbound
 * docflows and the initiator side matches outbound ones. GetAvailablePackage chains GetPackage and
 * the session-based GetPackages, keeping the package only if it is in the session's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.Enums;
using Transaction = PriveRo.Data.Models.Docflow.Templates.Transaction;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Data
{
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        #region Вспогательные методы

        /// <summary>
        /// Matches the office against either party regardless of docflow direction, and keeps only
        /// docflows with at least one package that has an inbound transaction and no upload date.
        /// </summary>
        public async Task<List<Docflow>> GetDocflowsByOfficeId(Guid officeId)
        {
            return await GetDocflowsQuery()
                .Where(d => (d.Recipient.RegistrationOfficeGuid == officeId || d.Initiator.RegistrationOfficeGuid == officeId) &&
                            d.Packages.Any(p => p.Transaction.IsOutbound == false && p.DateUploaded == null))
                .ToListAsync();
        }

        public IQueryable<Package> GetPackagesQuery()
        {
            // PackageFiles is included three times so that each ThenInclude chain adds its own
            // branch: the file, the document behind the transaction document, and the signed files
            // with their files.
            return Packages
                .Include(p => p.Transaction)
                .Include(p => p.Docflow.State)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.File)
				.Include(p => p.PackageFiles).ThenInclude(pf => pf.TransactionDocument).ThenInclude(td => td.Document)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles).ThenInclude(s => s.File);
        }

        public IQueryable<Package> GetPackagesForMarkAsReadQuery()
        {
            return Packages
                .Include(p => p.Docflow).ThenInclude(p => p.Recipient)
                .Include(p => p.Docflow).ThenInclude(p => p.Initiator);
        }

        /// <summary>
        /// A product sees inbound docflows where it is the recipient and outbound docflows where it
        /// is the initiator; a docflow whose parties match only on the other direction is excluded.
        /// </summary>
        public async Task<List<Package>> GetPackagesByWorkflowIdForProduct(Guid productId, Guid workflowId)
        {
            return await GetPackagesQuery()
                .Where(p => p.Docflow.WorkflowGuid == workflowId &&
                            ((p.Docflow.Recipient.MemberGuid == productId && p.Docflow.IsOutbound == false) ||
                             (p.Docflow.Initiator.MemberGuid == productId && p.Docflow.IsOutbound == true))).ToListAsync();
        }

        public async Task<List<Package>> GetPackagesByWorkflowIdForOffice(Guid officeId, Guid workflowId)
        {
            return await GetPackagesQuery()
                .Where(p => p.Docflow.WorkflowGuid == workflowId &&
                            ((p.Docflow.Recipient.RegistrationOfficeGuid == officeId && p.Docflow.IsOutbound == false) ||
                             (p.Docflow.Initiator.RegistrationOfficeGuid == officeId && p.Docflow.IsOutbound == true))).ToListAsync();
        }

        public async Task<List<Package>> GetPackages(Guid workflowId, Guid sessionGuid)
        {
            List<Package> result = new List<Package>();
            // SingleAsync throws when no session has this guid, so an unknown session fails here
            // rather than returning an empty list.
            DorterioApiSession session = await DorterioApiSessions.Include(a => a.Office).Include(a => a.DocflowMember).SingleAsync(a => a.SessionGuid == sessionGuid);
            // When a session has both an office and a member, the office wins and the member is
            // ignored.
            if (session.OfficeGuid.HasValue)
            {
                Office office = session.Office;
                 result = await GetPackagesByWorkflowIdForOffice(office.OfficeGuid, workflowId);
            }
            else if (session.MemberGuid.HasValue)
            {
                result = await GetPackagesByWorkflowIdForProduct(session.MemberGuid.Value, workflowId);
            }
            else
            {
                throw new InvalidOperationException("Не удалось определить тип авторизации.");
            }
			// SenderGuid is filled in memory from each package's docflow and transaction, which
			// GetPackagesQuery has already loaded.
			result.ForEach(r => { r.SenderGuid = Package.GetSenderGuid(r.Docflow, r.Transaction); });
			return result;
        }

        /// <summary>
        /// Applies no access filter and returns every package of the docflow.
        /// </summary>
        public async Task<List<Package>> GetPackages(Guid docflowGuid)
        {
            return await GetPackagesQuery()
                .Where(p => p.DocflowGuid == docflowGuid)
                .ToListAsync();
        }

        /// <summary>
        /// Ids that are missing or whose docflows are not in the Completed state are dropped
        /// silently, so the result can be shorter than the input list.
        /// </summary>
        public async Task<List<Docflow>> GetCompleteDocflows(List<Guid> docflowGuids)
        {
            return await GetDocflowsWithPackagesAndFilesQuery()
                .Where(d => docflowGuids.Contains(d.DocflowGuid) && d.StateId == DocflowStateOption.Completed)
                .ToListAsync();
        }

        public async Task<List<Docflow>> GetDocflows(List<Guid> docflowGuids)
        {
            return await GetDocflowsWithPackagesAndFilesQuery()
                .Where(d => docflowGuids.Contains(d.DocflowGuid))
                .ToListAsync();
        }

        /// <summary>
        /// Same filter as GetCompleteDocflows, but it projects only the ids, so no packages or
        /// files are loaded.
        /// </summary>
        public async Task<List<Guid>> GetCompletedDocflowsIdentifiers(List<Guid> docflowGuids)
        {
            return await GetDocflowsQuery()
                .Where(d => docflowGuids.Contains(d.DocflowGuid) && d.StateId == DocflowStateOption.Completed)
                .Select(d => d.DocflowGuid)
                .ToListAsync();
        }

        /// <summary>
        /// Returns null when the package does not exist or the session's party cannot see it. For
        /// example, a package in workflow W is looked up for an office session O; if
        /// GetPackagesByWorkflowIdForOffice(O, W) does not return it, the result is null.
        /// </summary>
        public async Task<Package> GetAvailablePackage(Guid packageId, Guid sessionGuid)
        {
            Package result = null;
            // Находим пакет по идентификатору
            Package requestedPackage = await GetPackage(packageId);
            if (requestedPackage != null)
            {
                // Находим все документообороты, в которых пакет участвует и отфильтровываем их по указанному потребителю
                List<Package> sessionPackages = await GetPackages(requestedPackage.Docflow.WorkflowGuid, sessionGuid);
                // Документооборот, найденный по указанному идентификатору должен быть в списке доступных
                result = sessionPackages.FirstOrDefault(p => p.PackageGuid == packageId);
            }
            return result;
        }

        public async Task<Package> GetPackageByOffice(Guid packageId, Guid officeGuid)
        {
            return
                await
                    GetPackagesForMarkAsReadQuery()
                        .Where(p =>
                            p.PackageGuid == packageId &&
                            ((p.Docflow.Recipient.RegistrationOfficeGuid == officeGuid && p.Docflow.IsOutbound == false) ||
                             (p.Docflow.Initiator.RegistrationOfficeGuid == officeGuid && p.Docflow.IsOutbound == true)))
                        .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Compares the docflow's RecipientGuid and InitiatorGuid keys directly, whereas
        /// GetPackagesByWorkflowIdForProduct compares the parties' MemberGuid.
        /// </summary>
        public async Task<Package> GetPackageByProduct(Guid packageId, Guid memberGuid)
        {
            return
                await
                    GetPackagesForMarkAsReadQuery()
                        .Where(p =>
                            p.PackageGuid == packageId &&
                            ((p.Docflow.RecipientGuid == memberGuid && p.Docflow.IsOutbound == false) ||
                             (p.Docflow.InitiatorGuid == memberGuid && p.Docflow.IsOutbound == true)))
                        .FirstOrDefaultAsync();
        }

        public async Task<Docflow> GetDocflowByWorkflowId(Guid workflowId)
        {
            // Ignores direction and returns the first match or null, with no related data loaded.
            return await Docflows.FirstOrDefaultAsync(p => p.WorkflowGuid == workflowId);
        }

        public async Task<Docflow> GetInboundDocflow(Guid workflowId)
        {
            // Only the inbound docflow of the workflow is returned; the template direction and
            // both parties' abonents are loaded with it.
            Docflow docflow = await
                Docflows
                    .Include(d => d.Template).ThenInclude(dt => dt.Direction)
                    .Include(d => d.Recipient.Abonent)
                    .Include(d => d.Initiator.Abonent)
                    .FirstOrDefaultAsync(p => p.WorkflowGuid == workflowId && !p.IsOutbound);
            return docflow;
        }

        #endregion
    }
}
