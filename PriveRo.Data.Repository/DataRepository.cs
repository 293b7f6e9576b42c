using PriveRo.Data.Repository.Builders;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Data.Repository.Models;
using Microsoft.Extensions.DependencyInjection;

namespace PriveRo.Data.Repository
{
	/// <summary>
	/// Extension methods that register repositories for each host kind. Every public variant starts
	/// from the same base set and then adds its own members.
	/// </summary>
	public static class DataRepository
	{
		/// <summary>
		/// All registrations are scoped, so there is one instance per DI scope. IUnitOfWork gets no
		/// new object: its factory returns the PriveRoContext already resolved in the same scope.
		/// PriveRoContext must be registered elsewhere, or GetService yields null.
		/// </summary>
		private static IServiceCollection AddBaseDataRepository(this IServiceCollection services) 
		{
			// Репозиторий подразделений
			services.AddScoped<IDepartmentRepository, DepartmentRepository>();
			// Репозиторий групп габоритно-весовых комплектов
			services.AddScoped<IPackageGroupRepository, PackageGroupRepository>();
			// Репозиторий ответственных к ГВК
			services.AddScoped<IResponsibleRepository, ResponsibleRepository>();
			// Репозиторий габоритно-весовых комплектов
			services.AddScoped<IPackageRepository, PackageRepository>();
			// Репозиторий файлов габоритно-весовых комплектов
			services.AddScoped<IPackageFileRepository, PackageFileRepository>();
			// Репозиторий документооборотов
			services.AddScoped<IDocflowRepository, DocflowRepository>();
			// Репозиторий внутренних документооборотов
			services.AddScoped<IInternalDocflowRepository, InternalDocflowRepository>();
			// Репозиторий идентификации
			services.AddScoped<IIdentityRepository, IdentityRepository>();
			// Репозиторий построения выборки документооборотов.
			services.AddScoped<DocflowViewSqlBuilder>();
			// Репозиторий данных о пользователе
			services.AddScoped<IContactRepository, ContactRepository>();
			// Репозиторий ролей
			services.AddScoped<IRoleRepository, RoleRepository>();
			// Репозиторий реквизитов
			services.AddScoped<IRequisitesRepository, RequisitesRepository>();
			// Репозиторий заявок на регистрацию
			services.AddScoped<IRegistrationRequestRepository, RegistrationRequestRepository>();
			// Репозиторий блокированных средств пользователей
			services.AddScoped<IBalanceRepository, BalanceRepository>();
			// Репозиторий лицензий
			services.AddScoped<ILicenseRepository, LicenseRepository>();
			// Репозиторий денежных операций пользователей
			services.AddScoped<IBalanceOperationRepository, BalanceOperationRepository>();
			// Инфраструктура для операций над контекстом
			services.AddScoped<IUnitOfWork, PriveRoContext>(spf => spf.GetService<PriveRoContext>());
			// Репозиторий абонентов
			services.AddScoped<IAbonentRepository, AbonentRepository>();
			// Репозиторий файлов
			services.AddScoped<IFileRepository, FileRepository>();
			// Репозиторий справочников
			services.AddScoped<IHandbookRepository, HandbookRepository>();
			// Репозиторий основной заявки на регистрацию
			services.AddScoped<IBaseRegistrationRequestRepository, BaseRegistrationRequestRepository>();
			// Репозиторий Лиц
			services.AddScoped<IPersonRepository, PersonRepository>();
			// Репозиторий транзакций пользователя
			services.AddScoped<ITransactionRepository, TransactionRepository>();
			// Репозиторий участников документооборотов
			services.AddScoped<IParticipantRepository, ParticipantRepository>();
			// Репозиторий пользователей
			services.AddScoped<IUserRepository, UserRepository>();
			// Репозиторий Сертификатов
			services.AddScoped<ICertificateRepository, CertificateRepository>();
			// Репозиторий центров сертификации
			services.AddScoped<ICertificateAuthorityRepository, CertificateAuthorityRepository>();
			// Репозиторий сертификатов участников
			services.AddScoped<IParticipantCertificateRepository, ParticipantCertificateRepository>();
			// Репозиторий налоговых органов
			services.AddScoped<ITaxAuthorityRepository, TaxAuthorityRepository>();
			// Репозиторий редактируемых контрагентов
			services.AddScoped<IEditorContractorsRepository, EditorContractorsRepository>();
			// Репозиторий уведомлений участников ДО
			services.AddScoped<IParticipantNotificationsRepository, ParticipantNotificationsRepository>();
			// Репозиторий доверенностей участников ДО
			services.AddScoped<IParticipantPoaRepository, ParticipantPoaRepository>();
			// Репозиторий доверенностей
			services.AddScoped<IPoaRepository, PoaRepository>();
			// Репозиторий построения выборки контрагентов
			services.AddScoped<ContragentViewSqlBuilder>();

			// The same collection is returned so that calls can be chained, as
			// AddApiDataRepository does.
			return services;
		}

		/// <summary> Сконфигурирует данный экземпляр для WEB</summary>
		public static IServiceCollection AddWebDataRepository(this IServiceCollection services)
		{
			// Web registers MemberRepository only as its concrete type, so IMemberRepository
			// cannot be resolved in this host. Consumers here must take the class directly.
			services.AddBaseDataRepository();

			// Репозиторий организаций
			services.AddScoped<MemberRepository>();
			// Репозиторий организаций обменника
			services.AddScoped<ExchangerMemberRepository>();
            services.AddScoped<IParticipantNotificationsRepository, ParticipantNotificationsRepository>();
            services.AddScoped<IParticipantPoaRepository, ParticipantPoaRepository>();
            services.AddScoped<IPoaRepository, PoaRepository>();
			services.AddScoped<IInvalidDocflowMemberRepository, InvalidDocflowMemberRepository>();

			return services;
		}

		/// <summary> Сконфигурирует данный экземпляр </summary>
		public static IServiceCollection AddDataRepository(this IServiceCollection services)
		{
			// Unlike the web variant, this one exposes MemberRepository through IMemberRepository.
			services.AddBaseDataRepository();

			// Репозиторий организаций
			services.AddScoped<IMemberRepository, MemberRepository>();
			// Репозиторий обновления статусов устаревших событий в БД
			services.AddScoped<IDbUpdateStatusRepository, DbUpdateStatusRepository>();
			// Репозиторий проблем ДО
			services.AddScoped<IInvalidDocflowMemberRepository, InvalidDocflowMemberRepository>();

			return services;
		}

		/// <summary> Сконфигурирует данный экземпляр </summary>
		public static IServiceCollection AddEmailDataRepository(this IServiceCollection services)
		{
			// The email host gets only the base set, so IMemberRepository and
			// IInvalidDocflowMemberRepository cannot be resolved there.
			services.AddBaseDataRepository();

			return services;
		}

        public static IServiceCollection AddApiDataRepository(this IServiceCollection services)
        {
            // Order matters here. The later ApiMemberRepository registration is the one injected
            // for IMemberRepository. MemberRepository is still returned alongside it when
            // IEnumerable<IMemberRepository> is requested.
            services.AddBaseDataRepository()
                // Репозиторий организаций
                .AddScoped<IMemberRepository, MemberRepository>();

            // Репозиторий организаций
            services.AddScoped<IMemberRepository, ApiMemberRepository>();
            // Репозиторий обновления статусов устаревших событий в БД
            services.AddScoped<IDbUpdateStatusRepository, DbUpdateStatusRepository>();
            // Репозиторий проблем ДО
            services.AddScoped<IInvalidDocflowMemberRepository, InvalidDocflowMemberRepository>();

            return services;
        }
	}
}
