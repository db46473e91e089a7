/*
 * Reads, lists, adds or updates, and deletes the sizes attached to test sample lead materials
 * through an ITestSampleLeadMaterialSizeService proxy. Sizes are addressed either by an identifier
 * plus a material, or by a pair of material and size strings, and no language code is passed. Each
 * method opens a session, creates a new proxy, makes one service call and closes the session in a
 * finally block.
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
    internal class TestSampleLeadMaterialSizeProcess : ITestSampleLeadMaterialSizeProcess
    {
        /// <summary>
        /// Used to build a new size-service proxy in each method call.
        /// </summary>
        readonly IProxyFactory _proxyFactory;
        readonly IExtendedSessionProcess _sessionProcess;

        public TestSampleLeadMaterialSizeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            // A null factory or session process fails construction with ArgumentNullException.
            _proxyFactory = proxyFactory ?? throw new ArgumentNullException("proxyFactory");
            _sessionProcess = sessionProcess ?? throw new ArgumentNullException("sessionProcess");
        }

        #region ITestSampleLeadMaterialSizeProcess Members
        /// <summary>
        /// A null id throws before the session opens; otherwise the id is converted to the
        /// data-entity identifier type and sent together with the material string.
        /// </summary>
        public ITestSampleLeadMaterialSize GetTestSampleLeadMaterialSize(Identifier<ITestSampleLeadMaterialSize> id, string testSampleLeadMaterial)
        {
            try
            {
                if (id == null)
                    throw new ArgumentNullException("id");

                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialSizeService>();
                return Translations.TestSampleLeadMaterialSizeTranslations.ToBusinessEntity(proxy.Call(x => x.GetTestSampleLeadMaterialSize(id.ToType<DataEntities.ITestSampleLeadMaterialSize>(), testSampleLeadMaterial)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns sizes across all materials; ToList completes the translation before the finally
        /// closes the session.
        /// </summary>
        public IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizes()
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialSizeService>();
                return proxy.Call(x => x.GetAllTestSampleLeadMaterialSizes())
                            .Select(x => Translations.TestSampleLeadMaterialSizeTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Filters by one material; the result is materialized as a list inside the try, so
        /// translation happens while the session is open.
        /// </summary>
        public IList<ITestSampleLeadMaterialSize> GetAllTestSampleLeadMaterialSizesByCode(string testSampleLeadMaterial)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialSizeService>();
                return proxy.Call(x => x.GetAllTestSampleLeadMaterialSizesByCode(testSampleLeadMaterial))
                    .Select(x => Translations.TestSampleLeadMaterialSizeTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The material and size pair identifies the entry; the service's long result is returned
        /// unchanged.
        /// </summary>
        public long AddUpdateTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialSizeService>();
                return proxy.Call(x => x.AddUpdateTestSampleLeadMaterialSize(testSampleLeadMaterial, size));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Takes the same material and size pair as AddUpdateTestSampleLeadMaterialSize and returns
        /// nothing.
        /// </summary>
        public void DeleteTestSampleLeadMaterialSize(string testSampleLeadMaterial, string size)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ITestSampleLeadMaterialSizeService>();
                proxy.Call(x => x.DeleteTestSampleLeadMaterialSize(testSampleLeadMaterial, size));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        #endregion
    }
}
