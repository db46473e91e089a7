/*
 * Creates data access objects. Each Open builds a new NHibernateDataAccess on the shared internal
 * session manager and opens its unit of work before returning it, so callers get a ready instance
 * and must dispose it.
 */
using System.Security.Cryptography;
using VALTEMEX.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;

namespace VALTEMEX.Data.Core
{
    internal class VALTEMEXDataAccessComponent : IDataAccessComponent
    {
        private readonly IInternalSessionManager _sessionManager;

        public VALTEMEXDataAccessComponent(IInternalSessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        public virtual IDataAccess Open()
        {
            var dataAccess = new NHibernateDataAccess(_sessionManager);
            dataAccess.OpenSession();
            return dataAccess;
        }
    }
}
