/*
 * Exposes lookup, listing, add-or-update and delete operations for test sample lead materials and
 * their per-language localizations, each delegated to an ITestSampleLeadMaterialService proxy.
 * Every method opens a session through the shared session process, creates a new proxy, makes one
 * service call and closes the session in a finally block. The close therefore runs whether the
 * call returns or throws. Reads translate service entities into business entities, writes return
 * the service's long result unchanged, and deletes return nothing.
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
    internal class TestSampleLeadMaterialProcess : ITestSampleLeadMaterialProcess
    {
        readonly IProxyFactory _proxyFactory;
        readonly IExtendedSessionProcess _sessionProcess;

        public TestSampleLeadMaterialProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            // The throw expressions reject a null dependency at construction, so the methods below
            // can use both fields without checking them.
            _proxyFactory = proxyFactory ?? throw new ArgumentNullException("proxyFactory");
            _sessionProcess = sessionProcess ?? throw new ArgumentNullException("sessionProcess");
        }

        #region ITestSampleLeadMaterialProcess Members
        /// <summary>
        /// Rejects a null id before any session is opened, then converts the business-typed
        /// identifier to the data-entity identifier type the service expects.
        /// </summary>
        public ITestSampleLeadMaterial GetTestSampleLeadMaterial(Identifier<ITestSampleLeadMaterial> id, string threeLetterLanguageCode)
        {
            try
            {
                if (id == null)
                    throw new ArgumentNullException("id");

                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialService>();
                // The single fetched item is translated into a business entity before the finally
                // closes the session.
                return Translations.TestSampleLeadMaterialTranslations.ToBusinessEntity(proxy.Call(x => x.GetTestSampleLeadMaterial(id.ToType<DataEntities.ITestSampleLeadMaterial>(), threeLetterLanguageCode)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Unlike the id-based lookup, neither argument is checked here; both go to the service as
        /// given.
        /// </summary>
        public ITestSampleLeadMaterial GetTestSampleLeadMaterialByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialService>();
                return Translations.TestSampleLeadMaterialTranslations.ToBusinessEntity(proxy.Call(x => x.GetTestSampleLeadMaterialByCode(code, threeLetterLanguageCode)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ITestSampleLeadMaterial> GetAllTestSampleLeadMaterials(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialService>();
                // ToList materializes the translated items inside the try, so translation finishes
                // before the session closes rather than during the caller's later enumeration.
                return proxy.Call(x => x.GetAllTestSampleLeadMaterials(threeLetterLanguageCode))
                            .Select(x => Translations.TestSampleLeadMaterialTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the service's long result for the add-or-update of a material given by code and
        /// description.
        /// </summary>
        public long AddUpdateTestSampleLeadMaterial(string code, string description)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialService>();
                return proxy.Call(x => x.AddUpdateTestSampleLeadMaterial(code, description));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Argument order here puts the language code first and the material code last, unlike the
        /// localization delete below, which takes the code first and the language code second.
        /// </summary>
        public long AddUpdateTestSampleLeadMaterialLocalization(string threeLetterLanguageCode, string description, string testSampleLeadMaterial)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialService>();
                return proxy.Call(x => x.AddUpdateTestSampleLeadMaterialLocalization(threeLetterLanguageCode, description, testSampleLeadMaterial));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteTestSampleLeadMaterial(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialService>();
                proxy.Call(x => x.DeleteTestSampleLeadMaterial(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes one language entry of a material identified by its code;
        /// DeleteTestSampleLeadMaterial takes the code alone.
        /// </summary>
        public void DeleteTestSampleLeadMaterialLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialService>();
                proxy.Call(x => x.DeleteTestSampleLeadMaterialLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        #endregion
    }
}
