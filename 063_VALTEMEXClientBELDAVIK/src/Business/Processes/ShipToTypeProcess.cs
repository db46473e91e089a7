/*
 * Wraps the remote IShipToTypeService for the business layer. Each method opens a session, builds
 * a new proxy through the injected factory, makes one service call and closes the session in a
 * finally block, whatever the outcome. Lookups by identifier or by language return entities
 * translated with ToBusinessEntity. The sync methods that add, update and delete ship-to types and
 * their localizations pass plain strings through and return either the service's long result or
 * nothing.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Service.Proxy;
using VALTEMEX.Core;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Translations;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ShipToTypeProcess : IShipToTypeProcess
    {
        /// <summary>
        /// Source of a new IShipToTypeService proxy for each call.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Session opened at the start and closed at the end of every method.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        public ShipToTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        #region IShipToTypeProcess Members

        /// <summary>
        /// Converts the identifier to the data-contract type before the call and translates the
        /// single result on the way back.
        /// </summary>
        public IShipToType GetById(Identifier<IShipToType> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShipToTypeService>()
                            .Call(x => x.GetById(id.ToType<Data.Contracts.Entities.IShipToType>()))
                            .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Declared as IEnumerable but returns a List built by ToList inside the try, so all items
        /// are translated while the session is open, not on later enumeration.
        /// </summary>
        public IEnumerable<IShipToType> GetByLanguage(string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShipToTypeService>()
                            .Call(x => x.FindByLanguage(threeLetterLanguageCode))
                            .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }


        /// <summary>
        /// Sends only the code and returns the long produced by the service.
        /// </summary>
        public long AddUpdateFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShipToTypeService>()
                            .Call(x => x.AddUpdateFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Argument order must stay code, description, language code, matching the order the
        /// service call receives them.
        /// </summary>
        public long AddUpdateLocalizationFromSync(string code, string description, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IShipToTypeService>()
                            .Call(x => x.AddUpdateLocalizationFromSync(code, description, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Has no return value; errors come back only as exceptions, and the finally still closes
        /// the session after them.
        /// </summary>
        public void DeleteFromSync(string code)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<IShipToTypeService>()
                            .Call(x => x.DeleteFromSync(code));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Forwards both the code and the language code to the service's
        /// DeleteLocalizationFromSync.
        /// </summary>
        public void DeleteLocalizationFromSync(string code, string threeLetterLanguageCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                _proxyFactory.CreateProxy<IShipToTypeService>()
                            .Call(x => x.DeleteLocalizationFromSync(code, threeLetterLanguageCode));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        #endregion
    }
}
