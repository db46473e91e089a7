using System;
using DSMApplication.Service.Configs;
using PRIRONOR.LARS.Contracts.Clients.Config;

namespace DSMApplication.Service.V1.DirectConnect
{
    /// <summary>
    /// LARS <see cref="ILarsDirectConnectServiceConfig"/> implementation for the DirectConnect service
    /// </summary>
    public class LarsDirectConnectClientConfig : LarsClientConfigBase, ILarsDirectConnectServiceConfig
    {
        /// <summary>
        /// URI for the remote DirectConnect service (v2, disclosed at 'directconnect' application)
        /// </summary>
        public Uri DirectConnectServiceUri => GetServiceUri("directconnect", 2);
    }
}
