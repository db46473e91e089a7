/*
 * Reads, stores and removes spare-part serial numbers through ISparePartSerialNumberService, which
 * is reached through a proxy from _proxyFactory. Each method opens a session before its call and
 * closes it in a finally block, so the session is released even when the call throws. Business
 * entities are translated with ToBusinessEntity on the way out and with ToDataEntity on the way
 * in.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;
using System;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class SparePartSerialNumberProcess : ISparePartSerialNumberProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public SparePartSerialNumberProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<ISparePartSerialNumber> GetAllSparePartSerialNumbers()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList translates every item while the session is still open; CloseSession runs
                // only after this.
                return
                    _proxyFactory.CreateProxy<ISparePartSerialNumberService>().Call(x => x.GetAllSparePartSerialNumbers()).
                        Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ISparePartSerialNumber GetSparePartSerialNumber(Identifier<ISparePartSerialNumber> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is converted to the data-contract identifier type
                // expected by the service.
                return
                    _proxyFactory.CreateProxy<ISparePartSerialNumberService>().Call(
                        x => x.GetSparePartSerialNumber(id.ToType<Data.Contracts.Entities.ISparePartSerialNumber>())).
                        ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void AddUpdateSparePartSerialNumberDownload(Tuple<string,string> download)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The tuple is handed to the service unchanged, and nothing is returned, unlike
                // the long returned by the spare-part localization download.
                _proxyFactory.CreateProxy<ISparePartSerialNumberService>().Call(x => x.AddUpdateSparePartSerialNumberDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ISparePartSerialNumber> GetAllSerialNumbersForSparePart(string partNumber)
        {
            try
            {
                _sessionProcess.OpenSession();

                // Lookup by part number is done by the service; each result is translated before
                // the session closes.
                return
                    _proxyFactory.CreateProxy<ISparePartSerialNumberService>().Call(
                        x => x.GetAllSerialNumbersForSparePart(partNumber)).
                        Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void RemoveSerialNumbers(List<ISparePartSerialNumber> sparePartSerilaNumbers)
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToDataEntity runs inside the lambda, so the conversion happens when Call invokes
                // it within the open session.
                _proxyFactory.CreateProxy<ISparePartSerialNumberService>().Call(
                        x => x.RemoveSerialNumbers(sparePartSerilaNumbers.Select(t=>t.ToDataEntity()).ToList()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }

    
}
