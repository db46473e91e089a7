/*
 * Forwards contact title add-or-update, delete and list calls to a remote service proxy, and wraps
 * each call in a session. Every method follows the same order: it opens the session, creates a
 * fresh IContactTitleService proxy, and throws ArgumentNullException if the factory returned null.
 * It then invokes the service and closes the session in a finally block, whether the call returns
 * or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ContactTitleProcess : IContactTitleProcess
    {
        /// <summary>
        /// Supplies a new service proxy inside each method call; no proxy is kept in a field
        /// between calls.
        /// </summary>
        readonly IProxyFactory _proxyFactory;
        readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Both dependencies are required; a null one throws ArgumentNullException naming the
        /// parameter, so no instance is ever built with a missing collaborator.
        /// </summary>
        public ContactTitleProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            if (proxyFactory == null)
                throw new ArgumentNullException("proxyFactory");

            _proxyFactory = proxyFactory;

            if (sessionProcess == null)
                throw new ArgumentNullException("sessionProcess");

            _sessionProcess = sessionProcess;
        }

        #region IContactTitleProcess Members
        /// <summary>
        /// Returns the long that the service yields for the add-or-update, passed through
        /// unchanged.
        /// </summary>
        public long AddUpdateContactTitleDownload(string code, string text, bool isSuffix)
        {
            try
            {
                _sessionProcess.OpenSession();
                var contactTitleService = _proxyFactory.CreateProxy<IContactTitleService>();

                if (contactTitleService == null)
                    throw new ArgumentNullException("contactTitleService");

                return contactTitleService.Call(x => x.AddUpdateContactTitleDownload(code, text, isSuffix));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteContactTitle(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                var contactTitleService = _proxyFactory.CreateProxy<IContactTitleService>();

                if (contactTitleService == null)
                    throw new ArgumentNullException("contactTitleService");

                // No result comes back; any exception from the call propagates after the finally
                // has closed the session.
                contactTitleService.Call(x => x.DeleteContactTitle(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEnumerable<IContactTitle> GetAllContactTitles()
        {
            try
            {
                _sessionProcess.OpenSession();
                var contactTitleService = _proxyFactory.CreateProxy<IContactTitleService>();

                if (contactTitleService == null)
                    throw new ArgumentNullException("contactTitleService");

                // ToList forces every service item through the translation while the session is
                // still open; a lazy Select alone would run only when the caller enumerated, after
                // CloseSession.
                return contactTitleService.Call(x => x.GetAllContactTitles())
                                        .Select(x => Translations.ContactTitleTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        #endregion
    }
}
