/*
 * Handles test sample lead types and their per-language localizations by delegating each operation
 * to an ITestSampleLeadTypeService proxy. Each public method opens a session, creates a new proxy,
 * makes exactly one service call and closes the session in a finally block, so calls on one
 * instance never share a proxy. Lookups and lists take a language code and return translated
 * business entities. Add-or-update methods return the service's long result, and deletes return
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class TestSampleLeadTypeProcess : ITestSampleLeadTypeProcess
    {
        /// <summary>
        /// Creates the ITestSampleLeadTypeService proxy anew inside each method.
        /// </summary>
        readonly IProxyFactory _proxyFactory;
        readonly IExtendedSessionProcess _sessionProcess;

        public TestSampleLeadTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            // Null dependencies are rejected here, once, so the methods below use the fields
            // without checking them.
            _proxyFactory = proxyFactory ?? throw new ArgumentNullException("proxyFactory");
            _sessionProcess = sessionProcess ?? throw new ArgumentNullException("sessionProcess");
        }

        #region ITestSampleLeadTypeProcess Members
        /// <summary>
        /// Only this lookup validates its argument: a null id throws ArgumentNullException before
        /// any session is opened.
        /// </summary>
        public ITestSampleLeadType GetTestSampleLeadType(Identifier<ITestSampleLeadType> id, string threeLetterLanguageCode)
        {
            try
            {
                if (id == null)
                    throw new ArgumentNullException("id");

                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadTypeService>();
                // The business identifier is converted to the data-entity identifier type the
                // service takes, and the returned item is translated before the session closes.
                return Translations.TestSampleLeadTypeTranslations.ToBusinessEntity(proxy.Call(x => x.GetTestSampleLeadType(id.ToType<DataEntities.ITestSampleLeadType>(), threeLetterLanguageCode)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ITestSampleLeadType GetTestSampleLeadTypeByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadTypeService>();
                // Looks up by code instead of identifier; the code and the language code are
                // passed through unchecked.
                return Translations.TestSampleLeadTypeTranslations.ToBusinessEntity(proxy.Call(x => x.GetTestSampleLeadTypeByCode(code, threeLetterLanguageCode)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ITestSampleLeadType> GetAllTestSampleLeadTypes(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadTypeService>();
                // ToList runs the translation for every item inside the try, instead of deferring
                // it to the caller's enumeration after CloseSession.
                return proxy.Call(x => x.GetAllTestSampleLeadTypes(threeLetterLanguageCode))
                            .Select(x => Translations.TestSampleLeadTypeTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateTestSampleLeadType(string code, string description)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadTypeService>();
                return proxy.Call(x => x.AddUpdateTestSampleLeadType(code, description));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The language code comes first and the type code last, the reverse of the parameter order
        /// in DeleteTestSampleLeadTypeLocalization.
        /// </summary>
        public long AddUpdateTestSampleLeadTypeLocalization(string threeLetterLanguageCode, string description, string testSampleLeadType)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadTypeService>();
                return proxy.Call(x => x.AddUpdateTestSampleLeadTypeLocalization(threeLetterLanguageCode, description, testSampleLeadType));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes the type by its code alone; per-language entries have their own delete method
        /// below.
        /// </summary>
        public void DeleteTestSampleLeadType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadTypeService>();
                proxy.Call(x => x.DeleteTestSampleLeadType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes the localization identified by the type code and the language code.
        /// </summary>
        public void DeleteTestSampleLeadTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadTypeService>();
                proxy.Call(x => x.DeleteTestSampleLeadTypeLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        #endregion
    }
}
