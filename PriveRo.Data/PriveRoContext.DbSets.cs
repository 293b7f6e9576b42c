/*
 * Declares the entity sets of the EF Core context that the PriveRo data layer queries and saves
 * through, grouped into address book, identity, docflow, internal docflow, billing, department,
 * view and miscellaneous tables. Callers reach each table through its DbSet property, and the
 * context itself is exposed through IUnitOfWork. A static constructor sets a process-wide Npgsql
 * switch before the first context is constructed. OnConfiguring adds one warning rule on top of
 * the options passed to the constructor.
 */
using Microsoft.EntityFrameworkCore;
using PriveRo.Data.Models;
using PriveRo.Utils.IO;
using PriveRo.Data.Models.BaseTypes;
using Microsoft.AspNetCore.Http;
using PriveRo.Data.Models.Identity;
using System.Security.Claims;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.InternalDocflow;
using PriveRo.Data.Models.Departments;
using PriveRo.Data.Enums;
using PriveRo.Data.Models.Docflow.Templates;
using System;

namespace PriveRo.Data
{
	public partial class PriveRoContext : DbContext, IUnitOfWork
	{
		private const int DorterioExpiredTimespan = 7200;
		/// <summary>
		/// Assigned once per context instance, so two contexts built in the same request still
		/// carry different identifiers; it is private but visible to every part of this partial
		/// class.
		/// </summary>
		private Guid _contextGuid = Guid.NewGuid();
		/// <summary>
		/// A static constructor runs once per process, before the first instance is constructed, so
		/// the switch is set before any of these contexts opens a connection. Npgsql reads it as a
		/// global AppContext switch that restores its legacy DateTime-to-timestamp mapping, so it
		/// also affects any other Npgsql code in the same process.
		/// </summary>
		static PriveRoContext() { AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true); }
		/// <summary>
		/// Used when options such as the provider and connection string are supplied from outside,
		/// typically through dependency injection; OnConfiguring then only adds its warning rule to
		/// them.
		/// </summary>
		public PriveRoContext(DbContextOptions<PriveRoContext> options) : base(options) { }
		/// <summary>
		/// Lets the context be created without options; EF then builds its configuration from
		/// OnConfiguring alone.
		/// </summary>
		public PriveRoContext() { }

		#region "Address Book"
		/// <summary>
		/// The sets are virtual so that derived classes or mocking proxies can replace them. By EF
		/// convention, a table name not configured elsewhere defaults to the property name, such as
		/// Addresses for Address.
		/// </summary>
		public virtual DbSet<Address> Addresses { get; set; }
		public virtual DbSet<File> Files { get; set; }
		public virtual DbSet<Gender> Genders { get; set; }
		public virtual DbSet<Person> Persons { get; set; }
		public virtual DbSet<CryptoProvider> CryptoProviders { get; set; }
		public virtual DbSet<Region> Regions { get; set; }
		public virtual DbSet<Country> Countries { get; set; }
		public virtual DbSet<PassportType> PassportTypes { get; set; }
		public virtual DbSet<Setting> Settings { get; set; }
		/// <summary>
		/// The property name, not the type name, is what queries use here, so code reads
		/// ContragentInfos to get ContragentView rows, and the conventional table name would be
		/// ContragentInfos.
		/// </summary>
		public virtual DbSet<ContragentView> ContragentInfos { get; set; }
		public virtual DbSet<AddressBookRecord> AddressBookRecords { get; set; }
		public virtual DbSet<EditorContractor> EditorContractors { get; set; }
		#endregion

		#region Identity
		public virtual DbSet<Certificate> Certificates { get; set; }
		public virtual DbSet<CertificateAuthority> CertificateAuthorities { get; set; }
		public virtual DbSet<Department> Departments { get; set; }
		public virtual DbSet<EntityType> EntityTypes { get; set; }
		public virtual DbSet<Participant> Participants { get; set; }
		public virtual DbSet<Invitation> Invitations { get; set; }
		public virtual DbSet<InvitationState> InvitationStates { get; set; }
		public virtual DbSet<InvitationType> InvitationTypes { get; set; }
		public virtual DbSet<ParticipantCertificate> ParticipantCertificates { get; set; }
		public virtual DbSet<Abonent> Abonents { get; set; }
		public virtual DbSet<AbonentType> AbonentTypes { get; set; }
		public virtual DbSet<Post> Posts { get; set; }
		public virtual DbSet<Right> Rights { get; set; }
		public virtual DbSet<Role> Roles { get; set; }
		public virtual DbSet<Permission> Permissions { get; set; }
		public virtual DbSet<User> Users { get; set; }
		public virtual DbSet<RegistrationRequest> RegistrationRequests { get; set; }
		public virtual DbSet<RegistrationRequestState> RegistrationRequestStates { get; set; }
		public virtual DbSet<Passport> Passports { get; set; }
		public virtual DbSet<DocflowMemberSetting> DocflowMemberSettings { get; set; }
		public virtual DbSet<ResponsibleParticipant> ResponsibleParticipants { get; set; }
		public virtual DbSet<ParticipantNotification> ParticipantNotifications { get; set; }
		/// <summary>
		/// Poa and ParticipantPoa keep their type names as property names, unlike most sets here,
		/// so the conventional table names would stay singular as well.
		/// </summary>
		public virtual DbSet<Poa> Poa { get; set; }
		public virtual DbSet<ParticipantPoa> ParticipantPoa { get; set; }
        public virtual DbSet<BaseRegistrationRequest> BaseRegistrationRequest { get; set; }
        #endregion

