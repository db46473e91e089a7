/*
 * Fronts the remote certification case service. Each method opens the extended session, calls a
 * fresh proxy once and closes the session in finally. The read methods translate service results
 * into business entities. The ids of cases returned by the changed-cases read can be passed to
 * ResetDataHasChangedFlag to clear their flag. Saving writes the service-assigned id back onto the
 * caller's own object.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    public class CertificationCaseProcess : ICertificationCaseProcess
    {
        private readonly ICache _cache;
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public CertificationCaseProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }
        /// <summary>
        /// loadEquipment is passed to every ToBusinessEntity call, and ToList makes sure the whole
        /// translation finishes before the finally block closes the session.
        /// </summary>
        public IEnumerable<ICertificationCase> GetAllCertificationCases(bool loadEquipment)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ICertificationCaseService>().Call(x => x.GetAllCertificationCases()).Select(x=>x.ToBusinessEntity(loadEquipment)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Always translates with loadEquipment set to false, whatever the caller needs.
        /// </summary>
        public IEnumerable<ICertificationCase> GetChangedCertificationCases()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ICertificationCaseService>().Call(x => x.GetChangedCertificationCases()).Select(x => x.ToBusinessEntity(false)).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Takes the concrete CertificationCase because the same instance is changed and returned:
        /// its EntityId.Id is overwritten with the long the service returns.
        /// </summary>
        public ICertificationCase AddUpdateCertificationCase(CertificationCase certificationCase)
        {
            try
            {
                _sessionProcess.OpenSession();
                var proxy = _proxyFactory.CreateProxy<ICertificationCaseService>();
                certificationCase.EntityId.Id = proxy.Call(x => x.AddUpdateCertificationCase(certificationCase.ToDataEntity()));
                return certificationCase;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// The ids go to the service exactly as given, and the enumerable is not materialized here
        /// first.
        /// </summary>
        public void ResetDataHasChangedFlag(IEnumerable<long> certificationCaseIds)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ICertificationCaseService>().Call(x => x.ResetDataHasChangedFlag(certificationCaseIds));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
        /// <summary>
        /// Takes an int id, while ResetDataHasChangedFlag works with long ids.
        /// </summary>
        public void DeleteCertificationCase(int certificationCaseId)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ICertificationCaseService>().Call(x => x.DeleteCertificationCase(certificationCaseId));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
