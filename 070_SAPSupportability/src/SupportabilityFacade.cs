using SAP.Supportability.Logging;
using SAP.Supportability.Tracing;

namespace SAP.Supportability
{
    /// <summary>
    /// The one entry point of the library: the client log manager and the E2E trace manager every part uses.
    /// </summary>
    public sealed class SupportabilityFacade
    {
        private static readonly SupportabilityFacade instance = new SupportabilityFacade();

        private SupportabilityFacade()
        {
            this.ClientLogManager = new ClientLogManager();
            this.E2ETraceManager = new E2ETraceManager();
        }

        public static SupportabilityFacade Instance
        {
            get { return instance; }
        }

        public IClientLogManager ClientLogManager { get; private set; }

        public IE2ETraceManager E2ETraceManager { get; private set; }
    }
}
