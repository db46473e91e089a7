/*
 * Base entity service that reads by id or reads all entities, opening and disposing its own data
 * access on each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Data.Core
{
    public abstract class ReadOnlyEntityService<T> : IReadOnlyEntityManager<T>  where T : class, IEntity, IEntity<T>
    {
        protected readonly IDataAccessComponent Dac;

        public ReadOnlyEntityService(IDataAccessComponent dac)
        {
            Dac = dac;
        }

        public T GetById(Identifier<T> id)
        {
            // Unwraps the typed Identifier to its raw long id before reading.
            using (var dataAccess = Dac.Open())
                return dataAccess.Read<T>(id.Id);
        }

        public IEnumerable<T> GetAll()
        {
            // ToList runs the query before the using block disposes the data access; returning the
            // bare query would run it after the session is gone.
            using (var dataAccess = Dac.Open())
                return dataAccess.Query<T>().Select(e => e).ToList();
        }
    }
}
