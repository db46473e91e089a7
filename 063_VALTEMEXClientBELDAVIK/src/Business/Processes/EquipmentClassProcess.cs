/*
 * Gives the business layer read access to equipment classes and a download add-or-update. Each
 * method opens the extended session, makes one call on a new equipment class service proxy and
 * closes the session in finally, even if the call throws.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class EquipmentClassProcess : IEquipmentClassProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public EquipmentClassProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Each class in the reply goes through ToBusinessEntity.
        /// </summary>
        public IList<IEquipmentClass> GetAllEquipmentClasss()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList runs the translation before finally closes the session; a deferred Select
                // would run it only after the session had closed.
                return _proxyFactory.CreateProxy<IEquipmentClassService>().Call(x => x.GetAllEquipmentClasss()).Select(x => EquipmentClassTranslations.ToBusinessEntity(x)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IEquipmentClass GetEquipmentClass(Identifier<IEquipmentClass> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToType turns the business identifier into the data-contract equipment class
                // identifier before the call, and the reply is translated back.
                return EquipmentClassTranslations.ToBusinessEntity(_proxyFactory.CreateProxy<IEquipmentClassService>().Call(x => x.GetEquipmentClass(id.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IEquipmentClass>())));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public long AddUpdateEquipmentClassDownload(Tuple<string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The two-string tuple is passed through unchanged and the service's long is
                // returned as is.
                return _proxyFactory.CreateProxy<IEquipmentClassService>().Call(x => x.AddUpdateEquipmentClassDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
