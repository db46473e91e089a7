/*
 * Maps each data-layer interface to its implementation in the container it is given and passes the
 * same false flag for every registration. The NHibernate transaction and session managers are
 * registered here alongside the data access components.
 */
using VALTEMEX.Core;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;

namespace VALTEMEX.Data.Core.Registry
{
    public class DataCoreRegistry : IRegistry
    {
        
        public void Register(IContainer container)
        {
            /**Data Components**/
            container.Register<IDataConfigurationReader, AppConfigDataConfiguration>(false);
            container.Register<IDataAccessComponent, VALTEMEXDataAccessComponent>(false);
            container.Register<IDataExecuter, VALTEMEXDataExecuter>(false);
            container.Register<ITransactionManager, NHibernateTransactionManager>(false);
            container.Register<IInternalSessionManager, NHibernateInternalSessionManager>(false);
            container.Register<ISessionManager,NHibernateSessionManager >(false);
        }

        
    }
}
