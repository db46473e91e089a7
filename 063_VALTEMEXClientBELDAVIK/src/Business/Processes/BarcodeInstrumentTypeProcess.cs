/*
 * Forwards barcode instrument type reads, download upserts, deletes and translation lookups to the
 * data-layer IBarcodeInstrumentTypeService through a proxy. Every method opens a session on the
 * injected session process, creates a proxy, makes one call and closes the session in a finally
 * block, so the session is released whether the call succeeds or throws. Entity results are mapped
 * with ToBusinessEntity, while GetTranslations returns TypeLocalizationContract items as the
 * service supplies them. GetAllBarcodeInstrumentTypes has two overloads, one without arguments and
 * one that forwards a three-letter language code.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class BarcodeInstrumentTypeProcess : IBarcodeInstrumentTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public BarcodeInstrumentTypeProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList materializes the mapped list inside the try, so every entity is
                // translated before CloseSession runs.
                return
                    _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>().Call(
                        x => x.GetAllBarcodeInstrumentTypes()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IBarcodeInstrumentType GetBarcodeInstrumentType(Identifier<IBarcodeInstrumentType> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToType converts the business identifier to the data-contract
                // IBarcodeInstrumentType the service expects, and the single result is mapped back
                // with ToBusinessEntity.
                return
                    _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>()
                        .Call(x => x.GetBarcodeInstrumentType(id.ToType<Data.Contracts.Entities.IBarcodeInstrumentType>()))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateBarcodeInstrumentTypeDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Only the code is sent; the long the service returns is passed back unchanged, as
                // in the localization variant below.
                return _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>().Call(x => x.AddUpdateBarcodeInstrumentTypeDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateBarcodeInstrumentTypeLocalizationDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The three-string tuple is forwarded as received, without any checks or reshaping
                // here.
                return _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>().Call(x => x.AddUpdateBarcodeInstrumentTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteBarcodeInstrumentType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>().Call(x => x.DeleteBarcodeInstrumentType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteBarcodeInstrumentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Deletes the localization for one code and language, whereas
                // DeleteBarcodeInstrumentType above takes only the code.
                _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>().Call(x => x.DeleteBarcodeInstrumentTypeLocalization(code,threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<TypeLocalizationContract> GetTranslations(string threeLetterLanguageCode, string twoLetterDefaultLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Both language codes, one three-letter and one two-letter, reach the service
                // untouched; the results are not mapped to business entities, only copied into a
                // list with ToList before the session closes.
                return _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>().Call(x => x.GetTranslations(threeLetterLanguageCode, twoLetterDefaultLanguageCode)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the types with their descriptions in the given language.
        /// </summary>
        public IList<IBarcodeInstrumentType> GetAllBarcodeInstrumentTypes(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Works like the parameterless overload except that threeLetterLanguageCode is
                // passed on to the service's matching overload; ToList again finishes the mapping
                // inside the try.
                return
                    _proxyFactory.CreateProxy<IBarcodeInstrumentTypeService>().Call(
                        x => x.GetAllBarcodeInstrumentTypes(threeLetterLanguageCode)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
