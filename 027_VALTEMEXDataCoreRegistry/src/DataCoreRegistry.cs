/*
 * Registers six data-access interfaces with their concrete implementations in a supplied
 * container, through the IRegistry contract.
 */
using VALTEMEX.Core;
using VALTEMEX.Core.AOP;
using VALTEMEX.Data.Core.Interfaces;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;

namespace VALTEMEX.Data.Core.Registry
{
    public class DataCoreRegistry : IRegistry
    {
        /// <summary>
        /// Makes one Register call per pair and keeps no state, so calling it again repeats the
        /// same six calls. Each call passes false, with the same setting for every pair.
        /// </summary>
        public void Register(IContainer container)
        {
            container.Register<IDataConfigurationReader, AppConfigDataConfiguration>(false);
            container.Register<IDataAccessComponent, VALTEMEXDataAccessComponent>(false);
            container.Register<IDataExecuter, VALTEMEXDataExecuter>(false);
            container.Register<ITransactionManager, NHibernateTransactionManager>(false);
            container.Register<IInternalSessionManager, NHibernateInternalSessionManager>(false);
            container.Register<ISessionManager, NHibernateSessionManager>(false);
        }
    }
}
