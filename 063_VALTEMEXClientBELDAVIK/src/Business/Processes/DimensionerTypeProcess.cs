using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Business Process class for the DimensionerType
    /// </summary>
    public class DimensionerTypeProcess : IDimensionerTypeProcess
    {

        #region Readonly fields

        /// <summary>
        /// The proxy factory
        /// </summary>
        private readonly IProxyFactory _proxyFactory;

        /// <summary>
        /// The session process
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionerTypeProcess"/> class.
        /// </summary>
        /// <param name="proxyFactory">The proxy factory.</param>
        /// <param name="sessionProcess">The session process.</param>
        public DimensionerTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #endregion

        #region IDimensionerTypeProcess Members

        /// <summary>
        /// Gets all dimensioner type.
        /// </summary>
        public IEnumerable<IDimensionerType> GetAllDimensionerType()
        {
            // Each method opens its own session and closes it in finally, so calls here do not
            // share a session.
            try
            {
                _sessionProcess.OpenSession();
                var dataEntities = _proxyFactory.CreateProxy<IDimensionerTypeService>()
                    .Call(x => x.GetAllDimensionerType());

                // ToList forces translation before the session closes; a lazy Select would run
                // after CloseSession.
                return dataEntities.Select(x => x.ToBusinessEntity()).ToList();
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Gets the dimensioner type by type.
        /// </summary>
        /// <param name="type">The type.</param>
        public IDimensionerType GetDimensionerTypeByType(string type)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The result is translated without a null check, so an unknown type code depends
                // on how the translation handles null.
                return _proxyFactory.CreateProxy<IDimensionerTypeService>()
                    .Call(x => x.GetDimensionerTypeByType(type)).ToBusinessEntity();
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Adds the update dimensioner type download.
        /// </summary>
        /// <param name="code">The code.</param>
        public long AddUpdateDimensionerTypeDownload(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Returns the id the service reports for the added or updated type, keyed by the
                // given code.
                return _proxyFactory.CreateProxy<IDimensionerTypeService>()
                    .Call(x => x.AddUpdateDimensionerTypeDownload(code));
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Adds the update dimensioner type localization download.
        /// </summary>
        /// <param name="download">The download.</param>
        public long AddUpdateDimensionerTypeLocalizationDownload(Tuple<string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The tuple is forwarded unchanged; its three strings are interpreted only by the
                // service.
                return _proxyFactory.CreateProxy<IDimensionerTypeService>()
                    .Call(x => x.AddUpdateDimensionerTypeLocalizationDownload(download));
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Gets the dimensioner type by id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        public IDimensionerType GetDimensionerType(long id, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The language code selects which localized name is loaded with the type.
                return _proxyFactory.CreateProxy<IDimensionerTypeService>()
                    .Call(x => x.GetDimensionerType(id, threeLetterLanguageCode)).ToBusinessEntity();
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Deletes the dimensioner type.
        /// </summary>
        /// <param name="code">The code.</param>
        public void DeleteDimensionerType(string code)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Deletion is by code, not by id, and any failure from the service propagates
                // after the session is closed.
                _proxyFactory.CreateProxy<IDimensionerTypeService>()
                    .Call(x => x.DeleteDimensionerType(code));
            }
            finally { _sessionProcess.CloseSession(); }
        }

        /// <summary>
        /// Deletes the dimensioner type localization.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="threeLetterLanguageCode">The three letter language code.</param>
        public void DeleteDimensionerTypeLocalization(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Removes only the localization for the given language; the type itself is kept.
                _proxyFactory.CreateProxy<IDimensionerTypeService>()
                    .Call(x => x.DeleteDimensionerTypeLocalization(code, threeLetterLanguageCode));
            }
            finally { _sessionProcess.CloseSession(); }
        }

        #endregion Member Methods

    }
}
