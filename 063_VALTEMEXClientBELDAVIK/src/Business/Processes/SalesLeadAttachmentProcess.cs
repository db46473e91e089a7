/*
 * Exposes sales lead attachments to the business layer by forwarding each request to the
 * attachment service through a proxy. Every method follows the same sequence: it opens a session,
 * creates a new service proxy, makes one call and closes the session in a finally block, so the
 * session is closed even when the call throws. Identifiers and entities are converted between the
 * business and data contracts on the way in, and results are converted back on the way out. The
 * only state shared between calls is the injected session process.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Linq;
    using Contracts.Entities;
    using Contracts.Processes;
    using Core;
    using Data.Contracts.Capabilities;
    using Service.Proxy;
    using Translations;

    #endregion

    internal class SalesLeadAttachmentProcess : ISalesLeadAttachmentProcess
    {
        #region - Ctor -

        /// <summary>
        /// Both collaborators are kept for the life of the instance. A new proxy is created inside
        /// each method rather than stored here.
        /// </summary>
        public SalesLeadAttachmentProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #endregion

        #region ICrudEntityManager

        /// <summary>
        /// The business identifier is retyped to its data-contract form before it crosses the
        /// service boundary. The single result is translated back into a business entity.
        /// </summary>
        public ISalesLeadAttachment GetById(Identifier<ISalesLeadAttachment> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<ISalesLeadAttachmentService>()
                        .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.ISalesLeadAttachment>()))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<ISalesLeadAttachment> GetAll()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList translates every item before the finally block runs. A lazy Select would
                // instead translate after CloseSession.
                return _proxyFactory.CreateProxy<ISalesLeadAttachmentService>()
                    .Call(x => x.GetAll())
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion

        #region ISalesLeadAttachmentProcess

        public long Save(ISalesLeadAttachment attachment)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Returns the long that the service's Save produces, passed through unchanged.
                return _proxyFactory.CreateProxy<ISalesLeadAttachmentService>()
                    .Call(x => x.Save(attachment.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void Delete(ISalesLeadAttachment attachment)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ISalesLeadAttachmentService>()
                    .Call(x => x.Delete(attachment.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Lists the attachments of one sales lead. The lead identifier is converted to the
        /// data-contract ISalesLead type for the service call.
        /// </summary>
        public IEnumerable<ISalesLeadAttachment> GetBySalesLead(Identifier<ISalesLead> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadAttachmentService>()
                    .Call(x => x.GetBySalesLead(id.ToType<Data.Contracts.Entities.ISalesLead>()))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion

        #region - Non-Public Members -

        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion
    }
}
