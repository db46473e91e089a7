/*
 * Gives the business layer access to specifications and their download records by calling a remote
 * specification service, created per call from the proxy factory. Results are translated between
 * data and business entities. Most methods wrap the service call in the shared session process,
 * opening it inside a try and closing it in a finally block. InitializeSpecification,
 * GetChangedSpecificationsExist and BulkLoadSpecificationsFromFile do not touch the session.
 * Returned lists are fully materialised before the session closes, so no translation runs after
 * CloseSession.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

#endregion using

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// <see cref="ISpecificationProcess"/>
    /// </summary>
    internal class SpecificationProcess : ISpecificationProcess
    {
        #region Private fields

        /// <summary>
        /// Прокси фабрика.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;

        /// <summary>
        /// Сессионный процесс.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;
        #endregion Private fields

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="proxyFactory">Прокси фабрика.</param>
        /// <param name="sessionProcess">Сессионный процесс.</param>
        public SpecificationProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.InitializeSpecification"/>
        /// </summary>
        public ISpecification InitializeSpecification()
        {
            // Builds a new business entity locally, without opening a session or calling the
            // service.
            return new Specification();
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.AddUpdateSpecification"/>
        /// </summary>
        /// <param name="specification"><see cref="ISpecification"/>.</param>
        public ISpecification AddUpdateSpecification(ISpecification specification)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The specification is translated with ToDataEntity(false) before the call, and
                // the service's returned entity is translated back to form the result.
                // DeleteSpecification uses the same translation flag.
                return _proxyFactory.CreateProxy<ISpecificationService>()
                    .Call(x => x.AddUpdateSpecification(specification.ToDataEntity(false)))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.GetAllSpecifications"/>
        /// </summary>
        public IList<ISpecification> GetAllSpecifications()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList translates every returned entity while the session is still open.
                return _proxyFactory.CreateProxy<ISpecificationService>()
                                    .Call(x => x.GetAllSpecifications())
                                    .Select(x => x.ToBusinessEntity())
                                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.GetChangedSpecifications"/>
        /// </summary>
        public IList<ISpecification> GetChangedSpecifications()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ISpecificationService>()
                    .Call(x => x.GetChangedSpecifications())
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.GetSpecification"/>
        /// </summary>
        /// <param name="id">Идентификатор спецификации.</param>
        public ISpecification GetSpecification(Identifier<ISpecification> id)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The business identifier is retyped to the data-layer ISpecification identifier
                // before it crosses to the service.
                return _proxyFactory.CreateProxy<ISpecificationService>()
                                    .Call(x => x.GetSpecification(id.ToType<DataEntities.ISpecification>()))
                                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.AddUpdateSpecificationDownload"/>
        /// </summary>
        /// <param name="download"><see cref="Tuple{T1,T2,T3,T4,T5}"/>, SpecificationDownloadId, SpecificationId, Source, DownloadedAt, DownloadedBy</param>
        public long AddUpdateSpecificationDownload(Tuple<long?, long, string, string, string> download)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The tuple is passed to the service unchanged, and the service's long result is
                // returned as is; no entity translation happens here.
                return _proxyFactory.CreateProxy<ISpecificationService>()
                    .Call(x => x.AddUpdateSpecificationDownload(download));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.GetAllSpecificationsForCertificateForCustomer(string, string)"/>
        /// </summary>
        public IEnumerable<ISpecification> GetAllSpecificationsForCertificateForCustomer(string certificate, string customerLocationCode)
        {
            try
            {
                _sessionProcess.OpenSession();

                var result = new List<ISpecification>();
                // The Select inside the lambda is lazy. AddRange below enumerates it and runs
                // ToBusinessEntity on each item before the finally block closes the session, so
                // the returned list holds only already translated entities.
                var res = _proxyFactory.CreateProxy<ISpecificationService>()
                    .Call(x => x.GetAllSpecificationsForCertificateAndCustomer(certificate, customerLocationCode).Select(y => y.ToBusinessEntity()));

                result.AddRange(res);

                return result;

            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.GetSpecification(VALTEMEX.Core.Identifier{VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice}, string, string)"/>.
        /// </summary>
        public ISpecification GetSpecification(Identifier<IDevice> deviceId, string certificate, string source)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The device id is retyped to the data-layer IDevice identifier; certificate and
                // source go to the service unchanged.
                return _proxyFactory.CreateProxy<ISpecificationService>()
                                    .Call(x => x.GetSpecification(deviceId.ToType<DataEntities.IDevice>(), certificate, source))
                                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// <see cref="ISpecificationProcess.DeleteSpecification"/>.
        /// </summary>
        public void DeleteSpecification(ISpecification specification)
        {
            try
            {
                _sessionProcess.OpenSession();
                // The whole translated entity is sent to the service, not only its identifier.
                _proxyFactory.CreateProxy<ISpecificationService>().Call(x => x.DeleteSpecification(specification.ToDataEntity(false)));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Calls the service directly, without opening or closing the session that the methods
        /// above wrap around their calls.
        /// </summary>
        public bool GetChangedSpecificationsExist()
        {
            return _proxyFactory.CreateProxy<ISpecificationService>()
                .Call(x => x.GetChangedSpecificationsExist());
        }

        /// <summary>
        /// Passes only the path string to the service, again without opening a session; nothing is
        /// returned.
        /// </summary>
        public void BulkLoadSpecificationsFromFile(string path)
        {
            _proxyFactory.CreateProxy<ISpecificationService>()
                .Call(x => x.BulkLoadSpecificationsFromFile(path));
        }

        /// <summary>
        /// Same pattern as GetAllSpecificationsForCertificateForCustomer: results are translated
        /// and copied into a list while the session is open.
        /// </summary>
        public IEnumerable<ISpecification> GetAllSpecificationsForDevice(long deviceId)
        {
            try
            {
                _sessionProcess.OpenSession();

                var result = new List<ISpecification>();
                var res = _proxyFactory.CreateProxy<ISpecificationService>()
                    .Call(x => x.GetAllSpecificationsForDevice(deviceId).Select(y => y.ToBusinessEntity()));

                result.AddRange(res);

                return result;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Asks the service for specifications by device id and document type, passed through
        /// unchanged. It then translates them and copies them into a list before the session is
        /// closed.
        /// </summary>
        public IEnumerable<ISpecification> GetAllDocGeneratorSpecifications(long deviceId, string documentType)
        {
            try
            {
                _sessionProcess.OpenSession();

                var result = new List<ISpecification>();

                var res = _proxyFactory.CreateProxy<ISpecificationService>()
                    .Call(x => x.GetAllDocGeneratorSpecifications(deviceId, documentType).Select(y => y.ToBusinessEntity()));
                
                result.AddRange(res);

                return result;
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
