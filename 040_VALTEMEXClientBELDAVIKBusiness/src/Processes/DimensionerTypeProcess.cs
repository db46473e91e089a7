/*
 * Reads, stores and deletes dimensioner types and their localizations through the dimensioner type
 * service. Every method opens a session, makes one service call, and closes the session in a
 * finally block, so a throwing call still closes it. Reads convert data entities to business
 * entities. The two download methods return the service's long result, and the delete methods
 * identify rows by code, plus a language code for a localization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class DimensionerTypeProcess : IDimensionerTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        public DimensionerTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }
        public IEnumerable<IDimensionerType> GetAllDimensionerType()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList sits inside the try, so each conversion runs before the session closes;
                // returning the lazy Select would defer it until after CloseSession.
                return _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T => T.GetAllDimensionerType()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public IDimensionerType GetDimensionerTypeByType(string type)
        {
            try
            {
                _sessionProcess.OpenSession();
                var dimensionerType = _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T => T.GetDimensionerTypeByType(type));
                // The looked-up type is converted to a business entity before the session is
                // closed.
                return dimensionerType.ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public long AddUpdateDimensionerTypeDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Sends only the code and returns the service's long result.
                return _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T => T.AddUpdateDimensionerTypeDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// The three-string tuple is passed to the service unchanged.
        /// </summary>
        public long AddUpdateDimensionerTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T => T.AddUpdateDimensionerTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Looks up a single type by id together with a three-letter language code and converts it
        /// before the session closes.
        /// </summary>
        public IDimensionerType GetDimensionerType(long id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                var dimensionerType = _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T => T.GetDimensionerType(id, threeLetterLanguageCode));
                return dimensionerType.ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public void DeleteDimensionerType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T => T.DeleteDimensionerType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        public void DeleteDimensionerTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Removes only the localization matching both the code and the language code.
                _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T => T.DeleteDimensionerTypeLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Overload of GetAllDimensionerType that also passes a language code to the service. It
        /// converts and materializes the list before the session closes, like the parameterless
        /// version.
        /// </summary>
        public IList<IDimensionerType> GetAllDimensionerType(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                return
                    _proxyFactory.CreateProxy<IDimensionerTypeService>().Call(T =>T.GetAllDimensionerType(threeLetterLanguageCode)).Select(x => x.ToBusinessEntity())
                                               .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
