/*
 * Read helpers on the EF Core context for user accounts, address book records, directions and
 * docflows. The IQueryable methods only attach eager-loaded navigations and run nothing, so
 * callers can add filters first. The async methods run the query and materialize results.
 * GetDocflowsByProductId builds on GetDocflowsQuery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Identity;
using Microsoft.EntityFrameworkCore;

namespace PriveRo.Data;

public partial class PriveRoContext : DbContext, IUnitOfWork
{
    public async Task<User> GetAccountWithCertificates(Guid id)
    {
        // Person and its Certificates load in the same query. Returns null when no user matches,
        // and throws if two users share the GUID.
        return await Users.Include(a => a.Person.Certificates).SingleOrDefaultAsync(a => a.UserGuid == id);
    }

    public async Task<User> GetAccountByLogin(string login)
    {
        // A null login throws here. " Admin " becomes "admin".
        login = login.Trim().ToLower();
        // Both sides are lowercased, so the match ignores case. The call throws if two user names
        // differ only by case.
        return await Users.SingleOrDefaultAsync(a => a.UserName.ToLower() == login);
    }

    public IQueryable<AddressBookRecord> GetAddressBookRecordsQuery()
    {
        // Each ThenInclude chain loads one branch, so Owner and Contractor are each repeated to
        // reach both the legal and the actual address.
        return AddressBookRecords
            .Include(a => a.Owner).ThenInclude(du => du.Abonent).ThenInclude(a => a.LegalAddress)
            .Include(a => a.Owner).ThenInclude(du => du.Abonent).ThenInclude(a => a.ActualAddress)
            .Include(a => a.Contractor).ThenInclude(du => du.Abonent).ThenInclude(a => a.LegalAddress)
            .Include(a => a.Contractor).ThenInclude(du => du.Abonent).ThenInclude(a => a.ActualAddress)
            .AsQueryable();
    }

    /// <summary>Список стандартных направлений</summary>
    public async Task<List<Direction>> GetDirections()
    {
        return await Directions.Include(a => a.NameConstraints).ToListAsync();
    }

    /// <summary>Загрузка документооборотов с инициаторами и получателями</summary>
    public IQueryable<Docflow> GetDocflowsQuery()
    {
        return Docflows.Include(d => d.Initiator).Include(d => d.Recipient);
    }

    /// <summary>Загрузка документооборотов с пакетами и файлами</summary>
    public IQueryable<Docflow> GetDocflowsWithPackagesAndFilesQuery()
    {
        // Shared path prefixes are repeated so that sibling branches under PackageFiles and
        // SignedFiles load too.
        return Docflows
            .Include(d => d.Initiator).ThenInclude(i => i.Abonent)
            .Include(d => d.Recipient).ThenInclude(r => r.Abonent)
            .Include(d => d.Packages).ThenInclude(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles)
            .Include(d => d.Packages).ThenInclude(p => p.PackageFiles).ThenInclude(pf => pf.File)
            .Include(d => d.Packages).ThenInclude(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles).ThenInclude(sf => sf.File)
            .Include(d => d.Packages).ThenInclude(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles).ThenInclude(sf => sf.Certificate)
            .Include(d => d.Packages).ThenInclude(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles).ThenInclude(sf => sf.Certificate).ThenInclude(c => c.Person)
            .Include(d => d.Packages).ThenInclude(p => p.PackageFiles).ThenInclude(pf => pf.TransactionDocument).ThenInclude(td => td.Document)
            .Include(d => d.Packages).ThenInclude(p => p.Transaction).ThenInclude(t => t.TransactionDocuments)
            .Include(d => d.Template);
    }

    /// <summary>Загрузка документооборотов по GUID продукта</summary>
    public async Task<List<Docflow>> GetDocflowsByProductId(Guid productId)
    {
        // A docflow matches when the product is the recipient of an inbound docflow or the
        // initiator of an outbound one. At least one package must also have an inbound transaction
        // with no DateUploaded. Only the Initiator and Recipient are loaded; packages are not.
        return await GetDocflowsQuery()
            .Where(d => ((d.Recipient.MemberGuid == productId && !d.IsOutbound) || (d.Initiator.MemberGuid == productId && d.IsOutbound)) && d.Packages.Any(p => !p.Transaction.IsOutbound && !p.DateUploaded.HasValue)).ToListAsync();
    }
}
