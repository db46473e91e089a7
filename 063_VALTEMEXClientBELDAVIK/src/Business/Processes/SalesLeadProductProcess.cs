/*
 * Manages sales lead products for synchronization, addressing each product by code and division
 * and its localized text additionally by a three-letter language code. Each method opens a
 * session, creates a new product-service proxy, makes one call and closes the session in a finally
 * block, so a failing call still closes it. Apart from GetById, the business layer passes raw
 * strings rather than entities, and the service decides whether a sync call inserts or updates.
 * The injected session process is the only state shared between calls.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    #region Using Directives

    using System.Linq;
    using Contracts.Entities;
    using Contracts.Processes;
    using Data.Contracts.Capabilities;
    using Service.Proxy;
    using Translations;

    #endregion

    internal class SalesLeadProductProcess : ISalesLeadProductProcess
    {
        #region - Ctor -

        public SalesLeadProductProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #endregion

        #region ISalesLeadProductProcess

        /// <summary>
        /// The identifier is retyped to the data-contract product type before the call, and the
        /// result is translated back.
        /// </summary>
        public ISalesLeadProduct GetById(Core.Identifier<ISalesLeadProduct> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<ISalesLeadProductService>()
                        .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.ISalesLeadProduct>()))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Forwards to the service's FindByDivisionAndLanguage. ToList finishes translating the
        /// results before the session is closed.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ISalesLeadProduct> GetByDivisionAndLanguage(
            string division,
            string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<ISalesLeadProductService>()
                        .Call(x => x.FindByDivisionAndLanguage(division, threeLetterLanguageCode))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The add-or-update choice is made by the service, not here. The long it returns is passed
        /// back unchanged.
        /// </summary>
        public long AddUpdateFromSync(string code, string division)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadProductService>()
                    .Call(x => x.AddUpdateFromSync(code, division));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// A localized description is keyed by code, division and language together. The process
        /// forwards all four values and returns the service's long.
        /// </summary>
        public long AddUpdateLocalizationFromSync(
            string code,
            string division,
            string description,
            string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISalesLeadProductService>().Call(
                    x =>
                        x.AddUpdateLocalizationFromSync(
                            code,
                            division,
                            description,
                            threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Removes a product identified only by code and division.
        /// </summary>
        public void DeleteFromSync(string code, string division)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ISalesLeadProductService>()
                    .Call(x => x.DeleteFromSync(code, division));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Narrows the delete to one language of the product identified by code and division.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string division, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ISalesLeadProductService>()
                    .Call(x => x.DeleteLocalizationFromSync(code, division, threeLetterLanguageCode));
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
