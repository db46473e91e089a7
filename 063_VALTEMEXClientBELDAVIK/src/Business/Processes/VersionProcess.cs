/*
 * Fetches the current version from a remote version service and translates the result into a
 * business entity. A session is opened before the call and closed in a finally block.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
#endregion
#region Service Contracts
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
#endregion
#region Service Proxy
using VALTEMEX.Business.Core;
using VALTEMEX.Service.Proxy;
#endregion
#region Business Translation
using VALTEMEX.Client.BELDAVIK.Business.Translations;
#endregion
#region System
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// VersionProcess
    /// </summary>
    internal class VersionProcess : IVersionProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public VersionProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Gets the current version.
        /// </summary>
        /// <returns></returns>
        public IVersion GetCurrentVersion()
        {
            try
            {
                _sessionProcess.OpenSession();
                // No cache is used, so every call reaches the service. The finally block closes
                // the session even if the call or ToBusinessEntity throws.
                return _proxyFactory.CreateProxy<IVersionService>().Call(x => x.GetCurrentVersion()).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
