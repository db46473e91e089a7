/*
 * Forwards item-category queries, download upserts and deletions to a new IItemCategoryService
 * proxy per call, opening the session first and closing it in finally so it is released even when
 * the call throws. Lookups carry a three-letter language code straight through to the service, and
 * returned data-contract entities are translated to business entities before the session closes.
 * Apart from the injected proxy factory and session process, no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ItemCategoryProcess : IItemCategoryProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ItemCategoryProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IItemCategory> GetAllItemCategories(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList materialises the translated list while the session is still open.
                return _proxyFactory.CreateProxy<IItemCategoryService>().Call(x => x.GetAllItemCategories(threeLetterLanguageCode))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IItemCategory GetItemCategory(Identifier<IItemCategory> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The identifier is retyped to the data-contract item-category type the service
                // expects, and the language code goes along unchanged.
                return _proxyFactory.CreateProxy<IItemCategoryService>().Call(
                    x => x.GetItemCategory(id.ToType<Data.Contracts.Entities.IItemCategory>(), threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateItemCategoryDownload(string code, bool isPostPaid)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Sends the code and post-paid flag and returns the long reported by the service,
                // without translation.
                return _proxyFactory.CreateProxy<IItemCategoryService>().Call(
                    x => x.AddUpdateItemCategoryDownload(code, isPostPaid));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateItemCategoryLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The tuple of three strings is passed through as is, and this class does not
                // interpret it.
                return _proxyFactory.CreateProxy<IItemCategoryService>().Call(
                    x => x.AddUpdateItemCategoryLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IItemCategory GetItemCategoryByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Looks the category up by code instead of identifier and translates the result
                // like GetItemCategory.
                return _proxyFactory.CreateProxy<IItemCategoryService>().Call(
                    x => x.GetItemCategoryByCode(code, threeLetterLanguageCode))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteItemCategory(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Removes by code; the method returns nothing, and exceptions from the call
                // propagate after CloseSession runs.
                _proxyFactory.CreateProxy<IItemCategoryService>().Call(x => x.DeleteItemCategory(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteItemCategoryLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Forwards both the code and the language code, unlike DeleteItemCategory, which
                // sends the code alone.
                _proxyFactory.CreateProxy<IItemCategoryService>().Call(x => x.DeleteItemCategoryLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
