/*
 * Forwards assignment type reads, download upserts and deletes, including per-language
 * localization variants, to the data-layer IAssignmentTypeService through a proxy. Each method
 * brackets exactly one proxy call between OpenSession and a CloseSession in a finally block, so
 * the session is released whether the call succeeds or throws. Returned data-contract entities are
 * translated with ToBusinessEntity. Language codes are passed straight through; this class does no
 * language handling of its own.
 */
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
    internal class AssignmentTypeProcess : IAssignmentTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public AssignmentTypeProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IAssignmentType> GetAllAssignmentTypes(string langCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // langCode goes to the service unchanged, and ToList runs the translation inside
                // the try so the list is complete before the session closes.
                return _proxyFactory.CreateProxy<IAssignmentTypeService>().Call(x => x.GetAllAssignmentTypes(langCode)).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IAssignmentType GetAssignmentType(Identifier<IAssignmentType> id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The identifier is converted with ToType to the data-contract IAssignmentType,
                // threeLetterLanguageCode is forwarded alongside it, and the single returned
                // entity is translated after the call.
                return
                    _proxyFactory.CreateProxy<IAssignmentTypeService>()
                        .Call(x => x.GetAssignmentType(id.ToType<Data.Contracts.Entities.IAssignmentType>(), threeLetterLanguageCode))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateAssignmentTypeDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Only the code is sent here; the localization counterpart below takes a
                // three-string tuple instead, and each returns the service's long result
                // unchanged.
                return _proxyFactory.CreateProxy<IAssignmentTypeService>().Call(x => x.AddUpdateAssignmentTypeDownload(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateAssignmentTypeLocalizationDownload(System.Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The tuple is passed through exactly as received, and the long returned by the
                // service comes back to the caller untouched.
                return _proxyFactory.CreateProxy<IAssignmentTypeService>().Call(x => x.AddUpdateAssignmentTypeLocalizationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IAssignmentType GetAssignmentTypeByCode(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Lookup by code rather than by identifier; both the code and the language code go
                // to the service as given, and the result is translated back.
                return
                    _proxyFactory.CreateProxy<IAssignmentTypeService>()
                        .Call(x => x.GetAssignmentTypeByCode(code, threeLetterLanguageCode))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteAssignmentType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IAssignmentTypeService>().Call(x => x.DeleteAssignmentType(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void DeleteAssignmentTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Removes the localization for one code and language, unlike DeleteAssignmentType
                // above, which takes the code alone.
                _proxyFactory.CreateProxy<IAssignmentTypeService>().Call(x => x.DeleteAssignmentTypeLocalization(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
