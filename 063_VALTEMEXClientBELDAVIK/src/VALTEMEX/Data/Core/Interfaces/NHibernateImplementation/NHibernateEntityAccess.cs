/*
 * Gives create, read, update, delete and query access to entities of type T through one NHibernate
 * session passed in at construction; nothing here flushes or commits.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core;
using NHibernate;
using NHibernate.Linq;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public class NHibernateEntityAccess<T> : IEntityAccess<T>
        where T : class, IEntity
    {
        private readonly ISession session;

        public NHibernateEntityAccess(ISession session)
        {
            this.session = session;
        }

        public IQueryable<T> Query()
        {
            return session.Query<T>();
        }

        public T Read(long id)
        {
            // Returns null when no entity has that Id.
            return session.Query<T>().Where(t => t.Id == id).FirstOrDefault();
        }

        public long Insert(T entity)
        {
            // The identifier returned by Save is unboxed to long, so an entity mapped with another
            // identifier type throws here.
            return (long) session.Save(entity);
        }

        public void Delete(T entity)
        {
            session.Delete(entity);
        }

        public void Update(T entity)
        {
            session.Merge(entity);
        }


        public IList<T> List()
        {
            return session.CreateCriteria<T>().List<T>();
        }


        public void Merge(T entity)
        {
            session.Merge(entity);
        }
    }
}
