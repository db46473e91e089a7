/*
 * Thrown when entity access is attempted through a unit of work that has no session.
 */
using System;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public class NHibernateSessionException : Exception
    {
        public NHibernateSessionException(): base("ISession must not be null")
        {
        }
    }
}
