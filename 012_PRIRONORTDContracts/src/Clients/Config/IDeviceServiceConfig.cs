/*
 * Supplies the endpoint URI of the device service.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface IDeviceServiceConfig
    {
        Uri DeviceServiceUri { get; }
    }
}
