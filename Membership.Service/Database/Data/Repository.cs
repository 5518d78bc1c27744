/*
 * Wraps one entity's DbSet on a context passed in by its unit of work. The IQueryable members
 * forward to the set, so LINQ over a repository becomes the same EF query. Add and Update only
 * stage changes, which the unit of work later writes with SaveChanges.
 */
using System.Collections;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Database.Data
{
    // A repository is the entity's DbSet as a query, plus the few members the services call.
    public interface IRepository<T> : IQueryable<T> where T : class
    {
        IQueryable<T> GetAsQuery(Expression<Func<T, bool>> predicate);

        IQueryable<T> AsNoTracking();

        T Get(object id);

        void Add(T entity);

        void Update(T entity);
    }

    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly DbContext context;

        public Repository(DbContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Fetched on each use rather than stored. Any query or call throws if T is not in that
        /// context's model.
        /// </summary>
        private DbSet<T> Set => context.Set<T>();

        public IQueryable<T> GetAsQuery(Expression<Func<T, bool>> predicate) => Set.Where(predicate);

        public IQueryable<T> AsNoTracking() => Set.AsNoTracking();

        /// <summary>
        /// Find returns an entity the context already tracks without a query. It returns null when
        /// no row has the key, and a composite key must be passed as all its values in key order.
        /// </summary>
        public T Get(object id) => Set.Find(id);

        public void Add(T entity) => Set.Add(entity);

        /// <summary>
        /// Update marks the whole entity, and anything reachable from it, as changed, so every
        /// column is written on the next save.
        /// </summary>
        public void Update(T entity) => Set.Update(entity);

        public Type ElementType => typeof(T);

        public Expression Expression => ((IQueryable<T>)Set).Expression;

        public IQueryProvider Provider => ((IQueryable<T>)Set).Provider;

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Set).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
