namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Translations;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
    using VALTEMEX.Core;
    using VALTEMEX.Service.Proxy;

    /// <summary>
    /// Process for Manufacturer.
    /// </summary>
    internal class ManufacturerProcess : IManufacturerProcess
    {
        /// <summary>
        /// Proxy factory.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;

        /// <summary>
        /// Session process.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManufacturerProcess" /> class.
        /// </summary>
        /// <param name="proxyFactory">The proxy factory.</param>
        /// <param name="sessionProcess">The session process.</param>
        public ManufacturerProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            this._proxyFactory = proxyFactory;
            this._sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Bulk Load Manufacturers From File.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="sequenceNumber">The sequence number.</param>
        public void BulkLoadManufacturersFromFile(string filePath, int sequenceNumber)
        {
            // Unlike most methods here, this call opens no session, so it depends on whatever
            // session state exists when it is called. The file path is handed to the service as a
            // plain string.
            this._proxyFactory.CreateProxy<IManufacturerService>().Call(x => x.BulkLoadManufacturersFromFile(filePath, sequenceNumber));
        }

        /// <summary>
        /// Initializes the manufacturer.
        /// </summary>
        /// <returns>
        /// The manufacturer.
        /// </returns>
        public IManufacturer InitializeManufacturer()
        {
            // The new manufacturer exists only on the client until AddUpdateManufacturer is
            // called.
            return new Manufacturer();
        }

        /// <summary>
        /// Gets manufacturer by name.
        /// </summary>
        /// <param name="manufacturerName">Name of manufacturer.</param>
        /// <returns>
        /// The manufacturer.
        /// </returns>
        public IManufacturer GetManufacturerByName(string manufacturerName)
        {
            try
            {
                // Opening the session before the call and closing it in finally keeps sessions
                // balanced even if the lookup throws.
                this._sessionProcess.OpenSession();
                return this._proxyFactory.CreateProxy<IManufacturerService>()
                    .Call(x => x.GetManufacturerByName(manufacturerName))
                    .ToBusinessEntity();
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets manufacturers by type of the model.
        /// </summary>
        /// <param name="modelTypeName">Name of the model type.</param>
        /// <returns>
        /// The Manufacturers.
        /// </returns>
        public IList<IManufacturer> GetManufacturersByModelTypeName(string modelTypeName)
        {
            try
            {
                this._sessionProcess.OpenSession();
                // ToList forces every result to be translated before the finally block closes the
                // session, so nothing is enumerated lazily after close.
                return
                    this._proxyFactory.CreateProxy<IManufacturerService>()
                        .Call(x => x.GetManufacturersByModelTypeName(modelTypeName))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes the manufacturer.
        /// </summary>
        /// <param name="manufacturer">The manufacturer.</param>
        public void DeleteManufacturer(IManufacturer manufacturer)
        {
            // No session is opened around this delete, unlike AddUpdateManufacturer; the entity is
            // translated and passed straight to the service.
            this._proxyFactory.CreateProxy<IManufacturerService>().Call(x => x.DeleteManufacturer(manufacturer.ToDataEntity()));
        }

        /// <summary>
        /// Deletes a manufacturer by server id.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        public void DeleteManufacturerByServerId(long serverId)
        {
            // Only the server id is sent, so no entity translation is needed. No session is opened
            // here either.
            this._proxyFactory.CreateProxy<IManufacturerService>().Call(x => x.DeleteManufacturerByServerId(serverId));
        }

        /// <summary>
        /// Adds or updates the manufacturer.
        /// </summary>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <returns>The manufacturer.</returns>
        public IManufacturer AddUpdateManufacturer(IManufacturer manufacturer)
        {
            try
            {
                // The returned entity replaces the caller's copy, since the service may fill in
                // values such as identifiers on add.
                this._sessionProcess.OpenSession();
                return this._proxyFactory.CreateProxy<IManufacturerService>()
                    .Call(x => x.AddUpdateManufacturer(manufacturer.ToDataEntity()))
                    .ToBusinessEntity();
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets the manufacturers which have been updated since last synchronization.
        /// </summary>
        /// <returns>
        /// The Manufacturers.
        /// </returns>
        public IList<IManufacturer> GetChangedManufacturers()
        {
            try
            {
                this._sessionProcess.OpenSession();
                // The list is materialized here for the same reason: the translation has to finish
                // while the session is still open.
                return
                    this._proxyFactory.CreateProxy<IManufacturerService>()
                        .Call(x => x.GetChangedManufacturers())
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Determines whether there are any changed manufacturers.
        /// </summary>
        /// <returns>
        /// If any changed manufacturers exist, meaning this client needs to sync.
        /// </returns>
        public bool ChangedManufacturersExist()
        {
            // This check runs without opening a session. It returns only a flag, so callers can
            // skip the heavier GetChangedManufacturers call when nothing has changed.
            return this._proxyFactory.CreateProxy<IManufacturerService>().Call(x => x.ChangedManufacturersExist());
        }

        /// <summary>
        /// Gets a data table of fast manufacturer list by model type and search query.
        /// </summary>
        /// <param name="modelType">Type of the model.</param>
        /// <param name="query">The query.</param>
        /// <param name="count">The count.</param>
        /// <returns>
        /// A result set of manufacturers.
        /// </returns>
        public DataTable GetFastManufacturerListByModelTypeAndSearchQuery(Identifier<IModelType> modelType, string query, int count)
        {
            try
            {
                this._sessionProcess.OpenSession();
                // The DataTable is returned as it comes from the service, without translation to
                // business entities. The count argument is passed through unchanged to limit the
                // result set.
                return
                    this._proxyFactory.CreateProxy<IManufacturerService>()
                        .Call(x => x.GetFastManufacturerListByModelTypeAndSearchQuery(modelType.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelType>(), query, count));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets the manufacturers by model type id.
        /// </summary>
        /// <param name="modelTypeId">The model type id.</param>
        /// <returns>The manufacturers.</returns>
        public IList<IManufacturer> GetManufacturersByModelTypeId(long modelTypeId)
        {
            try
            {
                this._sessionProcess.OpenSession();
                // As with the lookup by type name, ToList completes the translation inside the
                // session.
                return
                    this._proxyFactory.CreateProxy<IManufacturerService>()
                        .Call(x => x.GetManufacturersByModelTypeId(modelTypeId))
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Gets the approved manufacturers.
        /// </summary>
        /// <returns>The approved manufacturers.</returns>
        public IList<IManufacturer> GetApprovedManufacturers()
        {
            try
            {
                this._sessionProcess.OpenSession();
                return
                    this._proxyFactory.CreateProxy<IManufacturerService>()
                        .Call(x => x.GetApprovedManufacturers())
                        .Select(x => x.ToBusinessEntity())
                        .ToList();
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }
    }
}
