/*
 * Serves sales leads to the business layer by forwarding reads, saves and deletes to the sales
 * lead service, converting entities between the business and data contracts. Each service-backed
 * method opens a session, creates a new proxy, calls the service and closes the session in
 * finally, and materializes any list before that close. GetWithLocalization combines two services
 * inside one session: it loads all leads, then overwrites each lead type's description with the
 * text for the requested language. Initialize is the only method that touches neither the session
 * nor a proxy.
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
    using Entities;
    using Service.Proxy;
    using Translations;

    #endregion

    internal class SalesLeadProcess : ISalesLeadProcess
    {
        #region - Ctor -

        public SalesLeadProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #endregion

        #region ICrudEntityManager

        public ISalesLead GetById(Identifier<ISalesLead> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<ISalesLeadService>()
                        .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.ISalesLead>()))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<ISalesLead> GetAll()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadService>()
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

        #region ISalesLeadProcess

        /// <summary>
        /// Both lists are fetched within one open session. Leads are then matched to the localized
        /// types by type code, not by identifier.
        /// </summary>
        public IEnumerable<ISalesLead> GetWithLocalization(string threeLetterLanguageCode = "enu")
        {
            try
            {
                _sessionProcess.OpenSession();
                // Two proxies are created up front and share the session opened just above.
                var salesLeadProxy = _proxyFactory.CreateProxy<ISalesLeadService>();
                var typeProxy = _proxyFactory.CreateProxy<ISalesLeadTypeService>();

                var leads = salesLeadProxy.Call(x => x.GetAll())
                    .Select(x => x.ToBusinessEntity())
                    .ToList();

                var types = typeProxy.Call(x => x.FindByLanguage(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();

                // If the language yields no types, the descriptions returned with the leads are
                // left untouched instead of being cleared.
                if (types.Count > 0)
                {
                    // Each lead takes the description of the first type with an equal code, or
                    // null if none matches. For example, with localized types A and B, a lead of
                    // type B gets B's text and a lead of type C gets null.
                    foreach (var lead in leads)
                        lead.Type.Description =
                            types.FirstOrDefault(x => x.Code.Equals(lead.Type.Code))?.Description;
                }

                // The translated entities are returned with the descriptions changed in place by
                // the loop above.
                return leads;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the service's long from Save as is, and sends only the converted lead to the
        /// service.
        /// </summary>
        public long Save(ISalesLead lead)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadService>()
                    .Call(x => x.Save(lead.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void Delete(ISalesLead lead)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ISalesLeadService>()
                    .Call(x => x.Delete(lead.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<ISalesLead> GetByType(Identifier<ISalesLeadType> typeId)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadService>()
                    .Call(x => x.GetByType(typeId.ToType<Data.Contracts.Entities.ISalesLeadType>()))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The assignment number is passed to the service as given. Matching rules belong to the
        /// service.
        /// </summary>
        public IEnumerable<ISalesLead> GetByAssignmentNumber(string assignmentNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadService>()
                    .Call(x => x.GetByAssignmentNumber(assignmentNumber))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns leads whose synchronized flag equals the argument, materialized before the
        /// session closes.
        /// </summary>
        public IEnumerable<ISalesLead> GetBySynchronized(bool isSynchronized)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadService>()
                    .Call(x => x.GetBySynchronized(isSynchronized))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Uses the service's separate SaveWithAttachments operation and passes the whole converted
        /// lead in one call, rather than saving attachments through the attachment process.
        /// </summary>
        public long SaveWithAttachments(ISalesLead lead)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadService>()
                    .Call(x => x.SaveWithAttachments(lead.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Only builds an empty business entity locally. No session is opened and the service is
        /// not contacted.
        /// </summary>
        public ISalesLead Initialize()
        {
            return new SalesLead();
        }

        #endregion

        #region - Non-Public Members -

        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion
    }
}