        #region "Docflow"
        public virtual DbSet<Contract> Contracts { get; set; }
		public virtual DbSet<Direction> Directions { get; set; }
		public virtual DbSet<Docflow> Docflows { get; set; }
		public virtual DbSet<DocflowGroup> DocflowGroups { get; set; }
		public virtual DbSet<PackageGroup> PackageGroups { get; set; }
		public virtual DbSet<DocflowMember> DocflowMembers { get; set; }
		public virtual DbSet<DocflowSource> DocflowSources { get; set; }
		public virtual DbSet<DocflowState> DocflowStates { get; set; }
		public virtual DbSet<DocflowTemplate> DocflowTemplates { get; set; }
		public virtual DbSet<Document> Documents { get; set; }
		public virtual DbSet<DocumentVersion> DocumentVersions { get; set; }
		public virtual DbSet<Package> Packages { get; set; }
		public virtual DbSet<PackageFile> PackageFiles { get; set; }
		public virtual DbSet<PackageNameConstraint> PackageNameConstraints { get; set; }
		public virtual DbSet<PackageState> PackageStates { get; set; }
        public virtual DbSet<PackageGroupState> PackageGroupStates { get; set; }
		public virtual DbSet<RefusedDocument> RefusedDocuments { get; set; }
		public virtual DbSet<SignedFile> SignedFiles { get; set; }
		public virtual DbSet<Transaction> Transactions { get; set; }
		public virtual DbSet<TransactionDocument> TransactionDocuments { get; set; }
		/// <summary>
		/// Like ContragentInfos, EdiDocflowInfos exposes a type ending in View under a different
		/// property name.
		/// </summary>
		public virtual DbSet<EdiDocflowView> EdiDocflowInfos { get; set; }
      public virtual DbSet<DocflowDepartment> DocflowDepartments { get; set; }
		#endregion

		#region "InternalDocflow"
		public virtual DbSet<InternalDocflow> InternalDocflows { get; set; }
		public virtual DbSet<InternalDocflowActionType> InternalDocflowActionTypes { get; set; }
		public virtual DbSet<InternalDocflowStage> InternalDocflowStages { get; set; }
		public virtual DbSet<InternalDocflowState> InternalDocflowStates { get; set; }
		public virtual DbSet<InternalDocflowRole> InternalDocflowRoles { get; set; }
		public virtual DbSet<InternalDocflowRoleType> InternalDocflowRoleTypes { get; set; }
		public virtual DbSet<InternalDocflowStageType> InternalDocflowStageTypes { get; set; }
		public virtual DbSet<InternalDocflowStep> InternalDocflowSteps { get; set; }
		#endregion

		#region "Billing"
		public virtual DbSet<EdiBalance> EdiBalances { get; set; }
		public virtual DbSet<License> Licenses { get; set; }
		public virtual DbSet<LicenseGroup> LicenseGroups { get; set; }
		public virtual DbSet<BalanceConfirmation> BalanceConfirmations { get; set; }
		public virtual DbSet<LicenseHistoryRecord> LicenseHistory { get; set; }
		#endregion

		#region "Departments"
		public virtual DbSet<DepartmentParticipant> DepartmentParticipants { get; set; }
		#endregion

		#region "Views"
		public virtual DbSet<ParticipantsWithCertificateView> ParticipantsWithCertificate { get; set; }
		#endregion

		#region "Other tables"
		public virtual DbSet<ExternalService> ExternalServices { get; set; }
		public virtual DbSet<DorterioApiSession> DorterioApiSessions { get; set; }
		public virtual DbSet<Messenger> Messengers { get; set; }
		public virtual DbSet<Office> Offices { get; set; }
		public virtual DbSet<OfficeCertificate> OfficeCertificates { get; set; }
		public virtual DbSet<Operator> Operators { get; set; }
		public virtual DbSet<RecordState> RecordStates { get; set; }
		public virtual DbSet<Bank> Banks { get; set; }
		public virtual DbSet<TaxAuthority> TaxAuthorities { get; set; }
        public virtual DbSet<PluginVersion> PluginVersions { get; set; }
        /// <summary>
        /// The property shares its name with its entity type, which C# allows. The context reads it
        /// as DatabaseUpdateStatus, and the conventional table name matches.
        /// </summary>
        public virtual DbSet<DatabaseUpdateStatus> DatabaseUpdateStatus { get; set; }
        public virtual DbSet<InvalidDocflowMember> InvalidDocflowMembers { get; set; }
        #endregion
        /// <summary>
        /// OnConfiguring runs for every instance, whichever constructor was used. Ignore turns off
        /// the event EF raises when an Include of a navigation is skipped because fix-up from the
        /// inverse side already fills it, so queries that include both directions of a relationship
        /// produce no diagnostic for it.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) => optionsBuilder.ConfigureWarnings(w => w.Ignore(Microsoft.EntityFrameworkCore.Diagnostics.CoreEventId.NavigationBaseIncludeIgnored));
    }
}
