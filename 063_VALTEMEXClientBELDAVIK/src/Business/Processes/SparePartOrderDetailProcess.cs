/*
 * Supplies spare-part order detail lines to the business layer. One method creates an empty detail
 * object locally. Two read methods fetch details from ISparePartOrderDetailService, by assignment
 * id or by spare-part order id. The reads open a session, call a new proxy, translate each row
 * with ToBusinessEntity into a list, and close the session in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class SparePartOrderDetailProcess:ISparePartOrderDetailProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public SparePartOrderDetailProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        #region Implementation of ISparePartOrderDetailProcess


        /// <summary>
        /// Returns a new empty SparePartOrderDetail without opening a session or calling the
        /// service.
        /// </summary>
        public ISparePartOrderDetail InitializeCustomer()
        {
            return new SparePartOrderDetail();
        }


        /// <summary>
        /// The assignment id is a string here; the list is built with ToList inside the try, so
        /// translation finishes before the session closes.
        /// </summary>
        public IList<ISparePartOrderDetail> GetSparePartOrderDetailsForAssignment(string assignmentId)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderDetailService>()
                    .Call(x => x.GetSparePartOrderDetailsForAssignment(assignmentId))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        /// <summary>
        /// Takes the order id as a long, unlike the string assignment id above, and returns the
        /// details translated into a list.
        /// </summary>
        public IList<ISparePartOrderDetail> GetSparePartOrderDetailsForSparePartOrder(long sparePartOrderId)
        {

            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISparePartOrderDetailService>()
                    .Call(x => x.GetSparePartOrderDetailsForSparePartOrder(sparePartOrderId))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }

        }

        #endregion
    }
}
