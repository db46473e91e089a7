namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Translations;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
    using VALTEMEX.Core;
    using VALTEMEX.Service.Proxy;

    /// <summary>
    /// Process for Linearity.
    /// </summary>
    internal class LinearityProcess : ILinearityProcess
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
        /// Initializes a new instance of the <see cref="LinearityProcess"/> class.
        /// </summary>
        /// <param name="proxyFactory">The proxy factory.</param>
        /// <param name="sessionProcess">The session process.</param>
        public LinearityProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            this._proxyFactory = proxyFactory;
            this._sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Initializes the linearity.
        /// </summary>
        /// <returns>The linearity.</returns>
        public ILinearity InitializeLinearity()
        {
            // A new entity is created only on the client and is not saved until SaveLinearity is
            // called.
            return new Linearity();
        }

        /// <summary>
        /// Gets a linearity by configuration.
        /// </summary>
        /// <param name="configurationId">The configuration id.</param>
        /// <returns>The linearity.</returns>
        public ILinearity GetLinearityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId)
        {
            try
            {
                // The session is opened before the proxy call and closed in the finally block, so
                // it is released even when the service call or the translation throws.
                this._sessionProcess.OpenSession();
                // The identifier is retyped from the business contract to the data contract
                // because the service works with data-layer types.
                return _proxyFactory.CreateProxy<ILinearityService>()
                    .Call(x => x.GetLinearityByConfiguration(configurationId.ToType<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IModelWeighingConfiguration>()))
                    .ToBusinessEntity();
            }
            finally
            {
                // This runs after the returned value has been fully translated, so the translation
                // still happens inside the open session.
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Saves a linearity.
        /// </summary>
        /// <param name="linearity">The linearity.</param>
        /// <param name="loadAll">Load all.</param>
        /// <returns>The saved linearity.</returns>
        public ILinearity SaveLinearity(ILinearity linearity, bool loadAll)
        {
            try
            {
                // The translation happens inside the lambda, so it runs after the session is
                // opened; loadAll decides how much of the linearity graph is converted and sent.
                // The result is translated back into a business entity.
                this._sessionProcess.OpenSession();
                return this._proxyFactory.CreateProxy<ILinearityService>()
                    .Call(x => x.SaveLinearity(linearity.ToDataEntity(loadAll)))
                        .ToBusinessEntity();
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Deletes the linearity.
        /// </summary>
        /// <param name="linearity">The linearity.</param>
        public void DeleteLinearity(ILinearity linearity)
        {
            try
            {
                // Delete always translates with loadAll false, since only the record itself is
                // needed to remove it, not its dependent data.
                this._sessionProcess.OpenSession();
                this._proxyFactory.CreateProxy<ILinearityService>()
                    .Call(x => x.DeleteLinearity(linearity.ToDataEntity(false)));
            }
            finally
            {
                this._sessionProcess.CloseSession();
            }
        }
    }
}
