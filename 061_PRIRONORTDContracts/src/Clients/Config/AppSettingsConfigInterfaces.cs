using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Interface of config abstraction for logging service
    /// </summary>
    public interface ICounterLoggingServiceConfig
    {
        /// <summary>
        /// Counter logging service Uri
        /// </summary>
        Uri CounterLoggingServiceUri { get; }
    }

    /// <summary>
    /// Interface of config abstraction for counter service
    /// </summary>
    public interface ICounterServiceConfig
    {
        /// <summary>
        /// Uri of counter service
        /// </summary>
        Uri CounterServiceUri { get; }
    }

    /// <summary>
    /// Interface of config abstraction for device service
    /// </summary>
    public interface IDeviceServiceConfig
    {
        /// <summary>
        /// Uri of device service
        /// </summary>
        Uri DeviceServiceUri { get; }
    }

    /// <summary>
    /// Interface of config abstraction for DirectConnectProxyService service
    /// </summary>
    public interface IDirectConnectProxyServiceConfig
    {
        /// <summary>
        /// Uri of direct connect service
        /// </summary>
        Uri DirectConnectServiceUri { get; }
    }

    /// <summary>
    /// Config interface for validation token service
    /// </summary>
    public interface IValidationTokenServiceConfig
    {
        /// <summary>
        /// Uri of validation token service
        /// </summary>
        Uri ValidationTokenServiceUri { get; }
    }

    /// <summary>
    /// Config interface for event log service
    /// </summary>
    public interface IEventLogServiceConfig
    {
        /// <summary>
        /// Uri of event log service
        /// </summary>
        Uri EventLogServiceUri { get; }
    }

    /// <summary>
    /// Config interface for printing service
    /// </summary>
    public interface IPrintingServiceConfig
    {
        /// <summary>
        /// Uri of printing service
        /// </summary>
        Uri PrintingServiceUri { get; }
    }

    /// <summary>
    /// Config abstraction for the document repository service address.
    /// </summary>
    public interface IDocumentRepositoryServiceConfig
    {
        /// <summary>
        /// Uri of document repository service
        /// </summary>
        Uri DocumentRepositoryServiceUri { get; }
    }
}
