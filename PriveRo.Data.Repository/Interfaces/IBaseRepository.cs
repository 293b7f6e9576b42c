using System.Threading;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Base for repositories that can save. IContactRepository, IDbUpdateStatusRepository and
    /// IDocflowRepository inherit it, and IInternalDocflowRepository inherits it through
    /// IDocflowRepository, so adding a member here must be implemented in all of them.
    /// </summary>
    public interface IBaseRepository
    {
        /// <summary>
        /// Метод создан для обратной совместимости и скоро будет упразднен. 
        /// Для сохранения данных используйте метод GetContext.
        /// Для манипуляции данными создавайте отдельные методы в соответствующих репозиториях.
        /// </summary>
        [System.Obsolete("Метод создан для обратной совместимости и скоро будет упразднен. Для сохранения данных используйте метод GetContext. Для манипуляции данными создавайте отдельные методы в соответствующих репозиториях.")]
        PriveRoContext GetDbContext();

        /// <summary>
        /// The token defaults to CancellationToken.None, so callers that omit it get a save that
        /// cannot be cancelled.
        /// </summary>
        Task<int> SaveAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// This is the replacement that the obsolete GetDbContext message points callers to.
        /// </summary>
        IUnitOfWork GetContext();

        /// <summary>
        /// This is the synchronous counterpart of SaveAsync; keep the two in step.
        /// </summary>
        int Save();

        /// <summary>
        /// T is restricted to reference types, so passing a struct will not compile.
        /// </summary>
        void Add<T>(T entity) 
            where T : class;
    }
}
