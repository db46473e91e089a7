/*
 * Reads spare-part order statuses from the remote ISparePartOrderStatusService for the business
 * layer. Every method opens the shared session, creates a fresh proxy, makes one read call and
 * closes the session in a finally block, so the session ends even if the call or translation
 * fails. Results come back as data-contract entities and are mapped to business entities with
 * ToBusinessEntity. This process only reads statuses and does not write them.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class SparePartOrderStatusProcess : ISparePartOrderStatusProcess
    {
        /// <summary>
        /// Makes a new status service proxy in each method.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Session bracketing every service call made here.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public SparePartOrderStatusProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #region ISparePartOrderStatusProcess Members

        /// <summary>
        /// Calls the service method of the same name, spelling included; ToList finishes
        /// translating every status before CloseSession runs.
        /// </summary>
        public IList<ISparePartOrderStatus> GetAllSparePartOrderStatuss()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderStatusService>()
                               .Call(x => x.GetAllSparePartOrderStatuss())
                               .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Retypes the identifier to the data-contract ISparePartOrderStatus and maps the single
        /// returned status.
        /// </summary>
        public ISparePartOrderStatus GetSparePartOrderStatus(Identifier<ISparePartOrderStatus> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderStatusService>()
                               .Call(x => x.GetSparePartOrderStatus(id.ToType<Data.Contracts.Entities.ISparePartOrderStatus>())).
                               ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }


        }

        /// <summary>
        /// Looks a status up by its code string rather than by identifier, so no identifier
        /// conversion is needed.
        /// </summary>
        public ISparePartOrderStatus GetSparePartOrderStatusByCode(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderStatusService>()
                               .Call(x => x.GetSparePartOrderStatusByCode(code)).
                               ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }


        }

        #endregion
    }
}
