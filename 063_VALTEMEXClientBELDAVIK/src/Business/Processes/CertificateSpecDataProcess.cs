/*
 * Moves certificate specification data between the business layer and the remote certificate spec
 * data service. Each service-backed method opens the extended session, calls a fresh proxy once
 * and closes the session in finally. Business entities are converted with ToDataEntity before
 * sending, and results are converted with ToBusinessEntity on the way back.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    class CertificateSpecDataProcess : ICertificateSpecDataProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public CertificateSpecDataProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }


        /// <summary>
        /// Builds an empty business entity locally, without opening a session or calling the
        /// service.
        /// </summary>
        public ICertificateSpecData InitializeCertificationSpecData()
        {
            return new CertificateSpecData();
        }

        public ICertificateSpecData GetCertificateSpecData(string certificate)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<ICertificateSpecDataService>().Call(x => x.GetCertificateSpecData(certificate));
                return result.ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Returns the translated service result rather than the object passed in, so callers see
        /// whatever the service sent back.
        /// </summary>
        public ICertificateSpecData AddUpdateCertificateSpecData(ICertificateSpecData specification)
        {
            try
            {
                _sessionProcess.OpenSession();
                var result = _proxyFactory.CreateProxy<ICertificateSpecDataService>().Call(x => x.AddUpdateCertificateSpecData(specification.ToDataEntity()));
                return result.ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The whole entity is translated and sent to the service, not just a key.
        /// </summary>
        public void DeleteCertificateSpecData(ICertificateSpecData certSpec)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ICertificateSpecDataService>().Call(x => x.DeleteCertificateSpecData(certSpec.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
