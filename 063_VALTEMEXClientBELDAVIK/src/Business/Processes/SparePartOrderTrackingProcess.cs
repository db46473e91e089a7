/*
 * Gives the business layer spare-part order tracking data from the remote
 * ISparePartOrderTrackingService. Each method opens the shared session, builds a new proxy, makes
 * one call, and closes the session in a finally block even on exception. Reads return entities
 * translated with ToBusinessEntity. The download method forwards a one-string tuple and returns
 * the service's long result.
 */
using System;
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
    internal class SparePartOrderTrackingProcess : ISparePartOrderTrackingProcess
    {
        /// <summary>
        /// Used to build a new tracking service proxy in every method.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Opened before and closed after each proxy call.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public SparePartOrderTrackingProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #region ISparePartOrderTrackingProcess Members

        /// <summary>
        /// Returns all tracking records; ToList runs the translation inside the try, while the
        /// session is still open.
        /// </summary>
        public IList<ISparePartOrderTracking> GetAllSparePartOrderTrackings()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderTrackingService>()
                               .Call(x => x.GetAllSparePartOrderTrackings())
                               .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Converts the identifier to the data-contract ISparePartOrderTracking before the call,
        /// then translates the single result.
        /// </summary>
        public ISparePartOrderTracking GetSparePartOrderTracking(Identifier<ISparePartOrderTracking> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderTrackingService>()
                               .Call(x => x.GetSparePartOrderTracking(id.ToType<Data.Contracts.Entities.ISparePartOrderTracking>())).
                               ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }


        }

        /// <summary>
        /// The one-string tuple is forwarded as is, and the long returned by the service is passed
        /// back to the caller.
        /// </summary>
        public long AddUpdateSparePartOrderTrackingDownload(System.Tuple<string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderTrackingService>().Call(x => x.AddUpdateSparePartOrderTrackingDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        #endregion
    }
}
