/*
 * Base class for the repositories. It holds the one PriveRoContext given to the constructor, and
 * every method works on that context. Add stages an entity of any class type in its DbSet. Save or
 * SaveAsync then commits every change staged on that context and returns the number of entries
 * written. GetDbContext and GetContext both return that same context instance; GetContext types it
 * as IUnitOfWork and is the one the obsolete message points callers to.
 */
using System;
using System.Threading;
#pragma warning disable 1591

namespace PriveRo.Data.Repository.Models
{
    using System.Linq.Expressions;
    using Microsoft.EntityFrameworkCore;
    using PriveRo.Data.Repository.Interfaces;
    using System.Threading.Tasks;

    public abstract class BaseRepository : IBaseRepository
    {
        /// <summary>
        /// When several repositories receive the same context instance, they share its change
        /// tracking, so Save on one commits changes staged through another.
        /// </summary>
        protected readonly PriveRoContext _db;


        public BaseRepository(PriveRoContext context)
        {
            _db = context;
        }

        public void Add<T>(T entity) where T : class
        {
            _db.Set<T>().Add(entity);
        }

        public int Save()
        {
            return _db.SaveChanges();
        }

        public Task<int> SaveAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return _db.SaveChangesAsync(cancellationToken);
        }
        
        [Obsolete("Метод создан для обратной совместимости и скоро будет упразднен. Для сохранения данных используйте метод GetContext. Для манипуляции данными создавайте отдельные методы в соответствующих репозиториях.")]
        public PriveRoContext GetDbContext()
        {
            return _db;
        }

        public IUnitOfWork GetContext()
        {
            return _db;
        }
    }
}
