/*
 * Configures the Entity Framework Core model for this context and offers two ways to drop pending
 * work without saving. OnModelCreating runs the base setup first, then declares composite keys for
 * link tables, maps three entities to database views, and adds unique indexes and column defaults.
 * RollBack reverts each changed entry in the change tracker to a state that SaveChanges will not
 * write, and DetachAll stops tracking everything. Both act only on the in-memory tracker and never
 * touch the database.
 */
using Microsoft.EntityFrameworkCore;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Departments;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.Billing;
using System.Linq;
using PriveRo.Data.Models.InternalDocflow;

namespace PriveRo.Data
{
    /// <summary>
    /// Контекст базы данных.
    /// </summary>
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        /// <summary>
        /// Настройка модели: ключи, индексы и значения по умолчанию.
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // The pair forms the primary key, so a role can hold a given right only once.
            modelBuilder.Entity<Permission>().HasKey(a => new { a.RoleGuid, a.RightId });

            modelBuilder.Entity<ParticipantCertificate>().HasKey(a => new { a.ParticipantGuid, a.CertificateGuid });

            modelBuilder.Entity<DepartmentParticipant>().HasKey(a => new { a.DepartmentGuid, a.ParticipantGuid });

            modelBuilder.Entity<DocflowDepartment>().HasKey(a => new { a.DepartmentGuid, a.DocflowGuid });

            // A three-part key lets one participant be responsible for the same contractor under
            // different owners.
            modelBuilder.Entity<ResponsibleParticipant>().HasKey(a => new { a.ParticipantGuid, a.ContractorGuid, a.OwnerGuid });

            // ToTable(null) removes any table mapping, so migrations create no table, while ToView
            // points queries at the named view.
            modelBuilder.Entity<ContragentView>().ToTable((string)null).ToView("ContragentView");

            modelBuilder.Entity<DocflowMemberSetting>().HasKey(a => new { a.DocflowMemberGuid, a.SettingId });

            // The view rows get a composite key so the tracker can identify them, with one row per
            // participant and right.
            modelBuilder.Entity<ParticipantsWithCertificateView>().HasKey(a => new { a.ParticipantGuid, a.Right });
            modelBuilder.Entity<ParticipantsWithCertificateView>().ToTable((string)null).ToView("ParticipantsWithCertificateView");

            modelBuilder.Entity<ParticipantPoa>().HasKey(a => new { a.ParticipantGuid, a.PoaGuid });

            modelBuilder.Entity<EdiDocflowView>().ToTable((string)null).ToView("EdiDocflowView");

            // A person can be linked to a given member only once.
            modelBuilder.Entity<Participant>().HasIndex(a => new { a.PersonGuid, a.MemberGuid }).IsUnique();
            modelBuilder.Entity<Person>().HasIndex(a => a.RegistratorId).IsUnique();
            modelBuilder.Entity<Person>().HasIndex(a => a.Snils).IsUnique();

            modelBuilder.Entity<Abonent>().HasIndex(a => new { a.Inn, a.Kpp }).IsUnique();
            modelBuilder.Entity<DocflowMember>().HasIndex(a => a.GlobalId).IsUnique();
            modelBuilder.Entity<Package>().HasIndex(a => a.DssTransactionGuid).IsUnique();
            modelBuilder.Entity<Certificate>().HasIndex(a => a.Skid).IsUnique();
            modelBuilder.Entity<Certificate>().HasIndex(a => a.RegCertId).IsUnique();
            modelBuilder.Entity<Address>().HasIndex(a => a.RegistratorId).IsUnique();
            modelBuilder.Entity<PluginVersion>().HasIndex(a => a.Version).IsUnique();
            modelBuilder.Entity<InternalDocflowRole>().HasIndex(a => new { a.DocflowGuid, a.ParticipantId, a.RoleTypeId }).IsUnique();

            modelBuilder.Entity<Models.InternalDocflow.InternalDocflow>().Property(p => p.WatcherScope)
                .HasDefaultValue(Data.Models.Enums.InternalDocflow.WatcherScopeOption.Custom);
            
            // Because false is the CLR default for bool, EF Core omits it on insert, and the
            // column default of true is stored instead.
            modelBuilder.Entity<AddressBookRecord>().Property(p => p.ContractorView)
                .HasDefaultValue(true);
            modelBuilder.Entity<AddressBookRecord>().Property(p => p.OwnerView)
                .HasDefaultValue(true);

            modelBuilder.Entity<AddressBookRecord>().HasIndex(a => a.InvitationId).IsUnique();

            modelBuilder.Entity<Role>().HasIndex(a => new { a.AbonentGuid, a.Name }).IsUnique();

            
            modelBuilder.Entity<LicenseGroup>().HasKey(a => new { a.LicenseGuid, a.Group });

            modelBuilder.Entity<ParticipantNotification>().HasIndex(a => a.ParticipantGuid).IsUnique();

            modelBuilder.Entity<Poa>().HasIndex(a => a.PoaGuid).IsUnique();
        }

        /// <summary>
        /// Выполнить возврат без сохранения данных.
        /// </summary>
        public void RollBack()
        {
            // ToList copies the entries first, because changing State inside the loop alters the
            // tracker's collection.
            foreach (var entry in ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList())
            {
                switch (entry.State)
                {
                    case EntityState.Modified:
                        // The entity object keeps its edited values in memory. Only the state
                        // changes, so SaveChanges skips it.
                        entry.State = EntityState.Unchanged;
                        break;

                    case EntityState.Deleted:
                        // The entity stays tracked and is no longer scheduled for deletion.
                        entry.State = EntityState.Unchanged;
                        break;

                    case EntityState.Added:
                        // Added entities have no row yet, so they are detached. Marking them
                        // Unchanged would make the tracker treat them as existing rows.
                        entry.State = EntityState.Detached;
                        break;
                }
            }
        }

        /// <summary>
        /// Отсоединить все отслеживаемые сущности.
        /// </summary>
        public void DetachAll()
        {
            // After this, later queries materialize new instances instead of returning the ones
            // already tracked.
            foreach (var entry in ChangeTracker.Entries().ToList())
            {
                entry.State = EntityState.Detached;
            }
        }
    }
}
