/*
 * Exception whose fixed message states that the ISession must not be null.
 */
using System;

namespace VALTEMEX.Data.Core.Interfaces.NHibernateImplementation
{
    public class NHibernateSessionException : Exception
    {
        public NHibernateSessionException():base("ISession must not be null") {}
    }
}
