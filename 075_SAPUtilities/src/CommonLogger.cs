namespace SAP.Utilities
{
    using SAP.Supportability;
    using SAP.Supportability.Logging;

    /// <summary>
    /// A named logger of the SAP libraries, writing through the supportability client log manager. The
    /// optional method name goes in front of the message.
    /// </summary>
    public sealed class CommonLogger
    {
        private readonly IClientLogger logger;

        private CommonLogger(IClientLogger logger)
        {
            this.logger = logger;
        }

        public static CommonLogger CreateLogger(string loggerId)
        {
            return new CommonLogger(SupportabilityFacade.Instance.ClientLogManager.GetLogger(loggerId));
        }

        public void Log(ClientLogLevel level, string message)
        {
            this.logger.Log(level, message);
        }

        public void LogError(string message, string methodName = null)
        {
            this.logger.LogError(Compose(message, methodName));
        }

        public void LogDebug(string message, string methodName = null)
        {
            this.logger.LogDebug(Compose(message, methodName));
        }

        private static string Compose(string message, string methodName)
        {
            return string.IsNullOrEmpty(methodName) ? message : methodName + ": " + message;
        }
    }
}
