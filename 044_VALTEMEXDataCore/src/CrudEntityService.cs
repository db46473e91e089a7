/*
 * Entity service that adds save and delete to the read-only service. Each call opens its own data
 * access from Dac and disposes it before returning.
 */
using VALTEMEX.Core;
using VALTEMEX.Data.Core.Interfaces;


namespace VALTEMEX.Data.Core
{
    public class CrudEntityService<T> : ReadOnlyEntityService<T>, ICrudEntityManager<T>         where T : class, IEntity, IEntity<T>
    {
        public CrudEntityService(IDataAccessComponent dac)
            : base(dac)
        {
        }

        /// <summary>
        /// With NHibernateDataAccess this returns the newly generated id for a new entity, or the
        /// entity's existing id for an update.
        /// </summary>
        public long Save(T entity)
        {
            using (var dataAccess = Dac.Open())
                return dataAccess.Save(entity);
        }

        public void Delete(T entity)
        {
            using (var dataAccess = Dac.Open()) dataAccess.Delete(entity);
        }
    }
}
