/*
 * Reads and removes docflow packages through an EF Core context that the class inherits from
 * BaseRepository. Each method builds one LINQ query over _db and awaits it. Some queries pick the
 * first package of a docflow by ordering on transaction code. Others look up a single package by
 * its own key, by a DSS transaction id or by one of its files, or gather an exchange group's
 * outbound packages with their files, documents and docflow parties loaded eagerly. Key lookups
 * throw when nothing matches, while the "first" lookups return a default value instead.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Utils.Extensions;
using PriveRo.Data.Models.Docflow.Templates;
using System.Linq.Dynamic.Core;

namespace PriveRo.Data.Repository.Models
{
	/// <summary>
	/// Holds no state of its own; every query runs against _db, which it inherits from the base
	/// class and which the constructor fills from the context it receives.
	/// </summary>
	public class PackageRepository : BaseRepository, IPackageRepository
	{
		public PackageRepository(PriveRoContext context) : base(context)
		{

		}
		
		/// <summary>
		/// Получить guid первого пакета из документооборота
		/// </summary>
		/// <param name="docflowGuid">Guid документооборота</param>
		/// <returns></returns>
		public async Task<Guid> GetFirstPackageGuid(Guid docflowGuid)
		{
			// Packages are ordered by transaction code as a string, so a package with "01" comes
			// before one with "19". When the docflow has no packages, the result is Guid.Empty
			// rather than an exception.
			var packages = await _db.Packages
						   .Where(p => p.DocflowGuid == docflowGuid)
						   .OrderBy(p => p.Transaction.Code)
						   .Select(p => p.PackageGuid)
						   .FirstOrDefaultAsync();
			
			return packages;

		}

		/// <summary>
		/// Получить первый пакет из документооборота
		/// </summary>
		/// <param name="docflowGuid">Guid документооборота</param>
		public async Task<PriveRo.Data.Models.Docflow.Package> GetFirstPackage(Guid docflowGuid)
		{
			// Uses the same ordering as GetFirstPackageGuid, but loads the whole package with its
			// transaction and with each file's draft and stored file. Returns null when the
			// docflow has no packages.
			var package = await _db.Packages
			               .Include(p => p.PackageFiles).ThenInclude(pf => pf.Draft)
			               .Include(p => p.PackageFiles).ThenInclude(pf => pf.File)
			               .Include(p => p.Transaction)
			               .Where(p => p.DocflowGuid == docflowGuid)
			               .OrderBy(p => p.Transaction.Code)
			               .FirstOrDefaultAsync();

			return package;
		}

		/// <summary>
		/// Получить первый пакет черновиков из документооборота
		/// </summary>
		/// <param name="docflowGuid">Guid документооборота</param>
		public async Task<PriveRo.Data.Models.Docflow.Package> GetFirstDraftPackage(Guid docflowGuid)
		{
			// Takes a package of the docflow whose transaction code is "19". There is no ordering,
			// so if several packages match, which one comes back is not fixed. Only the drafts of
			// the package files are loaded, and the result is null when nothing matches.
			var package = await _db.Packages
			               .Include(p => p.PackageFiles).ThenInclude(pf => pf.Draft)
			               .Where(p => p.DocflowGuid == docflowGuid && p.Transaction.Code == "19")
			               .FirstOrDefaultAsync();

			return package;
		}

		/// <summary>
		/// Получить пакеты исходящего документооборота круга обмена
		/// </summary>
		/// <param name="groupGuid">Guid круга обмена</param>
		public async Task<List<PriveRo.Data.Models.Docflow.Package>> GetDoflowGroupPackages(Guid groupGuid)
		{
			// Keeps only packages whose docflow belongs to the group and is outbound and whose
			// transaction code is "01". For each, it loads signed files, transaction documents
			// with their documents, stored files, and the docflow's group, template, recipient
			// abonent and operator, and initiator abonent. If nothing matches, the result is an
			// empty list.
			var packages = await _db.Packages
			               .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles).ThenInclude(s => s.File)
			               .Include(p => p.PackageFiles).ThenInclude(pf => pf.TransactionDocument).ThenInclude(t => t.Document)
			               .Include(p => p.PackageFiles).ThenInclude(pf => pf.File)
			               .Include(p => p.Docflow).ThenInclude(d => d.Group)
			               .Include(p => p.Transaction)
			               .Include(p => p.Transaction)
			               .Include(p => p.Docflow).ThenInclude(d => d.Template)
			               .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(dm => dm.Abonent)
			               .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(dm => dm.Operator)
			               .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(dm => dm.Abonent)
			               .Where(p => p.Docflow.GroupGuid == groupGuid
			                           && p.Transaction.Code == "01" // исходящий
			                           && p.Docflow.IsOutbound) // под полю не добавляем документы, которые прислал нам отправитель первым пакетом
			               .ToListAsync();
						   
						   

			return packages;
		}

		
		/// <summary>
		/// Получить первый файл пакета из документооборота
		/// </summary>
		/// <param name="packageGuid">Guid пакета</param>
		public async Task<PriveRo.Data.Models.Docflow.PackageFile> GetFirstPackageFile(Guid packageGuid)
		{
			// Unlike the docflow-level getters, FirstAsync throws InvalidOperationException when
			// the package has no files. With no ordering, the file picked among several is not
			// fixed.
			var packageFile = await _db.PackageFiles
			                  .Include(p => p.File)
			                  .Include(p => p.TransactionDocument)
			                  .ThenInclude(td => td.Document)
			                  .Where(a => a.PackageGuid == packageGuid)
			                  .FirstAsync();
			return packageFile;
		}
		
		/// <summary>
		/// Получить код КНД
		/// </summary>
		/// <param name="packageFile">Файл пакета</param>
		public async Task<string> GetKnd(PriveRo.Data.Models.Docflow.PackageFile packageFile)
		{
			// Joins transaction documents to documents on DocumentGuid and reads the KND of the
			// document behind the file's TransactionDocumentGuid. SingleAsync throws when no row
			// matches or when more than one row matches.
			string knd = await _db.TransactionDocuments.Join(_db.Documents,
											 td => td.DocumentGuid,
											 d => d.DocumentGuid,
											 (td, d) => new {td, d})
									.Where(h => h.td.TransactionDocumentGuid ==
												packageFile.TransactionDocumentGuid)
									.Select(h => h.d.Knd)
									.SingleAsync();
			return knd;
		}

		/// <summary>
		/// Получить пакет по идентификатору
		/// </summary>
		/// <param name="packageGuid">Guid пакета</param>
		public async Task<PriveRo.Data.Models.Docflow.Package> Get(Guid packageGuid)
		{
			// Loads the transaction and the docflow with its template, recipient abonent and
			// operator, and initiator abonent. SingleOrDefaultAsync throws if the key matches
			// twice.
			var package = await _db.Packages
			               .Include(p => p.Transaction)
			               .Include(p => p.Docflow)
			               .ThenInclude(d => d.Template)
			               .Include(p => p.Docflow)
			               .ThenInclude(d => d.Recipient)
			               .ThenInclude(dm => dm.Abonent)
			               .Include(p => p.Docflow)
			               .ThenInclude(d => d.Recipient)
			               .ThenInclude(dm => dm.Operator)
			               .Include(p => p.Docflow)
			               .ThenInclude(d => d.Initiator)
			               .ThenInclude(dm => dm.Abonent)
			               .SingleOrDefaultAsync(p => p.PackageGuid == packageGuid);

			// This check turns a missing package into an InvalidOperationException that names the
			// guid, so callers of Get never receive null.
			if (package == null)
			{
				throw new InvalidOperationException($"Не удалось обнаружить в базе данных пакет с идентификатором {packageGuid}");
			}

			return package;
		}

		/// <summary>
		/// Получить пакет по DSS 
		/// </summary>
		/// <param name="transactionId">ID транзакции DSS</param>
		public async Task<PriveRo.Data.Models.Docflow.Package> GetByDssTransaction(Guid? transactionId)
		{
			// Loads the same graph as Get, plus the docflow's internal docflow, and matches on
			// DssTransactionGuid instead of the package key. More than one package with the same
			// transaction id makes SingleOrDefaultAsync throw, and no match throws just below.
			var df = await _db.Packages
			              .Include(p => p.Transaction)
			              .Include(p => p.Docflow)
			              .ThenInclude(d => d.Template)
			              .Include(p => p.Docflow)
			              .ThenInclude(d => d.Recipient)
			              .ThenInclude(dm => dm.Abonent)
			              .Include(p => p.Docflow)
			              .ThenInclude(d => d.Recipient)
			              .ThenInclude(dm => dm.Operator)
			              .Include(p => p.Docflow)
			              .ThenInclude(d => d.Initiator)
			              .ThenInclude(dm => dm.Abonent)
			              .Include(d => d.Docflow)
			              .ThenInclude(d => d.InternalDocflow)
			              .SingleOrDefaultAsync(p => p.DssTransactionGuid == transactionId);

			if (df == null)
			{
				throw new InvalidOperationException(
					$"Не удалось обнаружить в базе данных пакет с идентификатором транзакции {transactionId}");
			}

			return df;
		}

		/// <summary>
		/// Получить пакет по идентификатору документа в пакете
		/// </summary>
		/// <param name="packageFileGuid">Guid файла</param>
		public async Task<PriveRo.Data.Models.Docflow.Package> GetByPackageFileGuid(Guid packageFileGuid)
		{
			// Finds the package file by its key and projects its owning package. SingleAsync
			// throws InvalidOperationException when no file has that guid or when more than one
			// does.
			var df = await _db.PackageFiles
			              .Include(pf => pf.Package)
			              .ThenInclude(p => p.Docflow)
			              .Include(pf => pf.Package)
			              .ThenInclude(p => p.Transaction)
			              .Where(pf => pf.PackageFileGuid == packageFileGuid)
			              .Select(pf => pf.Package)
			              .SingleAsync();

			if (df == null)
			{
				throw new Exception(
					$"Не удалось обнаружить в базе данных пакет с идентификатором документа {packageFileGuid}");
			}
			return df;
		}

		/// <summary>
		/// Получить код документа из под-полотна
		/// </summary>
		/// <param name="docflowGuid">Guid документооборота</param>
		public async Task<string> GetUnformalDocumentCode(Guid docflowGuid)
		{
			// Joins each package of the docflow with its package files and keeps only the pairs
			// where the file has both a transaction document and a stored file. At most one such
			// pair may exist, otherwise SingleOrDefaultAsync throws.
			var code = await _db.Packages
			                      .Include(p => p.Transaction)
			                      .ThenInclude(t => t.TransactionDocuments)
			                      .Join(_db.PackageFiles,
				                      p => p.PackageGuid,
				                      pf => pf.PackageGuid,
				                      (p, pf) => new { p, pf, p.Transaction.TransactionDocuments })
			                      .SingleOrDefaultAsync(x => x.p.DocflowGuid == docflowGuid &&
			                                                   x.pf.TransactionDocumentGuid != null &&
			                                                   x.pf.FileGuid != null);

			      // With no matching pair the method returns null. Otherwise it looks up the code
			      // among the transaction's documents by the file's TransactionDocumentGuid, and
			      // Single throws unless exactly one document matches.
			      return code?.TransactionDocuments.Single(u => u.TransactionDocumentGuid == code.pf.TransactionDocumentGuid).Code;
		}
		
		
		/// <summary>
		/// Проверить есть ли такой пакет в документообороте
		/// </summary>
		/// <param name="docflowGuid">Guid документооборота</param>
		/// <param name="packageName">Имя пакета для проверки</param>
		public async Task<bool> CheckExistPackage(Guid docflowGuid, string packageName)
		{
			// Both sides are upper-cased before comparing, so "Pack" and "PACK" count as the same
			// package name.
			return await _db.Packages.AnyAsync(p => p.DocflowGuid == docflowGuid &&
			                                   p.Name.ToUpper() == packageName.ToUpper());
		}
		
		/// <summary>
		/// Получить пакет для создания уведомления
		/// </summary>
		/// <param name="packageGuid">Guid пакета</param>
		public async Task<PriveRo.Data.Models.Docflow.Package> GetPackageForConstruction(Guid packageGuid)
		{
			// Passes straight through to GetPackageForConstruction on the context; what gets
			// loaded is decided there.
			return await _db.GetPackageForConstruction(packageGuid);
		}


		/// <summary>
		/// Удалить пакет
		/// </summary>
		/// <param name="package">Пакет</param>
		public void RemovePackage(PriveRo.Data.Models.Docflow.Package package)
		{
			// Only marks the package as deleted in the context's change tracker. Nothing in this
			// method saves changes, so the row stays in the database until the context is saved.
			_db.Packages.Remove(package);
		}

	}
}
